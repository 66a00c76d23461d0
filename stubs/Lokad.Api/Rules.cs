// Stands in for the rules and period helpers of the forecasting service's API v2 client library (Lokad.Api).
using System;
using Lokad.Rules;

namespace Lokad.Api
{
	public static class ApiRules
	{
		/// <summary>Characters a serie name may not hold.</summary>
		public static readonly char[] IllegalCharacters = { '|', ';', '<', '>', '&', '"', '\'', '\\', '/', '\t', '\r', '\n' };

		/// <summary>Future periods: at least one, at most a week of intraday periods or 100 longer ones.</summary>
		public static Rule<int> ValidateFuturePeriods(Period period)
		{
			switch (period)
			{
				case Period.None: return (i, scope) => scope.Error("Period is not set");
				case Period.FiveMin: return Is.Within(1, 12 * 24 * 7);
				case Period.QuarterHour: return Is.Within(1, 4 * 24 * 7);
				case Period.HalfHour: return Is.Within(1, 2 * 24 * 7);
				case Period.Hour: return Is.Within(1, 24 * 7);
				default: return Is.Within(1, 100);
			}
		}

		static void ValidTask(TaskInfo task, IScope scope)
		{
			scope.Validate(() => task.SerieID, Is.NotDefault);
			scope.Validate(() => task.Period, Is.NotDefault);
			scope.Validate(() => task.FuturePeriods, ValidateFuturePeriods(task.Period));
		}

		/// <summary>A task to add: no TaskID yet.</summary>
		public static readonly Rule<TaskInfo> NewTask = (task, scope) =>
			{
				if (task.TaskID != Guid.Empty)
					scope.Error("A new task has no TaskID");
				ValidTask(task, scope);
			};

		/// <summary>A stored task.</summary>
		public static readonly Rule<TaskInfo> Task = (task, scope) =>
			{
				scope.Validate(() => task.TaskID, Is.NotDefault);
				ValidTask(task, scope);
			};
	}

	public static class PeriodOperations
	{
		/// <summary>The start periods are counted from when none is given (a Monday).</summary>
		public static readonly DateTime DefaultPeriodStart = new DateTime(2001, 1, 1);

		public static TimeSpan ToTimeSpan(Period period)
		{
			switch (period)
			{
				case Period.FiveMin: return TimeSpan.FromMinutes(5);
				case Period.QuarterHour: return TimeSpan.FromMinutes(15);
				case Period.HalfHour: return TimeSpan.FromMinutes(30);
				case Period.Hour: return TimeSpan.FromHours(1);
				case Period.Day: return TimeSpan.FromDays(1);
				case Period.Week: return TimeSpan.FromDays(7);
				case Period.Month: return TimeSpan.FromDays(365.25 / 12);
				default: throw new ArgumentOutOfRangeException("period", period, "No length");
			}
		}

		public static DateTime Floor(DateTime time, Period period)
		{
			return Floor(time, period, null);
		}

		/// <summary>The start of the period holding <paramref name="time"/>, periods being counted from
		/// <paramref name="periodStart"/> (or <see cref="DefaultPeriodStart"/>); months start on their first day.</summary>
		public static DateTime Floor(DateTime time, Period period, DateTime? periodStart)
		{
			if (period == Period.None)
				return time;
			if (period == Period.Month)
				return new DateTime(time.Year, time.Month, 1, 0, 0, 0, time.Kind);
			var start = DateTime.SpecifyKind(periodStart ?? DefaultPeriodStart, time.Kind);
			long length = ToTimeSpan(period).Ticks;
			long offset = time.Ticks - start.Ticks;
			long periods = offset >= 0 ? offset / length : -((-offset + length - 1) / length);
			return start.AddTicks(periods * length);
		}
	}
}
