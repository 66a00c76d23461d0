/*
 * Maps an event to an event element with Name, Duration, KnownSince, Starts and Tags children.
 * Duration is stored in days and tags are joined with semicolons. Load requires the first four; if
 * any is missing it throws a SerializationException that carries the reader's line info when
 * available. Tags are optional and default to none.
 */
using System;
using System.Linq;
using System.Xml;
using Lokad.CallCenter.Common.Serialization;
using Lokad.Client.Events;

namespace Lokad.CallCenter.Serialization
{
	[SerializationTarget(typeof(EventModel))]
	class QueueEventSerializer : AbstractSerializer<EventModel>
	{
		internal const string Event = "event";
		const string Name = "Name";
		const string Duration = "Duration";
		const string KnownSince = "KnownSince";
		const string Starts = "Starts";
		const string Tags = "Tags";
		internal const char SeparatorChar = ';';

		public QueueEventSerializer(ISerializerFactory factory) : base(factory)
		{
		}

		public override EventModel Load(XmlReader reader)
		{
			string descriptions = null;
			double? duration = null;
			DateTime? knownSince = null;
			DateTime? starts = null;
			// Tags start empty so a missing Tags element still gives a valid array.
			string[] tags = new string[0];
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element) continue;
				switch (reader.Name)
				{
					case Name:
						descriptions = reader.ReadString();
						break;
					case Duration:
						duration = ReadAsDouble(reader);
						break;
					case KnownSince:
						knownSince = ReadAsDateTime(reader);
						break;
					case Starts:
						starts = ReadAsDateTime(reader);
						break;
					case Tags:
						// Empty entries are dropped, so "a;;b" gives two tags and an empty element
						// gives none. A tag that contains ';' comes back split in two.
						tags = (reader.ReadString() ?? string.Empty).Split(new[]{SeparatorChar}, StringSplitOptions.RemoveEmptyEntries);
						break;
				}
			}

			if (descriptions == null)
				throw new SerializationException("Unable to read Name of SkuEventInfo", reader as IXmlLineInfo);
			if (!duration.HasValue)
				throw new SerializationException("Unable to read Duration of SkuEventInfo", reader as IXmlLineInfo);
			if (!starts.HasValue)
				throw new SerializationException("Unable to read Starts of SkuEventInfo", reader as IXmlLineInfo);
			if (!knownSince.HasValue)
				throw new SerializationException("Unable to read KnownSince of SkuEventInfo", reader as IXmlLineInfo);

			return new EventModel(starts.Value, descriptions, duration.Value, knownSince.Value, tags);
		}

		public override void Save(XmlWriter writer, EventModel obj)
		{
			writer.WriteStartElement(Event);
			WriteValue(writer, Name, obj.Name);
			// Duration is written as a number of days; for example, 36 hours is written as 1.5.
			// Load passes that number straight back to EventModel's constructor.
			WriteValue(writer, Duration, obj.Duration.TotalDays);
			WriteValue(writer, KnownSince, obj.KnownSince);
			WriteValue(writer, Starts, obj.Starts);
			WriteValue(writer, Tags, obj.Tags.Join(SeparatorChar.ToString()));
			writer.WriteEndElement();
		}
	}
}
