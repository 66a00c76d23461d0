/*
 * Validation rules for settings and call-center records. Each rule is a method that takes the
 * object being checked and an IScope that collects errors. The record rules for queue names, call
 * logs, agent logs and call queues share one queue-identifier check, applied through
 * ValidQueueIdHolder or directly. The report rule limits the number of past periods, passes future
 * periods to the API rule for the chosen period, and requires the day end to come after the day
 * start.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lokad.Api;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.Rules;

namespace Lokad.CallCenter
{
	public static class RulesFor
	{
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidAdapterSettings(CallLogsAdapterSettings adapter, IScope scope)
		{
			// connection string itself can be whatever, but it can't
			// be empty
			scope.Validate(() => adapter.ConnectionString, StringIs.NotEmpty);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidReportSettings(IReportSettings settings, IScope scope)
		{
			scope.Validate(() => settings.FuturePeriods, ApiRules.ValidateFuturePeriods(settings.Period));
			scope.Validate(() => settings.PastPeriods, Is.Within(1, Constants.MaxPastPeriods));
			// Only the times of day are compared, so dates are ignored: a start of 08:00 and an
			// end of 08:00 on a later day still fails, because equal times count as an error.
			scope.Validate(() => settings.DayEnd, new Rule<DateTime>((time, s) =>
				{
					TimeSpan t1 = time.TimeOfDay;
					TimeSpan t2 = settings.DayStart.TimeOfDay;
					if (t1 <= t2)
					{
						s.Error("'Day end' should be greater than 'Day start'");
					}
				}));
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidQueueIdHolder(QueueIdentifierHolder holder, IScope scope)
		{
			scope.Validate(() => holder.Identifier, new Rule<string>(ValidQueueIdentifier));
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidQueueName(QueueName queueName, IScope scope)
		{
			scope.ValidateInScope(queueName, new Rule<QueueName>(ValidQueueIdHolder));
			// A name must be non-empty and must not start or end with whitespace; e.g. " Sales"
			// fails.
			scope.Lower().Validate(() => queueName.Name, StringIs.NotEmpty, StringIs.WithoutLeadingWhiteSpace,
			                       StringIs.WithoutTrailingWhiteSpace);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidQueueCallLog(QueueCallLog item, IScope scope)
		{
			scope.ValidateInScope(item, new Rule<QueueCallLog>(ValidQueueIdHolder));
			// Zero calls are allowed; only negative counts fail.
			scope.Validate(() => item.CallCount, Is.AtLeast(0.0));
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidQueueAgentLog(QueueAgentLog agentLog, IScope scope)
		{
			scope.ValidateInScope(agentLog, new Rule<QueueAgentLog>(ValidQueueIdHolder));
			// Zero agents are allowed; only negative counts fail.
			scope.Validate(() => agentLog.AgentCount, Is.AtLeast(0.0));
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void ValidCallQueue(ICallQueue callQueue, IScope scope)
		{
			scope.Validate(() => callQueue.Identifier, new Rule<string>(ValidQueueIdentifier));
		}

		/// <summary>
		/// Characters barred from identifiers: square brackets, angle brackets, backslash, double
		/// quote, slash and apostrophe.
		/// </summary>
		public static readonly char[] IllegalCharacters = "[]<>\\\"/'".ToCharArray();

		private static readonly Rule<string> ValidName = StringIs.Without(IllegalCharacters);

		public static void ValidQueueIdentifier(string name, IScope scope)
		{
			// An identifier must be non-empty, free of the barred characters, valid for XML
			// serialization and free of leading or trailing whitespace; e.g. "Sales/EU" fails on
			// the slash.
			scope.Lower().ValidateInScope(name, StringIs.NotEmpty, ValidName, StringIs.ValidForXmlSerialization,
			                              StringIs.WithoutLeadingWhiteSpace, StringIs.WithoutTrailingWhiteSpace);
		}
	}
}
