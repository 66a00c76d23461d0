/*
 * Maps each Period to a length and floors a time to the start of the period that holds it. Periods
 * from a quarter hour to two weeks count whole steps from periodStart. Month-based periods snap to
 * calendar boundaries and ignore periodStart, and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Lokad.Api.Legacy
{
	/// <summary>
	/// Period arithmetic: the length of a period and the start of the period that holds a time,
	/// periods being counted from a period start.
	/// </summary>
	public static class PeriodOperations
	{
		public static TimeSpan ToTimeSpan(Period period)
		{
			switch (period)
			{
				case Period.QuarterHour: return TimeSpan.FromMinutes(15);
				case Period.HalfHour: return TimeSpan.FromMinutes(30);
				case Period.Hour: return TimeSpan.FromHours(1);
				case Period.Day: return TimeSpan.FromDays(1);
				case Period.Week: return TimeSpan.FromDays(7);
				case Period.BiWeekly: return TimeSpan.FromDays(14);
				// Calendar-based lengths are averages over a 365.25-day year, for example a Month
				// is about 30.44 days, so they only approximate real months.
				case Period.SemiMonthly: return TimeSpan.FromDays(365.25 / 24);
				case Period.Month: return TimeSpan.FromDays(365.25 / 12);
				case Period.Quarter: return TimeSpan.FromDays(365.25 / 4);
				case Period.Semester: return TimeSpan.FromDays(365.25 / 2);
				case Period.Year: return TimeSpan.FromDays(365.25);
				default: throw new ArgumentOutOfRangeException("period");
			}
		}

		public static DateTime Floor(DateTime time, Period period, DateTime periodStart)
		{
			switch (period)
			{
				case Period.QuarterHour:
				case Period.HalfHour:
				case Period.Hour:
				case Period.Day:
				case Period.Week:
				case Period.BiWeekly:
					var length = ToTimeSpan(period).Ticks;
					// Math.Floor rather than truncation sends times before periodStart to the
					// earlier step: with a weekly period, a time three days before periodStart
					// gives steps = -1, one week before periodStart.
					var steps = (long) Math.Floor((double) (time.Ticks - periodStart.Ticks) / length);
					return new DateTime(periodStart.Ticks + steps * length);
				case Period.SemiMonthly:
					// Days 1 to 15 map to the 1st and days 16 and later to the 16th, at midnight.
					return new DateTime(time.Year, time.Month, time.Day < 16 ? 1 : 16);
				case Period.Month:
					return new DateTime(time.Year, time.Month, 1);
				case Period.Quarter:
				case Period.Semester:
				case Period.Year:
					int months = period == Period.Quarter ? 3 : period == Period.Semester ? 6 : 12;
					// Example: August (month 8) as a Quarter gives (7 / 3) * 3 + 1 = 7, so July 1;
					// as a Semester, July 1 too; as a Year, January 1.
					return new DateTime(time.Year, (time.Month - 1) / months * months + 1, 1);
				default:
					throw new ArgumentOutOfRangeException("period");
			}
		}
	}
}
