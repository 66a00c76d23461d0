// Stands in for the maker's shared library (Lokad.Quality code annotations), which can't be had.
using System;

namespace Lokad.Quality
{
	/// <summary>Marks a member used by reflection or designers, not by direct calls.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class UsedImplicitlyAttribute : Attribute
	{
	}

	/// <summary>Marks a type whose state never changes after construction.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class ImmutableAttribute : Attribute
	{
	}

	/// <summary>Marks a value that is never null.</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property
		| AttributeTargets.Method | AttributeTargets.ReturnValue)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>Marks a method whose named parameter is a composite format string.</summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class StringFormatMethodAttribute : Attribute
	{
		public StringFormatMethodAttribute(string formatParameterName)
		{
			FormatParameterName = formatParameterName;
		}

		public string FormatParameterName { get; private set; }
	}
}
