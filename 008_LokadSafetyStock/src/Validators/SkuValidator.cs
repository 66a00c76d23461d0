/*
 * Validates an ISku as a composite: a null SKU fails, and otherwise its Identifier goes through
 * the identifier validator.
 */
using System;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Properties;

namespace Lokad.SafetyStock.Validators
{
	/// <summary>
	/// Performs compount validation of the <see cref="ISku"/>
	/// </summary>
	internal class SkuValidator : CompositeValidator<ISku>
	{
		public static readonly SkuValidator Default = new SkuValidator(SkuIdentifierValidator.Default);

		protected SkuValidator()
		{
		}

		public SkuValidator(IValidator<string, ValidationResultBase> skuIdValidator)
		{
			Add(IsNotNullValidator<ISku>.Fail);
			Add<string>(skuIdValidator, delegate(ISku sku) { return sku.Identifier; });
		}

		/// <summary>
		/// A failing or warning result is rewrapped in a ValidationException whose message resource
		/// depends on whether it is only a warning, keeping the inner exception.
		/// </summary>
		public override ValidationResultBase Validate(ISku item)
		{
			var rslt = base.Validate(item);
			if (!rslt.IsSuccess)
			{
				return ValidationResultBase.Create(rslt.Status,
					new ValidationException(rslt.IsWarning
						? Resources.SkuValidationWarning
						: Resources.SkuValidationFailed, rslt.Exception));
			}
			return rslt;
		}
	}
}
