// Stands in for the maker's shared library (Lokad.Rules), which can't be had.
namespace Lokad.Rules
{
	/// <summary>
	/// Severity of a rule message, ordered None &lt; Warn &lt; Error. Callers name the levels
	/// differently (Nothing, Success, Warning), so those names stand as aliases of the same values.
	/// ToString finds a name by binary search over the sorted values, which lands on the last
	/// alias of 0 and 1 here: the order below makes it print "None", "Warn" and "Error".
	/// </summary>
	public enum RuleLevel
	{
		Nothing = 0,
		Success = 0,
		None = 0,
		Warning = 1,
		Warn = 1,
		Error = 2
	}
}
