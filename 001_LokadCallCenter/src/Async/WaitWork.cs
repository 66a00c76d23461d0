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
			// timeout, but progress is reported each second, so a cancel stops the wait.
			while (false == client.TriggerForecastCompute(_settings.Prefix))
			{
				for (var second = 0; second < 30; second++)
				{
					DoWorkProgress(50);
					Thread.Sleep(1.Seconds());
				}
			}
		}
	}
}
