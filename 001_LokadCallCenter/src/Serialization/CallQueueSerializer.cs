/*
 * Reads and writes a call queue as XML. The queue element carries the identifier in an id
 * attribute and holds child elements for scalar fields, plus container elements for each time
 * series, the modified flags and the events. Load first scans forward to the queue element to get
 * the id, then walks the remaining elements and dispatches on their names. Series and events are
 * read from subtrees through serializers taken from the shared factory. Save writes a series only
 * when it has items, and the readers turn an empty list into null, so empty arrays are not
 * restored as empty arrays.
 */
using System.Collections.Generic;
using System.Xml;
using Lokad.Api;
using Lokad.CallCenter.Common.Serialization;
using Lokad.Client.Events;
using Lokad.Quality;

namespace Lokad.CallCenter.Serialization
{
	/// <summary>
	///   Serializer of <see cref="ICallQueue"/> 
	/// </summary>
	[SerializationTarget(typeof(ICallQueue))]
	internal class CallQueueSerializer : AbstractSerializer<ICallQueue>
	{
		/// <summary>
		/// Root element name, which GetId scans for before any field is read.
		/// </summary>
		internal const string Queue = "queue";

		private const string Id = "id";
		private const string Name = "name";
		private const string IsForecasted = "is-forecasted";
		public const string Mape = "mape";
		public const string ServiceLevel = "service-level";
		public const string AverageSpeedOfAnswer = "average-speed-of-answer";
		public const string AverageCallDuration = "average-call-duration";
		public const string AverageWrapUpDuration = "average-wrap-up-duration";
		private const string Events = "events";
		private const string Tags = "tags";
		private const string PastCallLogs = "past-call-volumes";
		private const string PastAgentCounts = "past-agent-counts";
		private const string FutureCallLogs = "future-call-volumes";
		private const string FutureAgentCounts = "future-agent-counts";
		private const string FutureAgentCountsModified = "future-agent-counts-modified";
		private const string BooleanItem = "bool";

		/// <summary>
		///   Initializes a new instance of the 
		///   <see cref="CallQueueSerializer"/> class.
		/// </summary>
		public CallQueueSerializer(ISerializerFactory factory) : base(factory) { }

		/// <summary>
		///   Loads <see cref = "ICallQueue" /> from the and xml reader.
		/// </summary>
		/// <param name = "reader">The reader.</param>
		/// <returns>loaded object</returns>
		public override ICallQueue Load(XmlReader reader)
		{
			// GetId consumes nodes up to the queue element, so the loop below starts right after
			// its start tag.
			string id = GetId(reader);
			ICallQueue item = new CallQueue(id);

			// iterating through the whole tree
			while (reader.Read())
			{
				// Only element nodes are handled; each case reads its own text, and unknown
				// element names fall through the switch without error.
				if (reader.NodeType != XmlNodeType.Element)
					continue;

				switch (reader.Name)
				{
					case Name:
						item.Name = reader.ReadString();
						break;
					case IsForecasted:
						item.IsForecasted = ReadAsBoolean(reader);
						break;
					case PastCallLogs:
						// ReadSubtree limits reading to this container, and disposing it leaves
						// the outer reader on the container's end tag, so the outer loop resumes
						// after the container.
						using (var callsReader = reader.ReadSubtree())
							item.PastCallCounts = ReadTimeValues(callsReader);
						break;
					case PastAgentCounts:
						using (var agentsReader = reader.ReadSubtree())
							item.PastAgentCounts = ReadTimeValues(agentsReader);
						break;
					case FutureCallLogs:
						using (var callsReader = reader.ReadSubtree())
							item.ForecastedCallCounts = ReadTimeValues(callsReader);
						break;
					case FutureAgentCounts:
						using (var agentsReader = reader.ReadSubtree())
							item.PlannedAgentCounts = ReadTimeValues(agentsReader);
						break;
					case FutureAgentCountsModified:
						using (var boolReader = reader.ReadSubtree())
							item.PlannedAgentCountModified = ReadBooleans(boolReader);
						break;
					case Mape:
						item.Mape = ReadAsDouble(reader);
						break;
					case ServiceLevel:
						item.ServiceLevel = ReadAsDouble(reader);
						break;
					case AverageSpeedOfAnswer:
						item.AverageSpeedOfAnswer = ReadAsTimeSpan(reader);
						break;
					case AverageCallDuration:
						item.AverageCallDuration = ReadAsTimeSpan(reader);
						break;
					case AverageWrapUpDuration:
						item.AverageWrapUpDuration = ReadAsTimeSpan(reader);
						break;
					case Tags:
						// Tags are stored as one string joined with the event serializer's
						// separator; empty pieces are dropped, so an empty string yields no tags.
						item.Tags = reader.ReadString().Split(new[] {QueueEventSerializer.SeparatorChar}, System.StringSplitOptions.RemoveEmptyEntries);
						break;
					case Events:
						using (var eventsReader = reader.ReadSubtree())
							item.Events = ReadEvents(eventsReader);
						break;
				}
			}
			return item;
		}

