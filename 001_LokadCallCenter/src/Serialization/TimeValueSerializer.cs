/*
 * Maps a TimeValue to a time-value element with time and value children. Load throws a
 * SerializationException if either child is missing, and if a child appears twice the last one
 * wins.
 */
using System.Xml;
using Lokad.Api;
using Lokad.CallCenter.Common.Serialization;
using Lokad.Quality;

namespace Lokad.CallCenter.Serialization
{
	[SerializationTarget(typeof(TimeValue))]
	[UsedImplicitly]
	class TimeValueSerializer : AbstractSerializer<TimeValue>
	{
		internal const string TimeValue = "time-value";
		const string Time = "time";
		const string Value = "value";

		public TimeValueSerializer(ISerializerFactory factory)
			: base(factory)
		{
		}

		public override TimeValue Load(XmlReader reader)
		{
			// Separate flags are needed because a default Time or a Value of 0 cannot be told
			// apart from a missing element.
			bool timeFound = false;
			bool valueFound = false;
			TimeValue value = new TimeValue();

			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element) continue;
				switch (reader.Name)
				{
					case Time:
						value.Time = ReadAsDateTime(reader);
						timeFound = true;
						break;
					case Value:
						value.Value = ReadAsDouble(reader);
						valueFound = true;
						break;
				}
			}

			if (!timeFound)
				throw new SerializationException("Unable to read Time of TimeValue", reader as IXmlLineInfo);
			if (!valueFound)
				throw new SerializationException("Unable to read Value of TimeValue", reader as IXmlLineInfo);

			return value;
		}

		public override void Save(XmlWriter writer, TimeValue obj)
		{
			writer.WriteStartElement(TimeValue);
			WriteValue(writer, Time, obj.Time);
			WriteValue(writer, Value, obj.Value);
			writer.WriteEndElement();
		}
	}
}
