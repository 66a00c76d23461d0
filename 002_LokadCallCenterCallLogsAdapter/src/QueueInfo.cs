/*
 * Base for a value tagged with a queue identifier; QueueEvent reads the value through Event.
 */
using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	[Serializable]
	public abstract class QueueInfo<T> : QueueIdentifierHolder
	{
		protected QueueInfo(string queueIdentifier, T queueValue) : base(queueIdentifier)
		{
			_queueValue = queueValue;
		}

		protected T _queueValue;
	}
}
