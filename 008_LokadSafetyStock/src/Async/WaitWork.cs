/*
 * Asks the forecasting service to trigger forecast computation for the configured prefix and
 * retries every 30 seconds until it returns true or cancellation is requested; cancellation is
 * noticed only between sleeps.
 */
using System.Threading;
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock.Async
{
	/// <summary>
	/// Work that waits for forecast compute to complete
	/// </summary>
	internal class WaitWork : CalculatorWorkBase
	{
		private readonly ILokadSettings _settings;

		public WaitWork(ICalculatorWorkModel calculatorModel) : base(calculatorModel)
		{
			_settings = calculatorModel.LokadSettings;
		}

		protected override void DoWork()
		{
			DoWorkMessage("Waiting for forecast computation.");
			ForecastingClient client = _settings.GetClient();

			while (!IsCancellationPending && !client.TriggerForecastCompute(_settings.Prefix))
			{
				Thread.Sleep(30.Seconds());
			}
		}
	}
}
