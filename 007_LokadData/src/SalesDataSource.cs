using System;
using System.Collections.Generic;
using System.Data;
using Lokad.Web.Services;
using Lokad.Configuration;
using Lokad;
using System.ComponentModel;
using System.Threading;
using System.Globalization;

namespace Lokad.Data
{
	/// <summary>
	/// Custom data source for sales history.
	/// 
	/// This class can be used with the ObjectDataSource Visual Studio
	/// control to display sales history in a GridView. 
	/// </summary>
	public class SalesDataSource
	{
		Settings settings;
		SalesProviderCache salesProvider;
		bool longDatesAsColumnNames;
		int _cachedProductCount;


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="settings"></param>
		public SalesDataSource(Settings settings)
		{
			this.settings = settings;
			this.salesProvider = new SalesProviderCache(
				SalesProviderFactory.GetSalesProvider(settings));
		}

		/// <summary>
		/// Overloaded constructor specifying a <see cref="SalesProviderBase"/> to load data.
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="salesProvider"></param>
		[Obsolete("Once the Excel path HACK is refactored, this overload should be removed.")]
		public SalesDataSource(Settings settings, SalesProviderBase salesProvider)
		{
			this.settings = settings;
			this.salesProvider = new SalesProviderCache(salesProvider);
		}

		/// <summary>
		/// If true, the DataTable returned by the Select method
		/// will contain columns names as dates formatted like <c>yyyy-MM-dd</c>.
		/// 
		/// The constraint is that the DataTable must be serialized to XML
		/// before being passed to the Excel data connection: XML tags
		/// can't start with a digit and hence are prepended by an underscore.
		/// </summary>
		public bool LongDatesAsColumnNames
		{
			get { return longDatesAsColumnNames; }
			set { longDatesAsColumnNames = value; }
		}

		/// <summary>
		/// The actual <see cref="SalesProviderBase"/> used to load
		/// daily sales.
		/// </summary>
		public SalesProviderBase SalesProvider
		{
			get { return salesProvider.NonCachedProvider; }
			set { salesProvider = new SalesProviderCache(value); }
		}

		/// <summary>
		/// The ObjectDataSource requires a Select method
		/// to fetch the data to display.
		/// 
		/// If you need to avoid the forecasting service in case
		/// it is not used, use the overloaded version available.
		/// </summary>
		/// <param name="includeForecasts">True to default to the forecasting
		/// service if it is available.</param>
		/// <param name="maximumRows">Limit the number of rows retrieved
		/// from ERP.</param>
		/// <param name="startRowIndex">Skip the rows with index lower 
		/// than the specified value.</param>
		/// <returns></returns>
		public DataTable Select(
			bool includeForecasts,
			int maximumRows,
			int startRowIndex)
		{
			bool insufficientSubscriptionPlan;
			return Select(
				includeForecasts, maximumRows, startRowIndex,
				out insufficientSubscriptionPlan, null);
		}

