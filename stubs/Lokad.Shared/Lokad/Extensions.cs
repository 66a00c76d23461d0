// Stands in for the maker's shared library (Lokad extension methods), which can't be had.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lokad
{
	/// <summary>
	/// Extensions for <see cref="double"/>.
	/// </summary>
	public static class ExtendDouble
	{
		public static double Round(this double value, int digits)
		{
			return Math.Round(value, digits);
		}

		public static double Round(this double value, double digits)
		{
			return Math.Round(value, (int) digits);
		}
	}

	/// <summary>
	/// Extensions for <see cref="int"/>.
	/// </summary>
	public static class ExtendInt
	{
		public static TimeSpan Days(this int count)
		{
			return TimeSpan.FromDays(count);
		}

		public static TimeSpan Hours(this int count)
		{
			return TimeSpan.FromHours(count);
		}

		public static TimeSpan Minutes(this int count)
		{
			return TimeSpan.FromMinutes(count);
		}

		public static TimeSpan Seconds(this int count)
		{
			return TimeSpan.FromSeconds(count);
		}
	}

	/// <summary>
	/// Extensions for sequences.
	/// </summary>
	public static class ExtendIEnumerable
	{
		public static TResult[] ToArray<T, TResult>(this IEnumerable<T> items, Func<T, TResult> converter)
		{
			return items.Select(converter).ToArray();
		}

		/// <summary>Lazily runs the action on each item as it passes.</summary>
		public static IEnumerable<T> Apply<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var item in items)
			{
				action(item);
				yield return item;
			}
		}

		/// <summary>Lazily runs the action on each item and its index as it passes.</summary>
		public static IEnumerable<T> Apply<T>(this IEnumerable<T> items, Action<T, int> action)
		{
			var index = 0;
			foreach (var item in items)
			{
				action(item, index++);
				yield return item;
			}
		}

		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var item in items)
			{
				action(item);
			}
		}

		public static string Join(this IEnumerable<string> strings, string separator)
		{
			return string.Join(separator, strings.ToArray());
		}

		public static HashSet<TKey> ToSet<T, TKey>(this IEnumerable<T> items, Func<T, TKey> selector)
		{
			return new HashSet<TKey>(items.Select(selector));
		}

		public static Maybe<T> FirstOrEmpty<T>(this IEnumerable<T> items, Func<T, bool> predicate)
		{
			foreach (var item in items)
			{
				if (predicate(item))
					return item;
			}
			return Maybe<T>.Empty;
		}

		public static bool Exists<T>(this IEnumerable<T> items, Func<T, bool> predicate)
		{
			return items.Any(predicate);
		}

		/// <summary>Keeps the first item of each key.</summary>
		public static IEnumerable<T> Distinct<T, TKey>(this IEnumerable<T> items, Func<T, TKey> selector)
		{
			var seen = new HashSet<TKey>();
			foreach (var item in items)
			{
				if (seen.Add(selector(item)))
					yield return item;
			}
		}
	}

	/// <summary>
	/// Extensions for arrays.
	/// </summary>
	public static class ExtendArray
	{
		public static TResult[] Convert<T, TResult>(this T[] array, Func<T, TResult> converter)
		{
			var result = new TResult[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				result[i] = converter(array[i]);
			}
			return result;
		}

		public static bool IsNullOrEmpty<T>(this T[] array)
		{
			return ArrayUtil.IsNullOrEmpty(array);
		}
	}

	/// <summary>
	/// Extensions for collections.
	/// </summary>
	public static class ExtendCollection
	{
		public static bool IsEmpty<T>(this ICollection<T> collection)
		{
			return collection.Count == 0;
		}

		public static void AddTuple<T1, T2>(this ICollection<Pair<T1, T2>> collection, T1 first, T2 second)
		{
			collection.Add(new Pair<T1, T2>(first, second));
		}

		public static void AddTuple<T1, T2, T3>(this ICollection<System.Tuple<T1, T2, T3>> collection, T1 first,
			T2 second, T3 third)
		{
			collection.Add(System.Tuple.Create(first, second, third));
		}
	}

	/// <summary>
	/// Extensions for dictionaries.
	/// </summary>
	public static class ExtendIDictionary
	{
		public static Maybe<TValue> GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
		{
			TValue value;
			if (dictionary.TryGetValue(key, out value))
				return value;
			return Maybe<TValue>.Empty;
		}
	}
}
