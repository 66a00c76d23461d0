/*
 * Holds the shared string constants for sku column names and for extra per-column property keys,
 * so that code writing and reading sku data uses one spelling for each column.
 */
namespace Lokad.SafetyStock.DataSource
{
	public static class SkuColumnNames
	{
		public const string SkuId = "SkuId";
		public const string SkuName = "SkuName";
		public const string ProductName = "ProductName";
		public const string Tags = "Tags";
		public const string IsForecasted = "IsForecasted";
		public const string Mape = "Mape";
		public const string StockOnHand = "StockOnHand";
		public const string StockCover = "StockCover";
		public const string Supplier = "Supplier";
		public const string ServiceLevel = "ServiceLevel";
		public const string LeadTime = "LeadTime";
		public const string ReorderPoint = "ReorderPoint";
		public const string Events = "Events";
	}

	/// <summary>
	/// Defines additions properties for variables on a sku
	/// </summary>
	public static class SkuColumnProperties
	{
		public const string IsRetrieved = "IsRetrieved";
		/// <summary>
		/// The member name and its value differ: code using this constant gets the text
		/// "IsPastPoint".
		/// </summary>
		public const string IsPastDemand = "IsPastPoint";
		public const string IsFutureDemand = "IsFutureDemand";
	}
}
