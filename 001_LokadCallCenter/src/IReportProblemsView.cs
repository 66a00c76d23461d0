/*
 * A view contract that receives rule messages describing reported problems.
 */
using Lokad.Rules;

namespace Lokad.CallCenter
{
	public interface IReportProblemsView
	{
		void SetReportedProblems(params RuleMessage[] problems);
	}
}
