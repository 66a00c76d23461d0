using System;
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Common contract for every inventory source, whether a file, a database or an accounting program.
	/// </summary>
	public interface IInventoryAdapter
	{
		IInventoryAdapterDefinition Definition { get; }

		InventoryAdapterSettings Settings { get; }

		/// <summary>
		/// Optional Partner Id
		/// </summary>
		long? PartnerId { get; }

		SkuName[] GetSkuNames();

		bool IsProductNameAvailable { get; }
		SkuProductName[] GetProductNames();

		/// <summary>
		/// When true, callers use <see cref="GetOrders(IScope)"/> instead of paging.
		/// </summary>
		bool IsOrdersPagingNotSupported { get; }

		/// <summary>
		/// index and pageSize select a page (index is an offset) within the orders
		/// whose date falls in the range from startTime to endTime.
		/// </summary>
		SkuOrder[] GetOrders(int index, int pageSize, DateTime startTime, DateTime endTime, IScope scope);
		SkuOrder[] GetOrders(IScope scope);

		bool IsTagsAvailable { get; }
		bool IsTagsPagingNotSupported { get; }
		SkuTag[] GetTags(int index, int pageSize);
		SkuTag[] GetTags();

		bool IsEventsAvailable { get; }
		bool IsEventPagingNotSupported { get; }
		SkuEvent[] GetEvents(int index, int pageSize);
		SkuEvent[] GetEvents();

		/// <summary>
		/// Page size that callers are advised to use when paging.
		/// </summary>
		int SuggestedPageSize { get; }

		bool IsStockOnHandAvailable { get; }
		SkuQuantity[] GetStocksOnHand();

		bool IsSupplierAvailable { get; }
		SkuSupplier[] GetSuppliers();

		bool IsLeadTimeAvailable { get; }
		SkuLeadTime[] GetLeadTimes();

		bool IsServiceLevelAvailable { get; }
		SkuServiceLevel[] GetServiceLevels();

		bool IsReorderPointWritable { get; }
		void SetReorderPoints(SkuQuantity[] reorderPoints);

		bool IsSelectOneAvailable { get; }
		int SelectOne();
	}
}
