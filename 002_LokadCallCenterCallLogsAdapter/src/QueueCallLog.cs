using System;
using System.Collections.Generic;
using System.Diagnostics;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Object to hold queue call information. Queue identifier, call time, and call counts.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{CallTime}: {CallCount}")]
	public class QueueCallLog : QueueInfo<DateTime>
	{
		/// <summary>
		/// Gets the call count.
		/// </summary>
		/// <value>The call count.</value>
		public double CallCount
		{
			get { return _callCount; }
		}

		/// <summary>
		/// Initializes the instance of <see cref="QueueCallLog"/>.
		/// </summary>
		public QueueCallLog(string queueIdentifier, DateTime callTime, double callCount) : base(queueIdentifier, callTime)
		{
			// Kept as a double so that fractional counts pass through; the range checks below run
			// in debug builds only.
			_callCount = callCount;
			// simple assertions to use callCount properly, 2^32 should be enough for a center
			Debug.Assert(_callCount >= 0, "callCount");
			// The upper bound is uint.MaxValue, 4294967295; larger or negative counts fail only in
			// debug builds.
			Debug.Assert(_callCount <= uint.MaxValue, "callCount");
		}

		/// <summary>
		/// Gets the call's time.
		/// </summary>
		/// <value>The call time.</value>
		public DateTime CallTime
		{
			// The time is kept in the base class's queue value field.
			get { return _queueValue; }
		}

		private readonly double _callCount;
	}

	/// <summary>
	/// Compares <see cref="QueueCallLog"/> instances.
	/// </summary>
	public sealed class QueueCallLogComparer : IComparer<QueueCallLog>
	{
		private QueueCallLogComparer()
		{
			// singleton
		}

		#region IComparer<QueueCallLog> Members

		/// <summary>
		/// Same order as the agent log comparer: queue identifier, then call time.
		/// </summary>
		int IComparer<QueueCallLog>.Compare(QueueCallLog x, QueueCallLog y)
		{
			int result = QueueIdentifierComparer.Default.Compare(x.Identifier, y.Identifier);
			if (result == 0)
			{
				return DateTime.Compare(x.CallTime, y.CallTime);
			}
			return result;
		}

		#endregion

		/// <summary>
		/// Default comparer.
		/// </summary>
		public static readonly IComparer<QueueCallLog> Default = new QueueCallLogComparer();
	}
}
