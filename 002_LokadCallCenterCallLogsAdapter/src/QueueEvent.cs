/*
 * Pairs a queue identifier with an event model, exposed as Event.
 */
using System;
using Lokad.Client.Events;

namespace Lokad.CallCenter.CallLogsAdapter
{
	[Serializable]
	public class QueueEvent : QueueInfo<EventModel>
	{
		public QueueEvent(string queueIdentifier, EventModel info)
			: base(queueIdentifier, info)
		{
		}

		public EventModel Event
		{
			get { return _queueValue; }
		}
	}
}
