/*
 * Checks a sequence of dates, reported to the user as spreadsheet columns, for irregular gaps and
 * wrong order, writing warnings and errors to a scope. WarnOnMissingIntervals takes the most
 * frequent step between neighbouring dates as the main period and flags steps that are too wide
 * for it. DetectPeriod classifies a single step, and ErrorOnDateInconsistency stops at the first
 * date that is not strictly later than the one before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Api.Legacy;
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	internal static class ExcelProblemDetection
	{
		// ReSharper disable UnusedParameter.Global
		// ReSharper disable ImplicitlyCapturedClosure
		internal static void WarnOnMissingIntervals(DateTime[] dates, IScope scope)
		{
			// Needs at least five dates, that is four steps, before any period is guessed.
			if (dates.Length <= 4)
				return;

			// Every Period starts at zero so it can be chosen; steps that match no period are not
			// counted.
			var counter = new Dictionary<Period, int>();
			EnumUtil<Period>.Values.ForEach(p => counter[p] = 0);

			for (var i = 1; i < dates.Length; i++)
			{
				var period = DetectPeriod(dates[i - 1], dates[i]);
				period.Apply(p => counter[p] = counter[p] + 1);
			}

			// The period with the highest count; ties, including all counts being zero, go to
			// whichever entry the dictionary yields first.
			var main = counter
				.Select(p => new {p.Key, p.Value})
				.OrderByDescending(a => a.Value)
				.First().Key;

			// period thresholds
			var wide = GetWarnThreshold(main);
			// Four times the normal threshold. For monthly data wide is 32 days and big is 128: a
			// 40-day step only warns, while a 150-day step also logs an error.
			var big = wide + wide + wide + wide;

			var previous = dates[0];
			for (var i = 1; i < dates.Length; i++)
			{
				var next = dates[i];

				// checking for the odd intervals
				if(ThresholdFailure(big, previous, next))
				{
					if(ThresholdFailure(wide, previous, next))
					{
						scope.Warn("Difference between dates '{0}' and '{1}' is too large. " +
							"This might indicate potential problem with the data and result " +
								"in inaccurate forecasts.", previous, next);
						scope.Error("Detected large gaps between the dates.");
					}
				}
				else if(ThresholdFailure(wide, previous, next))
				{
					scope.Warn("Difference between dates '{0}' and '{1}' is too large. " +
						"This might indicate potential problem with the data and result " +
							"in inaccurate forecasts.", previous, next);
				}

				previous = next;
			}
		}

		static bool ThresholdFailure(TimeSpan threshold, DateTime previous, DateTime next)
		{
			try
			{
				// An exception from the subtraction is treated as a gap that is too large.
				return (next - previous) > threshold;
			}
			catch (Exception)
			{
				return true;
			}
		}

		static TimeSpan GetWarnThreshold(Period period)
		{
			switch (period)
			{
				case Period.Month:
					return 32.Days();
				case Period.Quarter:
					return 95.Days();
				case Period.HalfYear:
					return 186.Days();
				case Period.Year:
					return 370.Days();
				default:
					// Covers IntraDay, Daily, Weekly and any other Period value.
					return 8.Days();
			}
		}

		/// <summary>
		/// Hour, day, week and year need exact lengths, while month, quarter and half year accept
		/// ranges; for example a 30-day step is a Month and a 33-day step matches nothing and
		/// returns empty.
		/// </summary>
		internal static Maybe<Period> DetectPeriod(DateTime min, DateTime max)
		{
			TimeSpan res;
			try
			{
				res = max - min;
			}
			catch (Exception)
			{
				return Maybe<Period>.Empty;
			}


			if (res == 1.Hours())
				return Period.IntraDay;
			if (res == 1.Days())
				return Period.Daily;
			if (res == 7.Days())
				return Period.Weekly;
			if (res >= 28.Days() && res <= 31.Days())
				return Period.Month;
			if (res >= 88.Days() && res <= 95.Days())
				return Period.Quarter;
			if (res >= 180.Days() && res <= 186.Days())
				return Period.HalfYear;
			if (res == 365.Days() || res == 366.Days())
				return Period.Year;
			return Maybe<Period>.Empty;
		}

		/// <summary>
		/// Equal dates also fail. The date at index i is reported as column i + 2, so the second
		/// date is reported as column 3.
		/// </summary>
		internal static void ErrorOnDateInconsistency(DateTime[] dates, IScope scope)
		{
			if (dates.Length <= 1)
				return;

			var previous = dates[0];
			for (var i = 1; i < dates.Length; i++)
			{
				var current = dates[i];
				if(current <= previous)
				{
					scope.Warn("Columns are not consistent (dates should be arranged in " +
						"ascending order). This might affect the quality of forecasts. " + 
						"Problem is with column number '{0}' ('{1}')", i + 2, current);
					scope.Error("Dates should be ordered in Excel.");
					return;
				}

				previous = current;
			}
		}
	}
}
