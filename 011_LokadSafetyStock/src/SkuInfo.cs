using System;
using System.Diagnostics;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for the <see cref="SkuIdHolder"/>.
	/// </summary>
	/// <typeparam name="T">The type of the carried object.</typeparam>
	[Serializable]
    [DebuggerDisplay("{SkuId}: {SkuValue}")]
	public class SkuInfo<T> : SkuIdHolder
	{
		/// <summary>
		/// Gets or sets sku value.
		/// </summary>
		/// <value>Sku value.</value>
        protected T SkuValue { get; set; }

		/// <summary>
        /// Initializes a new instance of the <see cref="SkuInfo&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="skuId">The sku id.</param>
        /// <param name="skuValue">The sku value.</param>
		protected internal SkuInfo(string skuId, T skuValue)
            : base(skuId)
        {
            // Stored by plain assignment, so a reference value such as an array stays shared with
            // the caller. The protected internal constructor limits creation to inheritors and
            // this assembly.
            SkuValue = skuValue;
        }
    }
}
