// Stands in for the maker's shared library (Lokad.Testing), which can't be had.
using System;
using System.Collections.Generic;

namespace Lokad.Testing
{
	/// <summary>
	/// Value comparison through <see cref="IEquatable{T}"/>, element by element for arrays.
	/// </summary>
	public static class ExtendTesting
	{
		public static bool EqualsTo<T>(this T self, T other)
		{
			if (ReferenceEquals(self, other))
				return true;
			if (self == null || other == null)
				return false;
			var equatable = self as IEquatable<T>;
			if (equatable != null)
				return equatable.Equals(other);
			var array = self as Array;
			if (array != null)
				return ArrayEquals(array, (Array) (object) other);
			return self.Equals(other);
		}

		static bool ArrayEquals(Array first, Array second)
		{
			if (first.Length != second.Length)
				return false;
			var elementType = first.GetType().GetElementType();
			var method = typeof(ExtendTesting).GetMethod("EqualsTo").MakeGenericMethod(elementType);
			for (int i = 0; i < first.Length; i++)
			{
				if (!(bool) method.Invoke(null, new[] {first.GetValue(i), second.GetValue(i)}))
					return false;
			}
			return true;
		}
	}
}
