namespace Lokad.SafetyStock.Async
{
	/// <summary>
	/// Drops the SKUs of the report; the next upload sends all past demand again.
	/// </summary>
	internal class ClearReportWork : CalculatorWorkBase
	{
		public ClearReportWork(ICalculatorWorkModel model) : base(model)
		{
		}

		protected override void DoWork()
		{
			DoWorkMessage("Clearing the report.");
			CalculatorWork.SkuCollection.Clear();
			CalculatorWork.LokadSettings.LastUploadedPastDemand = LokadSettings.DefaultLastUploadedDate;
		}
	}
}
