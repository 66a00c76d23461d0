/*
 * Validates queue identifier strings: null is a failure, while an empty string or leading or
 * trailing spaces only give warnings. Default exposes one shared instance, and any unsuccessful
 * result is rebuilt with the same status around a QueueIdentifierValidationException built from
 * the original exception.
 */
using System;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class QueueIdentifierValidator : CompositeValidator<string>
	{
		private static QueueIdentifierValidator singleton = new QueueIdentifierValidator();

		public static QueueIdentifierValidator Default
		{
			get { return singleton; }
		}

		public QueueIdentifierValidator()
		{
			Add(IsNotNullValidator<string>.Fail);
			Add(StringIsNotEmptyValidator.Warning);
			Add(StringDoesNotStartWithSpaceValidator.Warning);
			Add(StringDoesNotEndWithSpaceValidator.Warning);
		}

        public override ValidationResultBase Validate(string item)
        {
            var result = base.Validate(item);

            if (!result.IsSuccess)
            {
                return ValidationResultBase.Create(result.Status, 
                    new QueueIdentifierValidationException(result.Exception));
            }

            return result;
        }
	}
}
