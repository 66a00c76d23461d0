using System;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	/// <summary>Exception thrown when a queue identifier fails validation</summary>
	[Serializable]
	public class QueueIdentifierValidationException : ValidationException
	{
		public QueueIdentifierValidationException(Exception innerException) : base(innerException)
		{
		}
	}
}
