/*
 * Serializable exception for failed work, derived from LokadException and open to subclasses.
 */
using System;
using System.Runtime.Serialization;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Async
{
	[Serializable]
	public class WorkFailedException : LokadException
	{
		protected WorkFailedException()
		{
		}

		public WorkFailedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Chains to the base deserialization constructor, which derived types such as
		/// CalculatorBusyException reuse.
		/// </summary>
		protected WorkFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
