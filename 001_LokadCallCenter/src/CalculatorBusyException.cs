/*
 * Sealed, serializable WorkFailedException raised to report a busy calculator; it carries no
 * custom message.
 */
using System;
using System.Runtime.Serialization;
using Lokad.CallCenter.Async;

namespace Lokad.CallCenter
{
	/// <summary>
	/// 	Information about a failed operation.
	/// </summary>
	[Serializable]
	public sealed class CalculatorBusyException : WorkFailedException
	{
		/// <summary>
		/// Chains to the base's protected parameterless constructor, passing no message.
		/// </summary>
		public CalculatorBusyException()
		{
		}

		protected CalculatorBusyException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
