using System;
using Lokad.Api;
using Lokad.Client.Feedback;
using Lokad.Quality;
using Lokad.Shared.Forms;

// ReSharper disable InconsistentNaming
namespace Lokad.Client.Forms
{
	/// <summary>
	/// Default feedback implementation that relies on <see cref="FormsViewspace"/> and
	/// <see cref="FormsInteractions"/>. The feedback service can be created through <see cref="BuildDefaultService"/>.
	/// </summary>
	[UsedImplicitly]
	public sealed class FeedbackFactory : IFeedbackService
	{
		readonly IViewspace _viewspace;
		readonly IClientInteractions _interactions;
		readonly Optional<ServiceConnection> _optionalContext;
		readonly IFeedbackSenderState _senderState;

		/// <summary>
		/// <see cref="DefaultService"/> is a usable <see cref="IFeedbackService"/>, that has no access to client context.
		/// </summary>
		public static readonly IFeedbackService DefaultService = BuildDefaultService(Maybe<ServiceConnection>.Empty);

	

		public FeedbackFactory(IViewspace viewspace, IClientInteractions interactions,
			Optional<ServiceConnection> optionalContext)
		{
			_viewspace = viewspace;
			_optionalContext = optionalContext;
			_interactions = interactions;
			// Sender state is created once per factory and passed to every report, so it outlives
			// the per-report views and services.
			_senderState = new FeedbackSenderController(this._optionalContext);
		}

		 void IFeedbackService.ReportException(Exception exception, params FeedbackTextData[] optionalData)
		{
			RunInner(service => service.ReportException(exception, optionalData));
		}

		 void IFeedbackService.ReportFeedback(params FeedbackTextData[] optionalData)
		{
			RunInner(service => service.ReportFeedback(optionalData));
		}

		void RunInner(Action<IFeedbackService> action)
		{
			// A new report service and view are built for every report, so each call gets its own
			// window and connector lookup.
			var reportService = new ReportService(ServiceFactory.GetConnector, _optionalContext);
			// The view is disposed when the action returns, so the feedback service must finish
			// all work with it synchronously inside the action.
			using (var view = new FeedbackView(_viewspace))
			{
				var feedbackService = new FeedbackService(view, reportService, _interactions, _senderState);
				action(feedbackService);
			}
		}

		/// <summary>
		/// Builds the default forms feedback service. 
		/// </summary>
		/// <param name="optionalContext">The optional context.</param>
		/// <returns>built service</returns>
		public static IFeedbackService BuildDefaultService(Maybe<ServiceConnection> optionalContext)
		{
			// The lambda captures the given Maybe, so every read of the optional context yields
			// that same value.
			return new FeedbackFactory(new FormsViewspace(), new FormsInteractions(),
				new Optional<ServiceConnection>(() => optionalContext));
		}
	}
}
