/*
 * Background work that empties the model's local call data and resets the last uploaded
 * past-demand date to its default.
 */
using Lokad.CallCenter.DataSource;

namespace Lokad.CallCenter.Async
{
	public class ClearReportWork : CalculatorWorkBase
	{
		public ClearReportWork(ICalculatorModel model) : base(model)
		{
		}

	    protected internal override void DoWork()
		{
	        Model.Data.Clear();
            Model.LokadSettings.LastUploadedPastDemand = LokadSettings.DefaultLastUploadedDate;
		}
	}
}
