using System.Threading;
using Lokad.Forecasting.Client;

namespace Lokad.CallCenter.Async
{
	public class WaitWork : CalculatorWorkBase
	{
		private readonly ILokadSettings _settings;

		public WaitWork(ICalculatorModel model) : base(model)
		{
			_settings = model.LokadSettings;
		}

		protected internal override void DoWork()
		{
			DoWorkMessage("Waiting for forecast computation.");
			ForecastingClient client = _settings.GetClient();

			// Polls every 30 seconds until the service accepts the compute trigger; there is no
			// timeout, so this blocks as long as it keeps returning false.
			while (false == client.TriggerForecastCompute(_settings.Prefix))
			{
				Thread.Sleep(30.Seconds());
			}
		}
	}
}