		private EventModel[] ReadEvents(XmlReader reader)
		{
			var eventList = new List<EventModel>();
			
			// Each event is loaded from its own subtree, so the event serializer cannot read past
			// the end of that event.
			while (reader.ReadToFollowing("event"))
			{
				using (var eventReader = reader.ReadSubtree())
				{
					IDataSerializer<EventModel> eventSerializer 
						= Factory.CreateSerializer<EventModel>();

					EventModel eventModel = eventSerializer.Load(eventReader);
					eventList.Add(eventModel);
				}
			}

			// No events gives null rather than an empty array, which matches Save writing no
			// events element for a null or empty list.
			return !eventList.IsEmpty()
				? eventList.ToArray()
				: null;
		}

		/// <summary>
		///   Saves specified <see cref="ICallQueue" /> into an xml writer
		/// </summary>
		/// <param name = "writer">The writer.</param>
		/// <param name = "obj">The obj.</param>
		public override void Save(XmlWriter writer, ICallQueue obj)
		{
			// A null queue writes nothing, not even an empty queue element.
			if (null != obj)
			{
				writer.WriteStartElement(Queue);

				// The identifier goes in an attribute on the queue start tag, where GetId reads it
				// back.
				writer.WriteStartAttribute(Id);
				writer.WriteValue(obj.Identifier);
				writer.WriteEndAttribute();

				WriteValue(writer, Name, obj.Name);
            WriteValue(writer, IsForecasted, obj.IsForecasted);

				// Each series is written only when it has points, as a container of items saved by
				// the factory's TimeValue serializer; ReadTimeValues reads them back by looking
				// for time-value elements.
				if (null != obj.PastCallCounts && obj.PastCallCounts.Length > 0)
				{
					IDataSerializer<TimeValue> timeValuesSaver
						= Factory.CreateSerializer<TimeValue>();

					writer.WriteStartElement(PastCallLogs);
					foreach (TimeValue tv in obj.PastCallCounts)
						timeValuesSaver.Save(writer, tv);
					writer.WriteEndElement();
				}

				if (null != obj.PastAgentCounts && obj.PastAgentCounts.Length > 0)
				{
					IDataSerializer<TimeValue> timeValuesSaver
						= Factory.CreateSerializer<TimeValue>();

					writer.WriteStartElement(PastAgentCounts);
					foreach (TimeValue tv in obj.PastAgentCounts)
						timeValuesSaver.Save(writer, tv);
					writer.WriteEndElement();
				}

				if (null != obj.ForecastedCallCounts && obj.ForecastedCallCounts.Length > 0)
				{
					IDataSerializer<TimeValue> timeValuesSaver
						= Factory.CreateSerializer<TimeValue>();

					writer.WriteStartElement(FutureCallLogs);
					foreach (TimeValue tv in obj.ForecastedCallCounts)
						timeValuesSaver.Save(writer, tv);
					writer.WriteEndElement();
				}

				if (null != obj.PlannedAgentCounts && obj.PlannedAgentCounts.Length > 0)
				{
					IDataSerializer<TimeValue> timeValuesSaver
						= Factory.CreateSerializer<TimeValue>();

					writer.WriteStartElement(FutureAgentCounts);
					foreach (TimeValue tv in obj.PlannedAgentCounts)
						timeValuesSaver.Save(writer, tv);
					writer.WriteEndElement();
				}

				// Flags are written as bool elements whose text comes from XmlConvert ("true" or
				// "false"); ReadBooleans parses them back in the same order.
				if (null != obj.PlannedAgentCountModified && obj.PlannedAgentCountModified.Length > 0)
				{
					writer.WriteStartElement(FutureAgentCountsModified);
					foreach (bool item in obj.PlannedAgentCountModified)
					{
						writer.WriteElementString(BooleanItem, XmlConvert.ToString(item));
					}
					writer.WriteEndElement();
				}

				WriteValue(writer, Mape, obj.Mape);
				WriteValue(writer, ServiceLevel, obj.ServiceLevel);
				WriteValue(writer, AverageSpeedOfAnswer, obj.AverageSpeedOfAnswer);
				WriteValue(writer, AverageCallDuration, obj.AverageCallDuration);
				WriteValue(writer, AverageWrapUpDuration, obj.AverageWrapUpDuration);
				// Tags are joined with the same separator that Load splits on; null tags write no
				// element.
				if (obj.Tags != null)
					WriteValue(writer, Tags, obj.Tags.Join(QueueEventSerializer.SeparatorChar.ToString()));

				if (!ArrayUtil.IsNullOrEmpty(obj.Events))
				{
					IDataSerializer<EventModel> eventSerializer
						= Factory.CreateSerializer<EventModel>();

					writer.WriteStartElement(Events);
					obj.Events.ForEach(e => eventSerializer.Save(writer, e));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		///   Return Id from the current position of 
		///   the <see cref="XmlReader" />
		/// </summary>
		/// <param name = "reader">The reader. Reader has to be in 
		///   <see cref = "Queue" /> node</param>
		/// <returns>Sequential string from the reader</returns>
		private static string GetId([NotNull] XmlReader reader)
		{
			// going to the first proper node
			while (reader.Read())
			{
				// Skips nodes until the first queue element; if that element has no id attribute,
				// GetAttribute returns null.
				if (XmlNodeType.Element != reader.NodeType)
					continue;
				if (Queue != reader.Name)
					continue;
				return reader.GetAttribute(Id);
			}
			// Reaching the end of input without finding a queue element is an error, reported with
			// the reader's line info when the reader provides it.
			throw new SerializationException("Unable to read Id of queue.",
			                                 reader as IXmlLineInfo);
		}

		private static bool[] ReadBooleans(XmlReader reader)
		{
			var temp = new List<bool>();
			// Scans the subtree for each next bool element; e.g. true, false, true yields a
			// three-item array, and no elements yields null.
			while (reader.ReadToFollowing(BooleanItem))
			{
				// XmlConvert accepts true, false, 1 or 0; any other text throws a FormatException.
				temp.Add(XmlConvert.ToBoolean(reader.ReadString()));
			}
			return (temp.Count > 0) ? temp.ToArray() : null;
		}

		/// <summary>
		///   Reads collection of time values from a reader
		/// </summary>
		private TimeValue[] ReadTimeValues(XmlReader reader)
		{
			// One serializer from the factory is reused for every point in this series.
			IDataSerializer<TimeValue> timeVal
				= Factory.CreateSerializer<TimeValue>();
			var temp = new List<TimeValue>();
			while (reader.ReadToFollowing("time-value"))
			{
				using (var readerV = reader.ReadSubtree())
				{
					TimeValue tv = timeVal.Load(readerV);
					temp.Add(tv);
				}
			}
			// No points gives null rather than an empty array.
			return (temp.Count > 0) ? temp.ToArray() : null;
		}
	}
}
