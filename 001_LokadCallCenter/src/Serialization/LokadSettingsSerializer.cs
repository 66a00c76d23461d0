/*
 * Converts settings to and from a lokad-settings element with one child per property. The password
 * is encrypted with DBAPI on write and decrypted on read. Load starts from a default LokadSettings
 * and overwrites only the properties whose elements it finds, so missing or unknown elements keep
 * their defaults.
 */
using System;
using System.Xml;
using Lokad.CallCenter.Common.Serialization;
using Lokad.Quality;

namespace Lokad.CallCenter.Serialization
{
	[SerializationTarget(typeof(ILokadSettings))]
	[UsedImplicitly]
	class LokadSettingsSerializer : AbstractSerializer<ILokadSettings>
	{
		internal const string LokadSettings = "lokad-settings";
		const string Url = "url";
		const string UserName = "user-name";
		const string UserPassword = "user-password";
		const string SeriePrefix = "serie-prefix";
		const string TaskName = "task-name";
		const string LastUploadedPastDemand = "last-uploaded-past-demand";
		const string LastFullRefresh = "last-full-refresh";

		public LokadSettingsSerializer(ISerializerFactory factory) : base(factory)
		{
		}

		public override ILokadSettings Load(XmlReader reader)
		{
			ILokadSettings instance = new LokadSettings();

			// Reads every element until the reader ends, so it expects a reader limited to this
			// element's subtree.
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element) continue;
				switch (reader.Name)
				{
					case Url:
						// A malformed URL is ignored and the default endpoint stays.
						try
						{
							instance.WsdlUrl = new Uri(reader.ReadString());
						}
						catch (UriFormatException)
						{
						}
						break;
					case UserName:
						instance.UserName = reader.ReadString();
						break;
					case UserPassword:
						// If decryption throws FormatException, the text as read is kept as the
						// password. An InvalidOperationException from reading or decrypting leaves
						// the password empty.
						string password = null;
						try
						{
							password = reader.ReadString();
							instance.UserPassword = DBAPI.Decrypt(password);
						}
						catch (FormatException)
						{
							instance.UserPassword = password;
						}
						catch(InvalidOperationException)
						{
							instance.UserPassword = string.Empty;
						}
						break;
					case SeriePrefix:
						instance.Prefix = reader.ReadString();
						break;
					case TaskName:
						instance.TaskName = reader.ReadString();
						break;
					case LastUploadedPastDemand:
						instance.LastUploadedPastDemand = ReadAsDateTime(reader);
						break;
					case LastFullRefresh:
						instance.LastFullRefresh = ReadAsDateTime(reader);
						break;
				}
			}

			return instance;
		}

		public override void Save(XmlWriter writer, ILokadSettings obj)
		{
			// Null settings write nothing, so a later Load finds no lokad-settings element and the
			// model property stays unset.
			if (obj == null) return;

			writer.WriteStartElement(LokadSettings);

			WriteValue(writer, Url, obj.WsdlUrl);
			WriteValue(writer, UserName, obj.UserName);
			WriteValue(writer, UserPassword, DBAPI.Encrypt(DBAPI.KeyType.Third, obj.UserPassword));
			WriteValue(writer, SeriePrefix, obj.Prefix);
			WriteValue(writer, TaskName, obj.TaskName);
			WriteValue(writer, LastUploadedPastDemand, obj.LastUploadedPastDemand);
			WriteValue(writer, LastFullRefresh, obj.LastFullRefresh);

			writer.WriteEndElement();
		}

		/// <summary>
		/// The element is written only when the URL text is non-empty, so a null or empty Uri is
		/// left out and Load keeps the default endpoint.
		/// </summary>
		protected static void WriteValue(XmlWriter writer, string element, Uri value)
		{
			if (value != null && null != value.OriginalString
				&& !string.IsNullOrEmpty(value.OriginalString))
			{
				writer.WriteStartElement(element);
				writer.WriteValue(value.OriginalString);
				writer.WriteEndElement();
			}
		}
	}
}
