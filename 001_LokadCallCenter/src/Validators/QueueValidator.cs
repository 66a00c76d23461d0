/*
 * Validates a call queue: the queue must not be null, and its Identifier must pass the supplied
 * identifier validator, which Default takes from the shared QueueIdentifierValidator. An
 * unsuccessful result is rebuilt with the same status around a ValidationException that keeps the
 * original exception, with a warning or a failure message chosen by severity.
 */
using System;
using Lokad.CallCenter.Common;
using Lokad.CallCenter.Properties;

namespace Lokad.CallCenter.Validators
{
	internal class QueueValidator : CompositeValidator<ICallQueue>
	{
		public static readonly QueueValidator Default = 
			new QueueValidator(QueueIdentifierValidator.Default);

		/// <summary>
		/// Adds no checks, so a subclass that uses this constructor starts with an empty rule set.
		/// </summary>
		protected QueueValidator()
		{
		}

		public QueueValidator(IValidator<string, ValidationResultBase> idValidator)
		{
			Add(IsNotNullValidator<ICallQueue>.Fail);
		    
            Add(idValidator, queue => queue.Identifier);
		}

        public override ValidationResultBase Validate(ICallQueue item)
        {
            var validationResult = base.Validate(item);

            if (!validationResult.IsSuccess)
            {
                return ValidationResultBase.Create(validationResult.Status,
                    new ValidationException
                        (validationResult.IsWarning
                            ? Resources.QueueValidationWarning
                            : Resources.QueueValidationFailed
                    ,validationResult.Exception)
                );
            }

            return validationResult;            
        }
	}
}
