// Stands in for the maker's shared library (Lokad.Errors), which can't be had.
using System;

namespace Lokad
{
	/// <summary>
	/// Builds common exceptions.
	/// </summary>
	public static class Errors
	{
		public static Exception InvalidOperation(string message)
		{
			return new InvalidOperationException(message);
		}

		public static Exception InvalidOperation(string format, params object[] args)
		{
			return new InvalidOperationException(string.Format(format, args));
		}

		public static Exception KeyInvalid()
		{
			return new ArgumentException("Key is invalid");
		}
	}
}
