/*
 * Validates SKU identifiers through one shared instance: null fails, while empty strings and
 * leading or trailing spaces only raise warnings.
 */
using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Validators
{
	/// <summary>
	/// Checks that the sku identifier is valid
	/// </summary>
	public sealed class SkuIdentifierValidator : CompositeValidator<string>
	{
        private static SkuIdentifierValidator singleton = new SkuIdentifierValidator();
		public static SkuIdentifierValidator Default
		{
			get { return singleton; }
		}

		private SkuIdentifierValidator()
		{
			Add(IsNotNullValidator<string>.Fail);
			Add(StringIsNotEmptyValidator.Warning);
			Add(StringDoesNotStartWithSpaceValidator.Warning);
			Add(StringDoesNotEndWithSpaceValidator.Warning);
		}

		/// <summary>
		/// Any non-success result keeps its status but has its exception wrapped in a
		/// SkuIdentifierValidationException; success passes through unchanged.
		/// </summary>
		public override ValidationResultBase Validate(string item)
		{
			var baseResult = base.Validate(item);
			if (!baseResult.IsSuccess)
			{
				return ValidationResultBase.Create(
					baseResult.Status,
					new SkuIdentifierValidationException(baseResult.Exception));
			}
			return baseResult;
		}
	}
}
