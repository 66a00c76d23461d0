/*
 * Adapters that expose ISku and ISkuCollection through the IForecastModel and IForecastModels
 * interfaces. Reads and writes of name, tags and events go straight through to the wrapped SKU,
 * with events converted between the two event types.
 */
using System.Linq;
using Lokad.Client;
using Lokad.Client.Events;
using Lokad.SafetyStock.Common;
using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock.Legacy
{
	public class ForecastModel : IForecastModel
	{
		readonly ISku _sku;

		public ForecastModel(ISku sku)
		{
			_sku = sku;
		}

		public string Name
		{
			get { return _sku.Name; }
			set { _sku.Name = value; }
		}

		public string Identifier
		{
			get { return _sku.Identifier; }
		}

		public EventModel[] Events
		{
			get
			{
				// Each SKU event becomes an EventModel with the fixed name "event" and value 1.
				// Only its time, KnownSince and tags carry over.
				return _sku.Events.ToArray(ev =>
					new EventModel(
						ev.Time,
						"event",
						1,
						ev.KnownSince,
						ev.Tags));
			}
			set
			{
				// Only Starts, KnownSince and Tags are copied from the incoming models. Their name
				// and value are dropped.
				_sku.Events = value.ToArray(ev =>
					new EventValue
					{
						Time = ev.Starts,
						KnownSince = ev.KnownSince,
						Tags = ev.Tags
					});
			}
		}

		public string[] Tags
		{
			get { return _sku.Tags; }
			set { _sku.Tags = value; }
		}
	}

	public class ForecastModels : IForecastModels
	{
		readonly ISkuCollection _skus;

		public ForecastModels(ISkuCollection skus)
		{
			_skus = skus;
		}

		public bool CanEditEvents
		{
			// Events can be edited only while the collection reports that events have not been
			// retrieved.
			get { return !_skus.IsEventsRetrieved; }
		}

		public System.Collections.Generic.IEnumerable<IForecastModel> Items
		{
			// A new ForecastModel wrapper is created for each SKU on every enumeration.
			get { return _skus.Select(sku => new ForecastModel(sku)).Cast<IForecastModel>(); }
		}
	}
}
