/*
 * A collection of call queues keyed by queue identifier, with dictionary-style lookup and removal,
 * flags recording whether agent logs and events were retrieved, and the latest past-demand time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lokad.Client;

namespace Lokad.CallCenter
{
	public interface
		IQueueCollection : IEnumerable<ICallQueue>, IForecastModels
	{
		void Add(ICallQueue item);

		void Clear();


		void CopyTo(ICallQueue[] array, int arrayIndex);

		bool Contains(string key);

		bool Remove(string key);

		bool TryGetValue(string key, out ICallQueue value);


		int Count { get; }

		ICallQueue this[string queueId] { get; }

		bool IsQueueAgentLogRetrieved { get; set; }
		bool IsEventsRetrieved { get; set; }	

		DateTime GetLastPastDemandTime();
	}
}
