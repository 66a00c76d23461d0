// Stands in for the maker's shared library (Lokad.Shared.Attributes), which can't be had.
using System;

namespace Lokad.Shared.Attributes
{
	/// <summary>Marks a member used by reflection or designers, not by direct calls.</summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class UsedImplicitlyAttribute : Attribute
	{
	}
}

namespace Lokad.Shared
{
	// Callers import this namespace without using a member of it; it holds nothing.
}
