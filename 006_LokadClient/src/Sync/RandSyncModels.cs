/*
 * Builds sync model instances filled with random values drawn from Rand, composing smaller
 * generators into larger ones. Serie hashes feed cached series, which feed cached tasks, and plain
 * series feed serie blocks. Task options get a hex prefix, a random real period and an optional
 * start.
 */
using System;
using System.Linq;
using Lokad.Api;
using Lokad.Rules;


using R=Lokad.Api.RandApiModels;

namespace Lokad.Client.Sync
{
	public static class RandSyncModels
	{
		public static SerieHash NextSerieHash()
		{
			return new SerieHash(Rand.NextDate(), Rand.NextDate(), Rand.Next());
		}


		public static CachedSerie NextCachedSerie()
		{
			return new CachedSerie(Rand.NextString(2,16), Rand.NextString(2,16), 
				Rand.NextGuid(), Rand.NextGuid(), NextSerieHash(), Rand.NextDouble() * 20d);
		}

		public static CachedTask NextCachedTask()
		{
			// Picks an absent or present title with even odds, so both Maybe states get produced.
			var title = Rand.NextBool() ? Maybe<string>.Empty : Rand.NextString(2, 16);

			return new CachedTask(
				Rand.NextGuid(),
				Range.Array(Rand.Next(10), i => NextCachedSerie()), 				
				Rand.NextDate(), title);
		}

		public static CachedTask[] NextCachedTasks(int lowerBound, int upperBound)
		{
			return Range.Array(Rand.Next(lowerBound, upperBound),
				i => NextCachedTask());
		}

		public static TaskOptions NextTaskOptions()
		{
			int id = Rand.Next();

			// The prefix is the random int in uppercase hexadecimal, e.g. 255 gives "FF".
			var prefix = id.ToString("X");
			var futurePeriods = Rand.Next(1, 27);
			// Period.None is left out of the candidates, so the chosen period is always a concrete
			// one.
			var periods = EnumUtil<Period>.Values.Where(p => p != Period.None).ToArray();
			// The start is either DateTime.MinValue or a fixed base day shifted by a random
			// fraction scaled by 27 days.
			var start = Rand.NextBool() ? DateTime.MinValue : new DateTime(2009, 1, 1).AddDays(Rand.NextDouble()*27);
			
			return new TaskOptions(Rand.NextGuid(), prefix, Rand.NextItem(periods), futurePeriods, start);
		}
		public static Serie NextSerie()
		{
			return new Serie("Serie_" + Rand.Next().ToString("X"), "Some serie", R.NextValues(4,20));
		}
		public static Serie[] NextSeries(int lowerBound, int upperBound)
		{
			return Range.Array(Rand.Next(lowerBound, upperBound),
				n => NextSerie());
		}

		public static SerieBlock NextSerieBlock()
		{
			var title = Rand.NextBool() ? Maybe<string>.Empty : Rand.NextString(2, 40);
			return new SerieBlock(title, NextSeries(2, 4));
		}
	}
}
