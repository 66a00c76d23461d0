/*
 * Reads and writes the call log adapter's connection settings as XML, keeping the connection
 * string encrypted through DBAPI in the stored form. Load scans every following element and fills
 * the known ones into new settings; Save writes nothing when given no settings.
 */
namespace Lokad.CallCenter.Serialization
{
	using System;
	using System.Xml;
	using CallLogsAdapter;
	using Common.Serialization;

	[SerializationTarget(typeof(CallLogsAdapterSettings))]
	internal class AdapterSettingsSerializer : AbstractSerializer<CallLogsAdapterSettings>
	{
		internal const string AdapterSettings = "adapter-settings";

		const string ConnectionString = "connection-string";
		const string ConnectionOption = "connection-option";

		public AdapterSettingsSerializer(ISerializerFactory factory) : base(factory)
		{ }

		public override CallLogsAdapterSettings Load(XmlReader reader)
		{
			CallLogsAdapterSettings callLogsAdapterSettings = new CallLogsAdapterSettings();
			// Unknown elements are skipped, and a missing element leaves that setting at its
			// default.
			while(reader.Read()) {
				if(reader.NodeType == XmlNodeType.Element) {
					switch(reader.Name) {
						case ConnectionString:
							string storedValue = null;
							try {
								storedValue = reader.ReadString();
								callLogsAdapterSettings.ConnectionString = DBAPI.Decrypt(storedValue);
							}
							catch (FormatException)
							{
								// When decryption throws FormatException, the stored text is kept
								// as it is, and if the read itself failed first, the element is
								// read again. An InvalidOperationException clears the string
								// instead.
								callLogsAdapterSettings.ConnectionString = storedValue ?? reader.ReadString();
							}
							catch (InvalidOperationException)
							{
								callLogsAdapterSettings.ConnectionString = String.Empty;
							}
							break;
						case ConnectionOption:
							callLogsAdapterSettings.ConnectionOption = reader.ReadString();
							break;
					}
				}
			}

			return callLogsAdapterSettings;
		}

		public override void Save(XmlWriter writer, CallLogsAdapterSettings obj)
		{
			if(obj != null) {
				writer.WriteStartElement(AdapterSettings);
				base.WriteValue(writer, ConnectionString, DBAPI.Encrypt(DBAPI.KeyType.CommerceConnection, obj.ConnectionString));
				base.WriteValue(writer, ConnectionOption, obj.ConnectionOption);
				writer.WriteEndElement();
			}
		}
	}
}
