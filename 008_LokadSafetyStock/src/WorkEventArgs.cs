/*
 * Defines event argument types that carry a work's progress percentage, a message, a warning
 * exception and its completion state, plus an exception for a failed work. Each value is set once
 * in the constructor and read through a property with a private setter.
 */
using System;

namespace Lokad.SafetyStock
{
	public class WorkProgressEventArgs : EventArgs
	{
		public WorkProgressEventArgs(int progressPercentage)
		{
			ProgressPercentage = progressPercentage;
		}

		public int ProgressPercentage { get; private set; }
	}

	public class WorkMessageEventArgs : EventArgs
	{
		public WorkMessageEventArgs(string message)
		{
			Message = message;
		}

		public string Message { get; private set; }
	}

	public class WorkWarningEventArgs : EventArgs
	{
		public WorkWarningEventArgs(Exception warning)
		{
			Warning = warning;
		}

		public Exception Warning { get; private set; }
	}

	/// <summary>
	/// A work ended: canceled, failed (<see cref="LastError"/> set) or done.
	/// </summary>
	public class WorkCompletedEventArgs : EventArgs
	{
		public WorkCompletedEventArgs(bool canceled, Exception lastError)
		{
			Canceled = canceled;
			LastError = lastError;
		}

		public bool Canceled { get; private set; }
		public Exception LastError { get; private set; }
	}

	[Serializable]
	public class WorkFailedException : Common.LokadSafetyStockException
	{
		public WorkFailedException(string message) : base(message)
		{
		}

		/// <summary>
		/// Serialization constructor that lets the [Serializable] exception be rebuilt when
		/// deserialized. It hands the stored data to the base class.
		/// </summary>
		protected WorkFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
