/*
 * Maps report settings to an XML element with one child per setting, and back. Load starts from a
 * fresh CallCenterReportSettings and matches each element it meets by name, in any order, so
 * unknown elements are ignored and absent ones keep their defaults. The period is stored by enum
 * name through a local WriteValue and parsed back by ReadAsPeriod; the other values go through the
 * base class helpers.
 */
namespace Lokad.CallCenter.Serialization
{
	using System;
	using System.Xml;
	using Api;
	using Common.Serialization;

	[SerializationTarget(typeof(IReportSettings))]
	internal class ReportSettingsSerializer : AbstractSerializer<IReportSettings>
	{
		internal const string ReportSettings = "report-settings";

		const string PastPeriods = "past-periods";
		const string FuturePeriods = "future-periods";
		const string Period = "period";
		const string PeriodStart = "period-start";
		const string DayStart = "day-start";
		const string DayEnd = "day-end";
		const string ServiceLevel = "service-level";
		const string AverageCallDuration = "average-call-duration";
		const string AverageSpeedOfAnswer = "average-speed-of-answer";
		const string AverageWrapUpDuration = "average-wrapup-duration";

		public ReportSettingsSerializer(ISerializerFactory factory) : base(factory)
		{ }

		public override IReportSettings Load(XmlReader reader)
		{
			IReportSettings reportSettings = new CallCenterReportSettings();
			
			while(reader.Read()) {
				if(reader.NodeType == XmlNodeType.Element) {
					switch(reader.Name) {
						case PastPeriods:
							reportSettings.PastPeriods = ReadAsInt32(reader);
							break;
						case FuturePeriods:
							reportSettings.FuturePeriods = ReadAsInt32(reader);
							break;
						case Period:
							reportSettings.Period = ReadAsPeriod(reader);
							break;
						case PeriodStart:
							reportSettings.PeriodStart = ReadAsDateTime(reader);
							break;
						case DayStart:
							reportSettings.DayStart = ReadAsDateTime(reader);
							break;
						case DayEnd:
							reportSettings.DayEnd = ReadAsDateTime(reader);
							break;
						case ServiceLevel:
							reportSettings.ServiceLevel = ReadAsDouble(reader);
							break;
						case AverageCallDuration:
							reportSettings.AverageCallDuration = ReadAsTimeSpan(reader);
							break;
						case AverageSpeedOfAnswer:
							reportSettings.AverageSpeedOfAnswer = ReadAsTimeSpan(reader);
							break;
						case AverageWrapUpDuration:
							reportSettings.AverageWrapUpDuration = ReadAsTimeSpan(reader);
							break;
					}
				}
			}

			return reportSettings;
		}

		public override void Save(XmlWriter writer, IReportSettings obj)
		{
			// With null settings, nothing is written, not even the report-settings element.
			if(obj != null) {
				writer.WriteStartElement(ReportSettings);
				base.WriteValue(writer, PastPeriods, obj.PastPeriods);
				base.WriteValue(writer, FuturePeriods, obj.FuturePeriods);
				// Left unqualified, this call binds to the Period overload declared below, while
				// the other lines name base explicitly.
				WriteValue(writer, Period, obj.Period);
				base.WriteValue(writer, PeriodStart, obj.PeriodStart);
				base.WriteValue(writer, DayStart, obj.DayStart);
				base.WriteValue(writer, DayEnd, obj.DayEnd);
				base.WriteValue(writer, ServiceLevel, obj.ServiceLevel);
				base.WriteValue(writer, AverageCallDuration, obj.AverageCallDuration);
				base.WriteValue(writer, AverageSpeedOfAnswer, obj.AverageSpeedOfAnswer);
				base.WriteValue(writer, AverageWrapUpDuration, obj.AverageWrapUpDuration);
				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Writes the enum member's name; a numeric value that matches no member has no name, and
		/// Enum.GetName returns null for it.
		/// </summary>
		protected static void WriteValue(XmlWriter writer, string element, Period value)
		{
			writer.WriteStartElement(element);
			writer.WriteValue(Enum.GetName(typeof(Period), value));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Enum.Parse here is case-sensitive and also accepts a numeric string. Any failure,
		/// including an unknown name, becomes a SerializationException carrying the original
		/// message and the reader's line info when the reader provides it.
		/// </summary>
		protected static Period ReadAsPeriod(XmlReader reader)
		{
			try {
				return (Period) Enum.Parse(typeof (Period), reader.ReadString());
			} catch(Exception ex) {
				throw new SerializationException(ex.Message, reader as IXmlLineInfo);
			}
		}
	}
}
