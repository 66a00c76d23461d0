/*
 * Base class for sales data sources that pushes their daily sales to the TimeSeries web service
 * and reads forecasts back. UploadDailySales gathers the account's series and tasks whose names
 * start with the configured prefix, and removes the configured task from series whose product left
 * the top sellers. It then pages through the subclass's GetDailySales, adding or updating series
 * and attaching or updating the task for top products. At the end it deletes the task from series
 * that no page refreshed. DownloadForecasts fetches that task's forecasts for the requested
 * products in batches. Subclasses supply GetDailySales and GetTopProducts and build their arrays
 * with ConvertToEquispaced; credentials, prefix, task name, page size and period come from
 * Settings.Default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lokad.Configuration;
using Lokad.Web.Services;

namespace Lokad.Data
{
    public abstract class SalesProviderBase
    {
        private static SalesProviderBase _defaultSalesProvider;
        /// <summary>
        /// Created on first read from the "Lokad.Web.SalesForecasting/SalesProvider" configuration
        /// section and cached in a static field; assigning replaces the cached provider, and
        /// assigning null makes the next read build one again.
        /// </summary>
        public static SalesProviderBase Default
        {
            get
            {
                if (_defaultSalesProvider == null)
                {
                    SalesProviderBase provider = (SalesProviderBase)ServiceProviderFactory.CreateFromConfigSection("Lokad.Web.SalesForecasting/SalesProvider");
                    _defaultSalesProvider = provider;
                }
                return _defaultSalesProvider;
            }
            set
            {
                _defaultSalesProvider = value;
            }
        }

        public void UploadDailySales()
        {
            // Every call builds its own web service client and sends the configured user name and
            // password in its auth header.
            TimeSeries timeSeries = new TimeSeries();
            timeSeries.AuthHeaderValue = new AuthHeader();
            timeSeries.AuthHeaderValue.UserName = Settings.Default.UserName;
            timeSeries.AuthHeaderValue.Password = Settings.Default.Password;

            // Equispaced time series
            List<SalesEntry> salesHistory = new List<SalesEntry>();

            // The value is null when the series has no task; when a series has several tasks, this
            // application's task is kept, otherwise the last one listed wins.
            Dictionary<string, string> accountSeries = new Dictionary<string, string>(); // serieName, taskName
            // Every prefixed series starts with a null task, meaning none is attached yet.
            foreach (string serieName in timeSeries.GetAllSerieNames())
            {
                if (serieName.StartsWith(Settings.Default.SerieNamePrefix))
                {
                    accountSeries.Add(serieName, null);
                }
            }
            foreach (string seriePlusTaskName in timeSeries.GetAllTaskNames("|"))
            {
                if (seriePlusTaskName.StartsWith(Settings.Default.SerieNamePrefix))
                {
                    // Task names arrive as "serie|task" pairs joined by the separator passed to
                    // GetAllTaskNames.
                    string serieName = seriePlusTaskName.Split('|')[0];
                    string taskName = seriePlusTaskName.Split('|')[1];
                    string currentTaskName;
                    if (!accountSeries.TryGetValue(serieName, out currentTaskName) ||
                        !Settings.Default.TaskName.Equals(currentTaskName))
                    {
                        accountSeries[serieName] = taskName;
                    }
                }
            }

            // Entries are removed from this copy as series are refreshed or have their task
            // deleted below; whatever still carries the configured task after the paging loop has
            // it deleted.
            Dictionary<string, string> obsoleteAccountSeries = new Dictionary<string, string>(accountSeries);

            // Used as a set of top product ids; the values stay null.
            Dictionary<string, string> topProductIds = new Dictionary<string, string>();
            foreach (string productId in GetTopProducts(Settings.Default.MaxForecastingTasks))
            {
                topProductIds.Add(productId, null);
            }

            List<string> wrongProductIds = new List<string>();
            // Collects product ids whose series carries the configured task but that are no longer
            // top products; with prefix "S", series "S42" maps to product "42".
            foreach (string serieName in accountSeries.Keys)
            {
                if (serieName.StartsWith(Settings.Default.SerieNamePrefix) &&
                    Settings.Default.TaskName.Equals(accountSeries[serieName]))
                {
                    string productId = serieName.Substring(Settings.Default.SerieNamePrefix.Length);
                    if (!topProductIds.ContainsKey(productId))
                    {
                        wrongProductIds.Add(productId);
                    }
                }
            }

            if (wrongProductIds.Count > 0)
            {
                // DeleteTasks takes parallel arrays of series names and task names. The first
                // projection also drops each series from obsoleteAccountSeries, so the final
                // cleanup does not delete the same task again.
                timeSeries.DeleteTasks(
                    wrongProductIds.ConvertAll((productId) =>
                    {
                        string serieName = Settings.Default.SerieNamePrefix + productId;
                        obsoleteAccountSeries.Remove(serieName);
                        return serieName;
                    }).ToArray(),
                    wrongProductIds.ConvertAll((productId) =>
                    {
                        return Settings.Default.TaskName;
                    }).ToArray());
            }

            // One Task object is shared by every AddTasks and UpdateTasks call below; the period
            // start is formatted with the invariant culture so it does not depend on the server's
            // locale.
            Task task = new Task();
            task.Name = Settings.Default.TaskName;
            task.Aggregator = Aggregator.Sum;
            task.Period = Settings.Default.Period;
            task.PastPeriods = Settings.Default.PastPeriods;
            task.FuturePeriods = Settings.Default.FuturePeriods;
            task.PeriodStart = Settings.Default.PeriodStart.Date.ToString(CultureInfo.InvariantCulture.DateTimeFormat);

            // recordCount is the total number of products the subclass reports, so paging stops
            // once startIndex reaches it: 250 products with a page size of 100 take pages starting
            // at 0, 100 and 200. The loop runs at least once, even with no sales.
            int startIndex = 0;
            int recordCount;
            DateTime today;
            do
            {
                recordCount = GetDailySales(Settings.Default.WsPageSize, startIndex, salesHistory, out today);

                // today holds the yesterday date given by GetDailySales. days counts from the date
                // FloorPeriod returns up to today, both included, and that many trailing values
                // are held back from each series; if FloorPeriod returns today itself, days is 1
                // and only the last value is dropped.
                int days = (int)today.Subtract(TimeSerieOperations.FloorPeriod(today, Settings.Default.Period, Settings.Default.PeriodStart)).TotalDays + 1;

                List<TimeSerie> timeSeriesToAdd = new List<TimeSerie>();
                List<TimeSerie> timeSeriesToUpdate = new List<TimeSerie>();
                for (int i = 0; i < salesHistory.Count; i++)
                {
                    // Series no longer than days send nothing and are neither added nor updated.
                    int length = Math.Max(salesHistory[i].Quantities.Length - days, 0);
                    if (length > 0)
                    {
                        TimeSerie serie = new TimeSerie();
                        serie.Name = Settings.Default.SerieNamePrefix + salesHistory[i].ProductId;
                        serie.UtcOffset = 0; // GMT
                        serie.TimeValues = new TimeValue[length];
                        for (int j = 0; j < length; j++)
                        {
                            TimeValue tv = new TimeValue();
                            // The last value of Quantities belongs to today, so value j falls on
                            // today + 1 - Length + j: with Length 10, value 0 is nine days before
                            // today.
                            tv.Time = today.AddDays(1 - salesHistory[i].Quantities.Length + j).Date;
                            tv.Value = salesHistory[i].Quantities[j];
                            serie.TimeValues[j] = tv;
                            // With the kind set to Unspecified, the time is sent without a
                            // time-zone offset, in line with UtcOffset 0.
                            serie.TimeValues[j].Time = DateTime.SpecifyKind(serie.TimeValues[j].Time, DateTimeKind.Unspecified);
                        }
                        // A series already on the account is updated and so kept off the final
                        // task cleanup; any other series is created.
                        if (accountSeries.ContainsKey(serie.Name))
                        {
                            timeSeriesToUpdate.Add(serie);
                            obsoleteAccountSeries.Remove(serie.Name);
                        }
                        else
                        {
                            timeSeriesToAdd.Add(serie);
                        }
                    }
                }

                if (timeSeriesToAdd.Count > 0)
                {
                    timeSeries.AddSeries(timeSeriesToAdd.ToArray());
                    // New series get the task only when their product is a top product.
                    List<TimeSerie> timeSeriesWithTasks = timeSeriesToAdd.FindAll(delegate(TimeSerie serie) { return (topProductIds.ContainsKey(serie.Name.Substring(Settings.Default.SerieNamePrefix.Length))); });
                    if (timeSeriesWithTasks.Count > 0)
                    {
                        timeSeries.AddTasks(timeSeriesWithTasks.ConvertAll((serie) => { return serie.Name; }).ToArray(), timeSeriesWithTasks.ConvertAll((serie) => { return task; }).ToArray());
                    }
                }
                if (timeSeriesToUpdate.Count > 0)
                {
                    timeSeries.UpdateSeries(timeSeriesToUpdate.ToArray());

                    // Existing top-product series whose recorded task is null or another task get
                    // the configured task added; those already carrying it have it updated, which
                    // resends the current task settings.
                    List<TimeSerie> timeSeriesToAddTasks = timeSeriesToUpdate.FindAll(delegate(TimeSerie serie) { return (!task.Name.Equals(accountSeries[serie.Name]) && topProductIds.ContainsKey(serie.Name.Substring(Settings.Default.SerieNamePrefix.Length))); });
                    if (timeSeriesToAddTasks.Count > 0)
                    {
                        timeSeries.AddTasks(timeSeriesToAddTasks.ConvertAll((serie) => { return serie.Name; }).ToArray(), timeSeriesToAddTasks.ConvertAll((serie) => { return task; }).ToArray());
                    }
                    
                    List<TimeSerie> timeSeriesToUpdateTasks = timeSeriesToUpdate.FindAll(delegate(TimeSerie serie) { return (task.Name.Equals(accountSeries[serie.Name]) && topProductIds.ContainsKey(serie.Name.Substring(Settings.Default.SerieNamePrefix.Length))); });
                    if (timeSeriesToUpdateTasks.Count > 0)
                    {
                        timeSeries.UpdateTasks(timeSeriesToUpdateTasks.ConvertAll((serie) => { return serie.Name; }).ToArray(), timeSeriesToUpdateTasks.ConvertAll((serie) => { return task; }).ToArray());
                    }
                }
                // Subclasses append to salesHistory, so it is emptied before the next page.
                salesHistory.Clear();
                startIndex += Settings.Default.WsPageSize;
            } while (startIndex < recordCount);

            List<string> outdatedProductIds = new List<string>();
            List<string> outdatedTaskNames = new List<string>();
            // Left here are series that carry the configured task but were neither refreshed by a
            // page nor already stripped of it; DeleteTasks is called even when both arrays are
            // empty.
            foreach (KeyValuePair<string, string> serieTaskPair in obsoleteAccountSeries)
            {
                if (Settings.Default.TaskName.Equals(serieTaskPair.Value))
                {
                    outdatedProductIds.Add(serieTaskPair.Key);
                    outdatedTaskNames.Add(serieTaskPair.Value);
                }
            }
            timeSeries.DeleteTasks(outdatedProductIds.ToArray(), outdatedTaskNames.ToArray());
        }

        public abstract int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, out DateTime yesterday);

        /// <summary>
        /// today starts as the local date and is replaced by the time of the first forecast value
        /// returned. The requested ids are sorted into a copy so BinarySearch can test membership;
        /// both Sort and BinarySearch use the default string comparer.
        /// </summary>
        public void DownloadForecasts(IList<string> productIds, IDictionary<string, double[]> salesForecasts, out DateTime today)
        {
            today = DateTime.Today;
            string[] sortedProductIds = new string[productIds.Count];
            productIds.CopyTo(sortedProductIds, 0);
            Array.Sort<string>(sortedProductIds);

            TimeSeries timeSeries = new TimeSeries();
            timeSeries.AuthHeaderValue = new AuthHeader();
            timeSeries.AuthHeaderValue.UserName = Settings.Default.UserName;
            timeSeries.AuthHeaderValue.Password = Settings.Default.Password;

            Dictionary<string, string> accountTasks = new Dictionary<string, string>(); // serieName, taskName

            foreach (string seriePlusTaskName in timeSeries.GetAllTaskNames("|"))
            {
                if (seriePlusTaskName.StartsWith(Settings.Default.SerieNamePrefix))
                {
                    // Here serieName is the product id, with the prefix stripped.
                    string serieName = seriePlusTaskName.Split('|')[0].Substring(Settings.Default.SerieNamePrefix.Length);
                    string taskName = seriePlusTaskName.Split('|')[1];
                    if (Settings.Default.TaskName.Equals(taskName) && Array.BinarySearch(sortedProductIds, serieName) >= 0)
                    {
                        // accountTasks is a set of requested product ids that carry the configured
                        // task; the values stay null.
                        accountTasks.Add(serieName, null);
                    }
                }
            }

            List<string> existentProductIds = new List<string>();
            List<string> existentTaskNames = new List<string>();
            foreach (string productId in accountTasks.Keys)
            {
                existentProductIds.Add(Settings.Default.SerieNamePrefix + productId);
                existentTaskNames.Add(Settings.Default.TaskName);
            }

            // Names are requested in batches of five times WsPageSize; both lists have the same
            // length and are split by the same size, so batch i of series pairs with batch i of
            // task names. A SoapException from any batch is swallowed before anything is added,
            // leaving salesForecasts unchanged and today at the local date.
            try
            {
                List<List<string>> serieBatches = TimeSerieOperations.Split(Settings.Default.WsPageSize * 5, existentProductIds);
                List<List<string>> tastBatches = TimeSerieOperations.Split(Settings.Default.WsPageSize * 5, existentTaskNames);
                List<TimeSerie> forecastSeries = new List<TimeSerie>();
                for (int i = 0; i < serieBatches.Count; i++)
                {
                    forecastSeries.AddRange(timeSeries.GetForecasts(serieBatches[i].ToArray(), tastBatches[i].ToArray()));
                }
                TimeSerie[] forecastSeriesArray = forecastSeries.ToArray();
                forecastSeries = null; // Free memory, just in case
                bool answerDateExtracted = false;
                foreach(TimeSerie forecastSerie in forecastSeriesArray)
                {
                    if (!answerDateExtracted)
                    {
                        // Only the first forecast sets today; the start times of the others are
                        // not checked.
                        today = forecastSerie.TimeValues[0].Time;
                        answerDateExtracted = true;
                    }
                    double[] salesForecast = new double[forecastSerie.TimeValues.Length];
                    for (int i = 0; i < forecastSerie.TimeValues.Length; i++)
                    {
                        salesForecast[i] = forecastSerie.TimeValues[i].Value;
                    }
                    // Keys are product ids without the prefix; Add throws ArgumentException if one
                    // comes back twice.
                    salesForecasts.Add(forecastSerie.Name.Substring(Settings.Default.SerieNamePrefix.Length), salesForecast);
                }
            }
            catch (System.Web.Services.Protocols.SoapException)
            {
            }
        }

        /// <summary>
        /// Expands sparse daily totals into one value per day, from the first order date through
        /// yesterday, with 0 on days without orders. orderDates must be non-empty, ascending, at
        /// midnight and without repeats, with quantities matching by index. Example: dates on the
        /// 1st and 3rd with quantities 5 and 2, and yesterday the 4th, give [5, 0, 2, 0]. Dates
        /// after yesterday are never copied, and a first date of today yields an empty array.
        /// </summary>
        protected double[] ConvertToEquispaced(List<DateTime> orderDates, List<double> quantities, DateTime yesterday)
        {
            DateTime firstDate = orderDates[0];
            int daysCount = yesterday.Subtract(firstDate.Date).Days + 1;

            double[] equispacedSales = new double[daysCount];

            int destinationIndex = -1;
            int sourceIndex = 0;
            for (DateTime equispacedDate = orderDates[0].Date; equispacedDate.CompareTo(yesterday) <= 0; equispacedDate = equispacedDate.AddDays(1))
            {
                destinationIndex++;
                // sourceIndex moves only on an exact date match, so each source row is used once
                // and in order.
                if (sourceIndex < orderDates.Count && equispacedDate.Equals(orderDates[sourceIndex]))
                {
                    equispacedSales[destinationIndex] = quantities[sourceIndex++];
                }
            }

            return equispacedSales;
        }

        public abstract ICollection<string> GetTopProducts(int topProductCount);
    }
}
