using System;
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Provides the container object for <see cref="EventValue"/> object.
	/// </summary>
    [Serializable]
	public class SkuEvent : SkuInfo<EventValue>
	{
		/// <summary>
		/// Gets the <see cref="EventValue"/> object.
		/// </summary>
        public EventValue Event
        {
			// Ordering uses only the id passed to the constructor, never anything inside the
			// event.
			get { return SkuValue; }
        }

		/// <summary>
		/// Initializes new instance of <see cref="SkuEvent"/> with specified stock-keeping unit identifier.
		/// </summary>
		/// <param name="skuIdentifier">The sku identifier.</param>
		/// <param name="model">The eVent.</param>
		public SkuEvent(string skuIdentifier, EventValue model)
			: base(skuIdentifier, model)
		{
		}
    }
}
