/*
 * Helpers for time series bucketed by Period: adding and flooring period steps, spreading a value
 * array over consecutive periods, summing a sorted series into per-period totals, and splitting
 * string lists into chunks. FloorPeriod guesses with the fixed-length spans from ToTimeSpan and
 * then corrects itself by stepping with AddPeriod. Aggregate builds its buckets from these two.
 */
namespace Lokad.Data
{
	using System;
	using System.Collections.Generic;
	using Lokad.Web.Services;

	class TimeSerieOperations
	{

		/// <summary>
		/// A fixed midnight anchor, built anew on every read, which callers can pass as
		/// periodStart.
		/// </summary>
		public static DateTime DefaultPeriodStart
		{
			get
			{
				return new DateTime(2001, 1, 1, 0, 0, 0, 0);
			}
		}

		public static string PeriodToString(Period period)
		{
			switch (period)
			{
				case Period.Hour:
					return "hour";
				case Period.Day:
					return "day";
				case Period.Week:
					return "week";
				case Period.Month:
					return "month";
				case Period.Quarter:
					return "quarter";
				case Period.Semester:
					return "semester";
				case Period.Year:
					return "year";
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Month and longer steps use calendar arithmetic, so a quarter adds three months and a
		/// semester six, rather than a fixed number of days.
		/// </summary>
		public static DateTime AddPeriod(DateTime datetime, Period period, int periodCount)
		{
			switch (period)
			{
				case Period.Hour:
					return datetime.AddHours(periodCount);
				case Period.Day:
					return datetime.AddDays(periodCount);
				case Period.Week:
					return datetime.AddDays(7 * periodCount);
				case Period.Month:
					return datetime.AddMonths(periodCount);
				case Period.Quarter:
					return datetime.AddMonths(3 * periodCount);
				case Period.Semester:
					return datetime.AddMonths(6 * periodCount);
				case Period.Year:
					return datetime.AddYears(periodCount);
				default:
					throw new InvalidOperationException();
			}
		}

		public static DateTime FloorPeriod(DateTime datetime, Period period, DateTime periodStart)
		{
			// Integer division of the tick counts gives a first guess of whole periods, using the
			// approximate lengths from ToTimeSpan.
			double d = (datetime.Ticks - periodStart.Ticks) / ToTimeSpan(period).Ticks;
			DateTime d2 = AddPeriod(periodStart, period, (int)d);
			// The forward loop steps until d2 is at or past datetime, and the backward loop until
			// it is at or before it, so the result is the last boundary not after datetime. For
			// Day with datetime at start plus 3.5 days, the guess 3 moves to 4 and then back to 3.
			while (d2.CompareTo(datetime) < 0)
			{
				d2 = AddPeriod(d2, period, 1);
			}
			while (d2.CompareTo(datetime) > 0)
			{
				d2 = AddPeriod(d2, period, -1);
			}
			return d2;
		}

		public static TimeValue[] Convert(DateTime start, double[] values, Period period)
		{
			TimeValue[] values2 = new TimeValue[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values2[i] = new TimeValue();
				// Element i is stamped start plus i periods, so values {4, 7} with Week give start
				// and start plus seven days.
				values2[i].Time = AddPeriod(start, period, i);
				values2[i].Value = values[i];
			}
			return values2;
		}

		/// <summary>
		/// Expects a series sorted by time; an empty series gives no period.
		/// </summary>
		public static TimeValue[] Aggregate(TimeValue[] timeSerie, Period period, DateTime periodStart)
		{
			if (timeSerie.Length == 0)
				return timeSerie;
			DateTime item = FloorPeriod(timeSerie[0].Time, period, periodStart);
			DateTime nextItem = AddPeriod(item, period, 1);
			List<TimeValue> list = new List<TimeValue>();
			double num = 0.0;
			for (int i = 0; i < timeSerie.Length; i++)
			{
				// With Day, values 2 and 3 at 10:00 and 15:00 on day 0 and 5 on day 2 give buckets
				// day0=5, day1=0 and day2=5; empty periods between samples emit zero.
				if (timeSerie[i].Time.CompareTo(nextItem) < 0)
				{
					num += timeSerie[i].Value;
					continue;
				}
				TimeValue value3 = new TimeValue();
				value3.Time = item;
				value3.Value = num;
				list.Add(value3);
				num = 0.0;
				// Re-reads the same sample against the next bucket, since it may lie several
				// periods ahead.
				i--;
				item = nextItem;
				nextItem = AddPeriod(item, period, 1);
			}
			// The open bucket is always emitted, so a non-empty input yields at least one period.
			TimeValue value2 = new TimeValue();
			value2.Time = item;
			value2.Value = num;
			list.Add(value2);
			return list.ToArray();
		}

		private static TimeSpan ToTimeSpan(Period period)
		{
			switch (period)
			{
				case Period.Hour:
					return new TimeSpan(1, 0, 0);
				case Period.Day:
					return new TimeSpan(1, 0, 0, 0);
				case Period.Week:
					return new TimeSpan(7, 0, 0, 0);
				case Period.Month:
					// Month, quarter and semester are fractions of a 365-day year, good only for
					// FloorPeriod's first guess.
					return new TimeSpan((ToTimeSpan(Period.Year).Ticks / 12L));
				case Period.Quarter:
					return new TimeSpan((ToTimeSpan(Period.Year).Ticks / 4L));
				case Period.Semester:
					return new TimeSpan((ToTimeSpan(Period.Year).Ticks / 2L));
				case Period.Year:
					return new TimeSpan(365, 0, 0, 0);
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Cuts the list into chunks of splitSize in order, with the last chunk holding the
		/// remainder; an empty list gives no chunks, and a splitSize of zero or less gives chunks
		/// of one.
		/// </summary>
		public static List<List<string>> Split(int splitSize, List<string> list)
		{
			List<List<string>> list2 = new List<List<string>>();
			List<string> aList = new List<string>();
			for (int i = 0; i < list.Count; i++)
			{
				aList.Add(list[i]);
				if (aList.Count >= splitSize)
				{
					list2.Add(aList);
					aList = new List<string>();
				}
			}
			if (aList.Count > 0)
			{
				list2.Add(aList);
			}
			return list2;
		}
	}
}
