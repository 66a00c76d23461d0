using System;
using Lokad.Quality;

namespace Lokad.Client.Feedback
{
	/// <summary>
	/// A report to send: its subject, the message (the request to the user in a draft, the user's
	/// answer once edited) and the details written by <see cref="FeedbackHelper"/>
	/// </summary>
	[Immutable, Guidelines.Model]
	public sealed class FeedbackModel
	{
		public readonly string Subject;
		public readonly string Message;
		public readonly string Details;

		public FeedbackModel(string subject, string message, string details)
		{
			Subject = subject;
			Message = message;
			Details = details;
		}
	}

	/// <summary>What the feedback view shows and gives back: the report and the sender's address</summary>
	[Immutable, Guidelines.Model]
	public sealed class FeedbackViewModel
	{
		public readonly FeedbackModel Model;
		public readonly Maybe<string> Sender;

		public FeedbackViewModel(FeedbackModel model, Maybe<string> sender)
		{
			Model = model;
			Sender = sender;
		}
	}

	/// <summary>A titled block of text appended to the report details</summary>
	[Immutable]
	public sealed class FeedbackTextData
	{
		public readonly string Title;
		public readonly string Content;

		public FeedbackTextData(string title, string content)
		{
			Title = title;
			Content = content;
		}
	}

	public interface IFeedbackService
	{
		void ReportException(Exception exception, params FeedbackTextData[] optionalData);
		void ReportFeedback(params FeedbackTextData[] optionalData);
	}

	public interface IReportService
	{
		/// <summary>Sends the report; the issue id the service gives, or the failure</summary>
		Result<Guid, Exception> ReportIssue(Api.Report report, Maybe<string> sender);
	}

	/// <summary>Lets the user read and complete a report; empty when the user cancels</summary>
	public interface IFeedbackView
	{
		Maybe<FeedbackViewModel> Edit(FeedbackViewModel draft);
	}

	/// <summary>The sender address, kept from one report to the next</summary>
	public interface IFeedbackSenderState
	{
		Maybe<string> Sender { get; set; }
	}
}
