// Stands in for the maker's shared library (Lokad utilities), which can't be had.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lokad
{
	/// <summary>
	/// Severity of a log or user message.
	/// </summary>
	public enum LogLevel
	{
		Debug,
		Info,
		Warn,
		Error,
		Fatal
	}

	/// <summary>
	/// The system clock.
	/// </summary>
	public static class SystemUtil
	{
		public static DateTime Now
		{
			get { return DateTime.Now; }
		}

		public static DateTime UtcNow
		{
			get { return DateTime.UtcNow; }
		}
	}

	/// <summary>
	/// Values of an enum.
	/// </summary>
	public static class EnumUtil<TEnum>
	{
		public static readonly TEnum[] Values = Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToArray();
	}

	/// <summary>
	/// Array helpers.
	/// </summary>
	public static class ArrayUtil
	{
		public static bool IsNullOrEmpty<T>(T[] array)
		{
			return array == null || array.Length == 0;
		}
	}

	/// <summary>
	/// XML serialization of a type.
	/// </summary>
	public static class XmlUtil<T>
	{
		static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

		/// <summary>Reads an instance from XML text.</summary>
		public static T Deserialize(string xml)
		{
			using (var reader = new StringReader(xml))
			{
				return (T) Serializer.Deserialize(reader);
			}
		}
	}

	/// <summary>
	/// Runs an action when disposed.
	/// </summary>
	public sealed class DisposableAction : IDisposable
	{
		readonly Action _action;

		public DisposableAction(Action action)
		{
			_action = action;
		}

		public void Dispose()
		{
			_action();
		}
	}

	/// <summary>
	/// Base of the suite's own exceptions.
	/// </summary>
	[Serializable]
	public class LokadException : Exception
	{
		public LokadException()
		{
		}

		public LokadException(string message)
			: base(message)
		{
		}

		public LokadException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected LokadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
