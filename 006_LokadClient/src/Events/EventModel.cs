using System;
using Guidelines;
using Lokad.Quality;
using System.Linq;

namespace Lokad.Client.Events
{
	/// <summary>
	/// Immutable structure that represents an event
	/// </summary>
	[Guidelines.Model, Immutable]
	public sealed class EventModel
	{
        /// <summary>Timestamp of the first signal registered by the client</summary>
		public readonly DateTime KnownSince;


        /// <summary>When the event started at this client.</summary>
		public readonly DateTime Starts;

		public readonly string Name;
		public readonly TimeSpan Duration;
		public readonly string[] Tags;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:EventModel"/> class.
		/// </summary>
		/// <param name="starts">The starts.</param>
		/// <param name="name">The name.</param>
		/// <param name="duration">The duration.</param>
		/// <param name="knownSince">The known since.</param>
		/// <param name="tags">The tags.</param>
		public EventModel(DateTime starts, string name, double duration, DateTime knownSince, string[] tags)
		{
			Starts = starts;
			Tags = tags;
			KnownSince = knownSince;
			Name = name;
			// The duration is given in days, so 0.5 gives a 12-hour span.
			Duration = TimeSpan.FromDays(duration);
		}

        /// <summary>Creates the tuple suitable for serialization into a Cell</summary>
		public Tuple<string, TimeSpan, DateTime, DateTime, string> ToTuple()
		{
			return Tuple.From(
				Name, Duration, Starts, KnownSince, Tags.Join("; "));
		}
	}
}
