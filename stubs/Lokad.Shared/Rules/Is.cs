// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
using System;
using System.Collections.Generic;

namespace Lokad.Rules
{
	/// <summary>
	/// Rules for values.
	/// </summary>
	public static class Is
	{
		public static void NotDefault<T>(T item, IScope scope)
		{
			if (EqualityComparer<T>.Default.Equals(item, default(T)))
				scope.Error("Value should not be default");
		}

		public static Rule<T> AtLeast<T>(T minimum) where T : IComparable<T>
		{
			return (value, scope) =>
				{
					if (value.CompareTo(minimum) < 0)
						scope.Error("Value should be at least {0}", minimum);
				};
		}

		/// <summary>Between minimum and maximum, inclusive.</summary>
		public static Rule<T> Between<T>(T minimum, T maximum) where T : IComparable<T>
		{
			return (value, scope) =>
				{
					if (value.CompareTo(minimum) < 0 || value.CompareTo(maximum) > 0)
						scope.Error("Value should be between {0} and {1}", minimum, maximum);
				};
		}

		/// <summary>Within minimum and maximum, inclusive.</summary>
		public static Rule<T> Within<T>(T minimum, T maximum) where T : IComparable<T>
		{
			return Between(minimum, maximum);
		}
	}
}
