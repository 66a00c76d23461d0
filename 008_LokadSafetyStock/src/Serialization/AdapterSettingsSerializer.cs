/*
 * Saves inventory adapter settings as an element holding the connection string, encrypted with the
 * local key type, and the connection option, and reads them back by scanning child elements by
 * name. Unknown elements are ignored, and a missing one leaves the value a newly constructed
 * settings object has.
 */
namespace Lokad.SafetyStock.Serialization
{
    using System;
    using System.Xml;
    using Lokad.Quality;
    using Lokad.SafetyStock;
    using Lokad.SafetyStock.Common.Serialization;
    using Lokad.SafetyStock.Properties;

    [UsedImplicitly, SerializationTarget(typeof(InventoryAdapterSettings))]
    class AdapterSettingsSerializer : AbstractSerializer<InventoryAdapterSettings>
    {
        internal const string AdapterSettings = "adapter-settings";

        const string ConnectionString = "connection-string";

        const string ConnectionOption = "connection-option";

        public AdapterSettingsSerializer(ISerializerFactory factory) :
            base(factory)
        {
        }

        public override InventoryAdapterSettings Load(XmlReader reader)
        {
            var settings = new InventoryAdapterSettings();
            // The loop reads until the reader is exhausted, so every element after the current
            // position is scanned; if an element repeats, the last one wins.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case ConnectionString:
                            // Declared outside the try so that the FormatException handler can
                            // still use the text that was read.
                            string storedValue = null;
                            // Text that Decrypt rejects with a FormatException is kept as written,
                            // so a plain connection string loads unchanged. An
                            // InvalidOperationException while reading or decrypting gives an empty
                            // connection string instead of failing the whole load.
                            try
                            {
                                storedValue = reader.ReadString();
                                settings.ConnectionString = DBAPI.Decrypt(storedValue);
                            }
                            catch(FormatException)
                            {
                                settings.ConnectionString = storedValue;
                            }
                            catch (InvalidOperationException)
                            {
                                settings.ConnectionString = string.Empty;
                            }
                          break;

                        case ConnectionOption:
                            settings.ConnectionOption = reader.ReadString();
                            break;
                    }
                }
            }
            return settings;
        }

        public override void Save(XmlWriter writer, InventoryAdapterSettings obj)
        {
            if (obj != null)
            {
                writer.WriteStartElement(AdapterSettings);
                WriteValue(writer, ConnectionString, DBAPI.Encrypt(DBAPI.KeyType.Local, obj.ConnectionString));
                WriteValue(writer, ConnectionOption, obj.ConnectionOption);
                writer.WriteEndElement();
            }
        }
    }
}
