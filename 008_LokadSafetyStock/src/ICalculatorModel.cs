using System;
using Lokad.Api.Legacy;
using Lokad.Rules;
using Lokad.SafetyStock.DataSource;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Keeps track of long running works regarding Sku and their status
	/// </summary>
	public interface ICalculatorModel
	{
		/// <summary>
		/// Occurs when the model knows that express long running work has began.
		/// </summary>
		event EventHandler<EventArgs> WorkStarted;

		/// <summary>
		/// Occurs when the model knows about a long running ajob progress
		/// </summary>
		event EventHandler<WorkProgressEventArgs> WorkProgress;

		/// <summary>
		/// Occurs when the model knows about a long running job message
		/// </summary>
		event EventHandler<WorkMessageEventArgs> WorkMessage;

		/// <summary>
		/// Occurs when the model knows about a long running job completion
		/// </summary>
		event EventHandler<WorkCompletedEventArgs> WorkCompleted;

		/// <summary>
		/// Occurs when the model knows about a long running job occuring a non critical situation
		/// </summary>
		event EventHandler<WorkWarningEventArgs> WorkWarning;

		/// <summary>
		/// Occurs when the model knows about a long running job occuring a problem that was not detected externally.
		/// </summary>
		event Action<RuleMessage> WorkProblemDetected;

		/// <summary>
		/// Starts retrieving inventory.
		/// </summary>
		void StartRetrieveInventory();

		/// <summary>
		/// Starts uploading the past demand.
		/// </summary>
		void StartUploadPastDemand();

		/// <summary>
		/// Starts downloading future demand.
		/// </summary>
		void StartDownloadFutureDemand();

		/// <summary>
		/// Starts a full refresh.
		/// </summary>
		void StartFullRefresh(ICalcModelStoreView storeView);

		/// <summary>
		/// Starts a clear account operation
		/// </summary>
		void StartClearAccount();

		/// <summary>
		/// Starts a clear report operation.
		/// </summary>
		void StartClearReport();

		/// <summary>
		/// Starts an export inventory operation
		/// </summary>
		void StartExportInventory();

		/// <summary>
		/// Gets whether the model is doing a long running operation.
		/// </summary>
		bool IsBusy { get; }

		/// <summary>
		/// Occurs while doing a refresh or an export, cancels it when possible.
		/// </summary>
		void CancelWork();

		/// <summary>
		/// Gets the datatable that current model has.
		/// </summary>
		/// <returns></returns>
		SkuDataTable GetDataTable();
		ISkuCollection SkuCollection { get; set; }

		ILokadSettings LokadSettings { get; set; }
		IReportSettings ReportSettings { get; set; }
		InventoryAdapterSettings AdapterSettings { get; set; }
		WorksSettings WorksSettings { get; set; }
		IInventoryAdapterFactory AdapterFactory { get; set; }
	}
}
