/*
 * Holds one queue's identifier, staffing settings and time series: past and forecast call counts,
 * past and planned agent counts, plus events and tags. A new queue is marked as forecasted, with
 * empty events and past call counts, while the other series stay null until filled.
 */
using Lokad.Client;
using Lokad.Client.Events;
using Lokad.Api;

namespace Lokad.CallCenter
{
	public class CallQueue : ICallQueue
	{
	    bool[] _plannedAgentCountModified;
			
		public CallQueue(string identifier)
		{
            IsForecasted = true;
			Identifier = identifier;
			Events = new EventModel[0];
			PastCallCounts = new TimeValue[0];
		}

		public string Identifier { get; private set; }
		public string Name { get; set; }

		public bool IsForecasted { get; set; }
		
		public TimeValue[] PastCallCounts { get; set; }
		public TimeValue[] PastAgentCounts { get; set; }
		public TimeValue[] ForecastedCallCounts { get; set; }
		public TimeValue[] PlannedAgentCounts { get; set; }
	    public bool[] PlannedAgentCountModified
	    {
            get
            {
                if (PlannedAgentCounts != null
                    && _plannedAgentCountModified == null)
                {
                    // Sized from PlannedAgentCounts at the first read after that array is set, and
                    // not resized afterwards. While PlannedAgentCounts is null and nothing was
                    // assigned, the getter returns null.
                    _plannedAgentCountModified = new bool[PlannedAgentCounts.Length];
                }

	            return _plannedAgentCountModified;
	        }
	        set { _plannedAgentCountModified = value; }
	    }

		public double Mape { get; set; }

		public double ServiceLevel { get; set; }
		public System.TimeSpan AverageSpeedOfAnswer { get; set; }
		public System.TimeSpan AverageCallDuration { get; set; }
		public System.TimeSpan AverageWrapUpDuration { get; set; }

		public System.DateTime GetLastPastDemandTime()
		{
			// Returned when there are no past counts, and it lies below RetrieveQueueWork's
			// MinDate. Otherwise the last element is taken as the latest time.
			var time = new System.DateTime(1900,1,1);
			if (null != PastCallCounts && PastCallCounts.Length != 0)
			{
				time = PastCallCounts[PastCallCounts.Length - 1].Time;
			}
			return time;
		}

		public EventModel[] Events { get; set; }
	    public string[] Tags { get; set; }
	}
}
