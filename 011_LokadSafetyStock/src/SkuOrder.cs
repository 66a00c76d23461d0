using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Represents one order in the acrchive
	/// </summary>
	[Serializable]
	public class SkuOrder : SkuIdHolder
	{
		private readonly DateTime orderDate;

		/// <summary>
		/// The date the order was received
		/// </summary>
		public DateTime OrderDate
		{
			get { return orderDate; }
		}

		private readonly double quantity;

		/// <summary>
		/// Quantity that came with the order
		/// </summary>
		public double Quantity
		{
			get { return quantity; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SkuOrder"/> class.
		/// </summary>
		/// <param name="skuId">The stock-keeping unit identifier.</param>
		/// <param name="orderDate">The order date.</param>
		/// <param name="quantity">The quantity.</param>
		public SkuOrder(string skuId, DateTime orderDate, double quantity) : base(skuId)
		{
			this.orderDate = orderDate;
			this.quantity = quantity;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>
		/// true if the specified object  is equal to the current object; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			var other = obj as SkuOrder;
			if (other == null)
			{
				return false;
			}
			// Ids compare through SkuIdComparer, while date and quantity need exact equality, so
			// quantities that differ only by rounding make the orders unequal.
			if (SkuIdComparer.Default.Compare(SkuId, other.SkuId) == 0)
			{
				if (OrderDate.Equals(other.OrderDate))
				{
					// double.Equals treats NaN as equal to NaN, unlike the == operator.
					return Quantity.Equals(other.Quantity);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="SkuOrder"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Combines id and date only, so orders that differ only in quantity share a hash but
			// stay unequal. A null SkuId throws here.
			return SkuId.GetHashCode() ^ OrderDate.GetHashCode();
		}
	}
}
