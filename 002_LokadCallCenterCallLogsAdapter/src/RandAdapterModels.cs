using System;
using System.Linq;
using Lokad.Client.Events;
using ExtendDouble=Lokad.ExtendDouble;
using Enumerable = System.Linq.Enumerable;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Class that provides methods for generating random queue-related
	/// objects such as queue names, events, call logs etc. Primarily
	/// used for tests.
	/// </summary>
	public static class RandAdapterModels
	{
		private static string NextQueueName()
		{
			// Gives four hex digits, e.g. 0x1000 gives "Queue_1000"; the upper bound is exclusive.
			return "Queue_" + Rand.Next(0x1000, 0x10000).ToString("X");
		}

		/// <summary>
		/// Generates a random number of identifiers.
		/// </summary>
		/// <param name="lowerBound">The lower bound.</param>
		/// <param name="upperBound">The upper bound.</param>
		private static QueueIdentifierHolder[] NextIdentifiers(int lowerBound, int upperBound)
		{
			// The upper bound is exclusive, so (2, 5) yields 2 to 4 identifiers, named "Queue_0"
			// onward.
			int count = Rand.Next(lowerBound, upperBound);
			// use a range as a convenient utility for generating arrays
			return Range.Array(count, n => new QueueIdentifierHolder("Queue_" + n));
		}

		/// <summary>
		/// Gives a random set of queue names.
		/// </summary>
		/// <param name="lowerBound">The lower bound.</param>
		/// <param name="upperBound">The upper bound.</param>
		public static QueueName[] NextQueueNames(int lowerBound, int upperBound)
		{
			return NextIdentifiers(lowerBound, upperBound)
				.Convert(id => new QueueName(id.Identifier, NextQueueName()));
		}

		private static QueueCallLog NextCallLog(string id, DateTime lowerBound, DateTime upperBound)
		{
			// The helper takes its bounds in (upper, lower) order, so the arguments are swapped
			// deliberately.
			DateTime time = GetRand15Min(upperBound, lowerBound);

			// use average weekly pattern (in abstract linear scale, not to be messed up with time of the day pattern)
			// the complex thing is that these patterns could be not linear

			int avg = 100;
			if((time.DayOfWeek == DayOfWeek.Sunday) || (time.DayOfWeek == DayOfWeek.Saturday))
			{
				// Integer division: 100 gives 12 on weekends, then 1 at night (12 / 9); on weekday
				// nights 100 / 9 gives 11.
				avg /= 8;
			}

			// average time of the day pattern
			TimeSpan timeOfDay = time.TimeOfDay;
			// Hours above 20 means 21:00 onward; 20:45 still counts as day.
			if((timeOfDay.Hours < 8) || (time.TimeOfDay.Hours > 20))
			{
				avg /= 9;
			}

			// Rand.Next(avg) is exclusive, so a weekend night generates only 0 calls.
			return new QueueCallLog(id, time, Rand.Next(avg));
		}

		private static DateTime GetRand15Min(DateTime upperBound, DateTime lowerBound)
		{
			TimeSpan timeRange = upperBound - lowerBound;

			double hours = Rand.NextDouble()*timeRange.TotalHours;
			DateTime time = lowerBound.AddHours(hours);

			// now round it to nearest 15 minutes
			return time.Date + TimeSpan.FromMinutes(ExtendDouble.Round(time.TimeOfDay.TotalMinutes/15.0, 0)*15.0);
		}
		private static string[] NextTags(int lowerBound, int upperBound)
		{
			return Range.Array(Rand.Next(lowerBound,upperBound),
				n => "Tag_" + Rand.Next(50));
		}

		/// <summary>
		/// Generates a random set of <see cref="QueueEvent"/> for each 
		/// queue identifier using supplied limits.
		/// </summary>
		public static QueueEvent[] NextQueueEvents(QueueIdentifierHolder[] identifiers, int lowerCount, int upperCount,
			DateTime lowerDateBound, DateTime upperDateBound, int lowerTagBound, int upperTagBound)
		{
			// GetRand15Min is called here with (lower, upper), the reverse of its parameter order,
			// so the time range is negated and times are drawn backward from upperDateBound.
			return identifiers
				.SelectMany(id =>
					Range.Array(Rand.Next(lowerCount, upperCount),
						n => new QueueEvent(id.Identifier, new EventModel(
							GetRand15Min(lowerDateBound, upperDateBound),
							"Event_" + Rand.Next(10000),
							Rand.NextDouble()*10,
							DateTime.MinValue,
							NextTags(lowerTagBound, upperTagBound)

							))))
				.ToArray();
		}

		/// <summary>
		/// Generates a random set of <see cref="QueueCallLog"/> for each 
		/// queue identifier using supplied limits.
		/// </summary>
		/// <param name="identifiers">The identifiers.</param>
		/// <param name="lowerBound">The lower bound.</param>
		/// <param name="upperBound">The upper bound.</param>
		/// <param name="lowerDateBound">The lower date bound.</param>
		/// <param name="upperDateBound">The upper date bound.</param>
		public static QueueCallLog[] NextQueueCallLogs(QueueIdentifierHolder[] identifiers, int lowerBound, int upperBound,
																									 DateTime lowerDateBound, DateTime upperDateBound)
		{
			// In some rare cases (about 15%) 15 minutes is not enough for 1 call. In such a cases the 
			// count of really generated values less than requested. To come around this problem, add 
			// some small inaccuracy to the call log time value (from 1 millisecond to 15 minutes) 
			// Another mean is to generate little more calls and to remove all the duplicates

			QueueCallLog[] generated = identifiers.SelectMany(id =>
				Range.Array(Rand.Next(lowerBound, upperBound), n => NextCallLog(id.Identifier, lowerDateBound,
																																							upperDateBound)))
				.Distinct(x => Tuple.From(x.Identifier, x.CallTime))
				.ToArray();

			// Sort by time
			Array.Sort(generated, QueueCallLogComparer.Default);

			return generated;
		}

		/// <summary>
		/// Pages the specified time range every 15 minutes.
		/// </summary>
		/// <param name="lowerBound">The lower bound.</param>
		/// <param name="upperBound">The upper bound.</param>
		private static System.Collections.Generic.IEnumerable<DateTime> PageIn15(DateTime lowerBound, DateTime upperBound)
		{
			// The start is rounded to the nearest quarter, which may be before lowerBound, e.g.
			// 10:05 starts at 10:00.
			var minutes = TimeSpan.FromMinutes(((ExtendDouble.Round(lowerBound.TimeOfDay.TotalMinutes/15.0d, 0.0d))*15.0d));
			DateTime time = lowerBound.Date + minutes;
			// The upper bound is exclusive; an empty or inverted range yields nothing.
			while (time < upperBound)
			{
				yield return time;
				time += TimeSpan.FromMinutes(15.0d);
			}
		}

		private static QueueAgentLog NextAgentLog(string id, DateTime time)
		{
			int agents = 10;
			
			// Average weekday (time of the day) pattern
			if(time.Hour < 8 || time.Hour > 20)
			{
				// 10 agents become 2 at night, then 1 on weekend nights (2 / 2) or 5 on weekend
				// days.
				agents /= 5;
			}

			// reduce volume on sat and sun
			if(time.DayOfWeek == DayOfWeek.Sunday || time.DayOfWeek == DayOfWeek.Saturday)
			{
				agents /= 2;
			}
			return new QueueAgentLog(id, time, agents);
		}

		/// <summary>
		/// Generates a random set of <see cref="QueueAgentLog"/> for each 
		/// queue identifier using supplied limits.
		/// </summary>
		/// <param name="identifiers">The identifiers.</param>
		/// <param name="lowerBound">The lower bound.</param>
		/// <param name="upperBound">The upper bound.</param>
		public static QueueAgentLog[] NextQueueAgentLogs(QueueIdentifierHolder[] identifiers, DateTime lowerBound,
		                                                 DateTime upperBound)
		{
			// Produces one log per queue per quarter hour, with no randomness in the counts.
			QueueAgentLog[] generated =
				identifiers.SelectMany(id => PageIn15(lowerBound, upperBound).ToArray(t => NextAgentLog(id.Identifier, t)))
					.ToArray();

			// Sort by time
			Array.Sort(generated, QueueAgentLogComparer.Default);

			return generated;
		}
	}
}
