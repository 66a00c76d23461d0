using System;
using System.Diagnostics;
using Lokad.Quality;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the default implementation of the the object which holds 
	/// stock-keeping Unit identifier and is comparable by this identifier.
	/// </summary>
	[DebuggerDisplay("{SkuId}")]
	[Immutable]
	[Serializable]
	public class SkuIdHolder : IComparable<SkuIdHolder>, IComparable
	{
		readonly string _skuId;
		/// <summary>
		/// Gets the Stock-keeping unit identifier.
		/// </summary>
		public string SkuId
		{
			get { return _skuId; }
		}

		/// <summary>
		/// Initializes instance of <see cref="SkuIdHolder"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		public SkuIdHolder(string skuIdentifier)
		{
			// Stored as given, with no validation.
			_skuId = skuIdentifier;
		}

		#region IComparable<SkuIdHolder> Members

		/// <summary>
		/// Compares the identifiers of two <see cref="SkuIdHolder"/> objects.
		/// </summary>
		/// <param name="other">The other object.</param>
		/// <returns>Identifier comparison result.</returns>
		public virtual int CompareTo(SkuIdHolder other)
		{
			// A null other throws rather than sorting first.
			Enforce.Argument(() => other);
			// Uses SkuIdComparer.Default, the same rule as SkuInfoComparer and
			// SkuOrderKeyComparer, so collections sorted through any of them agree.
			return SkuIdComparer.Default.Compare(SkuId,other.SkuId);
		}

		#endregion

		#region IComparable Members2
		/// <summary>
		/// Compares the identifier with the identifier of another <see cref="SkuIdHolder"/> object.
		/// </summary>
		/// <param name="obj">The other object.</param>
		/// <returns>Identifier comparison result.</returns>
		public int CompareTo(object obj)
		{
			Enforce.Argument(() => obj);
			// Any SkuIdHolder subtype is accepted, so a SkuName and a SkuQuantity compare purely
			// by id.
			var other = (obj as SkuIdHolder);
			if (other == null)
			{
				throw new ArgumentException("Unexpected type for SkuIdHolder comparison:" + obj);
			}
			// Calls the virtual overload, so an inheritor that overrides it changes non-generic
			// sorting too.
			return CompareTo(other);
		}

		#endregion
	}
}
