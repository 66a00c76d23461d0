// Stands in for the maker's shared library (Lokad.Optional), which can't be had.
using System;

namespace Lokad
{
	/// <summary>
	/// A lazily computed optional value.
	/// </summary>
	public sealed class Optional<T>
	{
		readonly Func<Maybe<T>> _factory;

		public Optional(Func<Maybe<T>> factory)
		{
			_factory = factory;
		}

		public Maybe<T> Invoke()
		{
			return _factory();
		}
	}
}
