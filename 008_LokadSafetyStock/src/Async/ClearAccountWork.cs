/*
 * Deletes the dataset named by the settings prefix on the worker thread, then resets the last
 * uploaded past demand date to its default value.
 */
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock.Async
{
	internal class ClearAccountWork : CalculatorWorkBase
	{
		internal readonly ILokadSettings _settings;

		public ClearAccountWork(ICalculatorWorkModel model)
			:base(model)
		{
			Enforce.Argument(() => model);

			_settings = model.LokadSettings;
		}

		protected override void DoWork()
		{
			DoWorkMessage("Clearing the Lokad account.");

			ForecastingClient client = _settings.GetClient();

			client.DeleteDatasetAndWait(_settings.Prefix);
			// Runs only after the delete call returns, so a delete that throws leaves the stored
			// date unchanged.
			_settings.LastUploadedPastDemand = LokadSettings.DefaultLastUploadedDate;
		}
	}
}
