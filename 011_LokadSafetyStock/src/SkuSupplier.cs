using System;
namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for supplier value.
	/// </summary>
    [Serializable]
	public sealed class SkuSupplier : SkuInfo<string>
	{
		/// <summary>
		/// Gets the supplier value.
		/// </summary>
        public string Supplier
        {
			// Supplier as given by the source; it may be null or empty, because the constructor
			// does not check it.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuSupplier"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="supplier">The supplier.</param>
		public SkuSupplier(string skuIdentifier, string supplier)
			: base(skuIdentifier, supplier)
		{
		}
    }
}
