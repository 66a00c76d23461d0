/*
 * Pulls queue names, call logs and, where the adapter offers them, agent logs from the call logs
 * adapter into the model's queue collection, then trims the stored series. DoWork runs the steps
 * in a fixed order: queues are created first so that the later log passes can find a queue for
 * each identifier. Each log pass loads every log between the last past demand time and now, then
 * hands each log to the first queue whose identifier matches and merges its values into that
 * queue's series. Validation errors stop the work by throwing, while warnings are reported and the
 * work goes on.
 */
using System;
using System.Collections.Generic;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;
using Lokad.CallCenter.Validators;
using Lokad.Web.Services;

namespace Lokad.CallCenter
{
	internal class RetrieveQueueWork : CalculatorWorkBase
	{
		/// <summary>
		/// Lower bound for the log query, so a last past demand time at or before 1 January 1901
		/// still gives a usable start.
		/// </summary>
		private static readonly DateTime MinDate = new DateTime(1901, 1, 1);

		private IComparer<string> queueIdComparer;
		IValidator<QueueName, ValidationResultBase> queueNameValidator;
		IValidator<QueueCallLog, ValidationResultBase> queueCallLogValidator;
		IValidator<QueueAgentLog, ValidationResultBase> queueAgentLogValidator;
        ICallLogsAdapter adapter;
        /// <summary>
        /// Uses the default queue identifier validator for all three log validators.
        /// </summary>
        public RetrieveQueueWork(ICalculatorModel model)
			: this(model, QueueIdentifierValidator.Default)
		{
		}

		/// <summary>
		/// One queue identifier validator is shared by the name, call log and agent log validators,
		/// so every item type checks identifiers the same way.
		/// </summary>
		internal RetrieveQueueWork(ICalculatorModel model, IValidator<string, ValidationResultBase> queueIdValidator)
			: this(model, 
				QueueIdentifierComparer.Default,
				new QueueNameValidator(queueIdValidator),
				new QueueCallLogValidator(queueIdValidator),
				new QueueAgentLogValidator(queueIdValidator)
			)
		{
		}

		internal RetrieveQueueWork(
				ICalculatorModel model,
				IComparer<string> queueIdComparer,
				IValidator<QueueName, ValidationResultBase> queueNameValidator,
				IValidator<QueueCallLog, ValidationResultBase> queueCallLogValidator,
				IValidator<QueueAgentLog, ValidationResultBase> queueAgentLogValidator
			)
			: base(model)
		{
			this.queueIdComparer = queueIdComparer;
			this.queueNameValidator = queueNameValidator;
			this.queueCallLogValidator = queueCallLogValidator;
			this.queueAgentLogValidator = queueAgentLogValidator;
			// The adapter is fetched once here and reused by every step of DoWork.
			this.adapter = GetCallLogsAdapter();
		}

		/// <summary>
		/// A status of Error throws the result's exception and aborts the work; Warning is reported
		/// through DoWorkWarning and the item is still used; any other status passes silently.
		/// </summary>
		private void Validate<T>(IValidator<T, ValidationResultBase> validator, T item)
		{
			ValidationResultBase result = validator.Validate(item);
			if (ValidationStatus.Error == result.Status)
			{
				throw result.Exception;
			}
			else if (ValidationStatus.Warning == result.Status)
			{
				DoWorkWarning(result.Exception);
			}
		}

		protected override void DoWork()
		{
			DoWorkMessage("Retrieving call center data.");

			// Records whether agent logs can be read before any data is fetched.
			Model.Data.IsQueueAgentLogRetrieved = this.adapter.IsQueueAgentLogAvailable;

			var startTime = GetStartTime();
			var endTime = GetEndTime();
			DoWorkProgress(1);

			// Must run before the log passes, which only fill queues already in the collection.
			UpdateQueueNames();
			FillPastCallCounts(startTime, endTime);
			DoWorkProgress(50);
				
			FillPastAgentCountsIfAvailable(startTime, endTime);
			DoWorkProgress(95);

			NormalizeQueueDemands();
			DoWorkProgress(99);
		}

		private DateTime GetStartTime()
		{
			var startTime = Model.Data.GetLastPastDemandTime();
			return startTime > MinDate ? startTime : MinDate;
		}

		private DateTime GetEndTime()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// Only identifiers not yet in the collection become new queues, seeded with the report
		/// settings' defaults; queues already present keep their current name and settings.
		/// </summary>
		private void UpdateQueueNames()
		{
			IQueueCollection queues = Model.Data;
			
			foreach (QueueName queueName in this.adapter.GetQueueNames())
			{
				Validate(queueNameValidator, queueName);
                if (!queues.Contains(queueName.Identifier))
				{
                    CallQueue queue = new CallQueue(queueName.Identifier);
					queue.Name = queueName.Name;
					IReportSettings settings = Model.ReportSettings;
					queue.ServiceLevel = settings.ServiceLevel;
					queue.AverageSpeedOfAnswer = settings.AverageSpeedOfAnswer;
					queue.AverageCallDuration = settings.AverageCallDuration;
					queue.AverageWrapUpDuration = settings.AverageWrapUpDuration;
					queues.Add(queue);
				}
			}
		}

