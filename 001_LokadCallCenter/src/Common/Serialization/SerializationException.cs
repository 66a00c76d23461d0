using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace Lokad.CallCenter.Common.Serialization
{
	/// <summary>
	/// A stored file that cannot be read back; the message gives the line and position when known.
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

		protected SerializationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
