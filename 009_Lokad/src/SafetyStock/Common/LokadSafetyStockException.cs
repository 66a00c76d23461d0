/*
 * Base exception for the safety stock code. Its four constructors pass a message, an inner
 * exception or serialization data straight to Exception, so derived exceptions can reuse any of
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace Lokad.SafetyStock.Common
{
	/// <summary>Base of the exceptions raised by the safety stock assemblies</summary>
	[Serializable]
	public class LokadSafetyStockException : Exception
	{
		public LokadSafetyStockException()
		{
		}

		public LokadSafetyStockException(string message) : base(message)
		{
		}

		public LokadSafetyStockException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected LokadSafetyStockException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
