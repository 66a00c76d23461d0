using System;
using Lokad.SafetyStock.Common;
using Lokad.Web.Services;

namespace Lokad.SafetyStock {
	internal class UploadDemandWork : CalculatorModelWorkBase {
		internal readonly Sku[] skus;
		internal readonly ILokadSettings lokadSettings;
		internal readonly IReportSettings reportSettings;
		internal readonly TimeSeries timeSeries;
		private readonly DateTime lastPastDemandTime;

		public UploadDemandWork(TimeSeries timeSeries, ICalculatorWorkInteraction model, ISkuCollection skuCollection) : base(model) {
			Helper.CheckThatParameterIsNotNull(timeSeries, "timeSeries");
			Helper.CheckThatParameterIsNotNull(skuCollection, "skuCollection");

			this.timeSeries = timeSeries;

			skus = new Sku[skuCollection.Count];
			skuCollection.CopyTo(skus, 0);

			lokadSettings = model.LokadSettings;
			reportSettings = model.ReportSettings;
			lastPastDemandTime = skuCollection.GetLastPastDemandTime();
		}

		protected override void DoWork() {
			// Uploading past demand date to WS
			DoWorkMessage("Uploading past demand data to Lokad.");

			DoWorkProgress(1);

			// Retrieving account series and tasks
			var accountSeries = GetAccountSeriesAndTasks();

			DoWorkProgress(20);

			// Copying account series to be used for cleaning series from the account
			var obsoleteAccountSeries = new System.Collections.Generic.Dictionary<string, string>(accountSeries);

			// Getting sku IDs of items being uploaded and whether they are forecasted or not
			var items = GetSkuIds();

			// Deleting tasks that are not required anymore
			DeleteExcludedTasks(accountSeries, items, obsoleteAccountSeries);

			DoWorkProgress(40);

			// Generating timeSeries for uploading to WS and uploading them
			var task = CreateTask();

			ProcessSkus(task, accountSeries, items, obsoleteAccountSeries);

			DoWorkProgress(80);

			// Clean account series/tasks
			var tasksToDelete = new System.Collections.Generic.List<string>();
			var seriesToDelete = new System.Collections.Generic.List<string>();

			foreach (var pair in obsoleteAccountSeries) {
				if (lokadSettings.TaskName.Equals(pair.Value)) {
					tasksToDelete.Add(pair.Key);
					seriesToDelete.Add(pair.Value);
				}
			}

			if (obsoleteAccountSeries.Count > 0) {
				DeleteTasks(tasksToDelete, seriesToDelete);
			}

			// Update lastUploadedPastItemsDemand in account settings
			lokadSettings.LastUploadedPastDemand = lastPastDemandTime;

			DoWorkProgress(99);
		}

		internal System.Collections.Generic.Dictionary<string, string> GetAccountSeriesAndTasks() {
			var series = new System.Collections.Generic.Dictionary<string, string>();

			foreach (string name in timeSeries.GetAllSerieNames()) {
				if (name.StartsWith(lokadSettings.Prefix, StringComparison.InvariantCulture)) {
					// name value will hold the task's name when reading tasks. Temporarily add serie names having no task to the collection, it will be overwritten when parsing the tasks
					series.Add(name, null);
				}
			}

			foreach (string name in TimeSeriesExtensions.GetAllTaskNames("|", timeSeries)) {
				if (name.StartsWith(lokadSettings.Prefix, StringComparison.InvariantCulture)) {
					string serieName = name.Split('|')[0];
					string taskName = name.Split('|')[1];
					series[serieName] = taskName;
				}
			}

			return series;
		}

		internal System.Collections.Generic.Dictionary<string, bool> GetSkuIds() {
			var skuIds = new System.Collections.Generic.Dictionary<string, bool>();

			foreach (var item in skus) {
				skuIds.Add(item.Identifier, item.IsForecasted);
			}

			return skuIds;
		}

		internal void DeleteExcludedTasks(System.Collections.Generic.Dictionary<string, string> accountSeries, System.Collections.Generic.Dictionary<string, bool> skuIds, System.Collections.Generic.Dictionary<string, string> obsoleteAccountSeries) {
			var toBeDeletedTaskSeriesNames = new System.Collections.Generic.List<string>();

			foreach (string name in accountSeries.Keys) {
				if (name.StartsWith(lokadSettings.Prefix, StringComparison.InvariantCulture) && lokadSettings.TaskName.Equals(accountSeries[name])) {
					string skuId = name.Substring(lokadSettings.Prefix.Length);

					if (!skuIds.ContainsKey(skuId) || !skuIds[skuId]) {
						// We are deleting the task since the sku is not in the collection (ie. forecast has been disabled) or not forecasted anymore
						toBeDeletedTaskSeriesNames.Add(skuId);
					}
				}
			}

			if (toBeDeletedTaskSeriesNames.Count > 0) {
				DeleteTasks(toBeDeletedTaskSeriesNames.ConvertAll(skuId => { var accountTask = lokadSettings.Prefix + skuId; obsoleteAccountSeries.Remove(accountTask); return accountTask; }), toBeDeletedTaskSeriesNames.ConvertAll(skuId => { return lokadSettings.TaskName; }));
			}
		}