		/// <summary>
		/// The ObjectDataSource requires a Select method
		/// to fetch the data to display.
		/// </summary>
		/// <param name="includeForecasts">True to default to the forecasting
		/// service if it is available.</param>
		/// <param name="maximumRows">Limit the number of rows retrieved
		/// from ERP.</param>
		/// <param name="startRowIndex">Skip the rows with index lower 
		/// than the specified value.</param>
		/// <param name="insufficientSubscriptionPlan">True if the forecasting
		/// service isn't included in the active plan.</param>
		/// <returns></returns>
		public DataTable Select(
			bool includeForecasts,
			int maximumRows,
			int startRowIndex,
			out bool insufficientSubscriptionPlan,
			BackgroundWorker worker)
		{
			insufficientSubscriptionPlan = false;

			// let's consider forecasts only if the web service
			// isn't busy (to avoid thread/web service deadlocks)
			bool forecastsAvailable = Monitor.TryEnter(Locks.TimeSeries);
			if (forecastsAvailable)
				Monitor.Exit(Locks.TimeSeries);
			includeForecasts &= forecastsAvailable;

			List<SalesEntry> results = new List<SalesEntry>();
			DateTime yesterday = salesProvider.GetYesterday();
			_cachedProductCount = salesProvider.GetDailySales(
				maximumRows, startRowIndex, results, yesterday,
				worker);
			
			// last completed period
			DateTime end = TimeSerieOperations.FloorPeriod(yesterday, settings.Period, settings.PeriodStart);
			Dictionary<string, double[]> forecasts = new Dictionary<string,double[]>();
			DateTime firstForecastDate = DateTime.MinValue;
			if (includeForecasts)
			{
				insufficientSubscriptionPlan = !DownloadForecasts(
					results.ConvertAll<string>(delegate(SalesEntry entry)
					{
						return entry.ProductId;
					}),
					forecasts, out firstForecastDate, worker);
			}

			DataTable result = new DataTable("salesTable");
			result.Columns.Add("Product name", typeof(string));
			result.Columns.Add("Sku", typeof(string));
			int pastPeriods = settings.PastPeriods;
			DateTime[] historyDates = new DateTime[pastPeriods];
			for (int i = 0; i < pastPeriods; ++i)
			{
				historyDates[i] = TimeSerieOperations.AddPeriod(end, settings.Period, (1 - pastPeriods + i));
				result.Columns.Add(GetColumnName(historyDates[i]));
			}

			int futurePeriods = settings.FuturePeriods;
			if (includeForecasts && forecasts.Count > 0)
			{
				for (int i = 0; i < futurePeriods; ++i)
				{
					string columnName = GetColumnName(TimeSerieOperations.AddPeriod(firstForecastDate, settings.Period, i));
					if (!result.Columns.Contains(columnName))
					{
						result.Columns.Add(columnName, typeof(double));
					}
					else
					{
						int columnIndex = result.Columns.IndexOf(columnName);
						result.Columns[columnIndex].ColumnName = "#" + result.Columns[columnIndex].ColumnName;
						result.Columns.Add(columnName, typeof(double));
					}
				}
			}

			foreach (SalesEntry entry in results)
			{
				List<object> row = new List<object>();
				row.Add(entry.ProductName);
				row.Add(entry.Sku);

				// convert arrays to time series
				TimeValue[] ts = new TimeValue[entry.Quantities.Length];
				for (int i = 0; i != entry.Quantities.Length; ++i)
				{
					ts[i] = new TimeValue();
					ts[i].Time = yesterday.Date.AddDays(i - entry.Quantities.Length + 1);
					ts[i].Value = entry.Quantities[i];
				}

				// and aggregate per period.
				ts = TimeSerieOperations.Aggregate(ts, settings.Period, settings.PeriodStart);

				// insert back
				for (int i = 0; i < pastPeriods - ts.Length; ++i)
				{
					row.Add(0.0);
				}
				for (int i = Math.Max(0, ts.Length - pastPeriods); i < ts.Length; ++i)
				{
					row.Add(ts[i].Value);
				}

				if (includeForecasts && forecasts.Count > 0)
				{
					if (forecasts.ContainsKey(entry.ProductId))
					{
						double[] productForecast = forecasts[entry.ProductId];
						for (int i = 0; i < Math.Min(productForecast.Length, futurePeriods); ++i)
						{
							row.Add(Math.Round(productForecast[i], settings.RoundingDecimals));
						}
					}
					else
					{
						for (int i = 0; i < futurePeriods; ++i)
						{
							row.Add(null);
						}
					}
				}

				result.Rows.Add(row.ToArray());
			}

			return result;
		}

		/// <summary>
		/// Count the number of products for which a row must
		/// be created (for paging).
		/// </summary>
		/// <returns></returns>
		public int SelectCount(
			bool includeForecasts)
		{
			return _cachedProductCount;
		}

