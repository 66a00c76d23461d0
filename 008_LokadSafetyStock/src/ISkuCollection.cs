/*
 * Stores skus keyed by their identifier string, with flags telling which sku fields were
 * retrieved, and lets callers enumerate the skus, look one up, add, remove or clear them.
 */
using System;
using System.Collections.Generic;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// all the data we have observed for the sku
	/// </summary>
	public interface ISkuCollection : IEnumerable<ISku>
	{
		bool IsLeadTimeRetrieved { get; set; }
		bool IsProductNameRetrieved { get; set; }
		bool IsTagsRetrieved { get; set; }
		bool IsEventsRetrieved { get; set; }
		bool IsServiceLevelRetrieved { get; set; }
		bool IsStockOnHandRetrieved { get; set; }
		bool IsSupplierRetrieved { get; set; }

		DateTime GetLastPastDemandTime();

		void Add(ISku item);
		void Clear();
		void CopyTo(ISku[] array, int arrayIndex);
		bool Contains(string key);
		bool Remove(string key);
		bool TryGetValue(string key, out ISku value);
		int Count { get; }
		ISku this[string skuId] { get; }
	}
	
	/// <summary>
	/// Hands over the sku identifier and a callback that receives the edited value.
	/// </summary>
	public delegate void SkuEditingHandler<TSkuItem>(string identifier, Action<TSkuItem> callback);
}
