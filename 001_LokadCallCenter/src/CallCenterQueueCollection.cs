/*
 * Keeps call queues in a serializable sorted dictionary keyed by identifier, so lookups, duplicate
 * checks and enumeration order all follow QueueIdentifierComparer. RetrieveQueueWork uses the same
 * comparer to match logs to queues. Two flags record whether agent logs and events came from the
 * source, and the events flag decides whether events may be edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lokad.Client;

namespace Lokad.CallCenter
{
	[Serializable]
	internal sealed class CallCenterQueueCollection : IQueueCollection
	{
		readonly IDictionary<string, ICallQueue> _dictionary;

		internal CallCenterQueueCollection()
		{
			_dictionary = new SortedDictionary<string, ICallQueue>(Common.QueueIdentifierComparer.Default);
		}

	    public bool IsQueueAgentLogRetrieved { get; set; }
	    public bool IsEventsRetrieved { get; set; }

	    /// <summary>
	    /// Returns DateTime.MinValue for an empty collection; otherwise it returns the latest of
	    /// each queue's own last past demand time.
	    /// </summary>
	    public DateTime GetLastPastDemandTime()
	    {
	        var max = DateTime.MinValue;
	        foreach (ICallQueue queue in this)
	        {
	            var time = queue.GetLastPastDemandTime();
                max = max > time ? max : time;
	        }
	        return max;
	    }

		public void Add(ICallQueue item)
		{
			Enforce.That(() => item, RulesFor.ValidCallQueue);
			// A second queue whose identifier the comparer deems equal makes the dictionary throw
			// ArgumentException.
			_dictionary.Add(item.Identifier, item);
		}

		public void Clear()
		{
			_dictionary.Clear();
		}

		public bool Contains(string key)
		{
			return _dictionary.ContainsKey(key);
		}

		public void CopyTo(ICallQueue[] array, int arrayIndex)
		{
			_dictionary.Values.CopyTo(array, arrayIndex);
		}

		public IEnumerator<ICallQueue> GetEnumerator()
		{
			return _dictionary.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _dictionary.Values.GetEnumerator();
		}

		public bool Remove(string key)
		{
			return _dictionary.Remove(key);
		}

		public bool TryGetValue(string key, out ICallQueue value)
		{
			return _dictionary.TryGetValue(key, out value);
		}

		public int Count
		{
			get { return _dictionary.Count; }
		}

		public ICallQueue this[string queueId]
		{
			get
			{
				// An unknown identifier throws KeyNotFoundException; TryGetValue avoids that.
				return _dictionary[queueId];
			}
		}

	    bool IForecastModels.CanEditEvents
	    {
	        // Events retrieved from the source are read-only; hand-entered events are allowed only
	        // when none were retrieved.
	        get { return !IsEventsRetrieved; }
	    }

	    IEnumerable<IForecastModel> IForecastModels.Items
	    {
            get
            {
                foreach (ICallQueue queue in this)
                {
                    yield return queue;
                }
            }
	    }
	}
}
