/*
 * Retrieves call-center history from the adapter the model supplies and merges it into the model's
 * queue collection as background work that reports progress. DoWork stores the adapter in
 * _adapter, which every helper reads. It then adds missing queues before filling call counts,
 * agent counts and events, so logs are matched to queues that already exist, and logs whose
 * identifier matches no queue are dropped. Paged requests cover the span from the latest past
 * demand time already held up to now. Each queue's history is then cut at a five-minute-aligned
 * boundary, and a run of 30 minutes or more is reported as a problem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lokad.Api;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;
using Lokad.Rules;

namespace Lokad.CallCenter.Async
{
	public class RetrieveQueueWork : CalculatorWorkBase
	{
		/// <summary>
		/// Floor for the start time. An empty collection reports DateTime.MinValue and an empty
		/// queue reports 1900-01-01, both below this value, so a first retrieval requests from
		/// 1901-01-01.
		/// </summary>
		static readonly DateTime MinDate = new DateTime(1901, 1, 1);
        /// <summary>
        /// NormalizeQueueDemands compares this with the gap from the latest past demand time to the
        /// next five-minute boundary. When the gap is smaller, series are cut and padded at that
        /// boundary.
        /// </summary>
        internal static readonly TimeSpan PruningThreshold = TimeSpan.FromHours(12);
		/// <summary>
		/// Set at the start of DoWork, and every helper below reads it, so none of them may run
		/// before that assignment.
		/// </summary>
		ICallLogsAdapter _adapter;

		public RetrieveQueueWork(ICalculatorModel model)
			: base(model)
		{
		}

		/// <summary>
		/// Error-level messages abort the whole retrieval by throwing. Warning-level messages are
		/// raised as work warnings, and processing goes on.
		/// </summary>
		void Validate<T>(T item, Rule<T> rules)
		{
			var message = Scope.GetMessages(item, typeof(T).Name, rules);
			if (message.IsError)
				throw new RuleException(message);
            if (message.IsWarn)
                DoWorkWarning(new RuleException(message));
		}

		protected internal override void DoWork()
		{
            DoWorkMessage("Retrieving call center data.");
			var start = SystemUtil.UtcNow;
			_adapter = Model.GetCallLogsAdapter();

            // Set from the adapter before any retrieval; FillPastAgentCountsIfAvailable sets it to
            // true again before fetching agent logs.
            Model.Data.IsQueueAgentLogRetrieved = _adapter.IsQueueAgentLogAvailable;

			// Only the paged adapter calls use this range; adapters without paging return their
			// full logs whatever the range.
			DateTime startTime = GetStartTime();
            DateTime endTime = GetEndTime();

			DoWorkProgress(1);

			// Queues must exist before the log passes, because those passes only fill queues
			// already in Model.Data.
			UpdateQueueNames();
		    FillPastCallCounts(startTime, endTime);

			DoWorkProgress(50);
			FillPastAgentCountsIfAvailable(startTime, endTime);

		    FillEventsIfAvailable(startTime, endTime);

		    DoWorkProgress(95);
			// Runs last because it trims the merged series. It throws when no queue has any
			// history left.
			NormalizeQueueDemands();

			DoWorkProgress(99);

            var duration = SystemUtil.UtcNow - start;

            ReportProblemIfNeeded(duration);
        }

        void ReportProblemIfNeeded(TimeSpan duration)
        {
            // Shorter runs are not reported. At 30 minutes or more, the adapter's type and
            // definition details go to the model as an Error-level problem, and the work is not
            // stopped.
            if (duration < 30.Minutes())
                return;


            var text = new StringBuilder();

            text.AppendFormat("Duration: {0}", duration).AppendLine();
            text.AppendFormat("Adapter: {0}", _adapter.GetType()).AppendLine();
            
            text.AppendFormat("Display name: {0}", _adapter.Definition.DisplayName).AppendLine();

            // Only XML adapters add their version and database type to the report.
            var xmlAdapter = _adapter as XmlCallLogsAdapter;

            if (null != xmlAdapter)
            {
                text.AppendFormat("Version: {0}", xmlAdapter.Definition.Version).AppendLine();
                text.AppendFormat("Database: {0}", xmlAdapter.Definition.DatabaseType).AppendLine();
            }

            var path = Scope.ComposePath(GetType().Name, "Long queue retrieval");

            var problem = new RuleMessage(path, RuleLevel.Error, text.ToString());
            Model.ReportProblem(problem);
        }

	    void FillEventsIfAvailable(DateTime startTime, DateTime endTime)
		{
		    // Cleared first, so an unavailable source or a failure leaves it false, and the
		    // collection then reports events as editable.
		    Model.Data.IsEventsRetrieved = false;

			if (!_adapter.IsEventsAvailable)
				return;

			try
			{
				var events = new List<QueueEvent>();
				if (_adapter.IsEventPagingNotSupported)
				{
					events.AddRange(_adapter.GetEvents());
				}
				else
				{
					// Offsets advance by the suggested page size until a page comes back empty.
					// With a page size of 500, requests start at 0, 500, 1000 and so on.
					for (var i = 0; ; i += _adapter.Definition.SuggestedPageSize)
					{
						var e = _adapter.GetEvents(i, _adapter.Definition.SuggestedPageSize, startTime, endTime);
						events.AddRange(e);
						if (e.Length == 0) break;
					}
				}

				var data = Model.Data;
				var eventGroups = events.ToLookup(s => s.Identifier);
			    // ReSharper disable LoopCanBeConvertedToQuery
				foreach (var item in data)
				{
					// A queue with retrieved events gets its array replaced wholesale, while a
					// queue with none keeps the events it had.
					if (eventGroups.Contains(item.Identifier))
					{
						var eventIn = eventGroups[item.Identifier];
						item.Events = eventIn.Select(se => se.Event).ToArray();
					}
				}
				// ReSharper restore LoopCanBeConvertedToQuery

                Model.Data.IsEventsRetrieved = true;
			}
			catch (Exception ex)
			{
                // Any failure while fetching or assigning becomes a warning. Call and agent data
                // already merged stay in place, and IsEventsRetrieved stays false.
                DoWorkWarning(new Exception("Problem encountered while retrieving Events.", ex));
			}
		}

		DateTime GetStartTime()
		{
            var maxCallLogTime = Model.Data.GetLastPastDemandTime();
			// Resumes from the newest past call time already held, clamped below at MinDate.
			return maxCallLogTime > MinDate ? maxCallLogTime : MinDate;
		}

		static DateTime GetEndTime()
		{
			return SystemUtil.Now;
		}

		void UpdateQueueNames()
		{
			var data = Model.Data;
			foreach (var queueName in _adapter.GetQueueNames())
			{
				// An invalid queue name throws and ends the retrieval.
				Validate(queueName, RulesFor.ValidQueueName);
				// Existing queues keep their name and settings. Only identifiers the collection's
				// comparer has not seen become new queues, seeded from the report settings, and an
				// identifier repeated in the adapter's list is added once.
				if (!data.Contains(queueName.Identifier))
				{
					var settings = Model.ReportSettings;
					var newQueue = new CallQueue(queueName.Identifier)
						{
							Name = queueName.Name,
							ServiceLevel = settings.ServiceLevel,
							AverageSpeedOfAnswer = settings.AverageSpeedOfAnswer,
							AverageCallDuration = settings.AverageCallDuration,
							AverageWrapUpDuration = settings.AverageWrapUpDuration
						};
					data.Add(newQueue);
				}
			}
		}

		void FillPastCallCounts(DateTime startTime, DateTime endTime)
		{
			var data = Model.Data;
			var callLogs = new List<QueueCallLog>();
			// Paging is used unless the adapter reports that it is not supported.
			if (!_adapter.IsQueueCallLogsPagingNotSupported)
			{
				QueueCallLog[] batch;
				var index = 0;
                var pageSize = _adapter.Definition.SuggestedPageSize;
				while ((batch = _adapter.GetQueueCallLogs(index, pageSize, startTime, endTime)).Length > 0)
				{
					callLogs.AddRange(batch);
					index += pageSize;
                    // Progress cycles within 2 to 49 by page count: it is 3 after page 1, 49 after
                    // page 47, and wraps to 2 after page 48.
                    DoWorkProgress(2 + (index / pageSize) % 48);
				}
			}
			else
			{
				callLogs.AddRange(_adapter.GetQueueCallLogs());
				DoWorkProgress(49);
			}
            
			foreach (var queue in data)
			{
                var callLogValues = new List<TimeValue>();
                // Copied so the lambda captures this queue rather than the loop variable.
                var callQueue = queue;
				// when there are many queues this goes REALLY slowly
				callLogs.RemoveAll(log =>
					{
						// Matched logs are removed from the shared list, so each log goes to at
						// most one queue and later queues scan fewer. A matched log that fails
						// validation throws and ends the retrieval.
						var matched = QueueIdentifierComparer.Default.Compare(callQueue.Identifier, log.Identifier) == 0;
						if (matched)
						{
							Validate(log, RulesFor.ValidQueueCallLog);
                            callLogValues.Add(TimeValue.From(log.CallTime, log.CallCount));
						}
						return matched;
					});
				if (callLogValues.Count > 0)
				{
					// New values are converted to the report period and merged into the existing
					// series. A queue with no new logs is left untouched.
					queue.PastCallCounts = queue.PastCallCounts.Merge(callLogValues.ToArray().Transform(Model.ReportSettings.Period));
				}
			}
		}

		void FillPastAgentCountsIfAvailable(DateTime startTime, DateTime endTime)
		{
            if (!_adapter.IsQueueAgentLogAvailable)
                return;

            // Marked as retrieved before fetching, so it stays true even when the fetch below
            // fails.
            Model.Data.IsQueueAgentLogRetrieved = true;

            var data = Model.Data;
			var agentLogs = new List<QueueAgentLog>();
            // A failure here is only a warning: progress jumps to 95, and any batches fetched
            // before the failure are still merged below.
            try
            {
                if (!_adapter.IsQueueAgentLogsPagingNotSupported)
                {
                    QueueAgentLog[] batch;
                    var index = 0;
                    var pageSize = _adapter.Definition.SuggestedPageSize;
                    while ((batch = _adapter.GetQueueAgentLogs(index, pageSize, startTime, endTime)).Length > 0)
                    {
                        agentLogs.AddRange(batch);
                        index += pageSize;
                        // Cycles the same way as for call logs, within 51 to 94.
                        DoWorkProgress(51 + (index / pageSize) % 44);
                    }
                }
                else
                {
                    agentLogs.AddRange(_adapter.GetQueueAgentLogs());
                    DoWorkProgress(95);
                }
            }
            catch (Exception ex)
            {
            	DoWorkWarning(ex);
            	DoWorkMessage("Agent counts are not available");
                DoWorkProgress(95);
            }
			foreach (var queue in data)
			{
				var agentLogValues = new List<TimeValue>();
				var callQueue = queue;
				// when there are many queues this goes REALLY slowly
				agentLogs.RemoveAll(log =>
					{
                        var matched = QueueIdentifierComparer.Default.Compare(callQueue.Identifier, log.Identifier) == 0;
                        if (matched)
                        {
                            Validate(log, RulesFor.ValidQueueAgentLog);
                            agentLogValues.Add(TimeValue.From(log.CallTime, log.AgentCount));
                        }
                        return matched;
					});
				if (agentLogValues.Count > 0)
				{
					// Merged into PastAgentCounts the same way call counts are merged.
					queue.PastAgentCounts = queue.PastAgentCounts.Merge(agentLogValues.ToArray().Transform(Model.ReportSettings.Period));
				}
			}
		}

		void NormalizeQueueDemands()
		{
			// A source with no queues has no history to trim or to miss.
			if (Model.Data.Count == 0)
				return;

			// Latest final past call time over all queues.
			var maxTime = Model.Data.GetLastPastDemandTime();

		    var fiveMinLogPeriod = maxTime.Floor(Period.FiveMin);
            var normalStart = fiveMinLogPeriod.Add(Period.FiveMin, 1);
            // normalStart is one five-minute step past the floor of maxTime, and normalEnd is one
            // report period before normalStart. For maxTime 10:07 and a one-hour period, the floor
            // is 10:05, normalStart is 10:10 and normalEnd is 09:10.
            var normalEnd = normalStart.Add(Model.ReportSettings.Period, -1);

		    var needOverriding = false;


            // When maxTime equals normalEnd, the cut moves to normalStart with no padding.
            // Otherwise, if maxTime lies within PruningThreshold before normalStart, the cut moves
            // to normalStart and short series are padded; in the remaining case the cut stays at
            // the floor.
            if (maxTime == normalEnd)
                fiveMinLogPeriod = normalStart;
		    else if (normalStart - maxTime < PruningThreshold)
		    {
		        needOverriding = true;
                fiveMinLogPeriod = normalStart;
		    }

		    var data = Model.Data;
			var missingHistory = 0;
			foreach (var queue in data)
			{
                queue.PastCallCounts = queue.PastCallCounts.GetStart(fiveMinLogPeriod);
			    if (needOverriding && queue.PastCallCounts.Length > 0)
			    {
			        var lastValue = queue.PastCallCounts.Last();
			        // In the padding case, a queue whose series stops before normalEnd gets a
			        // value with only its Time set to normalEnd appended, so every non-empty
			        // series reaches the same end.
			        if (lastValue.Time < normalEnd)
			        {
                        queue.PastCallCounts = queue.PastCallCounts
                            .Append(new TimeValue { Time = normalEnd });
			        }
			    }

                // A queue left empty after the cut draws a warning and is counted.
                if (queue.PastCallCounts.Length == 0)
                {
                    missingHistory++;
                    DoWorkWarning(new Exception(string.Format(@"Queue '{0}' does not have enough historical data.", queue.Name)));
                }

				// Forecasts are pruned against the trimmed past, and so are planned agent counts
				// below when agent history exists.
				queue.ForecastedCallCounts = queue.PastCallCounts.PruneOverlap(queue.ForecastedCallCounts);

				if (queue.PastAgentCounts != null)
				{
                    queue.PastAgentCounts = queue.PastAgentCounts.GetStart(fiveMinLogPeriod);
					queue.PlannedAgentCounts = queue.PastAgentCounts.PruneOverlap(queue.PlannedAgentCounts);
				}
			}
            // Thrown only when every queue lacks history. Count is above zero here because of the
            // early return.
            if (missingHistory == data.Count)
                throw new Exception("Longer call history is needed for forecasting.");
		}
	}
}
