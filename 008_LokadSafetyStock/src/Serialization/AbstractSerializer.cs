/*
 * Gives the serializers shared helpers that write each value as one element in invariant XML form
 * and parse it back. A parse failure becomes a SerializationException that names the element and,
 * when the reader knows it, the line and position. Subclasses implement Load and Save and get
 * nested serializers from the factory.
 */
using System;
using System.Globalization;
using System.Xml;
using Lokad.SafetyStock.Common.Serialization;

namespace Lokad.SafetyStock.Serialization
{
	/// <summary>
	/// Base of the serializers: one element per value, in invariant XML form.
	/// </summary>
	public abstract class AbstractSerializer<T> : IDataSerializer<T>
	{
		protected AbstractSerializer(ISerializerFactory factory)
		{
			Factory = factory;
		}

		protected ISerializerFactory Factory { get; private set; }

		public abstract T Load(XmlReader reader);
		public abstract void Save(XmlWriter writer, T obj);

		/// <summary>
		/// A null value writes no element, so the reader keeps its default.
		/// </summary>
		protected static void WriteValue(XmlWriter writer, string element, string value)
		{
			if (value != null)
				writer.WriteElementString(element, value);
		}

		protected static void WriteValue(XmlWriter writer, string element, int value)
		{
			writer.WriteElementString(element, XmlConvert.ToString(value));
		}

		protected static void WriteValue(XmlWriter writer, string element, double value)
		{
			writer.WriteElementString(element, XmlConvert.ToString(value));
		}

		protected static void WriteValue(XmlWriter writer, string element, bool value)
		{
			writer.WriteElementString(element, XmlConvert.ToString(value));
		}

		protected static void WriteValue(XmlWriter writer, string element, DateTime value)
		{
			// RoundtripKind keeps the DateTimeKind in the text (a UTC time ends in Z, a local one
			// carries its offset, an unspecified one has neither), so reading back with the same
			// mode restores the kind.
			writer.WriteElementString(element, XmlConvert.ToString(value, XmlDateTimeSerializationMode.RoundtripKind));
		}

		protected static void WriteValue(XmlWriter writer, string element, TimeSpan value)
		{
			writer.WriteElementString(element, XmlConvert.ToString(value));
		}

		protected static int ReadAsInt32(XmlReader reader)
		{
			return Read(reader, XmlConvert.ToInt32);
		}

		protected static double ReadAsDouble(XmlReader reader)
		{
			return Read(reader, XmlConvert.ToDouble);
		}

		protected static bool ReadAsBoolean(XmlReader reader)
		{
			return Read(reader, XmlConvert.ToBoolean);
		}

		protected static DateTime ReadAsDateTime(XmlReader reader)
		{
			return Read(reader, s => XmlConvert.ToDateTime(s, XmlDateTimeSerializationMode.RoundtripKind));
		}

		protected static TimeSpan ReadAsTimeSpan(XmlReader reader)
		{
			return Read(reader, XmlConvert.ToTimeSpan);
		}

		/// <summary>
		/// Shared by the ReadAs helpers; only FormatException and OverflowException are wrapped,
		/// and other exceptions pass through unchanged.
		/// </summary>
		static TValue Read<TValue>(XmlReader reader, Func<string, TValue> parse)
		{
			var lineInfo = reader as IXmlLineInfo;
			// The name is taken before ReadString moves the reader past the element. The line info
			// is read only when the exception is built, so it reports where the reader stands
			// then.
			var name = reader.Name;
			try
			{
				return parse(reader.ReadString());
			}
			catch (FormatException ex)
			{
				throw new SerializationException("Wrong value of '" + name + "': " + ex.Message, lineInfo);
			}
			catch (OverflowException ex)
			{
				throw new SerializationException("Wrong value of '" + name + "': " + ex.Message, lineInfo);
			}
		}
	}

	/// <summary>
	/// A stored report that cannot be read back; the message gives the line and position when known.
	/// </summary>
	[Serializable]
	public class SerializationException : Exception
	{
		public SerializationException(string message, IXmlLineInfo lineInfo)
			: base(lineInfo != null && lineInfo.HasLineInfo()
				? string.Format(CultureInfo.InvariantCulture, "{0} (line {1}, position {2})", message, lineInfo.LineNumber, lineInfo.LinePosition)
				: message)
		{
		}

		protected SerializationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