		private void FillPastCallCounts(DateTime startTime, DateTime endTime)
		{
			IQueueCollection queues = Model.Data;
			List<QueueCallLog> queueCallLogs = new List<QueueCallLog>();
			// With paging, pages of SuggestedPageSize are requested until an empty page comes
			// back; pageNumber grows by pageSize, so it holds the offset of the next page.
			if (!this.adapter.IsQueueCallLogsPagingNotSupported)
			{
				QueueCallLog[] page;
				int pageNumber = 0;
				int pageSize = this.adapter.Definition.SuggestedPageSize;
				while ((page = this.adapter.GetQueueCallLogs(pageNumber, pageSize, startTime, endTime)).Length > 0)
				{
					queueCallLogs.AddRange(page);
					pageNumber += pageSize;
					// Progress stays within 2 to 49 and wraps: after page 3 it is 2 + 3 = 5, and
					// after page 48 it drops back to 2.
					DoWorkProgress(2 + ((pageNumber / pageSize) % 48));
				}
			}
			else
			{
				queueCallLogs.AddRange(this.adapter.GetQueueCallLogs());
				DoWorkProgress(49);
			}

			foreach (ICallQueue queue in queues)
			{
				List<TimeValue> callLogValues = new List<TimeValue>();
				// Matching logs are validated, collected and removed, so each later queue scans a
				// smaller list and a log is never given to two queues; logs that match no queue
				// are left over and ignored.
				queueCallLogs.RemoveAll(delegate(QueueCallLog log)
				                        	{
												bool match = queueIdComparer.Compare(queue.Identifier, log.Identifier) == 0;
												if (match)
												{
													Validate(queueCallLogValidator, log);
													callLogValues.Add(new TimeValue(log.CallTime, log.CallCount));
												}
												return match;
				                        	});

				// A queue that got no new logs keeps its past call counts unchanged.
				if (callLogValues.Count > 0)
				{
					queue.PastCallCounts =
						SerieOperations.Merge(queue.PastCallCounts,
							SerieOperations.Transform(callLogValues.ToArray(), Model.ReportSettings.Period));
				}
			}
		}

		/// <summary>
		/// Works like FillPastCallCounts but for agent counts, and reports progress within 51 to 94
		/// while paging.
		/// </summary>
		private void FillPastAgentCountsIfAvailable(DateTime startTime, DateTime endTime)
		{
			if (!this.adapter.IsQueueAgentLogAvailable)
			{
				return;
			}

			Model.Data.IsQueueAgentLogRetrieved = true;
			IQueueCollection queues = Model.Data;
			List<QueueAgentLog> queueAgentLogs = new List<QueueAgentLog>();
			if (!this.adapter.IsQueueAgentLogsPagingNotSupported)
			{
				QueueAgentLog[] page;
				int pageNumber = 0;
				int pageSize = this.adapter.Definition.SuggestedPageSize;
				while ((page = this.adapter.GetQueueAgentLogs(pageNumber, pageSize, startTime, endTime)).Length > 0)
				{
					queueAgentLogs.AddRange(page);
					pageNumber += pageSize;
					DoWorkProgress(51 + ((pageNumber / pageSize) % 44));
				}
			}
			else
			{
				queueAgentLogs.AddRange(this.adapter.GetQueueAgentLogs());
				DoWorkProgress(95);
			}

			foreach (ICallQueue queue in queues)
			{
				List<TimeValue> agentLogValues = new List<TimeValue>();
				queueAgentLogs.RemoveAll(delegate(QueueAgentLog log)
				                        	{
												bool match = queueIdComparer.Compare(queue.Identifier, log.Identifier) == 0;
												if (match)
												{
													Validate(queueAgentLogValidator, log);
													agentLogValues.Add(new TimeValue(log.CallTime, log.AgentCount));
												}
				                        		return match;
				                        	});

				if (agentLogValues.Count > 0)
				{
					queue.PastAgentCounts =
						SerieOperations.Merge(queue.PastAgentCounts,
						                      SerieOperations.Transform(agentLogValues.ToArray(), Model.ReportSettings.Period));
				}
			}
		}

		/// <summary>
		/// Past call and agent series are cut with GetStart at the start of the week that holds the
		/// last past demand time, and the forecast and planned series are then pruned against them;
		/// agent series are handled only when the queue has them.
		/// </summary>
		private void NormalizeQueueDemands()
		{
			var floorTime = PeriodOperations.Floor(Model.Data.GetLastPastDemandTime(), Period.Week);
			IQueueCollection queues = Model.Data;
			
			foreach (ICallQueue queue in queues)
			{
				queue.PastCallCounts = SerieOperations.GetStart(queue.PastCallCounts, floorTime);
				queue.ForecastedCallCounts = SerieOperations.PruneOverlap(queue.PastCallCounts, queue.ForecastedCallCounts);

				if (queue.PastAgentCounts != null)
				{					
					queue.PastAgentCounts = SerieOperations.GetStart(queue.PastAgentCounts, floorTime);
					queue.PlannedAgentCounts = SerieOperations.PruneOverlap(queue.PastAgentCounts, queue.PlannedAgentCounts);
				}
			}
		}
	}
}
