// Stands in for the maker's shared library (Lokad.Reflection), which can't be had.
using System;
using System.Reflection;

namespace Lokad.Reflection
{
	/// <summary>
	/// Reflection helpers for delegates.
	/// </summary>
	public static class ExtendFunc
	{
		/// <summary>
		/// Finds the field that a delegate such as <c>() => field</c> reads.
		/// </summary>
		public static FieldInfo Variable<T>(this Func<T> function)
		{
			var members = DelegateReader.ListMembers(function);
			for (int i = members.Count - 1; i >= 0; i--)
			{
				var field = members[i] as FieldInfo;
				if (field != null)
					return field;
			}
			throw new InvalidOperationException("Delegate reads no field");
		}
	}
}
