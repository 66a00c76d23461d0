using System.Collections.Generic;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
    /// <summary>
    /// Enumerable comparer that is based on <see cref="SkuIdComparer"/> comparer.
    /// </summary>
	/// <typeparam name="T">Type of the objects being compared.</typeparam>
	public class SkuInfoComparer<T> : IComparer<T> where T : SkuIdHolder
    {
		/// <summary>
		/// One stateless instance per closed type T.
		/// </summary>
		static readonly SkuInfoComparer<T> _singleton = new SkuInfoComparer<T>();

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static SkuInfoComparer<T> Default
        {
			get { return _singleton; }
        }

        #region IComparer<T> Members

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
        public int Compare(T x, T y)
        {
            // A null x or y throws. Only SkuId is compared, so items with equal ids are equal
            // whatever values they carry.
            return SkuIdComparer.Default.Compare(x.SkuId, y.SkuId);
        }

        #endregion
    }

}
