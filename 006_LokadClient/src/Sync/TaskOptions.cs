/*
 * Holds the settings a task is built from, compared field by field, and the rule set that
 * validates them through an IScope.
 */
using System;
using Lokad.Api;
using Lokad.Quality;
using Lokad.Rules;

namespace Lokad.Client.Sync
{
    /// <summary>Information about the desired Lokad.Cloud Task</summary>
    [Guidelines.Model, Immutable]
	public sealed class TaskOptions : IEquatable<TaskOptions>
	{
        /// <summary>Identifier of the task options</summary>
        public readonly Guid ID;
        public readonly string Prefix;
        public readonly Period Period;
        public readonly int FuturePeriods;
        public readonly DateTime PeriodStarts;

		public TaskOptions(Guid id, string prefix, Period period, int futurePeriods, DateTime periodStarts)
		{
			ID = id;
			Prefix = prefix;
			Period = period;
			FuturePeriods = futurePeriods;
			PeriodStarts = periodStarts;
		}

		/// <summary>
		/// Equality covers all five fields; only the interface method is implemented, so
		/// object.Equals and GetHashCode keep reference semantics.
		/// </summary>
		bool IEquatable<TaskOptions>.Equals(TaskOptions other)
		{
			return ID == other.ID && 
				Prefix == other.Prefix &&
				Period == other.Period &&
				FuturePeriods == other.FuturePeriods &&
				PeriodStarts == other.PeriodStarts;
		}
	}

	[Guidelines.RuleSet]
	public static class TaskOptionsAre
	{
		public static void Valid(TaskOptions options, IScope scope)
		{
			// Period must not be its default value; the allowed FuturePeriods range is then taken
			// from ApiRules for that period.
			scope.Validate(() => options.Period, Is.NotDefault);
			var check = ApiRules.ValidateFuturePeriods(options.Period);
			scope.Validate(() => options.FuturePeriods, check);
			// ID must be non-default, and Prefix must be limited to 4 to 12 characters, free of
			// ApiRules.IllegalCharacters and of leading or trailing whitespace.
			scope.Validate(() => options.ID, Is.NotDefault);
			scope.Validate(() => options.Prefix,
				StringIs.Limited(4, 12),
				StringIs.Without(ApiRules.IllegalCharacters),
				StringIs.WithoutLeadingWhiteSpace,
				StringIs.WithoutTrailingWhiteSpace);
		}
	}
}
