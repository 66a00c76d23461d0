/*
 * Converts a time-value pair to and from an element with time and value children. Load scans every
 * child element by name, keeps the last occurrence of each, and throws a SerializationException if
 * either one was never seen.
 */
namespace Lokad.SafetyStock.Serialization
{
    using System.Xml;
    using Lokad.Forecasting.Client;
    using Lokad.Quality;
    using Lokad.SafetyStock.Common.Serialization;
    using Lokad.SafetyStock.Properties;

    [SerializationTarget(typeof(TimeValue)),UsedImplicitly]
    class TimeValueSerializer : AbstractSerializer<TimeValue>
    {
        internal const string TimeValue = "time-value";

        const string Time = "time";
        const string Value = "value";

        public TimeValueSerializer(ISerializerFactory factory) :
            base(factory)
        {
        }

        public override TimeValue Load(XmlReader reader)
        {
            // Presence is tracked with flags because a new TimeValue already holds default values,
            // so a missing element could not otherwise be told apart from a stored default.
            var timeFound = false;
            var valueFound = false;

            var timeValue = new TimeValue();

            while(reader.Read())
            {
                if(reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case Time:
                            timeValue.Time = ReadAsDateTime(reader);
                            timeFound = true;
                            break;
                        case Value:
                            timeValue.Value = ReadAsDouble(reader);
                            valueFound = true;
                            break;
                    }
                }
            }

            if (!timeFound)
            {
                throw new SerializationException("Unable to read Time of TimeValue", reader as IXmlLineInfo);
            }

            if (!valueFound)
            {
                throw new SerializationException("Unable to read Value of TimeValue", reader as IXmlLineInfo);
            }

            return timeValue;
        }

        public override void Save(XmlWriter writer, TimeValue obj)
        {
            // Both children are always written, so output from Save passes the two presence checks
            // in Load.
            writer.WriteStartElement(TimeValue);
            WriteValue(writer, Time, obj.Time);
            WriteValue(writer, Value, obj.Value);
            writer.WriteEndElement();
        }
    }
}
