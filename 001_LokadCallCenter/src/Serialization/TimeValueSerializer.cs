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
			bool needsTime = false;
			bool needsValue = false;
			TimeValue value = new TimeValue();

			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element) continue;
				switch (reader.Name)
				{
					case Time:
						value.Time = ReadAsDateTime(reader);
						needsTime = true;
						break;
					case Value:
						value.Value = ReadAsDouble(reader);
						needsValue = true;
						break;
				}
			}

			if (!needsTime)
				throw new SerializationException("Unable to read Time of TimeValue", reader as IXmlLineInfo);
			if (!needsValue)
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
