/*
 * Downloads Lokad forecasts for the queues in the model's data and turns them into planned agent
 * counts on those queues. It works from clones of the Lokad and report settings taken at
 * construction, but keeps the model's queue collection itself, which the last step modifies.
 * DoWork runs four steps in order: map each queue to a prefixed series name, keep the series that
 * have a task with the configured task name, fetch forecasts one series at a time, then write
 * forecasts and derived agent counts back. A dictionary keyed by series name carries data between
 * steps, with null meaning no forecast was received.
 */
using System;
using System.Collections.Generic;
using Lokad.Web.Services;

namespace Lokad.CallCenter
{
    class DownloadFutureQueueWork : CalculatorWorkBase
    {
        internal readonly ILokadSettings lokadSettings;
        internal readonly IReportSettings reportSettings;
        internal readonly TimeSeries timeSeries;
        internal readonly IQueueCollection queues;

        public DownloadFutureQueueWork(ICalculatorModel model) : base(model)
        {
            lokadSettings = (ILokadSettings) model.LokadSettings.Clone();
            reportSettings = (IReportSettings) model.ReportSettings.Clone();
            timeSeries = CreateTimeSeries();
            queues = model.Data;
        }

        protected override void DoWork()
        {
            DoWorkMessage("Downloading demand forecasts from Lokad.");
            DoWorkProgress(1);

            Dictionary<string, TimeValue[]> queueSeries = CreateQueueSeriesMapping();
            DoWorkProgress(5);

            var serieNames = new List<string>();
            var taskNames = new List<string>();
            GetSerieAndTaskNames(queueSeries, serieNames, taskNames);
            DoWorkProgress(20);
    
            GetForecasts(queueSeries, serieNames, taskNames);
            DoWorkProgress(90);

            UpdateQueueCollection(queueSeries);
            DoWorkProgress(99);
        }

        TimeSeries CreateTimeSeries()
        {
            return new TimeSeries
            {
                AuthHeaderValue = new AuthHeader(lokadSettings.UserName, lokadSettings.UserPassword),
                Url = lokadSettings.WsdlUrl.ToString()
            };
        }

        internal Dictionary<string, TimeValue[]> CreateQueueSeriesMapping()
        {
            var skuSeries = new Dictionary<string, TimeValue[]>();
            var qenum = queues.GetEnumerator();
            while (qenum.MoveNext())
                skuSeries.Add(lokadSettings.SeriePrefix + qenum.Current.Identifier, null);
            return skuSeries;
        }

        internal void GetSerieAndTaskNames(Dictionary<string, TimeValue[]> queueSeries, List<string> serieNames,
                                           List<string> taskNames)
        {
            // Names arrive as "series|task", e.g. "pfx-Q1|forecast" splits into "pfx-Q1" and
            // "forecast".
            foreach (string attr in TimeSeriesExtensions.GetAllTaskNames("|", timeSeries))
            {
                if (attr.StartsWith(lokadSettings.SeriePrefix, StringComparison.InvariantCulture))
                {
                    string serieName = attr.Split('|')[0];
                    string taskName = attr.Split('|')[1];
                    // Both lists grow together, so serieNames[i] and taskNames[i] always form one
                    // pair for GetForecasts.
                    if (lokadSettings.TaskName.Equals(taskName) && queueSeries.ContainsKey(serieName))
                    {
                        serieNames.Add(serieName);
                        taskNames.Add(taskName);
                    }
                }
            }
        }

        internal void GetForecasts(Dictionary<string, TimeValue[]> skuSeries,
                                   List<string> serieNames, List<string> taskNames)
        {
            // Batches of one series keep a failure local: that series only raises a warning
            // through DoWorkWarning and the rest still download.
            var serieNamesSets = SerieOperations.Split<string>(1, serieNames);
            var taskNamesSets = SerieOperations.Split<string>(1, taskNames);
            var forecastsList = new List<TimeSerie>();
            for (int i = 0; i < serieNamesSets.Count; i++)
            {
                try
                {
                    forecastsList.AddRange(
                        timeSeries.GetForecasts(serieNamesSets[i].ToArray(), taskNamesSets[i].ToArray()));
                }
                catch (Exception e)
                {
                    DoWorkWarning(e);
                }
                // Reports 21 to 89; with 3 series this gives 21, 44 and 67. It sits outside the
                // try, so the cancellation exception it throws is not caught as a warning.
                DoWorkProgress(21 + i*69/serieNamesSets.Count);
            }

            foreach (TimeSerie forecasts in forecastsList)
            {
                // Forecasts for names absent from the mapping are ignored.
                if (skuSeries.ContainsKey(forecasts.Name))
                {
                    var stockSeries = new TimeValue[forecasts.TimeValues.Length];
                    for (int i = 0; i < forecasts.TimeValues.Length; i++)
                    {
                        TimeValue tv = forecasts.TimeValues[i];
                        // Each point is rebuilt into a new TimeValue, so the queue never holds the
                        // objects returned by the service.
                        var tvCopy = new TimeValue(tv.Time, tv.Value);
                        stockSeries[i] = tvCopy;
                    }
                    skuSeries[forecasts.Name] = stockSeries;
                }
            }
        }

        internal void UpdateQueueCollection(Dictionary<string, TimeValue[]> queueSeries)
        {
            foreach (string attr in queueSeries.Keys)
            {
                // Stripping the prefix recovers the queue identifier; every key starts with the
                // prefix because CreateQueueSeriesMapping built it that way.
                string skuName = attr.Substring(lokadSettings.SeriePrefix.Length);
                ICallQueue queue;
                if (queues.TryGetValue(skuName, out queue))
                {
                    // A queue whose series got no forecast receives null here and keeps its
                    // previous PlannedAgentCounts.
                    queue.ForecastedCallCounts = queueSeries[attr];
                    if (queue.ForecastedCallCounts != null)
                    {
                        var timeValues = new TimeValue[queue.ForecastedCallCounts.Length];
                        for (int i = 0; i < queue.ForecastedCallCounts.Length; i++)
                        {
                            var tv = new TimeValue();
                            tv.Time = queue.ForecastedCallCounts[i].Time;
                            // Each planned agent count is computed from the forecast call count at
                            // the same time and the report period.
                            tv.Value = CallFormulas.GetAgentCount(queue,
                                                               reportSettings.Period,
                                                               queue.ForecastedCallCounts[i].Value, 0);
                            timeValues[i] = tv;
                        }
                        queue.PlannedAgentCounts = timeValues;
                    }
                }
            }
        }
    }
}
