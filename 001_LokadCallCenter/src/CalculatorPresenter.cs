/*
 * Connects the file-store view, the calculator view and the problems view to a single calculator
 * model held in _model. Store-view clicks create, load or save that model as XML. Swapping models
 * detaches the old model's work events and attaches the new one's. Calculator-view clicks start
 * background work on the model, and the model's work events drive the progress display, queue list
 * and grids. Configuration dialogs get clones of the model's settings, which are copied back only
 * on finish. Grid edits go straight into the matching call queue and, like event edits and
 * completed work, mark the store view as changed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Lokad.Api;
using Lokad.CallCenter.Async;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;
using Lokad.CallCenter.Common.Serialization;
using Lokad.Client.Events;
using Lokad.Rules;
using log4net;

namespace Lokad.CallCenter
{
	public class CalculatorPresenter
	{
		private readonly ICalcModelStoreView _storeView;
		private readonly ICalculatorView _view;
		private readonly ManageEventsController _eventController;
		private readonly IReportProblemsView _problemsView;

		private readonly ILog _log = Helper.CreateClassLogger();
		/// <summary>
		/// Every load and save asks this factory for a fresh model serializer.
		/// </summary>
		private readonly ISerializerFactory _serializerFactory = new SerializerFactory();

		/// <summary>
		/// The current model. Every handler dereferences it, so InitializeModel must set it before
		/// any view event can arrive.
		/// </summary>
		private ICalculatorModel _model;

		/// <summary>
		/// All view events are subscribed before InitializeModel, so the loaded model's queue list
		/// and last refresh date are pushed into a fully wired view. Only storeView, view and
		/// problemsView are checked for null; eventController is used only when events are edited.
		/// </summary>
		public CalculatorPresenter(ICalcModelStoreView storeView, ICalculatorView view, ManageEventsController eventController, IReportProblemsView problemsView)
		{
            Enforce.Arguments(() => storeView, () => view, () => problemsView);

			_storeView = storeView;
			_view = view;
			_eventController = eventController;
			_problemsView = problemsView;

			_storeView.NewModelClick += OnNewModelClick;
			_storeView.OpenModelClick += OnOpenModelClick;
			_storeView.SaveModelClick += OnSaveModelClick;
			_storeView.SaveAsModelClick += OnSaveAsModelClick;

			_view.RetrieveClick += OnRetrieveQueueClick;
			_view.UploadClick += OnUploadDemandClick;
			_view.DownloadClick += OnDownloadDemandClick;
			_view.FullRefreshClick += OnFullRefreshClick;
			_view.CancelOperationClick += OnCancelOperationClick;
			_view.ClearAccountClick += OnClearAccountClick;
			_view.ClearReportClick += OnClearReportClick;
			_view.ExportClick += OnExportClick;
			_view.ConfigureClick += OnConfigureClick;
			_view.ValueChanged += OnValueChanged;
			_view.ValueValidating += OnValueValidating;
			_view.QueueChanged += OnQueueChanged;
			_view.QueueVisibleListChanged += OnQueueVisibleListChanged;
			_view.EventsEditing += OnEventsEditing;
			_view.SubmitFeedback += ViewOnSubmitFeedback;
			
			InitializeModel();
		}

		/// <summary>
		/// Hands the feedback callback the current connection, or Empty when GetContext finds no
		/// usable settings.
		/// </summary>
		void ViewOnSubmitFeedback(Action<Maybe<Api.ServiceConnection>> callback)
		{
		    callback(GetContext());
		}

	    /// <summary>
	    /// Returns Empty when there is no model, no settings, an empty user name or no WSDL URL.
	    /// Otherwise it returns the connection built from the model's settings.
	    /// </summary>
	    Maybe<ServiceConnection> GetContext()
	    {
            if(_model == null || _model.LokadSettings == null)
                return Maybe<ServiceConnection>.Empty;

            if (string.IsNullOrEmpty(_model.LokadSettings.UserName) || _model.LokadSettings.WsdlUrl == null)
                return Maybe<ServiceConnection>.Empty;

            return SettingsOperations.ToConnection(_model.LokadSettings);
	    }

	    /// <summary>
	    /// An identifier with no matching queue is ignored. Only when ManageEvents reports a change
	    /// is the model marked changed, the event list redisplayed and the edited events passed
	    /// back to the caller.
	    /// </summary>
	    void OnEventsEditing(string identifier, Action<EventModel[]> callback)
		{
			ICallQueue queue;

			if (!_model.Data.TryGetValue(identifier, out queue))
				return;

			if (_eventController.ManageEvents(_model.Data, queue))
			{
                _storeView.IsChanged = true;
				_view.DisplayEvents(queue.Events, _model.Data.CanEditEvents);
                callback(queue.Events);
			}
		}

	    /// <summary>
	    /// The old model is detached before the new one is attached, so its work events no longer
	    /// reach this presenter. An empty LastStorePath makes the next Save ask for a path. The
	    /// configurator opens only after _model is replaced, so it shows the new model's settings.
	    /// </summary>
	    void OnNewModelClick(object sender, EventArgs args)
	    {
	        ICalculatorModel newModel = CreateNewModel();

	        DetachFromModel(_model);
			AttachToModel(newModel);

	        _model = newModel;

	        _storeView.LastStorePath = "";
	        _storeView.IsChanged = false;

			ICalcConfigView calcConfigView = _view.CreateConfigurator();

			AttachToConfigurator(calcConfigView);
	    }

	    /// <summary>
	    /// The file is loaded before anything is detached, so a failed load leaves the current
	    /// model, its path and its changed flag in place. The error is then logged and shown.
	    /// </summary>
	    void OnOpenModelClick(object sender, EventArgs args)
	    {
	        if (!_storeView.GetPathForOpen())
	            return;

	        try
	        {
	            ICalculatorModel newModel = LoadModel(_storeView.LastAskedPath);

	            DetachFromModel(_model);

	            _model = newModel;

	            AttachToModel(newModel);

	            _storeView.LastStorePath = _storeView.LastAskedPath;
            	_storeView.IsChanged = false;
			}
	        catch (Exception e)
	        {
				if (_log.IsErrorEnabled)
				{
					var message = string.Format(CultureInfo.InvariantCulture, "Failed to load _model from {0}", _storeView.LastAskedPath);

					_log.Error(message, e);
				}

	        	_storeView.ReportOpenError(e.Message);
	        }
	    }

	    /// <summary>
	    /// Saves to the last stored path, asking for one only when there is none. A cancelled
	    /// dialog returns without saving. A failed save keeps IsChanged set and the old path.
	    /// </summary>
	    void OnSaveModelClick(object sender, EventArgs args)
	    {
	        string lastStorePath = _storeView.LastStorePath;

	        if (string.IsNullOrEmpty(lastStorePath))
	        {
	            if (!_storeView.GetPathForSave())
	                return;

	            lastStorePath = _storeView.LastAskedPath;
	        }

	        try
	        {
	            SaveModel(lastStorePath);

	            _storeView.LastStorePath = lastStorePath;
	        	_storeView.IsChanged = false;
			}
	        catch (Exception e)
	        {
				if (_log.IsErrorEnabled)
				{
					var message = string.Format(CultureInfo.InvariantCulture, "Failed to save _model to {0}", lastStorePath);

					_log.Error(message, e);
				}

	        	_storeView.ReportSaveError(e.Message);
	        }
	    }

	    /// <summary>
	    /// Always asks for a path. The chosen path becomes the stored path only if the save
	    /// succeeds.
	    /// </summary>
	    void OnSaveAsModelClick(object sender, EventArgs args)
	    {
	        if (!_storeView.GetPathForSave()) 
                return;
	        
            string lastAskedPath = _storeView.LastAskedPath;
	        
            try
	        {
	            SaveModel(lastAskedPath);

	            _storeView.LastStorePath = lastAskedPath;
            	_storeView.IsChanged = false;
			}
	        catch (Exception e)
	        {
				if (_log.IsErrorEnabled)
				{
					var message = string.Format(CultureInfo.InvariantCulture, "Failed to save _model to {0}", lastAskedPath);

					_log.Error(message, e);
				}

	        	_storeView.ReportSaveError(e.Message);
	        }
	    }

		/// <summary>
		/// Retrieving queues needs an adapter factory. Without one, the configurator opens instead
		/// and nothing is started.
		/// </summary>
		void OnRetrieveQueueClick(object sender, EventArgs args)
		{
            if(StartWizardIfNeededByAdapter())
				return;

			_view.SetProgressDescription("Retrieving queues...");
			_model.StartRetrieveQueue();
		}

		/// <summary>
		/// Uploading and downloading need Lokad settings. Without them, the configurator opens
		/// instead of starting work.
		/// </summary>
		void OnUploadDemandClick(object sender, EventArgs args)
		{
            if(StartWizardIfNeededByConnection())
                return;

			_view.SetProgressDescription("Uploading past queues...");
			_model.StartUploadPastQueue();
		}

		void OnDownloadDemandClick(object sender, EventArgs args)
		{
            if(StartWizardIfNeededByConnection())
                return;

			_view.SetProgressDescription("Downloading future queues...");
			_model.StartDownloadFutureQueue();
		}

		/// <summary>
		/// A full refresh needs both an adapter factory and Lokad settings. Each check stops the
		/// refresh once the configurator has been opened.
		/// </summary>
		void OnFullRefreshClick(object sender, EventArgs e)
		{
            if(StartWizardIfNeededByAdapter())
				return;
			
            if (StartWizardIfNeededByConnection())
				return;

			_view.SetProgressDescription("Starting full report refresh...");
			_model.StartFullRefresh();
		}

        /// <summary>Starts wizard.</summary>
        /// <returns><value>true</value> if wizard was started; <value>false</value> otherwise</returns>
        bool StartWizardIfNeededByConnection()
        {
            // Only a missing settings object opens the configurator. An empty user name or URL
            // does not stop the work from starting here.
            if (_model.LokadSettings == null)
            {
                OnConfigureClick(this, EventArgs.Empty);

                return true;
            }

            return false;
        }

        /// <summary>Starts wizard.</summary>
        /// <returns><value>true</value> if wizard was started; <value>false</value> otherwise</returns>
        bool StartWizardIfNeededByAdapter()
        {
            // Only a null adapter factory opens the configurator. Adapter settings are not
            // checked.
            if (_model.AdapterFactory == null)
            {
                OnConfigureClick(this, EventArgs.Empty);

                return true;
            }

            return false;
        }

		void OnExportClick(object sender, EventArgs args)
		{
			_view.SetProgressDescription("Exporting data...");
			_model.StartExport();
		}

		void OnCancelOperationClick(object sender, EventArgs e)
		{
			_model.CancelWork();
		}

		void OnClearAccountClick(object sender, EventArgs args)
		{
			_view.SetProgressDescription("Clearing account...");
			_model.StartClearAccount();
		}

		void OnClearReportClick(object sender, EventArgs args)
		{
			_view.SetProgressDescription("Clearing local data...");
			_model.StartClearReport();
		}

		/// <summary>
		/// Each run of work restarts the progress bar from zero.
		/// </summary>
		void OnWorkStarted()
		{
			_view.SetProgress(0);
		}

		void OnWorkProgress(int args)
		{
			_view.SetProgress(args);
		}

		void OnWorkMessage(string args)
		{
			_view.SetProgressDescription(args);
		}

		/// <summary>
		/// A cancelled run leaves the display as it was. On success, the progress bar is filled and
		/// the model is marked changed because the work altered its data. The queue list is then
		/// reloaded, the grid for the selected queue is refreshed in the current view mode, and the
		/// last full refresh date is shown.
		/// </summary>
		void OnWorkCompleted(bool isCanceled)
		{
			if (!isCanceled)
			{
				_view.SetProgress(100);
				_view.SetProgressDescription(string.Format(CultureInfo.CurrentUICulture,"Work completed at {0}", SystemUtil.Now));

                _storeView.IsChanged = true;
                
                _view.SetQueuesList(_model.GetQueuesList());
				
                ICallQueueSettings selectedQueue = _view.GetSelectedQueue();

                if (selectedQueue != null)
				{
					CallQueueViewModes listViewType = _view.GetQueueVisibleList();

                    UpdateDisplayList(selectedQueue, listViewType);
				}
			    _view.SetLastFullRefresh(_model.LokadSettings.LastFullRefresh);
            }
		}

		/// <summary>
		/// A failure fills the progress bar and shows the error, but does not mark the model
		/// changed.
		/// </summary>
		void OnWorkFailed(Exception args)
		{
			_view.SetProgress(100);
			_view.SetProgressError(args);
		}

		/// <summary>
		/// The warning text replaces the progress description and is logged at warning level when
		/// that level is enabled.
		/// </summary>
		void OnWorkWarning(Exception e)
		{
			_view.SetProgressDescription(e.Message);

			if (_log.IsWarnEnabled)
			{
				_log.Warn(e.Message, e);
			}
		}

		void OnConfigureClick(object sender, EventArgs args)
		{
			ICalcConfigView configView = _view.CreateConfigurator();
			AttachToConfigurator(configView);
		}

		/// <summary>
		/// Finish and cancel are subscribed before Execute, so the dialog can end the
		/// configuration. Report and adapter settings are passed as clones, so edits in a cancelled
		/// dialog never reach the model. The adapter factory is passed as the same object.
		/// </summary>
		void AttachToConfigurator(ICalcConfigView configView)
		{
            Enforce.Argument(()=>configView);

			configView.CancelConfiguration += OnCancelConfiguration;
			configView.FinishConfiguration += OnFinishConfiguration;

            configView.BindConnection(SettingsOperations.ToConnection(_model.LokadSettings));

			configView.ReportSettings = _model.ReportSettings.Clone() as IReportSettings;
            configView.AdapterSettings = _model.AdapterSettings.Clone() as CallLogsAdapterSettings;
			configView.AdapterFactory = _model.AdapterFactory;

			configView.Execute();
		}

		/// <summary>
		/// Unsubscribing both handlers keeps a later dialog from calling back into this one's
		/// handlers. On save, the settings are cloned again so the dialog's objects are not shared
		/// with the model. The connection is copied into the model's existing LokadSettings object
		/// rather than replacing it.
		/// </summary>
		void DetachFromConfigurator(ICalcConfigView configView, bool save)
		{
            Enforce.Argument(() => configView);

			configView.CancelConfiguration -= OnCancelConfiguration;
			configView.FinishConfiguration -= OnFinishConfiguration;

			if (save)
			{
				_model.AdapterFactory = configView.AdapterFactory;
                _model.AdapterSettings = configView.AdapterSettings.Clone() as CallLogsAdapterSettings;

				SettingsOperations.Copy(configView.GetConnection(), _model.LokadSettings);

				_model.ReportSettings = configView.ReportSettings.Clone() as IReportSettings;
			}
		}

		void OnCancelConfiguration(object sender, EventArgs args)
		{
			// The sender must be the configuration view that raised the event, because it is cast
			// directly.
			DetachFromConfigurator((ICalcConfigView) sender, false);
		}

		void OnFinishConfiguration(object sender, EventArgs args)
		{
			DetachFromConfigurator((ICalcConfigView) sender, true);
		}

		/// <summary>
		/// Marks the model changed even when no queue matches the identifier. Each named column
		/// casts e.Value to that property's exact type, so a value of another type throws
		/// InvalidCastException.
		/// </summary>
		void OnValueChanged(object sender, CalcViewCellValueChangedEventArgs e)
		{
			_storeView.IsChanged = true;

			ICallQueue callQueue;

			if (_model.Data.TryGetValue(e.Identifier, out callQueue))
			{
				switch (e.PropertyName)
				{
					case "ServiceLevel":
					{
						callQueue.ServiceLevel = (double) e.Value;

						return;
					}
					case "AverageCallDuration":
					{
						callQueue.AverageCallDuration = (TimeSpan) e.Value;

						return;
					}
					case "AverageSpeedOfAnswer":
					{
						callQueue.AverageSpeedOfAnswer = (TimeSpan) e.Value;
						
						return;
					}
					case "AverageWrapUpDuration":
					{
						callQueue.AverageWrapUpDuration = (TimeSpan) e.Value;

						return;
					}
					case "IsForecasted":
					{
						callQueue.IsForecasted = (bool) e.Value;
						return;
					}
				}

				// A FutureDemand column updates the planned agent count whose time equals the
				// edited time. If the queue has no such time, or no counts at all, the edit is
				// dropped silently.
				if (e.PropertyName.StartsWith("FutureDemand"))
				{
					TimeValue tv = (TimeValue) e.Value;

					if (callQueue.PlannedAgentCounts != null)
					{
					    for (int i = 0; i < callQueue.PlannedAgentCounts.Length; i++)
					    {
					        if (tv.Time.Equals(callQueue.PlannedAgentCounts[i].Time))
					        {
								// The modified flag only ever turns on. For example, editing 3 to
								// 3 leaves it as it was, editing 3 to 4 sets it, and editing back
								// to 3 keeps it set.
								callQueue.PlannedAgentCountModified[i] |= !callQueue.PlannedAgentCounts[i].Value.Equals(tv.Value);

								callQueue.PlannedAgentCounts[i].Value = tv.Value;

					            return;
					        }
					    }
					}

					return;
				}

				// Any other column name on a known queue is rejected here.
				throw new NotSupportedException("Unexpected cell value changed (wrong column).");
			}
		}

		static void OnValueValidating(CalcViewCellValueValidatingEventArgs e)
		{
		}

		void OnQueueChanged(ICallQueueSettings queue)
		{
			CallQueueViewModes viewType = _view.GetQueueVisibleList();

            UpdateDisplayList(queue, viewType);
		}

		/// <summary>
		/// With no queue selected, switching the view mode changes nothing.
		/// </summary>
		void OnQueueVisibleListChanged(CallQueueViewModes e)
		{
			ICallQueueSettings queue = _view.GetSelectedQueue();

			if (queue != null)
			{
				UpdateDisplayList(queue, e);
			}
		}

		/// <summary>
		/// Only the grid for the given mode is rebound; a null queue clears that grid. A known
		/// queue with no events shows an empty list, while a null or unknown queue passes null to
		/// the event display.
		/// </summary>
		void UpdateDisplayList(ICallQueueSettings queue, CallQueueViewModes listType)
		{
			switch (listType)
			{
				case CallQueueViewModes.Volumes:
				{
					if (queue == null)
					{
						_view.SetCallLogsDataSource(null);
					}
					else
					{
						_view.SetCallLogsDataSource(_model.GetCallLogsDataTable(queue.Identifier));
					}
					break;
				}
				case CallQueueViewModes.Agents:
				{
					if (queue == null)
					{
						_view.SetAgentLogsDataSource(null);
					}
					else
					{
						_view.SetAgentLogsDataSource(_model.GetAgentLogsDataTable(queue.Identifier));
					}
					break;
				}
			}

			ICallQueue callQueue;

			if (queue != null && _model.Data.TryGetValue(queue.Identifier, out callQueue))
			{
				_view.DisplayEvents(callQueue.Events ?? new EventModel[0], _model.Data.CanEditEvents);
			}
			else
			{
				_view.DisplayEvents(null, _model.Data.CanEditEvents);
			}
		}

		/// <summary>
		/// Builds a model with fresh default report, Lokad and adapter settings. Everything else is
		/// left as CalculatorModel's initializer sets it.
		/// </summary>
		static ICalculatorModel CreateNewModel()
		{
	        return new CalculatorModel
	                       {
	                           ReportSettings = new CallCenterReportSettings(),
	                           LokadSettings = new LokadSettings(),
                               AdapterSettings = new CallLogsAdapterSettings()
	                       };
		}

		ICalculatorModel LoadModel(string path)
		{
			// Clearing XmlResolver stops the reader from fetching external DTDs or entities named
			// in the file.
			using (var reader = new XmlTextReader(path))
			{
				reader.XmlResolver = null;

			    IDataSerializer<ICalculatorModel> serializer = _serializerFactory.CreateSerializer<ICalculatorModel>();

			    ICalculatorModel model = serializer.Load(reader);
			    // A file of another kind reads as no model; it is refused so the current one stays.
			    if (model == null)
			        throw new SerializationException("The file is not a call center report.", reader);

			    return model;
			}
		}

		/// <summary>
		/// Tries the last stored path first. Any load failure is logged, and the code falls back to
		/// a new model with an empty path, so startup does not fail on a bad or missing file.
		/// </summary>
		void InitializeModel()
		{
			ICalculatorModel model = null;

			string lastStorePath = _storeView.LastStorePath;

			if (!string.IsNullOrEmpty(lastStorePath))
			{
				try
				{
					model = LoadModel(lastStorePath);
					_storeView.LastStorePath = lastStorePath;
				}
				catch (Exception e)
				{
					if (_log.IsErrorEnabled)
					{
						var message = string.Format(CultureInfo.InvariantCulture, "Failed to load _model from {0}. New _model created.", lastStorePath);

						_log.Error(message, e);
					}	
				}
			}

			if (model == null)
			{
				model = CreateNewModel();

				_storeView.LastStorePath = "";
			}

			_model = model;
			AttachToModel(model);
		}

		/// <summary>
		/// Writes the current model as indented UTF-8 XML. The using block closes the file even
		/// when Save throws.
		/// </summary>
		void SaveModel(string path)
		{
			using (var writer = new XmlTextWriter(path, Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;

                IDataSerializer<ICalculatorModel> serializer = _serializerFactory.CreateSerializer<ICalculatorModel>();

				serializer.Save(writer, _model);
			}
		}


		/// <summary>
		/// Subscribes all seven work events, then shows the model's queue list and last full
		/// refresh date and clears any reported problems. The model's LokadSettings must not be
		/// null.
		/// </summary>
		void AttachToModel(ICalculatorModel calculatorModel)
		{
            Enforce.Argument(() => calculatorModel);

			calculatorModel.WorkStarted += OnWorkStarted;
			calculatorModel.WorkProgress += OnWorkProgress;
			calculatorModel.WorkMessage += OnWorkMessage;
			calculatorModel.WorkCompleted += OnWorkCompleted;
			calculatorModel.WorkFailed += OnWorkFailed;
			calculatorModel.WorkWarning += OnWorkWarning;
            calculatorModel.WorkProblemDetected += OnWorkProblemDetected;

            _view.SetQueuesList(calculatorModel.GetQueuesList());
            _view.SetLastFullRefresh(calculatorModel.LokadSettings.LastFullRefresh);
            _problemsView.SetReportedProblems(new RuleMessage[0]);
		}

        /// <summary>
        /// Unsubscribes the same seven handlers that AttachToModel added. It blanks the refresh
        /// date and problems, but leaves the queue list for the next AttachToModel to replace.
        /// </summary>
        void DetachFromModel(ICalculatorModel calculatorModel)
		{
            Enforce.Argument(() => calculatorModel);

			calculatorModel.WorkStarted -= OnWorkStarted;
			calculatorModel.WorkProgress -= OnWorkProgress;
			calculatorModel.WorkMessage -= OnWorkMessage;
			calculatorModel.WorkCompleted -= OnWorkCompleted;
			calculatorModel.WorkFailed -= OnWorkFailed;
			calculatorModel.WorkWarning -= OnWorkWarning;
            calculatorModel.WorkProblemDetected -= OnWorkProblemDetected;

            _view.SetLastFullRefresh(DateTime.MinValue);
            _problemsView.SetReportedProblems(new RuleMessage[0]);
        }

        /// <summary>
        /// Each detected problem replaces the displayed list, so only the most recent one is shown.
        /// </summary>
        void OnWorkProblemDetected(RuleMessage problem)
        {
            _problemsView.SetReportedProblems(new[] { problem });
        }
	}
}
