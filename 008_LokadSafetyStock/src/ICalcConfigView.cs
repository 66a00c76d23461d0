/*
 * View contract for configuration: exposes report and adapter settings, raises cancel or finish
 * events, and binds or returns a legacy service connection.
 */
using System;

namespace Lokad.SafetyStock
{
	public interface ICalcConfigView
	{
		IReportSettings ReportSettings { get; }
		IInventoryAdapterFactory AdapterFactory { get; set; }
		InventoryAdapterSettings AdapterSettings { get; }

		event EventHandler CancelConfiguration;
		event EventHandler FinishConfiguration;

		void Execute();
		void BindConnection(Api.Legacy.ServiceConnection serviceConnection);
		Api.Legacy.ServiceConnection GetConnection();
	}
}
