namespace Lokad.CallCenter.Serialization
{
	using System.Xml;
	using CallLogsAdapter;
	using Common.Serialization;

	/// <summary>
	/// The factory is stored only by its unique identifier and looked up again on load.
	/// </summary>
	[SerializationTarget(typeof(ICallLogsAdapterFactory))]
	internal class AdapterFactorySerializer : AbstractSerializer<ICallLogsAdapterFactory>
	{
		internal const string AdapterFactory = "adapter-factory";

		public AdapterFactorySerializer(ISerializerFactory factory) : base(factory)
		{}

		public override ICallLogsAdapterFactory Load(XmlReader reader)
		{
			// Reads the node after the current position as the identifier; its lookup in the
			// default collection decides what is returned.
			if(reader.Read()) {
				string uniqueId = reader.ReadString();
				return CallLogsAdapterFactoryCollection.Default[uniqueId];
			}

			// With nothing left to read, no factory is returned.
			return null;
		}

		public override void Save(XmlWriter writer, ICallLogsAdapterFactory obj)
		{
			// The element is written even with no factory, so the reader finds the settings and
			// queues that follow it.
			writer.WriteStartElement(AdapterFactory);
			if(obj != null) {
				writer.WriteString(obj.UniqueIdentifier);
			}
			writer.WriteEndElement();
		}
	}
}
