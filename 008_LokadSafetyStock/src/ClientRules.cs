/*
 * Validation rules for report and adapter settings and for SKU records, each written as a method
 * that takes the object and an IScope and reports problems through that scope. Every per-SKU
 * record rule first runs ValidSkuIdHolder on it, which applies ValidSkuIdentifier to its SkuId,
 * and then checks its own field. Identifier checks and some field checks run through
 * scope.Lower(), not the scope passed in.
 */
#pragma warning disable 1591
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.SafetyStock;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	public static class ClientRules
	{
		/// <summary>
		/// Characters that ValidName rejects in SKU identifiers.
		/// </summary>
		public static readonly char[] IllegalCharacters = "[]<>\\\"/'".ToCharArray();

		static readonly Rule<string> ValidName = StringIs.Without(IllegalCharacters);

		public static void AdapterSettings(InventoryAdapterSettings obj, IScope scope)
		{
			scope.Validate(() => obj.ConnectionString, StringIs.NotEmpty);
		}

		public static void ReportSettings(IReportSettings obj, IScope scope)
		{
			scope.Validate(() => obj.FuturePeriods, Is.Within(1, 100));
			scope.Validate(() => obj.PastPeriods, Is.Within(1, Constants.MaxPastPeriods));
		}

		public static void ValidSku(ISku sku, IScope scope)
		{
			scope.Validate(() => sku.Identifier, ValidSkuIdentifier);
		}

		public static void ValidSkuIdHolder(SkuIdHolder holder, IScope scope)
		{
			scope.Validate(() => holder.SkuId, ValidSkuIdentifier);
		}

		public static void ValidSkuIdentifier(string name, IScope scope)
		{
			// An identifier passes only if it is non-empty, contains none of IllegalCharacters, is
			// valid for XML serialization, and has no leading or trailing whitespace.
			scope.Lower().ValidateInScope(name,
				StringIs.NotEmpty,
				ValidName,
				StringIs.ValidForXmlSerialization,
				StringIs.WithoutLeadingWhiteSpace,
				StringIs.WithoutTrailingWhiteSpace);
		}

		public static void ValidSkuName(SkuName skuName, IScope scope)
		{
			scope.ValidateInScope(skuName, ValidSkuIdHolder);
			scope.Lower().Validate(() => skuName.Name,
				StringIs.NotEmpty,
				StringIs.WithoutLeadingWhiteSpace,
				StringIs.WithoutTrailingWhiteSpace);
		}

		public static void ValidSkuLeadTime(SkuLeadTime leadTime, IScope scope)
		{
			scope.ValidateInScope(leadTime, ValidSkuIdHolder);
			// A lead time of 12 hours fails here because it is under 1.Days(). A lead time of
			// exactly one day passes.
			scope.Validate(() => leadTime.LeadTime, (span, s) =>
			{
				if (span < 1.Days())
				{
					s.Error("Value should represent at least 1 day.");
				}
			});
		}

		public static void ValidSkuQuantity(SkuQuantity quantity, IScope scope)
		{
			scope.ValidateInScope(quantity, ValidSkuIdHolder);
			scope.Validate(() => quantity.Quantity, Is.AtLeast(0.0));
		}

		public static void ValidSkuServiceLevel(SkuServiceLevel serviceLevel, IScope scope)
		{
			scope.ValidateInScope(serviceLevel, ValidSkuIdHolder);
			// The accepted range for the service level is whatever Is.Between allows between 0.0
			// and 1.0.
			scope.Validate(() => serviceLevel.ServiceLevel, Is.Between(0.0d, 1.0d));
		}

		public static void ValidSkuProductName(SkuProductName productName, IScope scope)
		{
			scope.ValidateInScope(productName, ValidSkuIdHolder);
			// Beyond the identifier check, the product name is passed to Validate only when it is
			// null. A non-null name gets no further check.
			if (productName.ProductName == null)
			{
				scope.Lower().Validate(() => productName.ProductName);
			}
		}

		public static void ValidSkuOrder(SkuOrder skuOrder, IScope scope)
		{
			scope.ValidateInScope(skuOrder, ValidSkuIdHolder);
		}

		public static void ValidSkuSupplier(SkuSupplier skuSupplier, IScope scope)
		{
			scope.ValidateInScope(skuSupplier, ValidSkuIdHolder);
		}

		public static void ValidSkuTag(SkuTag tag, IScope scope)
		{
			scope.ValidateInScope(tag, ValidSkuIdHolder);

			// Each tag must pass the forecasting API's name check. ValidateMany applies this rule
			// across tag.Tag.
			Rule<string> validRule = (t, s) =>
			{
				if (false == ForecastingApiValidators.IsValidApiName(t))
					s.Error(string.Format("Not a valid tag: {0}", t));
			};

			scope.ValidateMany(() => tag.Tag, validRule);
		}
	}
}
#pragma warning restore 1591
