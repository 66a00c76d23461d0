/*
 * Downloads demand forecasts for every queue flagged as forecasted and writes them into the
 * model's queues. Series names come from UploadPastQueueWork's mappings, and forecasts are fetched
 * in one call and matched back to queues by name. For each queue with a non-empty forecast,
 * SetForecast stores the call counts and error. It then realigns the planned agent counts and
 * their modified flags so that index 0 matches the first forecast time. Last, it recomputes the
 * agent counts from the forecast, keeping any point the user marked modified.
 */
using System;
using System.Linq;
using Lokad.Api;
using Lokad.Forecasting.Client;
using TimeValue = Lokad.Api.TimeValue;

namespace Lokad.CallCenter.Async
{
	internal class DownloadFutureQueueWork : CalculatorWorkBase
	{
		private readonly ILokadSettings _settings;
		private readonly IReportSettings _reportSettings;
		private readonly IQueueCollection _queues;

		public DownloadFutureQueueWork(ICalculatorModel model)
			: base(model)
		{
			// The settings are copied through Clone, but _queues is the model's own collection, so
			// SetForecast changes the model's queues directly.
			_settings = (ILokadSettings)model.LokadSettings.Clone();
			_reportSettings = (IReportSettings)model.ReportSettings.Clone();
			_queues = model.Data;
		}

		protected internal override void DoWork()
		{
			DoWorkMessage("Downloading demand forecasts from Lokad.");
			ForecastingClient client = _settings.GetClient();
			// Each pair is turned around so that the key is the queue identifier (Item2) and the
			// value is the series name (Item1); ToDictionary throws if two pairs share an
			// identifier.
			var mappings = UploadPastQueueWork.GetSerieNameMappings(_queues.Where(s => s.IsForecasted))
				.ToDictionary(m => m.Item2, m => m.Item1);
			// Forecasts are keyed by series name, and a duplicate name from the service makes
			// ToDictionary throw.
			var forecasts = client
				.GetForecasts(
					_settings.Prefix,
					mappings.Values.ToArray())
				.ToDictionary(f => f.Name);
			foreach (var q in _queues.Where(s => mappings.ContainsKey(s.Identifier)))
			{
				var serieName = mappings[q.Identifier];
				// A queue whose series got no forecast back keeps its old values.
				if (!forecasts.ContainsKey(serieName)) continue;
				var forecast = forecasts[serieName];
				DoWorkProgress(50);
				// An empty forecast leaves the queue as it was.
				if (!forecast.Values.Any()) continue;
				// For example, accuracies of 0.9 and 0.8 average to 0.85, which gives an Error of
				// 0.15.
				SetForecast(q, new Forecast
				{
					// The service gives the accuracy; the error is what it lacks.
					Error = 1 - forecast.Values.Average(tv => tv.Accuracy),
					Values = forecast.Values.Convert(tv => new TimeValue
					{
						Time = tv.Time,
						Value = tv.Value
					})
				});
			}			
		}

		/// <summary>Copies a forecast to internal collections</summary>
		private void SetForecast(ICallQueue queue, Forecast forecast)
		{
			// This must be set first, because the realignment below reads ForecastedCallCounts[0].
			// The caller's Any check ensures that element exists.
			queue.ForecastedCallCounts = forecast.Values;
			queue.Mape = forecast.Error;

			//Updating PlannedAgentCounts
			if(queue.PlannedAgentCounts != null)
			{
				//Updating counters
				var beginTime = queue.ForecastedCallCounts[0].Time;
				// startCounter becomes the first planned index at or after the first forecast
				// time. Example: planned at 8:00, 9:00 and 10:00 with the forecast starting at
				// 9:00 gives 1. If no planned time qualifies, it equals the array length.
				var startCounter = 0;
				for (; startCounter < queue.PlannedAgentCounts.Length; startCounter++)
				{
					if (queue.PlannedAgentCounts[startCounter].Time >= beginTime)
						break;
				}
				// Both arrays are sized to the forecast so their indices line up with forecast
				// points. Positions past the old plan get a default TimeValue and a false flag.
				var newModified = new bool[queue.ForecastedCallCounts.Length];
				var shifted = new TimeValue[newModified.Length];
				for (int i = 0; i < newModified.Length; i++)
				{
					// This assumes PlannedAgentCountModified is at least as long as
					// PlannedAgentCounts.
					newModified[i] = i + startCounter < queue.PlannedAgentCounts.Length
						                 ? queue.PlannedAgentCountModified[i + startCounter]
						                 : false;
					shifted[i] = i + startCounter >= queue.PlannedAgentCounts.Length
						                              ? new TimeValue()
						                              : queue.PlannedAgentCounts[i + startCounter];
				}
				queue.PlannedAgentCounts = shifted;
				queue.PlannedAgentCountModified = newModified;
			}
			else
			{
				// When there is no plan yet, all flags are false and PlannedAgentCounts stays
				// null, so every point below is computed fresh.
				queue.PlannedAgentCountModified = new bool[queue.ForecastedCallCounts.Length];
			}

			var plannedCounts = new TimeValue[queue.ForecastedCallCounts.Length];
			for (int i = 0; i < queue.ForecastedCallCounts.Length; i++)
			{
				// Each agent count is derived from the forecast call value for that point, using
				// the report period.
				var count = queue.GetAgentCount(_reportSettings.Period, queue.ForecastedCallCounts[i].Value);
				var newValue = new TimeValue
				{
					Time = queue.ForecastedCallCounts[i].Time,
					Value = count
				};

				//Updating modified points
				if(queue.PlannedAgentCounts == null 
					|| !queue.PlannedAgentCountModified[i])
				{
					plannedCounts[i] = newValue;
				}
				else
				{
					// A point the user modified keeps its realigned planned value instead of the
					// computed one.
					plannedCounts[i] = queue.PlannedAgentCounts[i];
				}
			}

			queue.PlannedAgentCounts = plannedCounts;
		}
	}
}
