/*
 * Two classes cooperate to send user reports. FeedbackSenderController supplies the sender
 * address: the last one typed if the user ever set one, else the user name of the client's
 * connection. FeedbackService drafts a report through FeedbackHelper and shows it in the view with
 * that address. Unless the user cancels, it stores the address back, sends the report and tells
 * the user the issue id or the failure message.
 */
using System;
using Lokad.Api;
using Lokad.Quality;

namespace Lokad.Client.Feedback
{
	/// <summary>
	/// Sender address: the one the user last typed, else the user name of the client's connection
	/// </summary>
	public sealed class FeedbackSenderController : IFeedbackSenderState
	{
		readonly Optional<ServiceConnection> _context;
		/// <summary>
		/// The outer Maybe is empty until the setter first runs. An inner empty value means the
		/// user cleared the address, and it is then kept empty rather than falling back to the
		/// connection's user name.
		/// </summary>
		Maybe<Maybe<string>> _typed = Maybe<Maybe<string>>.Empty;

		public FeedbackSenderController(Optional<ServiceConnection> context)
		{
			_context = context;
		}

		public Maybe<string> Sender
		{
			get
			{
				if (_typed.HasValue)
					return _typed.Value;
				var sender = Maybe<string>.Empty;
				// When the optional connection yields a value, its Username becomes the sender.
				// Otherwise the sender stays empty.
				_context.Invoke().Apply(c => sender = c.Username);
				return sender;
			}
			// Any assignment, even an empty address, ends the fallback to the connection.
			set { _typed = value; }
		}
	}

	/// <summary>
	/// Drafts the report, lets the user complete it in the view, sends it and tells the outcome
	/// </summary>
	[UsedImplicitly]
	public sealed class FeedbackService : IFeedbackService
	{
		readonly IFeedbackView _view;
		readonly IReportService _reports;
		readonly IClientInteractions _interactions;
		readonly IFeedbackSenderState _senderState;

		public FeedbackService(IFeedbackView view, IReportService reports, IClientInteractions interactions,
			IFeedbackSenderState senderState)
		{
			_view = view;
			_reports = reports;
			_interactions = interactions;
			_senderState = senderState;
		}

		public void ReportException(Exception exception, params FeedbackTextData[] optionalData)
		{
			Send(FeedbackHelper.DraftExceptionReport(exception, optionalData));
		}

		public void ReportFeedback(params FeedbackTextData[] optionalData)
		{
			Send(FeedbackHelper.DraftFeedbackReport(optionalData));
		}

		void Send(FeedbackModel draft)
		{
			// A cancelled edit yields empty, so nothing is stored or sent.
			_view.Edit(new FeedbackViewModel(draft, _senderState.Sender)).Apply(edited =>
				{
					// The address is stored before sending, so it is kept even when the send
					// fails.
					_senderState.Sender = edited.Sender;
					var report = new Report
						{
							Subject = edited.Model.Subject,
							Body = edited.Model.Message + Environment.NewLine + Environment.NewLine + edited.Model.Details
						};
					// The body is the user's message, a blank line, then the details.
					var result = _reports.ReportIssue(report, edited.Sender);
					if (result.IsSuccess)
						_interactions.ShowInfo("Your report has been sent (issue {0}). Thank you.", result.Value);
					else
						_interactions.ShowWarning("Your report could not be sent: {0}", result.Error.Message);
				});
		}
	}
}
