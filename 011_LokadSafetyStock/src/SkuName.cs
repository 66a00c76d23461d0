using System;
namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for name value.
	/// </summary>
    [Serializable]
	public sealed class SkuName : SkuInfo<string>
	{
		/// <summary>
		/// Gets the name value.
		/// </summary>
        public string Name
        {
			// Name as given by the source; it may be null, because the constructor does not check
			// it.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuName"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="name">The name.</param>
		public SkuName(string skuIdentifier, string name)
			: base(skuIdentifier, name)
		{
		}
    }
}
