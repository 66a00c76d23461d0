using System;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for tag value.
	/// </summary>
	[Serializable]
	public class SkuTag : SkuInfo<string[]>
	{
		/// <summary>
		/// Gets the tag value.
		/// </summary>
		public string[] Tag
		{
			// Returns the stored array itself, not a copy, so changes made through it alter this
			// tag.
			get { return SkuValue; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SkuTag"/> class.
		/// </summary>
		/// <param name="skuId">The sku id.</param>
		/// <param name="tag">The tag.</param>
		public SkuTag(string skuId, string[] tag) : base(skuId, tag)
		{
		}
	}
}
