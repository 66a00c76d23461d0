/*
 * Flattens an event model into display properties, all set once in the constructor: the tags are
 * joined with single spaces, and the duration becomes a day count with its fractional part
 * rounded.
 */
using System;
using System.Linq;
using System.Globalization;
using Lokad.Quality;

namespace Lokad.Client.Events
{
	/// <summary>
	/// View binding for an event model, read through reflection
	/// </summary>
	[Guidelines.ViewBinding]
	public sealed class EventViewBinding
	{
		public readonly EventModel Model;

		[UsedImplicitly]
		public string Name { get; private set; }
		[UsedImplicitly]
		public string Tags { get; private set; }
		[UsedImplicitly]
		public DateTime KnownSince { get; private set; }
		[UsedImplicitly]
		public DateTime Starts { get; private set; }
		[UsedImplicitly]
		public string Duration { get; private set; }

		public EventViewBinding(EventModel model)
		{
			Model = model;
			Name = Model.Name;
			Tags = Model.Tags.Join(" ");
			// For example, a 36-hour duration has TotalDays 1.5 and is shown as "1.5 day(s)",
			// formatted under the current UI culture.
			Duration = string.Format(CultureInfo.CurrentUICulture, "{0} day(s)",
				Model.Duration.TotalDays.Round(4));
			KnownSince = Model.KnownSince;
			Starts = Model.Starts;
		}
	}
}
