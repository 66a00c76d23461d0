/*
 * Saves the queue collection as one element whose events flag is an attribute, followed by the
 * agent log flag element and the queues, each queue written by the ICallQueue serializer from the
 * factory. Load reads these parts back in that same order.
 */
namespace Lokad.CallCenter.Serialization
{
	using System.Xml;
	using Common.Serialization;
	using Quality;

	[SerializationTarget(typeof(IQueueCollection))]
	[UsedImplicitly]
	internal class CallQueueCollectionSerializer : AbstractSerializer<IQueueCollection>
	{
		internal const string QueueCollection = "queue-collection";
		const string IsQueueAgentLogRetrieved = "is-queue-agent-log-retrieved";
		const string IsEventsRetrieved = "is-events-retrieved";

		public CallQueueCollectionSerializer(ISerializerFactory factory) : base(factory)
		{}

		public override IQueueCollection Load(XmlReader reader)
		{
			IQueueCollection collection = new CallCenterQueueCollection();

			// The events flag is an attribute of the collection, so a file without it still reads.
			reader.MoveToContent();
			// A missing attribute reads as false, while text that is not a valid XML boolean makes
			// XmlConvert throw.
			var eventsRetrieved = reader.GetAttribute(IsEventsRetrieved);
			collection.IsEventsRetrieved = eventsRetrieved != null && XmlConvert.ToBoolean(eventsRetrieved);

			// ReadToFollowing only moves forward, so this flag must come before the queue
			// elements, as Save writes it.
			if(reader.ReadToFollowing(IsQueueAgentLogRetrieved)) {
				collection.IsQueueAgentLogRetrieved = ReadAsBoolean(reader);
			}

			while(reader.ReadToFollowing("queue")) {
				// Each queue element is handed over as its own subtree, so the queue serializer
				// cannot read past it. Disposing the subtree reader leaves the outer reader at the
				// end of that element, ready for the next search.
				using(XmlReader queueReader = reader.ReadSubtree()) {
					var serializer = Factory.CreateSerializer<ICallQueue>();
					ICallQueue queue = serializer.Load(queueReader);
					collection.Add(queue);
				}
			}

			return collection;
		}

		public override void Save(XmlWriter writer, IQueueCollection obj)
		{
			// With no collection, nothing is written.
			if (obj != null)
			{
				var serializer = Factory.CreateSerializer<ICallQueue>();

				writer.WriteStartElement(QueueCollection);
				writer.WriteAttributeString(IsEventsRetrieved, XmlConvert.ToString(obj.IsEventsRetrieved));
				base.WriteValue(writer, IsQueueAgentLogRetrieved, obj.IsQueueAgentLogRetrieved);

				foreach (ICallQueue queue in obj)
				{
					serializer.Save(writer, queue);
				}

				writer.WriteEndElement();
			}
		}
	}
}
