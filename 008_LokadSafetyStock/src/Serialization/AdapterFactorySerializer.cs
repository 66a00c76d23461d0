/*
 * Writes an inventory adapter factory as an element holding only its unique identifier. On load,
 * the identifier is looked up in the default factory collection to get the factory back.
 */
namespace Lokad.SafetyStock.Serialization
{
    using System.Xml;
    using Lokad.Quality;
    using Lokad.SafetyStock.Common.Serialization;
    using Lokad.SafetyStock.Properties;

    [SerializationTarget(typeof(IInventoryAdapterFactory)), UsedImplicitly]
    public class AdapterFactorySerializer: AbstractSerializer<IInventoryAdapterFactory>
    {
        internal const string AdapterFactory = "adapter-factory";

        public AdapterFactorySerializer(ISerializerFactory factory) : base(factory)
        {
        }

        public override IInventoryAdapterFactory Load(XmlReader reader)
        {
            // The first Read moves onto the element and ReadString takes its text. A reader
            // already at its end yields null, which matches Save writing nothing for a null
            // factory.
            if(reader.Read())
            {
                string uniqueIdentifier = reader.ReadString();
                return InventoryAdapterFactoryCollection.Default[uniqueIdentifier];
            }
            return null;
        }

        public override void Save(XmlWriter writer, IInventoryAdapterFactory obj)
        {
            if(obj != null)
            {
                writer.WriteStartElement(AdapterFactory);
                writer.WriteString(obj.UniqueIdentifier);
                writer.WriteEndElement();
            }
        }
    }
}
