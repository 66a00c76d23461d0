/*
 * Writes the collection's seven retrieval flags and then one sku element per SKU, in enumeration
 * order, and reads them back into a new SkuCollection. LoadSku reads each sku element through a
 * subtree reader. It hands time-value and event elements to the serializers the factory makes for
 * TimeValue and EventValue, while forecast values are written and read inline. Nullable SKU fields
 * are written only when set, so absent elements keep the values a new Sku starts with.
 */
using System.Collections.Generic;
using System.Xml;
using Lokad.Forecasting.Client;
using Lokad.Quality;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Common.Serialization;

namespace Lokad.SafetyStock.Serialization
{
	/// <summary>
	/// Stores the retrieval flags, then one element per SKU with its values, demand and events.
	/// </summary>
	[SerializationTarget(typeof(ISkuCollection)), UsedImplicitly]
	class SkuCollectionSerializer : AbstractSerializer<ISkuCollection>
	{
		internal const string SkuCollection = "sku-collection";
		const string Sku = "sku";
		const string Identifier = "identifier";
		const string Name = "name";
		const string ProductName = "product-name";
		const string IsForecasted = "is-forecasted";
		const string StockOnHand = "stock-on-hand";
		const string StockCover = "stock-cover";
		const string Supplier = "supplier";
		const string ServiceLevel = "service-level";
		const string LeadTime = "lead-time";
		const string ReorderPoint = "reorder-point";
		const string Tags = "tags";
		const string ForecastValue = "forecast-value";
		const string Time = "time";
		const string Value = "value";
		const string Accuracy = "accuracy";

		public SkuCollectionSerializer(ISerializerFactory factory) : base(factory)
		{
		}

		public override ISkuCollection Load(XmlReader reader)
		{
			var collection = new SkuCollection();
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
					continue;
				switch (reader.Name)
				{
					case "is-lead-time-retrieved": collection.IsLeadTimeRetrieved = ReadAsBoolean(reader); break;
					case "is-product-name-retrieved": collection.IsProductNameRetrieved = ReadAsBoolean(reader); break;
					case "is-tags-retrieved": collection.IsTagsRetrieved = ReadAsBoolean(reader); break;
					case "is-events-retrieved": collection.IsEventsRetrieved = ReadAsBoolean(reader); break;
					case "is-service-level-retrieved": collection.IsServiceLevelRetrieved = ReadAsBoolean(reader); break;
					case "is-stock-on-hand-retrieved": collection.IsStockOnHandRetrieved = ReadAsBoolean(reader); break;
					case "is-supplier-retrieved": collection.IsSupplierRetrieved = ReadAsBoolean(reader); break;
					case Sku:
						// ReadSubtree bounds LoadSku to this sku element. Add validates the SKU
						// and throws when another SKU with an equal identifier, by the
						// collection's comparer, is already present.
						using (var skuReader = reader.ReadSubtree())
						{
							collection.Add(LoadSku(skuReader));
						}
						break;
				}
			}
			return collection;
		}

