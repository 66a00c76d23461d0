// Stands in for the forecasting engine of the forecasting service: a plain seasonal average.
// Shared by the SOAP stand-in (TimeSeriesService.cs) and the Lokad.Forecasting.Client replacement.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lokad.ForecastingService
{
	internal static class SeasonalAverage
	{
		/// <summary>
		/// Sums the values into consecutive periods; the first period is the one of <paramref name="anchor"/>
		/// moved by whole periods to hold the first value. <paramref name="add"/> gives a time moved by n periods.
		/// Returns one total per period up to the period of the last value; <paramref name="next"/> is the start
		/// of the period after it.
		/// </summary>
		public static double[] Aggregate(IEnumerable<KeyValuePair<DateTime, double>> values, DateTime anchor,
			Func<DateTime, int, DateTime> add, out DateTime next)
		{
			var sorted = values.OrderBy(v => v.Key).ToList();
			var totals = new List<double>();
			next = anchor;
			if (sorted.Count == 0)
				return totals.ToArray();
			while (anchor > sorted[0].Key)
				anchor = add(anchor, -1);
			while (add(anchor, 1) <= sorted[0].Key)
				anchor = add(anchor, 1);
			next = add(anchor, 1);
			totals.Add(0);
			foreach (var v in sorted)
			{
				while (v.Key >= next)
				{
					next = add(next, 1);
					totals.Add(0);
				}
				totals[totals.Count - 1] += v.Value;
			}
			return totals.ToArray();
		}

		/// <summary>
		/// Forecasts <paramref name="horizon"/> periods after the history: each one is the average of the
		/// history's periods at the same place in the season; the overall average where the history has none.
		/// </summary>
		public static double[] Forecast(double[] history, int season, int horizon)
		{
			var result = new double[horizon];
			double mean = history.Length == 0 ? 0 : history.Average();
			for (int k = 0; k < horizon; k++)
			{
				double sum = 0;
				int n = 0;
				for (int i = history.Length + k - season; i >= 0; i -= season)
				{
					if (i < history.Length)
					{
						sum += history[i];
						n++;
					}
				}
				result[k] = n > 0 ? sum / n : mean;
			}
			return result;
		}

		/// <summary>
		/// Mean absolute percentage error of the same model over the history, each period forecast from the
		/// periods before it (periods with nothing to forecast from or a zero value are skipped).
		/// </summary>
		public static double Mape(double[] history, int season)
		{
			var slotSums = new double[season];
			var slotCounts = new int[season];
			double total = 0, sum = 0;
			int n = 0;
			for (int i = 0; i < history.Length; i++)
			{
				int slot = i % season;
				if (i > 0 && history[i] != 0)
				{
					double forecast = slotCounts[slot] > 0 ? slotSums[slot] / slotCounts[slot] : total / i;
					sum += Math.Abs(history[i] - forecast) / Math.Abs(history[i]);
					n++;
				}
				slotSums[slot] += history[i];
				slotCounts[slot]++;
				total += history[i];
			}
			return n == 0 ? 0 : sum / n;
		}
	}
}
