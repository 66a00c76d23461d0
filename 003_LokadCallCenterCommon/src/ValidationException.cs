/*
 * Base validation error with three constructors: message alone, inner exception alone (null
 * message, so Exception's default text is used), or both.
 */
using System;

namespace Lokad.CallCenter.Common
{
	/// <summary>Exception thrown when validation fails</summary>
	[Serializable]
	public class ValidationException : Exception
	{
		public ValidationException(string message) : base(message)
		{
		}

		public ValidationException(Exception innerException) : base(null, innerException)
		{
		}

		public ValidationException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