		/// <summary>
		/// Sends daily sales to the Time Series web service.
		/// </summary>
		/// <param name="worker">If not null, the method will report progress
		/// through this BackgroundWorker, allowing a GUI to stay responsive.</param>
		public void UploadDailySales(BackgroundWorker worker)
		{
			TimeSeries timeSeries = settings.GetNewTimeSeries();
			DateTime yesterday = salesProvider.GetYesterday();
			List<SalesEntry> results = new List<SalesEntry>();
			if (worker != null) worker.ReportProgress(2);
            
			// retrieve the list of products already known to the remote web service
			Dictionary<string, string> accountSeries = new Dictionary<string, string>();
			foreach (string serieName in timeSeries.GetAllSerieNames())
			{
				if (serieName.StartsWith(settings.SerieNamePrefix))
					accountSeries.Add(serieName, null);
			}
			if (worker != null) worker.ReportProgress(4);
            
			foreach (string taskName in timeSeries.GetAllTaskNames("|"))
			{
				// only tasks under the seriePrefix are relevant
				if (taskName.StartsWith(settings.SerieNamePrefix))
				{
					string serieName = taskName.Split('|')[0];
					string taskDefinitionName = taskName.Split('|')[1];
					string knownTaskName;
					if (!accountSeries.TryGetValue(serieName, out knownTaskName) ||
						!settings.TaskName.Equals(knownTaskName))
						accountSeries[serieName] = taskDefinitionName;
				}
			}
			if (worker != null) worker.ReportProgress(6);

			// initialy, consider all products known as candidates for tasks
			Dictionary<string, string> obsoleteAccountSeries = new Dictionary<string, string>(accountSeries);
            
			// only the top products will have forecasting tasks created
			Dictionary<string, string> topProductIds = new Dictionary<string,string>();
			foreach (string topProductId in salesProvider.GetTopProducts(settings.MaxForecastingTasks))
				topProductIds.Add(topProductId, null);
			if (worker != null) worker.ReportProgress(8);

			// remove tasks for least used products
			List<string> tasksToRemove = new List<string>();
			foreach (string key in accountSeries.Keys)
			{
				if (key.StartsWith(settings.SerieNamePrefix) &&
					settings.TaskName.Equals(accountSeries[key]))
				{
					string productId = key.Substring(settings.SerieNamePrefix.Length);
					if (!topProductIds.ContainsKey(productId))
						tasksToRemove.Add(productId);
				}
			}
			if (tasksToRemove.Count > 0)
			{
				timeSeries.DeleteTasks(
					tasksToRemove.ConvertAll(delegate(string productId)
					{
						string serieName = settings.SerieNamePrefix + productId;
					    obsoleteAccountSeries.Remove(serieName);
						return serieName;
					}).ToArray(),
					tasksToRemove.ConvertAll<string>(delegate(string productId)
					{
						return settings.TaskName;
					}).ToArray());
			}
			if (worker != null) worker.ReportProgress(10);

			// create the task to use when creating forecasting tasks
			Task task = new Task();
			task.Name = settings.TaskName;
			task.Aggregator = Aggregator.Sum;
			task.Period = settings.Period;
			task.PastPeriods = settings.PastPeriods;
			task.FuturePeriods = settings.FuturePeriods;
			task.PeriodStart = settings.PeriodStart.Date.ToString(
				CultureInfo.InvariantCulture.DateTimeFormat);
			
			// query timeserie samples from the sales provider and send them
			// to the Time Series web service.
			int i = 0;
			int cachedProductCount;
			do
			{
				// get daily sales for this page
				cachedProductCount = salesProvider.GetDailySales(settings.WsPageSize, i, results, yesterday);
				if (worker != null && cachedProductCount > 0) worker.ReportProgress(10 + 88 * i / cachedProductCount);

				// discard the days of the incomplete last period.
				int discarded = 0;
				if (!salesProvider.AssumeCompleteLastPeriod)
				{
					discarded = (int)yesterday.Subtract(
						TimeSerieOperations.FloorPeriod(yesterday,
						settings.Period, settings.PeriodStart)).TotalDays + 1;
				}
				List<TimeSerie> creates = new List<TimeSerie>();
				List<TimeSerie> updates = new List<TimeSerie>();
                
				// sort the serie to update/create
				for (int j = 0; j < results.Count; ++j)
				{
					// read the history for each product
					int dataLength = results[j].Quantities.Length - discarded;

					if (dataLength <= 0)
						continue;

					TimeSerie serie = new TimeSerie();
					serie.Name = settings.SerieNamePrefix + results[j].ProductId;
					serie.UtcOffset = 0;

					serie.TimeValues = new TimeValue[dataLength];
					for (int k = 0; k < dataLength; ++k)
					{
						TimeValue value = new TimeValue();
						value.Time = yesterday.AddDays(1 - results[j].Quantities.Length + k).Date;
						value.Value = results[j].Quantities[k];
						serie.TimeValues[k] = value;

						// this is to remove UTC warnings.
						serie.TimeValues[k].Time = DateTime.SpecifyKind(
							serie.TimeValues[k].Time, DateTimeKind.Unspecified);
					}
					CompactSerie(serie);

					// fcall the correct method for insert OR update
					if (accountSeries.ContainsKey(serie.Name))
					{
						updates.Add(serie);
						obsoleteAccountSeries.Remove(serie.Name);
					}
					else
					{
						creates.Add(serie);
					}
				}
                
				// batch process
				if (creates.Count > 0)
				{
					timeSeries.AddSeries(creates.ToArray());

					// if the serie is one of the top sellers, add a task
					List<TimeSerie> createTasks = creates.FindAll(
						delegate(TimeSerie serie)
						{
							return topProductIds.ContainsKey(
								serie.Name.Substring(settings.SerieNamePrefix.Length));
						});
					if (createTasks.Count > 0)
					{
						timeSeries.AddTasks(
							createTasks.ConvertAll<string>(
								delegate(TimeSerie serie) { return serie.Name; }).ToArray(),
							createTasks.ConvertAll<Task>(
							    delegate(TimeSerie serie) { return task; }).ToArray());
					}
				}
				if (updates.Count > 0)
				{
					timeSeries.UpdateSeries(updates.ToArray());

					// add a task if none exist yet (no prior task, or a task with a different name)
					List<TimeSerie> createTasks = updates.FindAll(
						delegate(TimeSerie serie)
						{
							return (!task.Name.Equals(accountSeries[serie.Name])) &&
								topProductIds.ContainsKey(
								serie.Name.Substring(settings.SerieNamePrefix.Length));
						});
					if (createTasks.Count > 0)
					{
						timeSeries.AddTasks(
							createTasks.ConvertAll<string>(
								delegate(TimeSerie serie) { return serie.Name; }).ToArray(),
							createTasks.ConvertAll<Task>(
							    delegate(TimeSerie serie) {  return task; }).ToArray());
					}

					// keep the task synchronous with its current configuration
					List<TimeSerie> updateTasks = updates.FindAll(
						delegate(TimeSerie serie)
						{
							return (task.Name.Equals(accountSeries[serie.Name])) &&
								topProductIds.ContainsKey(
								serie.Name.Substring(settings.SerieNamePrefix.Length));
						});
					if (updateTasks.Count > 0)
					{
						timeSeries.UpdateTasks(
							updateTasks.ConvertAll<string>(
								delegate(TimeSerie serie) { return serie.Name; }).ToArray(),
							updateTasks.ConvertAll<Task>(
							    delegate(TimeSerie serie) {  return task; }).ToArray());
					}
				}

				// clear intermediary results
				results.Clear();

				// next page
				i += settings.WsPageSize;
			}
			while (i < cachedProductCount);

			// remove tasks that are obsolete
			List<string> obsoleteSeriesNames = new List<string>();
			List<string> obsoleteSeriesTaskNames = new List<string>();
			foreach (KeyValuePair<string, string> entry in obsoleteAccountSeries)
			{
				if (!settings.TaskName.Equals(entry.Value))
				{
					continue;
				}
				obsoleteSeriesNames.Add(entry.Key);
				obsoleteSeriesTaskNames.Add(entry.Value);
			}
			if (obsoleteSeriesNames.Count > 0)
			{
				timeSeries.DeleteTasks(
					obsoleteSeriesNames.ToArray(),
					obsoleteSeriesTaskNames.ToArray());
            }
			if (worker != null) worker.ReportProgress(100);
		}

