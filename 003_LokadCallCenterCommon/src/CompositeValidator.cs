/*
 * Chains validation delegates for one item type and runs them in the order they were added,
 * stopping at the first failure. Each public Add overload wraps an IValidator's Validate method in
 * a delegate and stores it in the list. One overload first passes the item through a converter, so
 * validators for another type can check a derived value.
 */
using System;
using System.Collections.Generic;

namespace Lokad.CallCenter.Common {
	internal delegate ValidationResultBase ValidateMethod<T>(T item);

	/// <summary>
	/// Represents composite of several validators.
	/// </summary>
	public class CompositeValidator<T> : IValidator<T, ValidationResultBase> {		
		readonly List<ValidateMethod<T>> validations = new List<ValidateMethod<T>>();		

		internal void Add(ValidateMethod<T> validate) {
			validations.Add(validate);
		}

		public void Add(IValidator<T, ValidationResultBase> validator) {
			Helper.CheckThatParameterIsNotNull(validator, "validator");

			Add(validator.Validate);
		}

		void Add<U>(ValidateMethod<U> validate, Converter<T, U> convert) {
			// The converter runs inside the lambda, so it is called on every Validate, and only
			// when this entry's turn comes.
			Add(item => validate(convert(item)));
		}

		public void Add<U>(IValidator<U, ValidationResultBase> validator, Converter<T, U> convert) {
			Helper.CheckThatParameterIsNotNull(validator, "validator");
			Helper.CheckThatParameterIsNotNull(convert, "convert");

			Add(validator.Validate, convert);
		}

		public virtual ValidationResultBase Validate(T item) {
			var warnings = new List<ValidationResultBase>();
			ValidationResultBase res;
			foreach (ValidateMethod<T> validate in validations) {
				res = validate(item);
				if (res.IsFail) {
					return res;
				}
				if (res.IsWarning) {
					warnings.Add(res);
				}
			}

			if (warnings.Count > 0) {
				// Only the earliest warning is reported; later warnings are collected but not
				// returned.
				return warnings[0];
			}

			// Also reached when no validators were added.
			return ValidationResultBase.Success;
		}
	}
}
