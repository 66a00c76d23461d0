// Stands in for the maker's shared library (Lokad.Tuple, Lokad.Pair), which can't be had.
using System;
using System.Collections.Generic;

namespace Lokad
{
	/// <summary>
	/// Builds tuples.
	/// </summary>
	public static class Tuple
	{
		public static Pair<T1, T2> From<T1, T2>(T1 first, T2 second)
		{
			return new Pair<T1, T2>(first, second);
		}

		public static System.Tuple<T1, T2, T3> From<T1, T2, T3>(T1 first, T2 second, T3 third)
		{
			return System.Tuple.Create(first, second, third);
		}

		public static System.Tuple<T1, T2, T3, T4, T5> From<T1, T2, T3, T4, T5>(T1 first, T2 second, T3 third,
			T4 fourth, T5 fifth)
		{
			return System.Tuple.Create(first, second, third, fourth, fifth);
		}
	}

	/// <summary>
	/// Two values, compared by value.
	/// </summary>
	[Serializable]
	public class Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
	{
		readonly T1 _item1;
		readonly T2 _item2;

		public Tuple(T1 item1, T2 item2)
		{
			_item1 = item1;
			_item2 = item2;
		}

		public T1 Item1
		{
			get { return _item1; }
		}

		public T2 Item2
		{
			get { return _item2; }
		}

		public bool Equals(Tuple<T1, T2> other)
		{
			if (ReferenceEquals(other, null))
				return false;
			return EqualityComparer<T1>.Default.Equals(_item1, other._item1)
				&& EqualityComparer<T2>.Default.Equals(_item2, other._item2);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Tuple<T1, T2>);
		}

		public override int GetHashCode()
		{
			return EqualityComparer<T1>.Default.GetHashCode(_item1)*397
				^ EqualityComparer<T2>.Default.GetHashCode(_item2);
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", _item1, _item2);
		}
	}

	/// <summary>
	/// Key and value, compared by value.
	/// </summary>
	[Serializable]
	public sealed class Pair<TKey, TValue> : Tuple<TKey, TValue>
	{
		public Pair(TKey key, TValue value)
			: base(key, value)
		{
		}

		public TKey Key
		{
			get { return Item1; }
		}

		public TValue Value
		{
			get { return Item2; }
		}
	}
}