		private bool DownloadForecasts(IList<string> productIds,
			IDictionary<string, double[]> salesForecasts, out DateTime today,
			BackgroundWorker worker)
		{
			today = DateTime.Today;
			// we're going to use the array with BinarySearch.
			// we keep productIds const for easy upgrading.
			string[] idsBis = new string[productIds.Count];
			productIds.CopyTo(idsBis, 0);
			Array.Sort<string>(idsBis);

			// Lokad.Web/forecasting
			TimeSeries timeSeries = settings.GetNewTimeSeries();
			Dictionary<string, string> serieCreationNeeded = new Dictionary<string, string>();
			foreach (string fullTaskName in timeSeries.GetAllTaskNames("|"))
			{
				if (fullTaskName.StartsWith(settings.SerieNamePrefix))
				{
					string productId = fullTaskName.Split('|')[0].Substring(settings.SerieNamePrefix.Length);
					string taskName = fullTaskName.Split('|')[1];
					if ((taskName.Equals(settings.TaskName)) &&
						(Array.BinarySearch<string>(idsBis, productId) >= 0))
					{
						// we query only series for which at least one product is needed
						serieCreationNeeded.Add(productId, null);
					}
				}
			}
			if (worker != null)
				worker.ReportProgress(5);

			double[] val;
			int j;
			try
			{
				List<string> productNames = new List<string>();
				List<string> taskNames = new List<string>();
				foreach (string productId in serieCreationNeeded.Keys)
				{
					productNames.Add(settings.SerieNamePrefix + productId);
					taskNames.Add(settings.TaskName);
				}

				List<List<string>> chunkedProductNames = TimeSerieOperations.Split(
					settings.WsPageSize * 5, productNames);
				List<List<string>> chunkedTaskNames = TimeSerieOperations.Split(
					settings.WsPageSize * 5, taskNames);
				List<TimeSerie> forecastsList = new List<TimeSerie>();
				for (int i = 0; i < chunkedProductNames.Count; ++i)
				{
					if (worker != null) worker.ReportProgress(5 + 95 * i / chunkedProductNames.Count);
					forecastsList.AddRange(
						timeSeries.GetForecasts(
							chunkedProductNames[i].ToArray(),
							chunkedTaskNames[i].ToArray()));
				}
				
				TimeSerie[] forecasts = forecastsList.ToArray();
				forecastsList.Clear();
				forecastsList = null;
				bool firstTime = false;
				foreach (TimeSerie resultSerie in forecasts)
				{
					if (!firstTime)
					{
						today = resultSerie.TimeValues[0].Time;
						firstTime = true;
					}
					val = new double[resultSerie.TimeValues.Length];
					for (j = 0; j < resultSerie.TimeValues.Length; ++j)
					{
						val[j] = resultSerie.TimeValues[j].Value;
					}
					salesForecasts.Add(
						resultSerie.Name.Substring(settings.SerieNamePrefix.Length),
						val);
				}
				if (worker != null) worker.ReportProgress(100);
				return true;
			}
			catch (System.Web.Services.Protocols.SoapException ex)
			{
				if (ex.ToString().Contains("subscription plan"))
				{
					return false;
				}
				else
				{
					throw;
				}
			}
		}

		private string GetColumnName(DateTime dateTime)
		{
			if (longDatesAsColumnNames)
				return dateTime.Date.ToString("yyyy-MM-dd");
			if (settings.Period == Period.Year)
				return dateTime.ToString("yyyy");
			if (settings.Period == Period.Month ||
				settings.Period == Period.Quarter ||
				settings.Period == Period.Semester)
				return dateTime.ToString("MMM-yy");
			return dateTime.ToString("MMM-dd");
		}

		private void CompactSerie(TimeSerie timeSerie)
		{
			if (timeSerie.TimeValues == null || timeSerie.TimeValues.Length == 0)
				return;
			List<TimeValue> values = new List<TimeValue>();
			values.Add(timeSerie.TimeValues[0]);
			for (int i = 1; i < (timeSerie.TimeValues.Length - 1); ++i)
			{
				if (timeSerie.TimeValues[i].Value != 0)
					values.Add(timeSerie.TimeValues[i]);
			}
			if (timeSerie.TimeValues.Length > 1)
				values.Add(timeSerie.TimeValues[timeSerie.TimeValues.Length - 1]);
			timeSerie.TimeValues = values.ToArray();
		}
	}
}
