/*
 * Declares the user-interface contracts: a configuration dialog that edits report and adapter
 * settings and holds a service connection, a store view for creating, opening and saving models,
 * and the main calculator view. The main view raises events for each command, for cell edits, for
 * queue selection and for event editing. It receives progress, queue lists, data tables and events
 * to display.
 */
namespace Lokad.CallCenter
{
    using System;
    using System.Collections.Generic;
    using System.Data;
	using Lokad;
	using Lokad.Client.Events;
	using Lokad.Api;

    /// <summary>
    /// Selects whether the queue list shows call volumes or agent counts. It is read with
    /// GetQueueVisibleList and reported through QueueVisibleListChanged.
    /// </summary>
    public enum CallQueueViewModes
    {
        Volumes,
        Agents
    }

	public interface ICalcConfigView
	{
		IReportSettings ReportSettings { get; set; }
		CallLogsAdapter.ICallLogsAdapterFactory AdapterFactory { get; set; }
		CallLogsAdapter.CallLogsAdapterSettings AdapterSettings { get; set; }

		event EventHandler CancelConfiguration;
		event EventHandler FinishConfiguration;

		void Execute();
		void BindConnection(ServiceConnection serviceConnection);
		ServiceConnection GetConnection();
	}

    public interface ICalcModelStoreView
    {
        event EventHandler NewModelClick;
        event EventHandler OpenModelClick;
        event EventHandler SaveModelClick;
        event EventHandler SaveAsModelClick;

        bool IsChanged { get; set; }
        string LastStorePath { get;set;}
        bool GetPathForOpen();
        bool GetPathForSave();
        string LastAskedPath { get; }
        void ReportOpenError(string message);
        void ReportSaveError(string message);
    }

    
	public interface ICalculatorView
	{
		event EventHandler RetrieveClick; 
		event EventHandler UploadClick;
		event EventHandler DownloadClick;
        event EventHandler FullRefreshClick;
        event EventHandler CancelOperationClick;
        event EventHandler ClearAccountClick;
        event EventHandler ClearReportClick;
        event EventHandler ExportClick;
        event EventHandler ConfigureClick;
		event EventHandler<CalcViewCellValueChangedEventArgs> ValueChanged;
		event Action<CalcViewCellValueValidatingEventArgs> ValueValidating;
		event Action<ICallQueueSettings> QueueChanged;
        event Action<CallQueueViewModes> QueueVisibleListChanged;
        event QueueEditingHandler<EventModel[]> EventsEditing;
        /// <summary>
        /// The handler is given a callback that takes an optional service connection.
        /// </summary>
        event Action<Action<Maybe<ServiceConnection>>> SubmitFeedback;

		void SetProgress(int progressPercentage);
		void SetProgressDescription(string text);
        void SetProgressError(Exception ex);
        
		ICalcConfigView CreateConfigurator();
        CallQueueViewModes GetQueueVisibleList();
		ICallQueueSettings GetSelectedQueue();
		void SetQueuesList(IList<ICallQueueSettings> queues);
		DataTable GetCallLogsDataSource();
		void SetCallLogsDataSource(DataTable table);
		DataTable GetAgentLogsDataSource();
		void SetAgentLogsDataSource(DataTable table);
	    /// <summary>
	    /// canEditEvents tells whether the shown events may be changed. The queue collection's
	    /// CanEditEvents gives false once events came from the source.
	    /// </summary>
	    void DisplayEvents(ICollection<EventModel> events, bool canEditEvents);

		void SetLastFullRefresh(DateTime lastFullRefresh);
	}

}
