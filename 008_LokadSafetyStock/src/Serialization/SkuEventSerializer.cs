/*
 * Converts a demand event to and from an XML element holding its start time, the time from which
 * it is known and its tags joined by semicolons. Load scans all child elements by name, ignores
 * any it does not know, and throws unless both times are present.
 */
namespace Lokad.SafetyStock.Serialization
{
    using System;
    using System.Linq;
    using System.Xml;
    using Lokad.Forecasting.Client;
    using Lokad.Quality;
    using Lokad.SafetyStock.Common.Serialization;

    [SerializationTarget(typeof(EventValue)), UsedImplicitly]
    class SkuEventSerializer : AbstractSerializer<EventValue>
    {
        internal const string Event = "event";
        const string Name = "Name";
        const string Duration = "Duration";
        const string KnownSince = "KnownSince";
        const string Starts = "Starts";
        const string Tags = "Tags";
 
        internal const char SeparatorChar = ';';
        
        public SkuEventSerializer(ISerializerFactory factory) : base(factory)
        {
        }

        public override EventValue Load(XmlReader reader)
        {
            DateTime? knownSince = null;
            DateTime? startsAt = null;
            // Tags default to an empty array, so an event with no Tags element loads with no tags
            // rather than with null.
            string[] tags = new string[0];

            while(reader.Read())
            {
                if(reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case KnownSince:
                            knownSince = ReadAsDateTime(reader);
                            break;
                        case Starts:
                            startsAt = ReadAsDateTime(reader);
                            break;
                        case Tags:
                            // Empty pieces are dropped: the text a;;b gives two tags, and an empty
                            // text gives none. A tag that itself contains a semicolon comes back
                            // split in two.
                            tags = (reader.ReadString() ?? string.Empty).Split(new[] {SeparatorChar}, StringSplitOptions.RemoveEmptyEntries);
                            break;
                    }
                }
            }

            if(!startsAt.HasValue)
            {
                // The cast passes line information when the reader provides it and null otherwise.
                throw new SerializationException("Unable to read Starts of SkuEventInfo", reader as IXmlLineInfo);
            }

            if (!knownSince.HasValue)
            {
                throw new SerializationException("Unable to read KnownSince of SkuEventInfo", reader as IXmlLineInfo);
            }

            return new EventValue {Time = startsAt.Value, KnownSince = knownSince.Value, Tags = tags};
        }

        public override void Save(XmlWriter writer, EventValue obj)
        {
            writer.WriteStartElement(Event);
            // Name and Duration are written with fixed values and are never read back by Load, so
            // they do not survive a round trip.
            WriteValue(writer, Name, "none");
            WriteValue(writer, Duration, 1);
            WriteValue(writer, KnownSince, obj.KnownSince);
            WriteValue(writer, Starts, obj.Time);
            WriteValue(writer, Tags, obj.Tags.Join(SeparatorChar.ToString()));
            writer.WriteEndElement();
        }
    }
}