		ISku LoadSku(XmlReader reader)
		{
			var past = new List<TimeValue>();
			var future = new List<ForecastValue>();
			var events = new List<EventValue>();
			Sku sku = null;
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
					continue;
				// Save writes the identifier first. Any element read before it is skipped, and
				// without one the SKU fails to load below.
				if (reader.Name == Identifier)
				{
					sku = new Sku(reader.ReadString());
					continue;
				}
				if (sku == null)
					continue;
				switch (reader.Name)
				{
					case Name: sku.Name = reader.ReadString(); break;
					case ProductName: sku.ProductName = reader.ReadString(); break;
					case IsForecasted: sku.IsForecasted = ReadAsBoolean(reader); break;
					case StockOnHand: sku.StockOnHand = ReadAsDouble(reader); break;
					case StockCover: sku.StockCover = ReadAsTimeSpan(reader); break;
					case Supplier: sku.Supplier = reader.ReadString(); break;
					case ServiceLevel: sku.ServiceLevel = ReadAsDouble(reader); break;
					case LeadTime: sku.LeadTime = ReadAsTimeSpan(reader); break;
					case ReorderPoint: sku.ReorderPoint = ReadAsInt32(reader); break;
					// Tags are joined with Constants.TagSeparator on save. Empty entries are
					// dropped on split, so an empty tags element loads as no tags.
					case Tags: sku.Tags = reader.ReadString().Split(new[] {Constants.TagSeparator}, System.StringSplitOptions.RemoveEmptyEntries); break;
					case TimeValueSerializer.TimeValue:
						// The subtree reader takes the nested elements of the time value or event,
						// so their children are not matched by the cases here.
						using (var sub = reader.ReadSubtree())
							past.Add(Factory.CreateSerializer<TimeValue>().Load(sub));
						break;
					case SkuEventSerializer.Event:
						using (var sub = reader.ReadSubtree())
							events.Add(Factory.CreateSerializer<EventValue>().Load(sub));
						break;
					// A forecast-value element is read without a subtree: the reader moves into
					// it, and its time, value and accuracy children fill the most recently added
					// ForecastValue. Each of them therefore needs a forecast-value element before
					// it in the same SKU.
					case ForecastValue:
						future.Add(new ForecastValue());
						break;
					case Time: future[future.Count - 1].Time = ReadAsDateTime(reader); break;
					case Value: future[future.Count - 1].Value = ReadAsDouble(reader); break;
					case Accuracy: future[future.Count - 1].Accuracy = ReadAsDouble(reader); break;
				}
			}
			if (sku == null)
				throw new SerializationException("Unable to read the identifier of a SKU", reader as IXmlLineInfo);
			// The lists are built even when empty, so a SKU without demand or events loads with
			// empty arrays.
			sku.PastDemand = past.ToArray();
			sku.FutureDemand = future.ToArray();
			sku.Events = events.ToArray();
			return sku;
		}

		public override void Save(XmlWriter writer, ISkuCollection obj)
		{
			if (obj == null)
				return;
			// Flags come before the SKUs here, though Load accepts them in any order among the sku
			// elements.
			writer.WriteStartElement(SkuCollection);
			WriteValue(writer, "is-lead-time-retrieved", obj.IsLeadTimeRetrieved);
			WriteValue(writer, "is-product-name-retrieved", obj.IsProductNameRetrieved);
			WriteValue(writer, "is-tags-retrieved", obj.IsTagsRetrieved);
			WriteValue(writer, "is-events-retrieved", obj.IsEventsRetrieved);
			WriteValue(writer, "is-service-level-retrieved", obj.IsServiceLevelRetrieved);
			WriteValue(writer, "is-stock-on-hand-retrieved", obj.IsStockOnHandRetrieved);
			WriteValue(writer, "is-supplier-retrieved", obj.IsSupplierRetrieved);
			foreach (var sku in obj)
			{
				writer.WriteStartElement(Sku);
				WriteValue(writer, Identifier, sku.Identifier);
				WriteValue(writer, Name, sku.Name);
				WriteValue(writer, ProductName, sku.ProductName);
				// is-forecasted is always written, because a new Sku starts with IsForecasted true
				// and a missing element would load as true.
				WriteValue(writer, IsForecasted, sku.IsForecasted);
				if (sku.StockOnHand.HasValue) WriteValue(writer, StockOnHand, sku.StockOnHand.Value);
				if (sku.StockCover.HasValue) WriteValue(writer, StockCover, sku.StockCover.Value);
				WriteValue(writer, Supplier, sku.Supplier);
				if (sku.ServiceLevel.HasValue) WriteValue(writer, ServiceLevel, sku.ServiceLevel.Value);
				if (sku.LeadTime.HasValue) WriteValue(writer, LeadTime, sku.LeadTime.Value);
				if (sku.ReorderPoint.HasValue) WriteValue(writer, ReorderPoint, sku.ReorderPoint.Value);
				// Null tags write an empty element.
				WriteValue(writer, Tags, string.Join(Constants.TagSeparator.ToString(), sku.Tags ?? new string[0]));
				// Null demand or event arrays write no elements.
				foreach (var value in sku.PastDemand ?? new TimeValue[0])
					Factory.CreateSerializer<TimeValue>().Save(writer, value);
				foreach (var value in sku.FutureDemand ?? new ForecastValue[0])
				{
					writer.WriteStartElement(ForecastValue);
					WriteValue(writer, Time, value.Time);
					WriteValue(writer, Value, value.Value);
					WriteValue(writer, Accuracy, value.Accuracy);
					writer.WriteEndElement();
				}
				foreach (var value in sku.Events ?? new EventValue[0])
					Factory.CreateSerializer<EventValue>().Save(writer, value);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
