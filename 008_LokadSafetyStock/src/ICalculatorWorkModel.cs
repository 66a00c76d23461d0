/*
 * Lets a running work report its start, progress, messages, warnings and problems, and read the
 * skus, settings and inventory adapter it uses.
 */
using System;
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	public interface ICalculatorWorkModel
	{
		void DoWorkStarted();
		void DoWorkProgress(int progressPercentage);
		void DoWorkMessage(string message);
		void DoWorkWarning(Exception warning);

		IInventoryAdapter GetInventoryAdapter();
		ISkuCollection SkuCollection { get; }
		ILokadSettings LokadSettings { get; }
		IReportSettings ReportSettings { get; }
		void ReportProblem(RuleMessage message);
	}
}
