/*
 * Fetches forecasts from the dataset named by the settings prefix and stores each series' values
 * as the matching SKU's future demand, translating identifiers through the upload's name mapping.
 */
using System.Linq;
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock.Async
{
	internal sealed class DownloadDemandWork : CalculatorWorkBase
	{
		readonly ISkuCollection _skuCollection;
		readonly ILokadSettings _settings;

		public DownloadDemandWork(ICalculatorWorkModel model)
			:base(model)
		{
			Enforce.Argument(() => model);
			_skuCollection = model.SkuCollection;
			_settings = model.LokadSettings;
		}

		protected override void DoWork()
		{
			DoWorkMessage("Downloading demand forecasts from Lokad.");
			var client = _settings.GetClient();

			// The upload mapping yields (series name, identifier) pairs; keying by Item2 turns it
			// into an identifier-to-name lookup.
			var mappings = UploadDemandWork.GetSerieNameMappings(_skuCollection).ToDictionary(m => m.Item2, m => m.Item1);

			var forecastSeries = client.GetForecasts(_settings.Prefix, _skuCollection.Select(s => mappings[s.Identifier]).ToArray())
				.ToDictionary(f => f.Name);

			foreach(var sku in _skuCollection)
			{
				var name = mappings[sku.Identifier];
				// A SKU whose series got no forecast back keeps its existing future demand.
				if (forecastSeries.ContainsKey(name))
				{
					sku.FutureDemand = forecastSeries[name].Values;
				}
			}
		}
	}
}
