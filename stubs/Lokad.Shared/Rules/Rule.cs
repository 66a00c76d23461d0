// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
using System;

namespace Lokad.Rules
{
	/// <summary>
	/// A check that reports what it finds on the item to the scope.
	/// </summary>
	public delegate void Rule<T>(T item, IScope scope);

	/// <summary>
	/// Collects rule messages under a path; disposing a child scope reports its level to its parent.
	/// </summary>
	public interface IScope : IDisposable
	{
		IScope Create(string name);
		void Write(RuleLevel level, string message);
		RuleLevel Level { get; }
	}
}
