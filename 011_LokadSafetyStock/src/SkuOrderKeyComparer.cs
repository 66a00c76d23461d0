using System;
using System.Collections.Generic;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Compares <see cref="SkuOrder"/> objects by their primary key
	/// </summary>
	public sealed class SkuOrderKeyComparer : IComparer<SkuOrder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SkuOrderKeyComparer"/> class.
		/// </summary>
		/// <param name="skuIdentifierComparer">The sku identifier comparer.</param>
		private SkuOrderKeyComparer(IComparer<string> skuIdentifierComparer)
		{
			// Private, so the single instance always uses SkuIdComparer.Default, the same id rule
			// that SkuOrder.Equals uses.
			this.SkuIdentifierComparer = skuIdentifierComparer;
		}

		private static readonly SkuOrderKeyComparer singleton
			= new SkuOrderKeyComparer(SkuIdComparer.Default);

		/// <summary>
		/// Gets the default instance of sku-order comparer
		/// </summary>
		public static SkuOrderKeyComparer Default
		{
			get { return singleton; }
		}

		readonly IComparer<string> SkuIdentifierComparer;

		#region IComparer<SkuOrder> Members

		/// <summary>
		/// Compares two objects and returns a value indicating whether one is less than, equal to, or 
		/// greater than the other.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>Negative number if <paramref name="x"/> &lt; <paramref name="y"/>; 
		/// 0 if <paramref name="x"/> == <paramref name="y"/>;
		/// positive number if <paramref name="x"/> &gt; <paramref name="y"/>.
		/// </returns>
		public int Compare(SkuOrder x, SkuOrder y)
		{
			// The key is id, then date; quantity is ignored, so two orders for one id on the same
			// date compare equal. Null arguments throw.
			int skuComparison = SkuIdentifierComparer.Compare(x.SkuId, y.SkuId);
			if (skuComparison != 0)
			{
				return skuComparison;
			}
			// Within one id, earlier dates sort first. DateTime.Compare compares ticks only and
			// ignores Kind.
			return DateTime.Compare(x.OrderDate, y.OrderDate);
		}

		#endregion
	}
}
