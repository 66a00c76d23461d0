using System;
using System.Collections.Generic;

namespace Lokad.SafetyStock.Common
{
	/// <summary>
	/// Validator that allows to compose an item from multiple simple items.
	/// Stops validation when early failure is reached and provides warning
	/// (the first encountered if any present) when all is success but there
	/// was at least one warning on the way.
	/// </summary>
	public class CompositeValidator<T> : IValidator<T, ValidationResultBase>
	{
		readonly List<ValidateMethod<T>> validations = new List<ValidateMethod<T>>();

		internal void Add(ValidateMethod<T> validate)
		{
			validations.Add(validate);
		}
		public void Add(IValidator<T, ValidationResultBase> validator)
		{
			Helper.CheckThatParameterIsNotNull(validator, "validator");
			Add(validator.Validate);
		}

		private void Add<U>(ValidateMethod<U> validate, Converter<T, U> convert)
		{
			Add(
				item => validate(convert(item)));
		}

		public void Add<U>(IValidator<U, ValidationResultBase> validator, Converter<T, U> convert)
		{
			Helper.CheckThatParameterIsNotNull(validator, "validator");
			Helper.CheckThatParameterIsNotNull(convert, "convert");
			Add(validator.Validate, convert);
		}

		public virtual ValidationResultBase Validate(T item)
		{
			var warnings = new List<ValidationResultBase>();
			foreach (var validate in validations)
			{
				var result = validate(item);
				if (result.IsFail)
					return result; // early failure
				if (result.IsWarning)
					warnings.Add(result);
			}

			return warnings.Count > 0 ? warnings[0] : ValidationResultBase.Success;
		}
	}
}
