/*
 * Defines an immutable block of series with an optional title. Also builds a SerieHash from a
 * time-value sequence, made of the first time, the last time and a rolling hash.
 */
using Lokad.Api;
using Lokad.Quality;
using System.Linq;
using System.Collections.Generic;

namespace Lokad.Client.Sync
{
	[Immutable]
	public sealed class SerieBlock
	{
		public readonly Maybe<string> Title;
		public readonly Serie[] Series;

		public SerieBlock(Maybe<string> title, Serie[] series)
		{
			Title = title;
			Series = series;
		}
	}
	internal static class SerieHashing
	{
		internal static SerieHash CreateHash(IEnumerable<TimeValue> values)
		{
			var hash = 0;
			foreach (var timeValue in values)
			{
				// Folds in each value and then its time by multiplying by 397 and XOR-ing, so the
				// order of the items changes the hash.
				hash = hash * 397 ^ timeValue.Value.GetHashCode();
				hash = hash * 397 ^ timeValue.Time.GetHashCode();
			}

			// The sequence is enumerated again here, so a lazy source is evaluated more than once.
			return new SerieHash(values.FirstOrDefault().Time, values.LastOrDefault().Time, hash);
		}
	}
}
