// Stands in for the random test models of the forecasting service's API v2 client library (Lokad.Api).
using System;

namespace Lokad.Api
{
	public static class RandApiModels
	{
		/// <summary>Between <paramref name="min"/> and <paramref name="max"/> daily values, from a random day on.</summary>
		public static TimeValue[] NextValues(int min, int max)
		{
			var values = new TimeValue[Rand.Next(min, max + 1)];
			var start = Rand.NextDate().Date;
			for (int i = 0; i < values.Length; i++)
				values[i] = TimeValue.From(start.AddDays(i), Rand.Next(100));
			return values;
		}

		public static string NextUsername()
		{
			return "user" + Rand.Next(10000) + "@example.com";
		}
	}
}
