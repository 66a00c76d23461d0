/*
 * Test double that plays all three windows the calculator presenter talks to. A test calls one of
 * its action methods, which first sets the input the presenter will read back (a dialog path, the
 * selected queue, the visible mode) and then raises the matching event. The presenter answers
 * through the interface methods, which store what it shows in public fields for the test to assert
 * on. Run and WaitFor turn the presenter's background works into blocking calls: a progress
 * description starting with "Work completed", followed by a refresh date, counts as one finished
 * work. Run returns once the expected count is reached or a new error is reported.
 * ConfiguratorStub stands in for the settings wizard by running a test script and then finishing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Lokad.Api;
using Lokad.CallCenter;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.Client.Events;
using Lokad.Rules;

namespace Lokad.Tests.CallCenter
{
	/// <summary>
	/// Plays the calculator's main window for <see cref="CalculatorPresenter"/>: raises its events,
	/// keeps what the presenter shows, answers the file dialogs with set paths.
	/// </summary>
	sealed class CalculatorViewStub : ICalculatorView, ICalcModelStoreView, IReportProblemsView
	{
		/// <summary>
		/// The default wizard changes nothing and finishes at once.
		/// </summary>
		public Func<ICalcConfigView> Configurator = () => new ConfiguratorStub(c => { });
		/// <summary>
		/// The answer of the open and save dialogs: null makes GetPathForOpen and GetPathForSave
		/// return false, as a cancelled dialog would. It stays set after Open or SaveAs until a
		/// test changes it.
		/// </summary>
		public string PathToAsk;
		/// <summary>
		/// Starts empty, so GetSelectedQueue gives null until the presenter sets a list.
		/// </summary>
		public IList<ICallQueueSettings> Queues = new ICallQueueSettings[0];
		public string SelectedQueue;
		public CallQueueViewModes Mode = CallQueueViewModes.Volumes;
		public DataTable CallLogs, AgentLogs;
		public ICollection<EventModel> Events;
		public RuleMessage[] Problems = new RuleMessage[0];
		public readonly List<string> Descriptions = new List<string>();
		public readonly List<Exception> Errors = new List<Exception>();
		public readonly List<string> OpenErrors = new List<string>();
		public DateTime LastFullRefresh;
		/// <summary>
		/// Works finished since Run last reset it; SetLastFullRefresh raises it with Interlocked
		/// while Run's loop polls it.
		/// </summary>
		int _completed;
		/// <summary>
		/// True when the latest progress description began with "Work completed"; the next
		/// SetLastFullRefresh turns it into one count.
		/// </summary>
		volatile bool _ending;

		/// <summary>
		/// These events have no empty handler, so raising one through the methods below before a
		/// handler is attached throws NullReferenceException.
		/// </summary>
		public event EventHandler NewModelClick, OpenModelClick, SaveModelClick, SaveAsModelClick;
		public event EventHandler RetrieveClick, UploadClick, DownloadClick, FullRefreshClick, CancelOperationClick,
			ClearAccountClick, ClearReportClick, ExportClick, ConfigureClick;
		public event EventHandler<CalcViewCellValueChangedEventArgs> ValueChanged;
		public event Action<CalcViewCellValueValidatingEventArgs> ValueValidating = delegate { };
		public event Action<ICallQueueSettings> QueueChanged;
		public event Action<CallQueueViewModes> QueueVisibleListChanged;
		public event QueueEditingHandler<EventModel[]> EventsEditing;
		public event Action<Action<Maybe<ServiceConnection>>> SubmitFeedback;

		public void New() { NewModelClick(this, EventArgs.Empty); }
		/// <summary>
		/// The path is set before the event so that the dialog query and LastAskedPath already see
		/// it when the presenter handles the click.
		/// </summary>
		public void Open(string path) { PathToAsk = path; OpenModelClick(this, EventArgs.Empty); }
		public void Save() { SaveModelClick(this, EventArgs.Empty); }
		public void SaveAs(string path) { PathToAsk = path; SaveAsModelClick(this, EventArgs.Empty); }
		public void Configure() { ConfigureClick(this, EventArgs.Empty); }
		public void Cancel() { CancelOperationClick(this, EventArgs.Empty); }
		/// <summary>
		/// A name that matches no queue passes null to the handlers.
		/// </summary>
		public void Select(string queue) { SelectedQueue = queue; QueueChanged(GetSelectedQueue()); }
		public void ShowMode(CallQueueViewModes mode) { Mode = mode; QueueVisibleListChanged(mode); }
		public void Edit(string queue, string property, object value) { ValueChanged(this, new CalcViewCellValueChangedEventArgs(queue, property, value)); }
		public void EditEvents(string queue) { EventsEditing(queue, e => { }); }

		/// <summary>
		/// context is filled only if a handler calls the callback before SubmitFeedback returns;
		/// otherwise Empty comes back.
		/// </summary>
		public Maybe<ServiceConnection> AskFeedbackContext()
		{
			var context = Maybe<ServiceConnection>.Empty;
			SubmitFeedback(c => context = c);
			return context;
		}

		public void Retrieve() { Run(RetrieveClick); }
		/// <summary>
		/// Raises Retrieve without waiting, so a test can act on the work while it runs.
		/// </summary>
		public void StartRetrieve() { RetrieveClick(this, EventArgs.Empty); }
		public void Upload() { Run(UploadClick); }
		public void Download() { Run(DownloadClick); }
		public void Export() { Run(ExportClick); }
		public void ClearAccount() { Run(ClearAccountClick); }
		public void ClearReport() { Run(ClearReportClick); }
		/// <summary>
		/// A full refresh waits for five completed works.
		/// </summary>
		public void FullRefresh() { Run(FullRefreshClick, 5); }

		/// <summary>
		/// Raises a command and waits until its works have completed or one has failed.
		/// </summary>
		public void Run(EventHandler command, int works = 1)
		{
			// Only errors added after this point end the wait, and the completion count restarts
			// at zero. For FullRefresh, works is 5, so the wait ends at the fifth completion or at
			// the first new error. A timeout is rethrown with every description and error, so the
			// failure shows how far the works got.
			var errors = Errors.Count;
			_completed = 0;
			command(this, EventArgs.Empty);
			try
			{
				WaitFor(() => _completed >= works || Errors.Count > errors);
			}
			catch (TimeoutException)
			{
				throw new TimeoutException(string.Join(" / ", Descriptions.Concat(Errors.Select(e => e.ToString()))));
			}
		}

		/// <summary>
		/// Polls every 20 ms; after one minute without the condition it throws a TimeoutException
		/// with no message, which Run replaces with its own.
		/// </summary>
		public static void WaitFor(Func<bool> condition)
		{
			var watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed > TimeSpan.FromMinutes(1))
					throw new TimeoutException();
				Thread.Sleep(20);
			}
		}

		public bool IsChanged { get; set; }
		public string LastStorePath { get; set; }
		public string LastAskedPath { get { return PathToAsk; } }
		/// <summary>
		/// A non-null PathToAsk stands for a confirmed dialog.
		/// </summary>
		public bool GetPathForOpen() { return PathToAsk != null; }
		public bool GetPathForSave() { return PathToAsk != null; }
		public void ReportOpenError(string message) { OpenErrors.Add(message); }
		/// <summary>
		/// Throws rather than collecting, so a failed save stops the test at once, unlike open
		/// errors, which are kept in OpenErrors.
		/// </summary>
		public void ReportSaveError(string message) { throw new InvalidOperationException(message); }

		public void SetProgress(int progressPercentage) { }
		public void SetProgressDescription(string text)
		{
			// Locked because the cancel test reads this list under the same lock while a work is
			// running.
			lock (Descriptions)
				Descriptions.Add(text);
			// the presenter ends a completed work with the refresh date
			_ending = text.StartsWith("Work completed");
		}
		public void SetProgressError(Exception ex) { lock (Errors) Errors.Add(ex); }
		public ICalcConfigView CreateConfigurator() { return Configurator(); }
		public CallQueueViewModes GetQueueVisibleList() { return Mode; }
		public ICallQueueSettings GetSelectedQueue() { return Queues.FirstOrDefault(q => q.Identifier == SelectedQueue); }
		public void SetQueuesList(IList<ICallQueueSettings> queues) { Queues = queues; }
		public DataTable GetCallLogsDataSource() { return CallLogs; }
		public void SetCallLogsDataSource(DataTable table) { CallLogs = table; }
		public DataTable GetAgentLogsDataSource() { return AgentLogs; }
		public void SetAgentLogsDataSource(DataTable table) { AgentLogs = table; }
		public void DisplayEvents(ICollection<EventModel> events, bool canEditEvents) { Events = events; }
		/// <summary>
		/// Counts a work only when the previous description marked its end, then clears the mark so
		/// a second date does not count again. For example, "Work completed ..." followed by a date
		/// takes _completed from 0 to 1.
		/// </summary>
		public void SetLastFullRefresh(DateTime lastFullRefresh)
		{
			LastFullRefresh = lastFullRefresh;
			if (_ending)
				Interlocked.Increment(ref _completed);
			_ending = false;
		}
		public void SetReportedProblems(params RuleMessage[] problems) { Problems = problems; }
	}

	/// <summary>
	/// A configuration wizard whose user sets the values by a script and presses Finish.
	/// </summary>
	sealed class ConfiguratorStub : ICalcConfigView
	{
		readonly Action<ConfiguratorStub> _script;
		public ServiceConnection Connection;

		/// <summary>
		/// script receives this wizard and sets its fields as a user would.
		/// </summary>
		public ConfiguratorStub(Action<ConfiguratorStub> script)
		{
			_script = script;
		}

		public IReportSettings ReportSettings { get; set; }
		public ICallLogsAdapterFactory AdapterFactory { get; set; }
		public CallLogsAdapterSettings AdapterSettings { get; set; }
		public event EventHandler CancelConfiguration = delegate { };
		public event EventHandler FinishConfiguration = delegate { };

		/// <summary>
		/// Runs the script, then finishes; this class never raises CancelConfiguration.
		/// </summary>
		public void Execute()
		{
			_script(this);
			FinishConfiguration(this, EventArgs.Empty);
		}

		public void BindConnection(ServiceConnection serviceConnection) { Connection = serviceConnection; }
		public ServiceConnection GetConnection() { return Connection; }
	}
}
