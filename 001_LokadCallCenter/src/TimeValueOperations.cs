using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Api;

namespace Lokad.CallCenter
{
	/// <summary>
	/// Operations on time series kept in time order, and period arithmetic on dates.
	/// </summary>
	public static class TimeValueOperations
	{
		/// <summary>
		/// The value at exactly <paramref name="time"/>, or null when there is none.
		/// </summary>
		public static double? GetValue(this TimeValue[] values, DateTime time)
		{
			if (values == null)
				return null;
			foreach (var value in values)
			{
				if (value.Time == time)
					return value.Value;
			}
			return null;
		}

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
		/// Sums the values of each period (times floored to the period), in time order.
		/// </summary>
		public static TimeValue[] Transform(this TimeValue[] values, Period period)
		{
			return values
				.GroupBy(v => v.Time.Floor(period))
				.OrderBy(g => g.Key)
				.Select(g => TimeValue.From(g.Key, g.Sum(v => v.Value)))
				.ToArray();
		}

		/// <summary>
		/// The values before <paramref name="end"/>.
		/// </summary>
		public static TimeValue[] GetStart(this TimeValue[] values, DateTime end)
		{
			return (values ?? new TimeValue[0]).Where(v => v.Time < end).ToArray();
		}

		/// <summary>
		/// The values of <paramref name="future"/> after the last time of <paramref name="past"/>.
		/// </summary>
		public static TimeValue[] PruneOverlap(this TimeValue[] past, TimeValue[] future)
		{
			if (future == null || past == null || past.Length == 0)
				return future;
			var last = past.Max(v => v.Time);
			return future.Where(v => v.Time > last).ToArray();
		}

		public static TimeValue[] Append(this TimeValue[] values, TimeValue value)
		{
			return (values ?? new TimeValue[0]).Concat(new[] {value}).ToArray();
		}

		public static DateTime Floor(this DateTime time, Period period)
		{
			return PeriodOperations.Floor(time, period);
		}

		/// <summary>
		/// Moves <paramref name="time"/> by <paramref name="count"/> periods (negative goes back).
		/// </summary>
		public static DateTime Add(this DateTime time, Period period, int count)
		{
			if (period == Period.Month)
				return time.AddMonths(count);
			return time.AddTicks(PeriodOperations.ToTimeSpan(period).Ticks * count);
		}
	}
}
