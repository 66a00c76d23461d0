/*
 * Validates queue name records: on top of the inherited checks, a null Name fails, and an empty or
 * space-padded Name gives a warning.
 */
using System;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class QueueNameValidator : QueueInfoValidator<QueueName>
	{
		public QueueNameValidator(IValidator<string, ValidationResultBase> queueIdValidator)
			: base(queueIdValidator)
		{
			// One selector feeds the same Name value to all four checks.
			var nameSelector = new Converter<QueueName, string>(queueName=>queueName.Name);

			Add(IsNotNullValidator<string>.Fail,nameSelector);
            Add(StringIsNotEmptyValidator.Warning, nameSelector);
			Add(StringDoesNotStartWithSpaceValidator.Warning, nameSelector);
			Add(StringDoesNotEndWithSpaceValidator.Warning, nameSelector);
		}
	}
}
