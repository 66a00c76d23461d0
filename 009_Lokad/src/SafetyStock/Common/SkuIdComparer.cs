/*
 * Compares and hashes SKU identifier strings ignoring case under the invariant culture, through
 * one shared instance exposed by Default.
 */
using System;
using System.Collections.Generic;


namespace Lokad.SafetyStock.Common
{
	public sealed class SkuIdComparer : IComparer<string>, IEqualityComparer<string>
	{
		static readonly SkuIdComparer singleton = new SkuIdComparer();

        public static SkuIdComparer Default
        {
            get { return singleton; }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="SkuIdComparer"/> class.
        /// </summary>
		private SkuIdComparer()
        {
		}

		#region IComparer<string> Members

		public int Compare(string x, string y)
		{
			return String.Compare(x, y, StringComparison.InvariantCultureIgnoreCase);
		}

		#endregion

		#region IEqualityComparer<string> Members

		public bool Equals(string x, string y)
		{
			return String.Equals(x, y, StringComparison.InvariantCultureIgnoreCase);
		}

		public int GetHashCode(string obj)
		{
			// Lowercasing before hashing gives equal hashes for strings Equals treats as equal,
			// such as "ABC" and "abc"; a null argument throws.
			return obj.ToLowerInvariant().GetHashCode();
		}

		#endregion
	}
}
