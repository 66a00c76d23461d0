/*
 * Serializable holders for the text of SQL commands, one subclass for each kind of query or
 * update. Some subclasses add the names of the parameters for a row index, a page size, a date
 * range, or a SKU and quantity pair, and a flag that switches paging off. These flags share their
 * names with the paging properties of InventoryAdapterBase.
 */
using System;

namespace Lokad.SafetyStock
{
	// We do not really want to have a different command definitions for every time. 
	// It gets to be pointless after a certain point.
	// ReSharper disable UnusedAutoPropertyAccessor.Global
	[Serializable]
	public class SqlCommandDefinition
	{
		public string CommandText { get; set; }
	}

	[Serializable]
	public class SelectEventsCommand : SqlCommandDefinition
	{
		public bool IsEventsPagingNotSupported { get; set; }

		public string IndexParamName { get; set; }

		public string PageSizeParamName { get; set; }
	}

	[Serializable]
	public class SelectLeadTimesCommand : SqlCommandDefinition {}

	[Serializable]
	public class SelectOneCommand : SqlCommandDefinition
	{
		/// <summary>
		/// The only command whose text must be given when it is created; all the others set
		/// CommandText through the property.
		/// </summary>
		public SelectOneCommand(string commandText)
		{
			CommandText = commandText;
		}
	}

	[Serializable]
	public class SelectOrdersCommand : SqlCommandDefinition
	{
		/// <summary>
		/// Paired with the index and page size parameter names below, as GetOrders takes both a
		/// page and a date range.
		/// </summary>
		public bool IsOrdersPagingNotSupported { get; set; }
		public string IndexParamName { get; set; }
		public string PageSizeParamName { get; set; }
		public string StartDateParamName { get; set; }
		public string EndDateParamName { get; set; }
	}

	[Serializable]
	public class SelectProductNamesCommand : SqlCommandDefinition {}

	[Serializable]
	public class SelectServiceLevelsCommand : SqlCommandDefinition {}

	[Serializable]
	public class SelectSkuNamesCommand : SqlCommandDefinition {}

	[Serializable]
	public class SelectStocksOnHandCommand : SqlCommandDefinition {}

	[Serializable]
	public class SelectSuppliersCommand : SqlCommandDefinition {}

	[Serializable]
	public class SelectTagsCommand : SqlCommandDefinition
	{
		public bool IsTagsPagingNotSupported { get; set; }

		public string IndexParamName { get; set; }

		public string PageSizeParamName { get; set; }
	}

	[Serializable]
	public class UpdateReorderPointsCommand : SqlCommandDefinition
	{
		public string SkuParamName { get; set; }

		public string QuantityParamName { get; set; }
	}

}
