using System;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for lead-time value.
	/// </summary>
    [Serializable]
	public sealed class SkuLeadTime : SkuInfo<TimeSpan>
	{
		/// <summary>
		/// Gets the lead-time value.
		/// </summary>
        public TimeSpan LeadTime
        {
			// Returned as stored; nothing here bounds it, so zero or negative spans pass through.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuLeadTime"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="leadTime">The lead-time.</param>
		public SkuLeadTime(string skuIdentifier, TimeSpan leadTime)
			: base(skuIdentifier, leadTime)
		{
		}
    }
}
