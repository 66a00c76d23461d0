/*
 * Implements every view the presenter uses in one object, so a test can click through it and wait
 * for the background works. Run raises a click and blocks on a semaphore that is released once per
 * ended work. A work ends either through SetProgressError, or through a description starting "Work
 * completed" followed by SetReorderPointsAvailability. Dialogs answer from public fields: file
 * dialogs return PathToAnswer, the wizard runs Wizard and then finishes or cancels, and the events
 * dialog returns EventsDialog. Views set by the presenter are kept in fields for the test to read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Lokad.Api.Legacy;
using Lokad.Client.Events;
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.SafetyStock;

namespace Lokad.Tests.SafetyStock
{
	/// <summary>
	/// Plays the user at the views of the safety stock presenter: raises the view events, answers the
	/// file dialogs and the wizard, and records what the presenter shows.
	/// </summary>
	sealed class CalculatorViews : ICalculatorView, ICalcModelStoreView, IReportProblemsView, ICalcConfigView, IManageEventsView
	{
		/// <summary>
		/// Counts ended works that Run has not yet waited for.
		/// </summary>
		readonly SemaphoreSlim _completed = new SemaphoreSlim(0);
		/// <summary>
		/// Pairs a "Work completed" description with the next availability call, so only a
		/// completed work's availability call releases the semaphore.
		/// </summary>
		volatile bool _completing;

		public DataTable Table;
		public RuleMessage[] Problems = new RuleMessage[0];
		public Exception Error;
		public string OpenError;
		public DateTime? LastFullRefresh;
		public bool Exportable;
		public int ConfiguratorsCreated;

		public string PathToAnswer;
		public Action<CalculatorViews> Wizard;
		public bool FinishWizard = true;
		public Func<ManageEventsController, bool> EventsDialog = c => false;
		public Action<string> OnDescription = text => { };
		public Action<int> OnProgress = percentage => { };

		/// <summary>
		/// The empty delegates let a click be raised with no presenter subscribed without throwing.
		/// </summary>
		public event EventHandler RetrieveInventoryClick = delegate { };
		public event EventHandler UploadDemandClick = delegate { };
		public event EventHandler DownloadDemandClick = delegate { };
		public event EventHandler FullRefreshClick = delegate { };
		public event EventHandler CancelOperationClick = delegate { };
		public event EventHandler ClearAccountClick = delegate { };
		public event EventHandler ClearReportClick = delegate { };
		public event EventHandler ExportInventoryClick = delegate { };
		public event EventHandler ConfigureClick = delegate { };
		public event SkuEditingHandler<EventValue[]> EventsEditing = delegate { };
		public event Action ManageEventsClick = delegate { };
		public event EventHandler<CalcViewCellValueChangedEventArgs> CellValueChanged = delegate { };
		public event EventHandler<CalcViewCellValidatingEventArgs> CellValidating = delegate { };
		public event EventHandler NewModelClick = delegate { };
		public event EventHandler OpenModelClick = delegate { };
		public event EventHandler SaveModelClick = delegate { };
		public event EventHandler SaveAsModelClick = delegate { };
		public event EventHandler CancelConfiguration = delegate { };
		public event EventHandler FinishConfiguration = delegate { };

		/// <summary>
		/// Clicks and waits until <paramref name="works"/> works have ended (done or failed).
		/// </summary>
		public void Run(Action<CalculatorViews> click, int works = 1)
		{
			// Error is cleared first, so a non-null value after waiting belongs to this click.
			// With works = 2, Run waits for two releases, but it returns early after the first one
			// that brings an error.
			Error = null;
			click(this);
			for (int i = 0; i < works; i++)
			{
				// Each work gets 60 seconds; after that Run throws TimeoutException.
				if (!_completed.Wait(TimeSpan.FromSeconds(60)))
					throw new TimeoutException("The work did not complete.");
				if (Error != null)
					return;
			}
		}

		public void Retrieve() { RetrieveInventoryClick(this, EventArgs.Empty); }
		public void Upload() { UploadDemandClick(this, EventArgs.Empty); }
		public void Download() { DownloadDemandClick(this, EventArgs.Empty); }
		public void FullRefresh() { FullRefreshClick(this, EventArgs.Empty); }
		public void Cancel() { CancelOperationClick(this, EventArgs.Empty); }
		public void ClearAccount() { ClearAccountClick(this, EventArgs.Empty); }
		public void ClearReport() { ClearReportClick(this, EventArgs.Empty); }
		public void Export() { ExportInventoryClick(this, EventArgs.Empty); }
		public void Configure() { ConfigureClick(this, EventArgs.Empty); }
		public void New() { NewModelClick(this, EventArgs.Empty); }
		public void Open() { OpenModelClick(this, EventArgs.Empty); }
		public void Save() { SaveModelClick(this, EventArgs.Empty); }
		public void SaveAs() { SaveAsModelClick(this, EventArgs.Empty); }
		public void ManageEvents() { ManageEventsClick(); }
		public void EditEvents(string sku, Action<EventValue[]> callback) { EventsEditing(sku, callback); }

		public CalcViewCellValidatingEventArgs Validate(string sku, string column, object value)
		{
			var args = new CalcViewCellValidatingEventArgs(sku, column, value);
			CellValidating(this, args);
			// Returns the args so the test can read what the handlers set on them.
			return args;
		}

		public void Edit(string sku, string column, object value)
		{
			CellValueChanged(this, new CalcViewCellValueChangedEventArgs(sku, column, value, sku));
		}

		public DataRow Row(string sku)
		{
			// Find uses the table's primary key and returns null when no row has that SKU.
			return Table.Rows.Find(sku);
		}

		public void SetDataSource(DataTable table) { Table = table; }
		public DataTable GetDataSource() { return Table; }
		public void SetProgress(int progressPercentage) { OnProgress(progressPercentage); }

		public void SetProgressDescription(string text)
		{
			// Any other description clears the flag, so a later availability call releases
			// nothing.
			_completing = text.StartsWith("Work completed");
			OnDescription(text);
		}

		public void SetProgressError(Exception ex)
		{
			Error = ex;
			_completed.Release();
		}

		public void SetLastFullRefresh(DateTime? lastFullRefresh) { LastFullRefresh = lastFullRefresh; }

		public void SetReorderPointsAvailability(bool reorderPointsAreExportable)
		{
			Exportable = reorderPointsAreExportable;
			if (_completing)
			{
				_completing = false;
				_completed.Release();
			}
		}

		public ICalcConfigView CreateConfigurator()
		{
			ConfiguratorsCreated++;
			// Fresh settings on every call, so each configuration starts blank; the counter lets
			// tests check how often one was opened.
			ReportSettings = new ReportSettings();
			AdapterSettings = new InventoryAdapterSettings();
			return this;
		}

		public void SetReportedProblems(params RuleMessage[] problems) { Problems = problems; }

		public bool IsChanged { get; set; }
		public string LastStorePath { get; set; }
		public string LastAskedPath { get; private set; }

		public bool GetPathForOpen()
		{
			// The dialog is never cancelled; it always answers PathToAnswer.
			LastAskedPath = PathToAnswer;
			return true;
		}

		public bool GetPathForSave()
		{
			LastAskedPath = PathToAnswer;
			return true;
		}

		public void ReportOpenError(string message) { OpenError = message; }
		/// <summary>
		/// Throwing makes a failed save show up as a test failure.
		/// </summary>
		public void ReportSaveError(string message) { throw new InvalidOperationException(message); }

		public IReportSettings ReportSettings { get; private set; }
		public IInventoryAdapterFactory AdapterFactory { get; set; }
		public InventoryAdapterSettings AdapterSettings { get; private set; }
		public ServiceConnection Connection;

		public void Execute()
		{
			// Wizard fills in the settings before finish or cancel is raised.
			if (Wizard != null)
				Wizard(this);
			if (FinishWizard)
				FinishConfiguration(this, EventArgs.Empty);
			else
				CancelConfiguration(this, EventArgs.Empty);
		}

		public void BindConnection(ServiceConnection serviceConnection) { Connection = serviceConnection; }
		public ServiceConnection GetConnection() { return Connection; }

		public bool ShowEvents(ManageEventsController controller, string title, bool canEdit)
		{
			// The title and the edit flag are ignored; EventsDialog alone decides the answer.
			return EventsDialog(controller);
		}
	}
}
