using System;
using System.Collections.Generic;
using System.Threading;
using Lokad.Client;
using Lokad.Client.Events;
using Lokad.Client.Feedback;
using Lokad.Client.Update;
using Lokad.Rules;

namespace Lokad.Tests.Client
{
	/// <summary>Views and models standing where the calculators' windows plug into Lokad.Client</summary>
	sealed class UpdateViewFake : IUpdateView
	{
		/// <summary>
		/// A test waits on this with a timeout, because the status may be reported asynchronously.
		/// Nothing resets it, so one instance serves one check.
		/// </summary>
		public readonly ManualResetEvent Displayed = new ManualResetEvent(false);
		public Maybe<Version> Version = Maybe<Version>.Empty;

		public event Action UpdateClicked = () => { };

		public void DisplayUpdateStatusAsync(Maybe<Version> newVersion)
		{
			// Version is written before the event is set, so a waiter that wakes sees the reported
			// value, which is Empty when no newer version was offered.
			Version = newVersion;
			Displayed.Set();
		}
	}

	sealed class InteractionsFake : IClientInteractions
	{
		public readonly List<string> Shown = new List<string>();

		public bool Ask(string message)
		{
			// Every prompt is recorded and answered yes, so any confirmation the code under test
			// asks for goes ahead.
			Shown.Add(message);
			return true;
		}

		public void ShowInfo(string message)
		{
			Shown.Add(message);
		}

		public void ShowWarning(string message)
		{
			Shown.Add(message);
		}

		/// <summary>
		/// Does nothing, so no browser is opened during a test.
		/// </summary>
		public void FollowHyperlink(Uri url)
		{
		}
	}

	sealed class ProxyViewFake : IProxyEditView
	{
		readonly ProxyConnection _typed;

		/// <summary>
		/// The connection is fixed at construction, and GetModel returns it as if the user had
		/// typed it.
		/// </summary>
		public ProxyViewFake(ProxyConnection typed)
		{
			_typed = typed;
		}

		public event Action<Action<string>> AutoConfigureClick = a => { };

		public void BindModel(Maybe<ProxyConnection> connection)
		{
		}

		public Result<Maybe<ProxyConnection>> GetModel(Rule<ProxyConnection> rule)
		{
			// Checks the fixed connection against the caller's rule under the name Proxy. Any
			// error turns the result into a failure carrying the messages' text instead of the
			// model.
			var messages = Scope.GetMessages(_typed, "Proxy", rule);
			return messages.IsError
				? Result<Maybe<ProxyConnection>>.CreateError(messages.ToString())
				: Result<Maybe<ProxyConnection>>.CreateSuccess(_typed);
		}
	}

	sealed class ForecastModelFake : IForecastModel
	{
		public string Identifier { get { return "q1"; } }
		public string Name { get; set; }
		public string[] Tags { get; set; }
		public EventModel[] Events { get; set; }
	}

	sealed class ForecastModelsFake : IForecastModels
	{
		readonly IForecastModel _model;

		public ForecastModelsFake(IForecastModel model)
		{
			_model = model;
			// Editing is allowed until a test turns it off, and the events dialog then receives
			// this flag as canEdit.
			CanEditEvents = true;
		}

		/// <summary>
		/// Always exactly one model, in a new array per call.
		/// </summary>
		public IEnumerable<IForecastModel> Items { get { return new[] { _model }; } }
		public bool CanEditEvents { get; set; }
	}

	sealed class EventsViewFake : IManageEventsView
	{
		/// <summary>
		/// Plays the user: it is called with the controller while the dialog is open, edits through
		/// it, and returns whether the dialog was confirmed.
		/// </summary>
		readonly Func<ManageEventsController, bool> _user;
		public bool CanEdit;

		public EventsViewFake(Func<ManageEventsController, bool> user)
		{
			_user = user;
		}

		public bool ShowEvents(ManageEventsController controller, string title, bool canEdit)
		{
			CanEdit = canEdit;
			return _user(controller);
		}
	}

	sealed class FeedbackViewFake : IFeedbackView
	{
		public FeedbackViewModel Draft;

		public Maybe<FeedbackViewModel> Edit(FeedbackViewModel draft)
		{
			Draft = draft;
			// Keeps the draft's subject and details and replaces the text, as a user typing would.
			// The returned view model carries a fixed sender address.
			var model = new FeedbackModel(draft.Model.Subject, "The forecast looks too flat.", draft.Model.Details);
			return new FeedbackViewModel(model, "tester@example.com");
		}
	}

	sealed class ContextFake : Lokad.Client.Async.IProcessContext
	{
		/// <summary>
		/// A work scope with an empty name whose sink discards every message, so reported progress
		/// goes nowhere.
		/// </summary>
		readonly Lokad.Client.Rules.IWorkScope _scope = new Lokad.Client.Rules.WorkScope("", (l, p, m) => { });

		public Lokad.Client.Rules.IWorkScope Scope { get { return _scope; } }
		public void Update(Action<Lokad.Client.Async.IProcessReporting> action) { }
		public void Show() { }
	}

	/// <summary>The forecasting stand-in started by .ci/services (stubs/ForecastingService/README.md)</summary>
	static class StandIn
	{
		public static readonly Lokad.Api.ServiceConnection Connection =
			new Lokad.Api.ServiceConnection("demo@example.com", "demo", new Uri("http://127.0.0.1:18090/TimeSeries2.asmx"));
	}
}
