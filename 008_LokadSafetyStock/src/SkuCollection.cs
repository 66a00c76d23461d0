using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// The SKUs of the report by identifier (compared as <see cref="SkuIdComparer"/> does), in the
	/// order they were added; each SKU is validated when added.
	/// </summary>
	[Serializable]
	public class SkuCollection : ISkuCollection
	{
		readonly Dictionary<string, ISku> _items = new Dictionary<string, ISku>(SkuIdComparer.Default);
		readonly List<ISku> _order = new List<ISku>();

		public bool IsLeadTimeRetrieved { get; set; }
		public bool IsProductNameRetrieved { get; set; }
		public bool IsTagsRetrieved { get; set; }
		public bool IsEventsRetrieved { get; set; }
		public bool IsServiceLevelRetrieved { get; set; }
		public bool IsStockOnHandRetrieved { get; set; }
		public bool IsSupplierRetrieved { get; set; }

		/// <summary>
		/// The latest time of all past demand; <see cref="DateTime.MinValue"/> without any.
		/// </summary>
		public DateTime GetLastPastDemandTime()
		{
			var times = _order.SelectMany(s => s.PastDemand).Select(v => v.Time).ToArray();
			return times.Length == 0 ? DateTime.MinValue : times.Max();
		}

		public void Add(ISku item)
		{
			Enforce.That(() => item, ClientRules.ValidSku);
			_items.Add(item.Identifier, item);
			_order.Add(item);
		}

		public void Clear()
		{
			_items.Clear();
			_order.Clear();
		}

		public void CopyTo(ISku[] array, int arrayIndex)
		{
			_order.CopyTo(array, arrayIndex);
		}

		public bool Contains(string key)
		{
			return _items.ContainsKey(key);
		}

		public bool Remove(string key)
		{
			ISku sku;
			return _items.TryGetValue(key, out sku) && _items.Remove(key) && _order.Remove(sku);
		}

		public bool TryGetValue(string key, out ISku value)
		{
			return _items.TryGetValue(key, out value);
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public ISku this[string skuId]
		{
			get { return _items[skuId]; }
		}

		public IEnumerator<ISku> GetEnumerator()
		{
			return _order.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
