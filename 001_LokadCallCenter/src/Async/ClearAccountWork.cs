/*
 * Background work that deletes the account's dataset under the configured prefix, waits for the
 * deletion, then resets the last uploaded past-demand date to its default.
 */
using Lokad.Forecasting.Client;

namespace Lokad.CallCenter.Async
{
	class ClearAccountWork : CalculatorWorkBase
	{
		private readonly ILokadSettings _settings;

		public ClearAccountWork(ICalculatorModel model) : base(model)
		{
			_settings = model.LokadSettings;
		}

		protected internal override void DoWork()
		{
			DoWorkMessage("Clearing the Lokad account.");

			ForecastingClient client = _settings.GetClient();

			client.DeleteDatasetAndWait(_settings.Prefix);
			_settings.LastUploadedPastDemand = LokadSettings.DefaultLastUploadedDate;
		}
	}
}
