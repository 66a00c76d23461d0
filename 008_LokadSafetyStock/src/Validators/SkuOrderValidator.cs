/*
 * Validates an order row only by passing its SKU id to the injected identifier validator and
 * returning that result as is.
 */
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Validators
{
	internal class SkuOrderValidator : IValidator<SkuOrder, ValidationResultBase>
	{
		private readonly IValidator<string, ValidationResultBase> skuIdValidator;
		public SkuOrderValidator(IValidator<string, ValidationResultBase> skuIdValidator)
		{
			this.skuIdValidator = skuIdValidator;
		}

		public ValidationResultBase Validate(SkuOrder item)
		{
			return skuIdValidator.Validate(item.SkuId);
		}
	}
}
