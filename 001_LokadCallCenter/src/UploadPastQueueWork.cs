/*
 * Uploads each queue's past call counts to the Lokad time series service and keeps the account's
 * forecasting tasks in line with the queues. DoWork snapshots the queues, reads the account's
 * series and their tasks, deletes this task from series whose queue is gone or not forecasted,
 * then uploads new series whole and existing series only past the last upload time, in batches.
 * Any series with this task that got no upload in the run also has the task deleted. The settings
 * are cloned when the work is built, so later edits to the model do not reach a running upload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lokad.Web.Services;

namespace Lokad.CallCenter
{
	internal class UploadPastQueueWork : CalculatorWorkBase
	{
		internal readonly ILokadSettings lokadSettings;
		internal readonly IReportSettings reportSettings;
		internal readonly TimeSeries timeSeries;

		internal ICallQueue[] queues;
		internal DateTime lastPastDemandTime;
	    private long? partnerId;

		public UploadPastQueueWork(ICalculatorModel model)
			: base(model)
		{
			// The clones are also what LastUploadedPastDemand is written to at the end of DoWork.
			lokadSettings = (ILokadSettings) model.LokadSettings.Clone();
			reportSettings = (IReportSettings) model.ReportSettings.Clone();
			timeSeries = CreateTimeSeries();

            if (model.GetCallLogsAdapter() != null)
            {
                partnerId = model.GetCallLogsAdapter().PartnerId;
            }
        }

		protected override void DoWork()
		{
			Init();

			DoWorkMessage("Uploading past demand data to Lokad.");
			DoWorkProgress(1);

            // Setting partner ID
            if (partnerId.HasValue)
                try
                {
                    timeSeries.SetPartner(partnerId.Value);            
                }
                catch (Exception){}

			var accountSeries = GetAccountSeriesAndTasks();
			DoWorkProgress(10);

			// Starts as every prefixed series; entries are removed as series are found still in
			// use, and what is left is treated as obsolete.
			var obsoleteAccountSeries = new Dictionary<string, string>(accountSeries);
			var queueIds = GetQueueIds();

			DeleteExcludedTasks(accountSeries, queueIds, obsoleteAccountSeries);
			DoWorkProgress(20);

			var task = CreateTask();
			ProcessQueues(task, accountSeries, queueIds, obsoleteAccountSeries);
			DoWorkProgress(90);

			var deleteSeries = new List<string>();
			var deleteTasks = new List<string>();
			foreach (var serieTask in obsoleteAccountSeries)
			{
				// Only leftovers carrying this work's task name lose their task; series under
				// other tasks are kept.
				if (lokadSettings.TaskName.Equals(serieTask.Value))
				{
					deleteSeries.Add(serieTask.Key);
					deleteTasks.Add(serieTask.Value);
				}
			}

			if (obsoleteAccountSeries.Count > 0)
				DeleteTasks(deleteSeries, deleteTasks);

			lokadSettings.LastUploadedPastDemand = lastPastDemandTime;
			DoWorkProgress(99);
		}

		/// <summary>
		/// Must run before anything that reads queues or lastPastDemandTime.
		/// </summary>
		internal void Init()
		{
			queues = new ICallQueue[Model.Data.Count];
			Model.Data.CopyTo(queues, 0);
			lastPastDemandTime = Model.Data.GetLastPastDemandTime();
		}

		/// <summary>
		/// Maps each series name that starts with the prefix to its task name, or null if it has no
		/// task. Task entries come as "series|task", so "P_q1|T" sets key "P_q1" to "T"; this also
		/// adds series that were missing from the first listing.
		/// </summary>
		internal Dictionary<string, string> GetAccountSeriesAndTasks()
		{
			var accountSeries = new Dictionary<string, string>();
			foreach (var serie in timeSeries.GetAllSerieNames())
			{
				if (serie.StartsWith(lokadSettings.SeriePrefix, StringComparison.InvariantCulture))
					accountSeries.Add(serie, null);
			}
			DoWorkProgress(5);

			foreach (var tasks in TimeSeriesExtensions.GetAllTaskNames("|", timeSeries))
			{
				if (tasks.StartsWith(lokadSettings.SeriePrefix, StringComparison.InvariantCulture))
				{
					var name = tasks.Split('|')[0];
					var task = tasks.Split('|')[1];
					accountSeries[name] = task;
				}
			}

			return accountSeries;
		}

		/// <summary>
		/// FuturePeriods is scaled by the number of periods in one week: with FuturePeriods 2 and
		/// HalfHour it gives 2 * 7 * 24 * 2 = 672. Any other period throws NotSupportedException.
		/// </summary>
		internal Task CreateTask()
		{
			var futurePeriods = -1;
			switch (reportSettings.Period)
			{
				case Period.Hour:
					// ReSharper disable UnusedVariable
					var pastPeriods = reportSettings.PastPeriods;
					// ReSharper restore UnusedVariable
					futurePeriods = reportSettings.FuturePeriods * 7 * 24;
					break;
				case Period.HalfHour:
					// ReSharper disable UnusedVariable
					pastPeriods = reportSettings.PastPeriods;
					// ReSharper restore UnusedVariable
					futurePeriods = reportSettings.FuturePeriods * 7 * 24 * 2;
					break;
				case Period.QuarterHour:
					// ReSharper disable UnusedVariable
					pastPeriods = reportSettings.PastPeriods;
					// ReSharper restore UnusedVariable
					futurePeriods = reportSettings.FuturePeriods * 7 * 24 * 4;
					break;
				default:
					throw new NotSupportedException("#E00");
			}

			return new Task
			       	{
			       		Name = lokadSettings.TaskName,
			       		Aggregator = Aggregator.Sum,
			       		Period = reportSettings.Period,
			       		PastPeriods = 1,
			       		FuturePeriods = futurePeriods,
			       		PeriodStart = PeriodOperations.DefaultPeriodStart.ToString(CultureInfo.InvariantCulture.DateTimeFormat)
			       	};
		}

		private TimeSeries CreateTimeSeries()
		{
			return new TimeSeries
			       	{
			       		AuthHeaderValue = new AuthHeader(lokadSettings.UserName, lokadSettings.UserPassword),
			       		Url = lokadSettings.WsdlUrl.ToString()
			       	};
		}

		/// <summary>
		/// Queues with no past call counts are skipped and stay in obsoleteAccountSeries. A batch
		/// is sent before adding a series once one more series reaches MaxTimeSeries or its values
		/// would reach MaxTimeValues; with MaxTimeSeries 3, the third series sends the first two
		/// and then starts a new batch.
		/// </summary>
		internal void ProcessQueues(Task task, Dictionary<string, string> accountSeries, Dictionary<string, bool> queueIds, Dictionary<string, string> obsoleteAccountSeries)
		{
			var newSeries = new List<TimeSerie>();
			var updatedSeries = new List<TimeSerie>();
			var newValueCount = 0;
			var newTupleCount = 0;
			var updatedTupleCount = 0;
			var updatedValueCount = 0;
			for (var i = 0; i < queues.Length; i++)
			{
				var queue = queues[i];
				if (queue.PastCallCounts != null && queue.PastCallCounts.Length > 0)
				{
					var timeSerie = CreateTimeSerie(queue);
					NormalizeSerie(timeSerie);

					if (accountSeries.ContainsKey(timeSerie.Name))
					{
						// Known series send only the values that GetEnd keeps after
						// LastUploadedPastDemand; if none remain, the series still counts as in
						// use and is not sent.
						var updatedSerie = new TimeSerie(timeSerie.Name, SerieOperations.GetEnd(timeSerie.TimeValues, lokadSettings.LastUploadedPastDemand));
						if (updatedSerie.TimeValues.Length == 0)
						{
							obsoleteAccountSeries.Remove(updatedSerie.Name);
							continue;
						}

						if (updatedTupleCount + 1 >= timeSeries.MaxTimeSeries ||
							updatedValueCount + updatedSerie.TimeValues.Length >= timeSeries.MaxTimeValues)
						{
							UpdateSeriesAndTasks(task, updatedSeries, accountSeries, queueIds);
							updatedSeries.Clear();
							updatedTupleCount = 0;
							updatedValueCount = 0;
						}

						updatedSeries.Add(updatedSerie);
						obsoleteAccountSeries.Remove(updatedSerie.Name);
						updatedTupleCount++;
						updatedValueCount += updatedSerie.TimeValues.Length;
					}
					else
					{
						if (newTupleCount + 1 >= timeSeries.MaxTimeSeries ||
							newValueCount + timeSerie.TimeValues.Length >= timeSeries.MaxTimeValues)
						{
							AddNewSeriesAndTasks(task, newSeries, queueIds);
							newSeries.Clear();
							newTupleCount = 0;
							newValueCount = 0;
						}

						newSeries.Add(timeSerie);
						newTupleCount++;
						newValueCount += timeSerie.TimeValues.Length;
					}
				}
				// Spreads progress from 21 up to just under 90 across the queues.
				DoWorkProgress(21 + i * 69 / queues.Length);
			}
			// Sends whatever is left in both partial batches.
			AddNewSeriesAndTasks(task, newSeries, queueIds);
			UpdateSeriesAndTasks(task, updatedSeries, accountSeries, queueIds);
		}

		/// <summary>
		/// Keeps the first and last values and drops interior zeros: values 5, 0, 3, 0 become 5, 3,
		/// 0. Null or empty series are left as they are.
		/// </summary>
		internal static void NormalizeSerie(TimeSerie timeSerie)
		{
			if (timeSerie.TimeValues == null || timeSerie.TimeValues.Length == 0)
				return;

			var normalizedValues = new List<TimeValue>();
			normalizedValues.Add(timeSerie.TimeValues[0]);
			for (var i = 1; i < timeSerie.TimeValues.Length - 1; i++)
			{
				if (timeSerie.TimeValues[i].Value != 0)
				{
					normalizedValues.Add(timeSerie.TimeValues[i]);
				}
			}
			if (timeSerie.TimeValues.Length > 1)
			{
				normalizedValues.Add(timeSerie.TimeValues[timeSerie.TimeValues.Length - 1]);
			}
			timeSerie.TimeValues = normalizedValues.ToArray();
		}

		internal TimeSerie CreateTimeSerie(ICallQueue queue)
		{
			var timeSerie = new TimeSerie();
			timeSerie.Name = lokadSettings.SeriePrefix + queue.Identifier;
			timeSerie.UtcOffset = 0;

			var length = queue.PastCallCounts.Length;
			timeSerie.TimeValues = new TimeValue[length];

			for (var i = 0; i < length; i++)
			{
				var timeValue = new TimeValue(queue.PastCallCounts[i].Time, queue.PastCallCounts[i].Value);
				timeSerie.TimeValues[i] = timeValue;
				// Times are marked Unspecified, which goes with the UtcOffset of 0 set above.
				timeSerie.TimeValues[i].Time = DateTime.SpecifyKind(timeSerie.TimeValues[i].Time, DateTimeKind.Unspecified);
			}
			return timeSerie;
		}

		/// <summary>
		/// Maps identifier to IsForecasted; a duplicate identifier makes Add throw.
		/// </summary>
		private Dictionary<string, bool> GetQueueIds()
		{
			var ids = new Dictionary<string, bool>();
			foreach (var queue in queues)
			{
				ids.Add(queue.Identifier, queue.IsForecasted);
			}
			return ids;
		}

		private void DeleteExcludedTasks(Dictionary<string, string> accountSeries, Dictionary<string, bool> queueIds, Dictionary<string, string> obsoleteAccountSeries)
		{
			var deleteQueues = new List<string>();
			foreach (var serie in accountSeries.Keys)
			{
				if (serie.StartsWith(lokadSettings.SeriePrefix, StringComparison.InvariantCulture) &&
					lokadSettings.TaskName.Equals(accountSeries[serie]))
				{
					var queueId = serie.Substring(lokadSettings.SeriePrefix.Length);

					// The task is removed when the queue no longer exists or is not forecasted.
					if (!queueIds.ContainsKey(queueId) || !queueIds[queueId])
					{
						deleteQueues.Add(queueId);
					}
				}
			}

			if (deleteQueues.Count > 0)
			{
				DeleteTasks(
					deleteQueues.ConvertAll(delegate(string queueId)
					                        	{
					                        		var serie = lokadSettings.SeriePrefix + queueId;
					                        		// Removed from the obsolete set so the same task is
					                        		// not deleted again at the end of DoWork.
					                        		obsoleteAccountSeries.Remove(serie);
					                        		return serie;
					                        	}),
					deleteQueues.ConvertAll(delegate { return lokadSettings.TaskName; }));
			}
		}

		/// <summary>
		/// series and tasks are parallel lists of equal length; both are cut into chunks of
		/// MaxDeleteTasks and chunk i of each is sent together.
		/// </summary>
		internal void DeleteTasks(List<string> series, List<string> tasks)
		{
			var seriesChunks = SerieOperations.Split(timeSeries.MaxDeleteTasks, series);
			var tasksChunks = SerieOperations.Split(timeSeries.MaxDeleteTasks, tasks);

			for (var i = 0; i < tasksChunks.Count; i++)
			{
				timeSeries.DeleteTasks(seriesChunks[i].ToArray(), tasksChunks[i].ToArray());
			}
		}

		/// <summary>
		/// After the values are sent, forecasted queues whose series lacks this task get it through
		/// AddTasks, and those that already carry it get UpdateTasks; every series here came from
		/// accountSeries, so the lookups find their keys.
		/// </summary>
		internal void UpdateSeriesAndTasks(Task task, List<TimeSerie> updatedSeries, Dictionary<string, string> accountSeries, Dictionary<string, bool> queueIds)
		{
			if (updatedSeries.Count == 0)
				return;

			timeSeries.UpdateSerieSegments(Array.ConvertAll(updatedSeries.ToArray(), delegate(TimeSerie timeSerie) { return timeSerie.Name; }),
				Array.ConvertAll(updatedSeries.ToArray(), delegate(TimeSerie timeSerie) { return timeSerie.TimeValues; }));

			// update tasks on series without task
			var seriesWithTask = updatedSeries.FindAll(serie => !task.Name.Equals(accountSeries[serie.Name])
				&& queueIds.ContainsKey(serie.Name.Substring(lokadSettings.SeriePrefix.Length)) && queueIds[serie.Name.Substring(lokadSettings.SeriePrefix.Length)]);
			if (seriesWithTask.Count > 0)
			{
				timeSeries.AddTasks(
					seriesWithTask.ConvertAll<string>(delegate(TimeSerie serie) { return serie.Name; }).ToArray(), 
					seriesWithTask.ConvertAll<Task>(delegate { return task; }).ToArray());
			}

			// update tasks on series with task
			var seriesWithoutTask = updatedSeries.FindAll(serie => task.Name.Equals(accountSeries[serie.Name])
				&& queueIds.ContainsKey(serie.Name.Substring(lokadSettings.SeriePrefix.Length)) && queueIds[serie.Name.Substring(lokadSettings.SeriePrefix.Length)]);
			if (seriesWithoutTask.Count > 0)
			{
				timeSeries.UpdateTasks(seriesWithoutTask.ConvertAll<string>(delegate(TimeSerie serie) { return serie.Name; }).ToArray(),
					seriesWithoutTask.ConvertAll<Task>(delegate { return task; }).ToArray());
			}
		}

		/// <summary>
		/// Every new series is uploaded, but tasks are added only for forecasted queues; the two
		/// FindAll calls filter the same list the same way, so names and tasks stay paired.
		/// </summary>
		internal void AddNewSeriesAndTasks(Task task, List<TimeSerie> newSeries, Dictionary<string, bool> queueIds)
		{
			if (newSeries.Count == 0)
				return;

			timeSeries.AddSeries(newSeries.ToArray());
			timeSeries.AddTasks(
				newSeries.FindAll(serie => queueIds[serie.Name.Substring(lokadSettings.SeriePrefix.Length)]).ConvertAll<string>(delegate(TimeSerie serie) { return serie.Name; }).ToArray(),
				newSeries.FindAll(serie => queueIds[serie.Name.Substring(lokadSettings.SeriePrefix.Length)]).ConvertAll<Task>(delegate { return task; }).ToArray()
			);
		}
	}
}
