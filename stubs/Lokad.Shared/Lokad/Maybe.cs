// Stands in for the maker's shared library (Lokad.Maybe), which can't be had.
using System;

namespace Lokad
{
	/// <summary>
	/// Holds a value or nothing.
	/// </summary>
	public sealed class Maybe<T> : IEquatable<Maybe<T>>
	{
		readonly T _value;
		readonly bool _hasValue;

		Maybe(T value, bool hasValue)
		{
			_value = value;
			_hasValue = hasValue;
		}

		/// <summary>The empty instance.</summary>
		public static readonly Maybe<T> Empty = new Maybe<T>(default(T), false);

		public bool HasValue
		{
			get { return _hasValue; }
		}

		public T Value
		{
			get
			{
				if (!_hasValue)
					throw new InvalidOperationException("Maybe has no value");
				return _value;
			}
		}

		public Maybe<T> Apply(Action<T> action)
		{
			if (_hasValue)
				action(_value);
			return this;
		}

		public Maybe<T> Handle(Action action)
		{
			if (!_hasValue)
				action();
			return this;
		}

		public T GetValue(T defaultValue)
		{
			return _hasValue ? _value : defaultValue;
		}

		public T ExposeException(string message, params object[] args)
		{
			if (!_hasValue)
				throw new InvalidOperationException(string.Format(message, args));
			return _value;
		}

		/// <summary>
		/// A null value gives Empty in this stub, unlike Lokad's Maybe, which throws
		/// ArgumentNullException on null.
		/// </summary>
		public static implicit operator Maybe<T>(T value)
		{
			if (value == null)
				return Empty;
			return new Maybe<T>(value, true);
		}

		public bool Equals(Maybe<T> other)
		{
			if (ReferenceEquals(other, null))
				return false;
			if (_hasValue != other._hasValue)
				return false;
			return !_hasValue || Equals(_value, other._value);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Maybe<T>);
		}

		public override int GetHashCode()
		{
			return _hasValue ? _value.GetHashCode() : 0;
		}

		public override string ToString()
		{
			return _hasValue ? "<" + _value + ">" : "<Empty>";
		}
	}

	/// <summary>
	/// Helper for building <see cref="Maybe{T}"/>.
	/// </summary>
	public static class Maybe
	{
		public static Maybe<T> From<T>(T item)
		{
			return item;
		}
	}
}
