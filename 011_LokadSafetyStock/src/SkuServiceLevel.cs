using System;
namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for service level value.
	/// </summary>
    [Serializable]
	public sealed class SkuServiceLevel : SkuInfo<double>
	{
		/// <summary>
		/// Gets the service level value.
		/// </summary>
        public double ServiceLevel
        {
			// Stored with no range check; this class does not decide whether the value is a
			// fraction or a percentage.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuServiceLevel"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="serviceLevel">The service level.</param>
		public SkuServiceLevel(string skuIdentifier, double serviceLevel)
			: base(skuIdentifier, serviceLevel)
		{
		}
    }
}