		internal Task CreateTask() {
			return new Task { Name = lokadSettings.TaskName, Aggregator = Aggregator.Sum, Period = reportSettings.Period, PastPeriods = reportSettings.PastPeriods, FuturePeriods = reportSettings.FuturePeriods, PeriodStart = reportSettings.PeriodStart.Date.ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat) };
		}

		internal TimeSerie CreateTimeSerie(ISku sku) {
			var timeSerie = new TimeSerie() { Name = lokadSettings.Prefix + sku.Identifier, UtcOffset = 0 };

			var length = sku.PastDemand.Length;
			timeSerie.TimeValues = new TimeValue[length];

			for (var j = 0; j < length; j++) {
				var timeValue = new TimeValue(sku.PastDemand[j].Time, sku.PastDemand[j].Value);
				timeSerie.TimeValues[j] = timeValue;

				// Sent with no time zone: the kind is cleared
				timeSerie.TimeValues[j].Time = DateTime.SpecifyKind(timeSerie.TimeValues[j].Time, DateTimeKind.Unspecified);
			}

			return timeSerie;
		}

		internal void ProcessSkus(Task task, System.Collections.Generic.Dictionary<string, string> accountSeries, System.Collections.Generic.Dictionary<string, bool> skuIds, System.Collections.Generic.Dictionary<string, string> obsoleteAccountSeries) {
			var timeSeriesNew = new System.Collections.Generic.List<TimeSerie>();
			var timeSeriesUpdated = new System.Collections.Generic.List<TimeSerie>();

			var numberOfPreviousNewSeries = 0;
			var numberOfPreviousNewTimeValues = 0;
			var numberOfPreviousUpdatedSeries = 0;
			var numberOfPreviousUpdatedTimeValues = 0;

			for (var i = 0; i < skus.Length; i++) {
				ISku sku = skus[i];

				if (sku.PastDemand != null && sku.PastDemand.Length > 0) {
					var timeSerie = CreateTimeSerie(sku);
					NormalizeSerie(timeSerie);

					if (accountSeries.ContainsKey(timeSerie.Name)) {
						var timeSerieUpdated = new TimeSerie(timeSerie.Name, SerieOperations.GetEnd(timeSerie.TimeValues, lokadSettings.LastUploadedPastDemand));
						obsoleteAccountSeries.Remove(timeSerie.Name); // Serie still belongs to a sku, keep it in the account

						if (timeSerieUpdated.TimeValues.Length > 0) { // if updatedTimeValues not empty
							// If number of previous updated series + 1 is greater or equal to maxTimeSeries or number of previous updated time values + the number of time values in the current updated series is greater or equal to maxTimeValues then update series and clear timeSeriesUpdated and reset number of previous updated series and time values
							if (numberOfPreviousUpdatedSeries + 1 >= timeSeries.MaxTimeSeries || numberOfPreviousUpdatedTimeValues + timeSerieUpdated.TimeValues.Length >= timeSeries.MaxTimeValues) {
								UpdateSeriesAndTasks(task, timeSeriesUpdated, accountSeries, skuIds);
								timeSeriesUpdated.Clear();
								numberOfPreviousUpdatedSeries = 0;
								numberOfPreviousUpdatedTimeValues = 0;
							}

							// Add updated serie to the list of updated series and increase the number of updated series and time values
							timeSeriesUpdated.Add(timeSerieUpdated);
							obsoleteAccountSeries.Remove(timeSerieUpdated.Name); // This way serie will not be removed from the account
							numberOfPreviousUpdatedSeries++;
							numberOfPreviousUpdatedTimeValues += timeSerieUpdated.TimeValues.Length;
						}
					} else { // if serie doesn't exist
						// If number of previous new series + 1 is greater or equal maxTimeSeries or number of previous time values + the number of time values in the list of existing series + the number of time values in the current serie is greater or equal to maxTimeValues then add new series and tasks, clear timeSeriesNew, reset number of previous new series and time values
						if (numberOfPreviousNewSeries + 1 >= timeSeries.MaxTimeSeries || numberOfPreviousNewTimeValues + timeSerie.TimeValues.Length >= timeSeries.MaxTimeValues) {
							AddNewSeriesAndTasks(task, timeSeriesNew, skuIds);
							timeSeriesNew.Clear();
							numberOfPreviousNewSeries = 0;
							numberOfPreviousNewTimeValues = 0;
						}

						// Add serie to the list of new series and increase the number of new series and time values
						timeSeriesNew.Add(timeSerie);
						numberOfPreviousNewSeries++;
						numberOfPreviousNewTimeValues += timeSerie.TimeValues.Length;
					} // else if timeSerie doesn't exist
				} // if sku has demand
			} // for each sku

			AddNewSeriesAndTasks(task, timeSeriesNew, skuIds);
			UpdateSeriesAndTasks(task, timeSeriesUpdated, accountSeries, skuIds);
		}

