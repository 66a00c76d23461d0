/*
 * Defines what view-side code and background work use from the calculator model. It pairs events
 * with raiser methods for work start, progress, messages, completion, failure, warnings and
 * problems. It also exposes settings, the queue collection, and the operations that start or
 * cancel work. RetrieveQueueWork reports through these raisers and fills Data.
 */
namespace Lokad.CallCenter
{
    using System;
    using System.Collections.Generic;
    using CallLogsAdapter;
    using DataSource;
    using Lokad.Api;
	using Lokad.Client;
	using Lokad.Rules;

    /// <summary>
	/// Interface to exchange data between view and model.
	/// </summary>
	public interface ICalculatorModel
	{
		#region Events and event listeners setups

		event Action WorkStarted;
		void DoWorkStarted();

		event Action<int> WorkProgress;
		void DoWorkProgress(int progressPercentage);

		event Action<string> WorkMessage;
		void DoWorkMessage(string message);

		event Action<bool> WorkCompleted;
		void DoWorkCompleted(bool isCanceled);

		event Action<Exception> WorkFailed;
		void DoWorkFailed(Exception error);

		event Action<Exception> WorkWarning;
		void DoWorkWarning(Exception warning);

		event Action<RuleMessage> WorkProblemDetected;
		/// <summary>
		/// RetrieveQueueWork sends an Error-level message here when a retrieval takes 30 minutes or
		/// longer.
		/// </summary>
		void ReportProblem(RuleMessage problem);

		#endregion

		#region Configuration settings

		ILokadSettings LokadSettings { get; set; }
		IReportSettings ReportSettings { get; set; }
		
		ICallLogsAdapterFactory AdapterFactory { get; set; }
		CallLogsAdapterSettings AdapterSettings { get; set; }
		
		#endregion
		
		#region Data

		IQueueCollection Data { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// RetrieveQueueWork calls this once per run and uses the returned adapter for every
		/// request.
		/// </summary>
		ICallLogsAdapter GetCallLogsAdapter();
		
		void StartRetrieveQueue();
		void StartUploadPastQueue();
		void StartDownloadFutureQueue();
		void StartClearAccount();
        void StartClearReport();
        void StartFullRefresh();
        void StartExport();

		void CancelWork();
		
		IList<ICallQueueSettings> GetQueuesList();

	    CallLogsDataTable GetCallLogsDataTable(string queueId);
	    AgentLogsDataTable GetAgentLogsDataTable(string queueId);
        
        #endregion
	}
}
