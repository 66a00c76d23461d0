/*
 * Validates queue agent log entries, adding a check on AgentCount to the inherited null and
 * identifier checks.
 */
using System;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class QueueAgentLogValidator : QueueInfoValidator<QueueAgentLog>
	{
		public QueueAgentLogValidator(IValidator<string, ValidationResultBase> queueIdValidator)
            : base(queueIdValidator)
		{
			var selector = new Converter<QueueAgentLog, double>(queueAgentLog => queueAgentLog.AgentCount);
			// The converter selects AgentCount from each entry and checks it against 0.0.
			Add(new DoubleGreaterThanValidator(false, 0.0, true), selector);
		}
	}
}
