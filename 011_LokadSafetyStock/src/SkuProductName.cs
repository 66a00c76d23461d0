using System;
namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for product name value.
	/// </summary>
    [Serializable]
	public sealed class SkuProductName : SkuInfo<string>
	{
		/// <summary>
		/// Gets the product name value.
		/// </summary>
        public string ProductName
        {
			// A separate type from SkuName even though both wrap a string, so the two values
			// cannot be mixed in typed collections.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuProductName"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="productName">The product Name.</param>
		public SkuProductName(string skuIdentifier, string productName)
			: base(skuIdentifier, productName)
		{
		}
    }
}
