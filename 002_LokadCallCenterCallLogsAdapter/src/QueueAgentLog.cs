using System;
using System.Collections.Generic;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Object to hold queue identifier, call time, and estimated agent count on a queue pair.
	/// </summary>
	[Serializable]
	public class QueueAgentLog : QueueInfo<DateTime>
	{
		/// <summary>
		/// A double, not an integer, because the count is an estimate; the database export rounds
		/// it up.
		/// </summary>
		private readonly double _agentCount;

		/// <summary>
		/// Initializes the instance.
		/// </summary>
		/// <param name="queueIdentifier">The queue identifier.</param>
		/// <param name="callTime">The call time.</param>
		/// <param name="agentCount">Estimated agent count at specified time.</param>
		public QueueAgentLog(string queueIdentifier, DateTime callTime, double agentCount)
			: base(queueIdentifier, callTime)
		{
			_agentCount = agentCount;
		}

		/// <summary>
		/// Call time.
		/// </summary>
		/// <value>The call time.</value>
		public DateTime CallTime
		{
			// The time is kept in the base class's queue value field.
			get { return _queueValue; }
		}

		/// <summary>
		/// Agent count on the queue pair.
		/// </summary>
		/// <value>The agent count.</value>
		public double AgentCount
		{
			get { return _agentCount; }
		}
	}

	/// <summary>
	/// Compares instances of <see cref="QueueAgentLog"/>.
	/// </summary>
	public sealed class QueueAgentLogComparer : IComparer<QueueAgentLog>
	{
		private QueueAgentLogComparer()
		{
			// singleton
		}

		#region IComparer<QueueAgentLog> Members

		/// <summary>
		/// Orders by queue identifier first, then by call time, so sorting keeps each queue's
		/// entries together in time order. Neither argument may be null.
		/// </summary>
		int IComparer<QueueAgentLog>.Compare(QueueAgentLog x, QueueAgentLog y)
		{
			// Identifiers are compared by the shared queue identifier comparer, not by plain
			// string order.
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
		public static readonly IComparer<QueueAgentLog> Default = new QueueAgentLogComparer();
	}
}
