/*
 * Receives any number of rule messages to show as reported problems.
 */
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	public interface IReportProblemsView
	{
		void SetReportedProblems(params RuleMessage[] problems);
	}
}
