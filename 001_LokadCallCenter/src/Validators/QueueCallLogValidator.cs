/*
 * Validates queue call log entries, adding a check on CallCount to the inherited null and
 * identifier checks.
 */
using System;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class QueueCallLogValidator :QueueInfoValidator<QueueCallLog>
	{
		public QueueCallLogValidator(IValidator<string, ValidationResultBase> queueIdValidator)
			: base(queueIdValidator)
		{
			var selector = new Converter<QueueCallLog, double>(queueCallLog => queueCallLog.CallCount);
			// The converter selects CallCount from each entry and checks it against 0.0.
			Add(new DoubleGreaterThanValidator(false, 0.0, true), selector);
		}
	}
}
