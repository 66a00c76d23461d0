/*
 * Writes the connection settings and the report period settings as XML elements and reads them
 * back, storing the password protected for the current user. Each Load walks every element of the
 * reader it gets and sets the property whose name it knows. It ignores other elements and leaves
 * missing ones at the new object's defaults. Each Save writes nothing for a null object.
 */
using System;
using System.Xml;
using Lokad.Api.Legacy;
using Lokad.Quality;
using Lokad.SafetyStock.Common.Serialization;

namespace Lokad.SafetyStock.Serialization
{
	[SerializationTarget(typeof(ILokadSettings)), UsedImplicitly]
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
			var settings = new LokadSettings();
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
					continue;
				switch (reader.Name)
				{
					case Url:
						settings.WsdlUrl = new Uri(reader.ReadString());
						break;
					case UserName:
						settings.LokadUsername = reader.ReadString();
						break;
					case UserPassword:
						// storedValue is set before Decrypt so the catch blocks can use it. A
						// FormatException means the text is not in the encrypted form (not base64,
						// or no known key type byte), and it is kept as a plain password. An
						// InvalidOperationException means this user cannot unprotect it, and the
						// password becomes empty.
						string storedValue = null;
						try
						{
							storedValue = reader.ReadString();
							settings.LokadPassword = DBAPI.Decrypt(storedValue);
						}
						catch (FormatException)
						{
							settings.LokadPassword = storedValue;
						}
						catch (InvalidOperationException)
						{
							settings.LokadPassword = string.Empty;
						}
						break;
					case SeriePrefix:
						settings.Prefix = reader.ReadString();
						break;
					case TaskName:
						settings.TaskName = reader.ReadString();
						break;
					case LastUploadedPastDemand:
						settings.LastUploadedPastDemand = ReadAsDateTime(reader);
						break;
					case LastFullRefresh:
						settings.LastFullRefresh = ReadAsDateTime(reader);
						break;
				}
			}
			return settings;
		}

		public override void Save(XmlWriter writer, ILokadSettings obj)
		{
			if (obj == null)
				return;
			writer.WriteStartElement(LokadSettings);
			WriteValue(writer, Url, obj.WsdlUrl == null ? null : obj.WsdlUrl.OriginalString);
			WriteValue(writer, UserName, obj.LokadUsername);
			// A null password makes Encrypt return null, and WriteValue then writes no
			// user-password element.
			WriteValue(writer, UserPassword, DBAPI.Encrypt(DBAPI.KeyType.Third, obj.LokadPassword));
			WriteValue(writer, SeriePrefix, obj.Prefix);
			WriteValue(writer, TaskName, obj.TaskName);
			// LastUploadedPastDemand is always written. LastFullRefresh is nullable and is left
			// out when unset, so Load does not set it.
			WriteValue(writer, LastUploadedPastDemand, obj.LastUploadedPastDemand);
			if (obj.LastFullRefresh.HasValue)
				WriteValue(writer, LastFullRefresh, obj.LastFullRefresh.Value);
			writer.WriteEndElement();
		}
	}

	[SerializationTarget(typeof(IReportSettings)), UsedImplicitly]
	class ReportSettingsSerializer : AbstractSerializer<IReportSettings>
	{
		internal const string ReportSettings = "report-settings";
		const string PastPeriods = "past-periods";
		const string FuturePeriods = "future-periods";
		const string Period = "period";
		const string PeriodStart = "period-start";

		public ReportSettingsSerializer(ISerializerFactory factory) : base(factory)
		{
		}

		public override IReportSettings Load(XmlReader reader)
		{
			var settings = new ReportSettings();
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element)
					continue;
				switch (reader.Name)
				{
					case PastPeriods:
						settings.PastPeriods = ReadAsInt32(reader);
						break;
					case FuturePeriods:
						settings.FuturePeriods = ReadAsInt32(reader);
						break;
					case Period:
						// The name written by Save is parsed back case-sensitively. An unknown
						// name throws ArgumentException from Enum.Parse, which Read does not wrap
						// into a SerializationException.
						settings.Period = (Api.Legacy.Period) Enum.Parse(typeof(Api.Legacy.Period), reader.ReadString());
						break;
					case PeriodStart:
						settings.PeriodStart = ReadAsDateTime(reader);
						break;
				}
			}
			return settings;
		}

		public override void Save(XmlWriter writer, IReportSettings obj)
		{
			if (obj == null)
				return;
			writer.WriteStartElement(ReportSettings);
			WriteValue(writer, PastPeriods, obj.PastPeriods);
			WriteValue(writer, FuturePeriods, obj.FuturePeriods);
			WriteValue(writer, Period, obj.Period.ToString());
			WriteValue(writer, PeriodStart, obj.PeriodStart);
			writer.WriteEndElement();
		}
	}
}
