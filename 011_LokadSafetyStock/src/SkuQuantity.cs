using System;
namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for the quantity value.
	/// </summary>
    [Serializable]
	public sealed class SkuQuantity : SkuInfo<double>
	{
		/// <summary>
		/// Gets the quantity value.
		/// </summary>
        public double Quantity
        {
			// Plain double with no range check; negative, zero, fractional or NaN values from the
			// source pass through unchanged.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuQuantity"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="quantity">The quantity.</param>
		public SkuQuantity(string skuIdentifier, double quantity)
			: base(skuIdentifier, quantity)
		{
		}
    }
}