		internal void AddNewSeriesAndTasks(Task task, System.Collections.Generic.List<TimeSerie> newSeries, System.Collections.Generic.Dictionary<string, bool> skuIds) {
			if (newSeries.Count == 0) {
				return;
			}

			timeSeries.AddSeries(newSeries.ToArray());
			timeSeries.AddTasks(newSeries.FindAll(serie => skuIds[serie.Name.Substring(lokadSettings.Prefix.Length)]).ConvertAll(serie => serie.Name).ToArray(), newSeries.FindAll(serie => skuIds[serie.Name.Substring(lokadSettings.Prefix.Length)]).ConvertAll(serie => task).ToArray());
		}

		internal void UpdateSeriesAndTasks(Task task, System.Collections.Generic.List<TimeSerie> updatedSeries, System.Collections.Generic.Dictionary<string, string> accountSeries, System.Collections.Generic.Dictionary<string, bool> skuIds) {
			if (updatedSeries.Count == 0) {
				return;
			}

			timeSeries.UpdateSerieSegments(Array.ConvertAll(updatedSeries.ToArray(), timeSerie => timeSerie.Name), Array.ConvertAll(updatedSeries.ToArray(), timeSerie => timeSerie.TimeValues));

			var forecastedSeriesWithChangedTask = updatedSeries.FindAll(serie => !task.Name.Equals(accountSeries[serie.Name]) && skuIds.ContainsKey(serie.Name.Substring(lokadSettings.Prefix.Length)) && skuIds[serie.Name.Substring(lokadSettings.Prefix.Length)]);
			if (forecastedSeriesWithChangedTask.Count > 0) { // add tasks
				timeSeries.AddTasks(forecastedSeriesWithChangedTask.ConvertAll(serie => serie.Name).ToArray(), forecastedSeriesWithChangedTask.ConvertAll(serie => task).ToArray());
			}

			var forecastedSeriesWithSameTask = updatedSeries.FindAll(serie => task.Name.Equals(accountSeries[serie.Name]) && skuIds.ContainsKey(serie.Name.Substring(lokadSettings.Prefix.Length)) && skuIds[serie.Name.Substring(lokadSettings.Prefix.Length)]);
			if (forecastedSeriesWithSameTask.Count > 0) { // update tasks
				timeSeries.UpdateTasks(forecastedSeriesWithSameTask.ConvertAll(serie => serie.Name).ToArray(), forecastedSeriesWithSameTask.ConvertAll(serie => task).ToArray());
			}
		}

		internal void DeleteTasks(System.Collections.Generic.List<string> series, System.Collections.Generic.List<string> tasks) {
			var deleteTasksSeriesLists = SerieOperations.Split(timeSeries.MaxDeleteTasks, series);
			var deleteTasksTasksLists = SerieOperations.Split(timeSeries.MaxDeleteTasks, tasks);

			for (var i = 0; i < deleteTasksTasksLists.Count; i++) {
				timeSeries.DeleteTasks(deleteTasksSeriesLists[i].ToArray(), deleteTasksTasksLists[i].ToArray());
			}
		}

		internal static void NormalizeSerie(TimeSerie timeSerie) {
			if (timeSerie.TimeValues == null || timeSerie.TimeValues.Length == 0) {
				return;
			}

			var newTimeValues = new System.Collections.Generic.List<TimeValue>();
			newTimeValues.Add(timeSerie.TimeValues[0]);

			for (var i = 1; i < timeSerie.TimeValues.Length - 1; i++) {
				if (timeSerie.TimeValues[i].Value != 0) {
					newTimeValues.Add(timeSerie.TimeValues[i]);
				}
			}

			if (timeSerie.TimeValues.Length > 1) {
				newTimeValues.Add(timeSerie.TimeValues[timeSerie.TimeValues.Length - 1]);
			}

			timeSerie.TimeValues = newTimeValues.ToArray();
		}
	}
}
