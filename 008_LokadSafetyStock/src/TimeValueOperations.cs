using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Api.Legacy;
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Operations on demand series kept in time order.
	/// </summary>
	public static class TimeValueOperations
	{
		/// <summary>
		/// Both series in time order; where both hold a time, <paramref name="added"/> wins.
		/// </summary>
		public static TimeValue[] Merge(this TimeValue[] values, TimeValue[] added)
		{
			var merged = new SortedDictionary<DateTime, TimeValue>();
			foreach (var value in (values ?? new TimeValue[0]).Concat(added ?? new TimeValue[0]))
				merged[value.Time] = value;
			return merged.Values.ToArray();
		}

		/// <summary>
		/// Sums the values of each period (times floored to the period counted from
		/// <paramref name="periodStart"/>), in time order.
		/// </summary>
		public static TimeValue[] Transform(this TimeValue[] values, Period period, DateTime periodStart)
		{
			return values
				.GroupBy(v => PeriodOperations.Floor(v.Time, period, periodStart))
				.OrderBy(g => g.Key)
				.Select(g => new TimeValue {Time = g.Key, Value = g.Sum(v => v.Value)})
				.ToArray();
		}

		/// <summary>
		/// The forecasts after the last time of <paramref name="past"/>.
		/// </summary>
		public static ForecastValue[] PruneOverlap(this TimeValue[] past, ForecastValue[] future)
		{
			if (future == null || past == null || past.Length == 0)
				return future;
			var last = past.Max(v => v.Time);
			return future.Where(v => v.Time > last).ToArray();
		}

		public static string ToPeriodAsApi3(this Period period)
		{
			switch (period)
			{
				case Period.QuarterHour:
					return "quarterhour";
				case Period.HalfHour:
					return "halfhour";
				case Period.Hour:
					return "hour";
				case Period.Day:
					return "day";
				case Period.Week:
					return "week";
				case Period.Month:
					return "month";
				default:
					throw new NotSupportedException("The forecasting service does not forecast by " + period + ".");
			}
		}
	}
}
