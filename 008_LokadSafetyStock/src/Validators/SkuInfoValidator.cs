/*
 * Validates SKU records before use: each validator chains checks through the inherited Add, each
 * paired with a converter that picks the value to check from the item. The base constructor first
 * registers a check on the item itself and then the supplied SkuId validator. Each subclass then
 * appends checks on its own single field. Validate runs the chain and, on a failed result,
 * rebuilds it around a new ValidationException while keeping the original status.
 */
using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Validators {
	public class SkuInfoValidator<TSkuInfo> : CompositeValidator<TSkuInfo> where TSkuInfo : SkuIdHolder {
		/// <summary>
		/// Protected, so only the subclasses below can build one. The item check is registered
		/// before the SkuId check, so the chain sees it first.
		/// </summary>
		protected SkuInfoValidator(IValidator<string, ValidationResultBase> skuIdValidator) {
			Add(IsNotNullValidator<SkuIdHolder>.Fail, item => item);
			Add(skuIdValidator, item => (item).SkuId);
		}

		public override ValidationResultBase Validate(TSkuInfo item) {
			var result = base.Validate(item);

			// Update ValidationResult to have accurate msg
			if (!result.IsSuccess) {
				// Keeps result.Status and passes the original exception into a new
				// ValidationException, so callers always get that exception type for any failed
				// check.
				return ValidationResultBase.Create(result.Status, new ValidationException(result.Exception));
			}

			return result;
		}
	}

	internal class SkuLeadTimeValidator : SkuInfoValidator<SkuLeadTime> {
		public SkuLeadTimeValidator(IValidator<string, ValidationResultBase> skuIdValidator) : base(skuIdValidator) {
			// TimeSpan.Days takes only the whole-day part, so a 12-hour lead time gives 0 and 1.5
			// days gives 1 before the comparison with 0.
			Converter<SkuLeadTime, Int32> skuLeadTimeConverter = delegate(SkuLeadTime skuLeadTime) { return skuLeadTime.LeadTime.Days; };

			Add(new Int32GreaterThanValidator(false, 0, false), skuLeadTimeConverter);
		}
	}

	internal class SkuNameValidator : SkuInfoValidator<SkuName> {
		public SkuNameValidator(IValidator<string, ValidationResultBase> skuIdValidator) : base(skuIdValidator) {
			Converter<SkuName, string> skuNameConverter = delegate(SkuName skuName) { return skuName.Name; };

			// A null name uses the Fail instance, while empty or space-padded names use Warning
			// instances.
			Add(IsNotNullValidator<string>.Fail, skuNameConverter);
			Add(StringIsNotEmptyValidator.Warning, skuNameConverter);
			Add(StringDoesNotStartWithSpaceValidator.Warning, skuNameConverter);
			Add(StringDoesNotEndWithSpaceValidator.Warning, skuNameConverter);
		}
	}

	internal class SkuProductNameValidator : SkuInfoValidator<SkuProductName> {
		public SkuProductNameValidator(IValidator<string, ValidationResultBase> skuIdValidator) : base(skuIdValidator) {
			Converter<SkuProductName, string> productNameConverter = delegate(SkuProductName skuProductName) { return skuProductName.ProductName; };

			Add(IsNotNullValidator<string>.Fail, productNameConverter);
			Add(StringIsNotEmptyValidator.Warning, productNameConverter);
			Add(StringDoesNotStartWithSpaceValidator.Warning, productNameConverter);
			Add(StringDoesNotEndWithSpaceValidator.Warning, productNameConverter);
		}
	}

	internal class SkuQuantityValidator : SkuInfoValidator<SkuQuantity> {
		public SkuQuantityValidator(IValidator<string, ValidationResultBase> skuIdValidator) : base(skuIdValidator) {
			Converter<SkuQuantity, double> skuQuantityConverter = delegate(SkuQuantity skuQuantity) { return skuQuantity.Quantity; };

			Add(new DoubleGreaterThanValidator(false, 0, false), skuQuantityConverter);
		}
	}

	internal class SkuServiceLevelValidator : SkuInfoValidator<SkuServiceLevel> {
		public SkuServiceLevelValidator(IValidator<string, ValidationResultBase> skuIdValidator) : base(skuIdValidator) {
			Converter<SkuServiceLevel, double> skuServiceLevelConverter = delegate(SkuServiceLevel skuServiceLevel) { return skuServiceLevel.ServiceLevel; };

			// Service level is checked against the range 0 to 1.
			Add(new DoubleRangeValidator(false, 0D, 1D, false), skuServiceLevelConverter);
		}
	}

	internal class SkuSupplierValidator : SkuInfoValidator<SkuSupplier> {
		/// <summary>
		/// Adds no field checks, so only the item and SkuId checks apply.
		/// </summary>
		public SkuSupplierValidator(IValidator<string, ValidationResultBase> skuIdValidator) : base(skuIdValidator) {
		}
	}
}
