// Stands in for the maker's shared library (Lokad.Rand, Lokad.Range), which can't be had.
using System;
using System.Text;

namespace Lokad
{
	/// <summary>
	/// Random values for test models.
	/// </summary>
	public static class Rand
	{
		static readonly Random Random = new Random();

		public static int Next()
		{
			return Random.Next();
		}

		public static int Next(int maxValue)
		{
			return Random.Next(maxValue);
		}

		public static int Next(int minValue, int maxValue)
		{
			return Random.Next(minValue, maxValue);
		}

		public static double NextDouble()
		{
			return Random.NextDouble();
		}

		public static bool NextBool()
		{
			return Random.Next(2) == 1;
		}

		/// <summary>True with the given probability.</summary>
		public static bool NextBool(double probability)
		{
			return Random.NextDouble() < probability;
		}

		public static DateTime NextDate()
		{
			return NextDate(2000, 2020);
		}

		/// <summary>A date (no time of day) from the first year up to the end of the last one.</summary>
		public static DateTime NextDate(int minYear, int maxYear)
		{
			var start = new DateTime(minYear, 1, 1);
			var days = (new DateTime(maxYear, 12, 31) - start).Days;
			return start.AddDays(Random.Next(days + 1));
		}

		public static Guid NextGuid()
		{
			return Guid.NewGuid();
		}

		/// <summary>Letters and digits, of a length from min to max inclusive.</summary>
		public static string NextString(int minLength, int maxLength)
		{
			const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			var length = Random.Next(minLength, maxLength + 1);
			var builder = new StringBuilder(length);
			for (int i = 0; i < length; i++)
			{
				builder.Append(chars[Random.Next(chars.Length)]);
			}
			return builder.ToString();
		}

		public static T NextItem<T>(T[] items)
		{
			return items[Random.Next(items.Length)];
		}

		/// <summary>The item or nothing, with even odds.</summary>
		public static Maybe<T> NextMaybe<T>(T item)
		{
			return NextBool() ? item : Maybe<T>.Empty;
		}
	}

	/// <summary>
	/// Builds ranges of values.
	/// </summary>
	public static class Range
	{
		public static T[] Array<T>(int count, Func<int, T> generator)
		{
			var array = new T[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = generator(i);
			}
			return array;
		}
	}
}
