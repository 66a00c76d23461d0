/*
 * Base for single-value checks. Subclasses supply IsValid. Validate turns a false answer into a
 * result carrying the exception from CreateValidationError, as a warning or a failure depending on
 * the isWarning flag fixed at construction.
 */
using System;
using System.Globalization;

namespace Lokad.CallCenter.Common {
	/// <summary>
	/// Validator for different fields.
	/// </summary>
	public abstract class SimpleValidator<T> : IValidator<T, ValidationResultBase> {
		readonly bool isWarning;

		protected abstract bool IsValid(T item);

		protected SimpleValidator(bool isWarning) {
			this.isWarning = isWarning;
		}

		/// <summary>
		/// The parameterless form reports failures, not warnings.
		/// </summary>
		protected SimpleValidator() : this(false) {
		}

		public ValidationResultBase Validate(T item) {
			if (IsValid(item)) {
				return ValidationResultBase.Success;
			}

			var exception = CreateValidationError(item);

			if (isWarning) {
				return ValidationResultBase.CreateWarning(exception);
			} else {
				return ValidationResultBase.CreateFailed(exception);
			}
		}

		protected virtual Exception CreateValidationError(T item) {
			// A null item prints as "(null)", so the message never calls ToString on null.
			return new ValidationException(string.Format(
					CultureInfo.InvariantCulture,
					"Validation of {0} is not success",
					item != null ? item.ToString() : "(null)"
				));
		}
	}
}
