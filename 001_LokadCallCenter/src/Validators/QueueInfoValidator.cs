/*
 * Serves as the base for validators of records that carry a queue identifier: it checks that the
 * record is not null and runs the injected validator on its Identifier. Any unsuccessful result is
 * rebuilt with the same status around a ValidationException.
 */
using System;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class QueueInfoValidator<TQueueInfo> : CompositeValidator<TQueueInfo> where TQueueInfo : QueueIdentifierHolder
	{
	    protected QueueInfoValidator(IValidator<string, ValidationResultBase> queueIdentifierValidator)
		{
			// The record is passed through unchanged as a QueueIdentifierHolder, so one null check
			// serves every subtype.
			Add<QueueIdentifierHolder>(IsNotNullValidator<QueueIdentifierHolder>.Fail,item=>item);
			Add(queueIdentifierValidator, item => item.Identifier);
		}

        public override ValidationResultBase Validate(TQueueInfo item)
        {
            var result = base.Validate(item);

            if (!result.IsSuccess)
            {
                return ValidationResultBase.Create(result.Status,
                    new ValidationException(result.Exception));
            }

            return result;
        }
	}
}
