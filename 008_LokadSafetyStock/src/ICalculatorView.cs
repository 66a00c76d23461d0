using System;
using System.Data;
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock
{
	public interface ICalculatorView
	{
		event EventHandler RetrieveInventoryClick;
		event EventHandler UploadDemandClick;
		event EventHandler DownloadDemandClick;
		event EventHandler FullRefreshClick;
		event EventHandler CancelOperationClick;
		event EventHandler ClearAccountClick;
		event EventHandler ClearReportClick;
		event EventHandler ExportInventoryClick;
		event EventHandler ConfigureClick;
		event SkuEditingHandler<EventValue[]> EventsEditing;
		event Action ManageEventsClick;
		
		event EventHandler<CalcViewCellValueChangedEventArgs> CellValueChanged;
		event EventHandler<CalcViewCellValidatingEventArgs> CellValidating;

		/// <summary>
		/// This is the method which sets the datasource on the view.
		/// </summary>
		void SetDataSource(DataTable table);
		/// <summary>
		/// This is the method which gets the datasource from the view.
		/// </summary>
		DataTable GetDataSource();

		void SetProgress(int progressPercentage);
		void SetProgressDescription(string text);
		void SetProgressError(Exception ex);
		void SetLastFullRefresh(DateTime? lastFullRefresh);
		ICalcConfigView CreateConfigurator();
		
		void SetReorderPointsAvailability(bool reorderPointsAreExportable);
	}
}
