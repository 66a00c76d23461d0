/*
 * Connects the store view, calculator view and problems view to one ICalculatorModel at a time.
 * The constructor subscribes to the view events once, while AttachToModel moves the handlers for
 * model events whenever a report is created, opened or loaded at startup. Commands pass through
 * Start, which opens the configuration wizard instead when an adapter or account is missing. Grid
 * edits are checked by the client rules in OnCellValidating, written to the SKU in
 * OnCellValueChanged and followed by RefreshView, whose GetDataTable call recomputes the formulas.
 * Problems from warnings, rule checks and failed works gather in _problems, which is cleared at
 * each command and each model switch. Reports are saved and loaded as XML through the serializer
 * from SerializerFactory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using log4net;
using Lokad.Client.Events;
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.SafetyStock.Async;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Common.Serialization;
using Lokad.SafetyStock.DataSource;
using Lokad.SafetyStock.Legacy;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Wires the store view, the calculator view and the problems view to the current model, and
	/// rewires the model events when a new or opened report replaces it. Model events come on the
	/// work's thread; the view carries them over to its own.
	/// </summary>
	public class CalculatorPresenter
	{
		readonly ICalcModelStoreView _storeView;
		readonly ICalculatorView _view;
		readonly ManageEventsController _eventController;
		readonly IReportProblemsView _problemsView;
		readonly ILog _log = Helper.CreateClassLogger();
		readonly ISerializerFactory _serializerFactory = new SerializerFactory();
		/// <summary>
		/// Locked in AddProblem because model events can arrive on a work's thread.
		/// </summary>
		readonly List<RuleMessage> _problems = new List<RuleMessage>();

		/// <summary>
		/// Replaced only through AttachToModel, which also moves the event handlers.
		/// </summary>
		ICalculatorModel _model;

		public CalculatorPresenter(ICalcModelStoreView storeView, ICalculatorView view, ManageEventsController eventController, IReportProblemsView problemsView)
		{
			Enforce.Arguments(() => storeView, () => view, () => problemsView);
			_storeView = storeView;
			_view = view;
			_eventController = eventController;
			_problemsView = problemsView;

			_storeView.NewModelClick += OnNewModelClick;
			_storeView.OpenModelClick += OnOpenModelClick;
			// A report never saved has no path, so Save receives null and asks for one, as Save As
			// does.
			_storeView.SaveModelClick += (s, e) => Save(string.IsNullOrEmpty(_storeView.LastStorePath) ? null : _storeView.LastStorePath);
			_storeView.SaveAsModelClick += (s, e) => Save(null);

			// The two flags say whether the command needs an inventory adapter and a Lokad
			// account: retrieving needs only the adapter, downloading only the account, clearing
			// the report neither.
			_view.RetrieveInventoryClick += (s, e) => Start("Retrieving inventory...", true, false, () => _model.StartRetrieveInventory());
			_view.UploadDemandClick += (s, e) => Start("Uploading past demand...", true, true, () => _model.StartUploadPastDemand());
			_view.DownloadDemandClick += (s, e) => Start("Downloading forecasts...", false, true, () => _model.StartDownloadFutureDemand());
			_view.FullRefreshClick += (s, e) => Start("Starting full report refresh...", true, true, () => _model.StartFullRefresh(_storeView));
			_view.ExportInventoryClick += (s, e) => Start("Exporting reorder points...", true, false, () => _model.StartExportInventory());
			_view.ClearAccountClick += (s, e) => Start("Clearing account...", false, true, () => _model.StartClearAccount());
			_view.ClearReportClick += (s, e) => Start("Clearing report...", false, false, () => _model.StartClearReport());
			_view.CancelOperationClick += (s, e) => _model.CancelWork();
			_view.ConfigureClick += (s, e) => Configure();
			_view.CellValidating += OnCellValidating;
			_view.CellValueChanged += OnCellValueChanged;
			_view.EventsEditing += OnEventsEditing;
			_view.ManageEventsClick += OnManageEventsClick;

			InitializeModel();
		}

		void InitializeModel()
		{
			ICalculatorModel model = null;
			// Reopens the last report; any load failure is logged and replaced by a new empty
			// report whose path is reset, so a later Save asks for one.
			if (!string.IsNullOrEmpty(_storeView.LastStorePath))
			{
				try
				{
					model = LoadModel(_storeView.LastStorePath);
				}
				catch (Exception e)
				{
					_log.Error("Failed to load the report from " + _storeView.LastStorePath + ". New report created.", e);
				}
			}
			if (model == null)
			{
				model = new CalculatorModel();
				_storeView.LastStorePath = "";
			}
			AttachToModel(model);
		}

		void OnNewModelClick(object sender, EventArgs e)
		{
			// A new report has no adapter or account, so the wizard opens right away.
			AttachToModel(new CalculatorModel());
			_storeView.LastStorePath = "";
			_storeView.IsChanged = false;
			Configure();
		}

		void OnOpenModelClick(object sender, EventArgs e)
		{
			// Canceling the dialog changes nothing. LastStorePath moves to the asked path only
			// after the load succeeds.
			if (!_storeView.GetPathForOpen())
				return;
			try
			{
				var model = LoadModel(_storeView.LastAskedPath);
				AttachToModel(model);
				_storeView.LastStorePath = _storeView.LastAskedPath;
				_storeView.IsChanged = false;
			}
			catch (Exception ex)
			{
				_log.Error("Failed to load the report from " + _storeView.LastAskedPath, ex);
				_storeView.ReportOpenError(ex.Message);
			}
		}

		/// <summary>
		/// Saves to <paramref name="path"/>, or asks for one when null.
		/// </summary>
		void Save(string path)
		{
			if (path == null)
			{
				if (!_storeView.GetPathForSave())
					return;
				path = _storeView.LastAskedPath;
			}
			try
			{
				// The file is overwritten. On any failure the error is logged and shown, and
				// neither the path nor the changed flag is updated.
				using (var writer = new XmlTextWriter(path, Encoding.UTF8))
				{
					writer.Formatting = Formatting.Indented;
					_serializerFactory.CreateSerializer<ICalculatorModel>().Save(writer, _model);
				}
				_storeView.LastStorePath = path;
				_storeView.IsChanged = false;
			}
			catch (Exception ex)
			{
				_log.Error("Failed to save the report to " + path, ex);
				_storeView.ReportSaveError(ex.Message);
			}
		}

		ICalculatorModel LoadModel(string path)
		{
			using (var reader = new XmlTextReader(path))
			{
				// With no resolver, the reader fetches nothing the file refers to, such as an
				// external DTD.
				reader.XmlResolver = null;
				var model = _serializerFactory.CreateSerializer<ICalculatorModel>().Load(reader);
				// A document the serializer cannot turn into a model ends as an
				// InvalidDataException, which the callers log and report.
				if (model == null)
					throw new InvalidDataException("The file is not a safety stock report: " + path);
				return model;
			}
		}

		/// <summary>
		/// Runs a command of the report; an adapter or an account that is not configured yet opens
		/// the wizard instead.
		/// </summary>
		void Start(string description, bool needsAdapter, bool needsAccount, Action start)
		{
			// The account counts as configured once a password is set. A missing prerequisite
			// opens the wizard and the command does not run.
			if ((needsAdapter && _model.AdapterFactory == null) || (needsAccount && string.IsNullOrEmpty(_model.LokadSettings.LokadPassword)))
			{
				Configure();
				return;
			}
			_problems.Clear();
			_problemsView.SetReportedProblems();
			_view.SetProgressDescription(description);
			try
			{
				// Errors thrown while starting, such as the model's "another operation is
				// running", show as a progress error instead of propagating.
				start();
			}
			catch (Exception ex)
			{
				_view.SetProgressError(ex);
			}
		}

		void Configure()
		{
			// Each call builds a fresh wizard; its two handlers are removed when it finishes or is
			// canceled.
			var configView = _view.CreateConfigurator();
			configView.CancelConfiguration += OnCancelConfiguration;
			configView.FinishConfiguration += OnFinishConfiguration;

			// Adapter settings are copied value by value, so the wizard edits its own objects and
			// not the model's.
			configView.BindConnection(_model.LokadSettings.ToConnection());
			CopyReportSettings(_model.ReportSettings, configView.ReportSettings);
			// a report with no adapter yet keeps the wizard's defaults
			if (_model.AdapterFactory != null)
			{
				configView.AdapterSettings.ConnectionString = _model.AdapterSettings.ConnectionString;
				configView.AdapterSettings.ConnectionOption = _model.AdapterSettings.ConnectionOption;
				configView.AdapterFactory = _model.AdapterFactory;
			}

			configView.Execute();
		}

		void OnCancelConfiguration(object sender, EventArgs e)
		{
			// Canceling leaves the model untouched.
			Detach((ICalcConfigView) sender);
		}

		void Detach(ICalcConfigView configView)
		{
			configView.CancelConfiguration -= OnCancelConfiguration;
			configView.FinishConfiguration -= OnFinishConfiguration;
		}

		/// <summary>
		/// The wizard works on its own copies; they reach the model only when it finishes.
		/// </summary>
		void OnFinishConfiguration(object sender, EventArgs e)
		{
			var configView = (ICalcConfigView) sender;
			Detach(configView);
			_model.AdapterFactory = configView.AdapterFactory;
			// The adapter settings are cloned and the report settings copied into a new object, so
			// the wizard's objects stay apart from the model after it closes.
			_model.AdapterSettings = (InventoryAdapterSettings) configView.AdapterSettings.Clone();
			SettingsOperations.Copy(configView.GetConnection(), _model.LokadSettings);
			var reportSettings = new ReportSettings();
			CopyReportSettings(configView.ReportSettings, reportSettings);
			_model.ReportSettings = reportSettings;
			_storeView.IsChanged = true;
			RefreshView();
		}

		static void CopyReportSettings(IReportSettings source, IReportSettings target)
		{
			target.Period = source.Period;
			target.PastPeriods = source.PastPeriods;
			target.FuturePeriods = source.FuturePeriods;
			target.PeriodStart = source.PeriodStart;
		}

		/// <summary>
		/// The handlers are removed from the old model first, so works still running on it no
		/// longer reach the views.
		/// </summary>
		void AttachToModel(ICalculatorModel model)
		{
			if (_model != null)
			{
				_model.WorkStarted -= OnWorkStarted;
				_model.WorkProgress -= OnWorkProgress;
				_model.WorkMessage -= OnWorkMessage;
				_model.WorkCompleted -= OnWorkCompleted;
				_model.WorkWarning -= OnWorkWarning;
				_model.WorkProblemDetected -= OnWorkProblemDetected;
			}
			_model = model;
			model.WorkStarted += OnWorkStarted;
			model.WorkProgress += OnWorkProgress;
			model.WorkMessage += OnWorkMessage;
			model.WorkCompleted += OnWorkCompleted;
			model.WorkWarning += OnWorkWarning;
			model.WorkProblemDetected += OnWorkProblemDetected;

			_problems.Clear();
			_problemsView.SetReportedProblems();
			RefreshView();
		}

		void RefreshView()
		{
			_view.SetDataSource(_model.GetDataTable());
			_view.SetLastFullRefresh(_model.LokadSettings.LastFullRefresh);
			bool exportable = false;
			try
			{
				// Export is offered only when a factory is set, its adapter can write reorder
				// points, and at least one SKU has one. An adapter that fails to open is logged
				// and leaves export off.
				exportable = _model.AdapterFactory != null && _model.AdapterFactory.GetInventoryAdapter(_model.AdapterSettings).IsReorderPointWritable
					&& _model.SkuCollection.Any(s => s.ReorderPoint.HasValue);
			}
			catch (Exception ex)
			{
				_log.Error("Failed to open the inventory adapter", ex);
			}
			_view.SetReorderPointsAvailability(exportable);
		}

		void OnWorkStarted(object sender, EventArgs e)
		{
			_view.SetProgress(0);
		}

		void OnWorkProgress(object sender, WorkProgressEventArgs e)
		{
			_view.SetProgress(e.ProgressPercentage);
		}

		void OnWorkMessage(object sender, WorkMessageEventArgs e)
		{
			_view.SetProgressDescription(e.Message);
		}

		void OnWorkWarning(object sender, WorkWarningEventArgs e)
		{
			var warning = e.Warning;
			// The inner exception's message is appended so the problem list shows the underlying
			// cause.
			var message = warning.InnerException == null ? warning.Message : warning.Message + " " + warning.InnerException.Message;
			_log.Warn(message, warning);
			AddProblem(new RuleMessage(sender.GetType().Name, RuleLevel.Warn, message));
		}

		void OnWorkProblemDetected(RuleMessage problem)
		{
			AddProblem(problem);
		}

		void AddProblem(RuleMessage problem)
		{
			lock (_problems)
			{
				_problems.Add(problem);
				_problemsView.SetReportedProblems(_problems.ToArray());
			}
		}

		void OnWorkCompleted(object sender, WorkCompletedEventArgs e)
		{
			if (e.Canceled || e.LastError != null)
			{
				// A cancel shows as a warning with a generic message and a failure as an error;
				// both set the bar to full and skip the refresh.
				var error = e.LastError ?? new WorkFailedException("Operation canceled");
				AddProblem(new RuleMessage(sender.GetType().Name, e.Canceled ? RuleLevel.Warn : RuleLevel.Error, error.Message));
				_view.SetProgress(100);
				_view.SetProgressError(error);
				return;
			}
			_view.SetProgress(100);
			_view.SetProgressDescription(string.Format(CultureInfo.CurrentUICulture, "Work completed at {0}", DateTime.Now));
			// Only a save leaves the report unchanged; every other completed work marks it as
			// changed.
			if (!(sender is SaveModelWork))
				_storeView.IsChanged = true;
			RefreshView();
		}

		void OnCellValidating(object sender, CalcViewCellValidatingEventArgs e)
		{
			RuleMessages messages = null;
			var id = e.SkuIdentifier;
			var value = e.Value == DBNull.Value ? null : e.Value;
			switch (e.ColumnName)
			{
				case SkuColumnNames.SkuName:
					// Name and tags are always checked; the numeric and lead-time cells skip the
					// check when cleared, so emptying them is allowed. Columns not listed accept
					// any value.
					messages = Scope.GetMessages(new SkuName(id, (string) value), e.ColumnName, ClientRules.ValidSkuName);
					break;
				case SkuColumnNames.StockOnHand:
					if (value != null)
						messages = Scope.GetMessages(new SkuQuantity(id, (double) value), e.ColumnName, ClientRules.ValidSkuQuantity);
					break;
				case SkuColumnNames.ServiceLevel:
					if (value != null)
						messages = Scope.GetMessages(new SkuServiceLevel(id, (double) value), e.ColumnName, ClientRules.ValidSkuServiceLevel);
					break;
				case SkuColumnNames.LeadTime:
					if (value != null)
						messages = Scope.GetMessages(new SkuLeadTime(id, (TimeSpan) value), e.ColumnName, ClientRules.ValidSkuLeadTime);
					break;
				case SkuColumnNames.Tags:
					messages = Scope.GetMessages(new SkuTag(id, SplitTags(value)), e.ColumnName, ClientRules.ValidSkuTag);
					break;
			}
			// Only errors cancel the edit; the error messages are joined one per line.
			if (messages != null && messages.IsError)
			{
				e.Cancel = true;
				e.ErrorMessage = string.Join(Environment.NewLine, messages.Select(m => m.ToString()).ToArray());
			}
		}

		static string[] SplitTags(object value)
		{
			// Empty pieces, such as those between two separators in a row, are dropped. A null
			// value converts to an empty string and so gives no tags.
			return Convert.ToString(value).Split(new[] {Constants.TagSeparator}, StringSplitOptions.RemoveEmptyEntries);
		}

		void OnCellValueChanged(object sender, CalcViewCellValueChangedEventArgs e)
		{
			ISku sku;
			// An edit on a SKU the report no longer holds is ignored.
			if (!_model.SkuCollection.TryGetValue(e.SkuIdentifier, out sku))
				return;
			var value = e.Value == DBNull.Value ? null : e.Value;
			switch (e.ColumnName)
			{
				case SkuColumnNames.SkuName: sku.Name = (string) value; break;
				case SkuColumnNames.ProductName: sku.ProductName = (string) value; break;
				case SkuColumnNames.Supplier: sku.Supplier = (string) value; break;
				case SkuColumnNames.Tags: sku.Tags = SplitTags(value); break;
				case SkuColumnNames.IsForecasted: sku.IsForecasted = (bool) value; break;
				case SkuColumnNames.StockOnHand: sku.StockOnHand = (double?) value; break;
				case SkuColumnNames.ServiceLevel: sku.ServiceLevel = (double?) value; break;
				case SkuColumnNames.LeadTime: sku.LeadTime = (TimeSpan?) value; break;
				// Columns that the grid should not let the user edit, such as reorder point or
				// MAPE, end here.
				default: throw new NotSupportedException("Unexpected cell value changed (wrong column).");
			}
			// Each edit marks the report as changed and refreshes it, so stock cover and reorder
			// point follow the new value.
			_storeView.IsChanged = true;
			RefreshView();
		}

		void OnManageEventsClick()
		{
			// Events taken from the inventory adapter only raise a warning here; otherwise this
			// click does nothing.
			if (_model.SkuCollection.IsEventsRetrieved)
			{
				AddProblem(new RuleMessage("Events", RuleLevel.Warn, "The events come from the inventory adapter; they can be seen, not edited."));
			}
		}

		void OnEventsEditing(string identifier, Action<EventValue[]> callback)
		{
			ISku sku;
			if (!_model.SkuCollection.TryGetValue(identifier, out sku))
				return;
			// Only when ManageEvents returns true is the report marked as changed, the SKU's
			// events handed to the view's callback, and the grid refreshed.
			if (_eventController.ManageEvents(new ForecastModels(_model.SkuCollection), new ForecastModel(sku)))
			{
				_storeView.IsChanged = true;
				callback(sku.Events);
				RefreshView();
			}
		}
	}
}
