/*
 * Fetches demand forecasts and their MAPE values from the Lokad time series service and stores
 * them on each SKU, running as DoWork on the base class's worker thread. Two maps built from the
 * SKU collection hold the forecast and the MAPE for each key (settings prefix plus SKU
 * identifier), and both start as null. Series and task names are then filtered from the service's
 * task list, forecasts and MAPEs are fetched in chunks of at most MaxTimeSeries names, and the
 * maps are written back to the SKUs. The steps run in this order because each reads what the one
 * before filled.
 */
using System;
using System.Collections.Generic;
using Lokad.SafetyStock.Validators;
using Lokad.Web.Services;

namespace Lokad.SafetyStock
{
    internal class DownloadDemandWork : CalculatorModelWorkBase
    {
	    internal readonly ISkuCollection skuCollection;
        /// <summary>
        /// The settings are read from the calculator model once, at construction, so every step
        /// uses the prefix and task name held at that time.
        /// </summary>
        internal readonly ILokadSettings lokadSettings;
        internal readonly TimeSeries timeSeries;
        
        /// <summary>
        /// Initializes the demand download.
        /// </summary>
        /// <param name="timeSeries">The time series.</param>
        /// <param name="calculatorModel">The calculator model.</param>
        /// <param name="skuCollection">The product collection.</param>
        public DownloadDemandWork(TimeSeries timeSeries, ICalculatorWorkInteraction calculatorModel, ISkuCollection skuCollection)
            : base(calculatorModel)
        {
            Common.Helper.CheckThatParameterIsNotNull(timeSeries, "timeSeries");
            Common.Helper.CheckThatParameterIsNotNull(skuCollection, "skuCollection");

            this.timeSeries = timeSeries;
            this.skuCollection = skuCollection;
            lokadSettings = calculatorModel.LokadSettings;
        }

        /// <summary>
        /// Does the work.
        /// </summary>
        protected override void DoWork()
        {
            DoWorkMessage("Downloading demand forecasts from Lokad.");
            // These progress values (1 to 99) fall between the 0 and 100 that the base class
            // reports around DoWork.
            DoWorkProgress(1);

            var skuSeries = CreateSkuSeriesMapping();
            var skuMapes = CreateSkuMapesMapping(skuSeries);

            DoWorkProgress(5);

            var serieNames = new List<String>();
            var taskNames = new List<String>();
            GetSerieAndTaskNames(skuSeries, serieNames, taskNames);

            DoWorkProgress(35);

            GetForecasts(skuSeries, serieNames, taskNames);

            DoWorkProgress(65);

            GetMapes(skuMapes, serieNames, taskNames);

            DoWorkProgress(95);
            UpdateSkuCollection(skuSeries, skuMapes);

            DoWorkProgress(99);
        }

        /// <summary>
        /// Maps each SKU to the key prefix plus identifier, so prefix "A-" and identifier "42" give
        /// "A-42". Add throws if two SKUs share an identifier, and each value stays null until a
        /// forecast arrives.
        /// </summary>
        internal Dictionary<String, TimeValue[]> CreateSkuSeriesMapping()
        {
            var skuSeries = new Dictionary<String, TimeValue[]>();

            foreach (ISku product in skuCollection)
            {
                skuSeries.Add(lokadSettings.Prefix + product.Identifier, null);
            }

            return skuSeries;
        }

        /// <summary>
        /// Copies the keys of the forecast map with null MAPEs, so both maps hold the same keys.
        /// </summary>
        internal static Dictionary<String, Double?> CreateSkuMapesMapping(Dictionary<String, TimeValue[]> skuSeries)
        {
            var skuMapes = new Dictionary<String, Double?>();

            foreach (String skuName in skuSeries.Keys)
            {
                skuMapes.Add(skuName, null);
            }

            return skuMapes;
        }

        /// <summary>
        /// Each entry from the service has the form "series|task". An entry is kept only if it
        /// starts with the prefix, its task equals the configured task name and its series is a
        /// known SKU key. Names are added in pairs, so both lists keep equal length and matching
        /// positions.
        /// </summary>
        internal void GetSerieAndTaskNames(Dictionary<String, TimeValue[]> skuSeries, List<String> serieNames, List<String> taskNames)
        {
            const Char separator = '|';
            String[] skuNamesTaskNamesPairs = TimeSeriesExtensions.GetAllTaskNames(separator.ToString(), timeSeries);

            foreach (String skuNameTaskNamePair in skuNamesTaskNamesPairs)
            {
                if (skuNameTaskNamePair.StartsWith(lokadSettings.Prefix, StringComparison.InvariantCulture))
                {
                    String skuName = skuNameTaskNamePair.Split(separator)[0];
                    String taskName = skuNameTaskNamePair.Split(separator)[1];

                    if (lokadSettings.TaskName.Equals(taskName) && skuSeries.ContainsKey(skuName))
                    {
                        serieNames.Add(skuName);
                        taskNames.Add(taskName);
                    }
                }
            }
        }

        /// <summary>
        /// Both name lists are split with the same chunk size, so chunk i of each list holds the
        /// same pairs. Series returned under unknown names are ignored, and keys with no returned
        /// series stay null.
        /// </summary>
        internal void GetForecasts(Dictionary<String, TimeValue[]> skuSeries, List<String> serieNames, List<String> taskNames)
        {
            List<List<String>> splittedSerieNames = SerieOperations.Split(timeSeries.MaxTimeSeries, serieNames);
            List<List<String>> splittedTaskNames = SerieOperations.Split(timeSeries.MaxTimeSeries, taskNames);

            var series = new List<TimeSerie>();

            for (int i = 0; i < splittedSerieNames.Count; i++)
            {
                series.AddRange(timeSeries.GetForecasts(
                        splittedSerieNames[i].ToArray(),
                        splittedTaskNames[i].ToArray()
                        )
                );
            }

            foreach (TimeSerie serie in series)
            {
                if (skuSeries.ContainsKey(serie.Name))
                {
                    var stockedSerie = new TimeValue[serie.TimeValues.Length];
                    for (int j = 0; j < serie.TimeValues.Length; j++)
                    {
                        TimeValue timeValue = serie.TimeValues[j];
                        var stockedTimeValue = new TimeValue(timeValue.Time, timeValue.Value);
                        stockedSerie[j] = stockedTimeValue;
                    }

                    skuSeries[serie.Name] = stockedSerie;
                }
            }
        }

        internal void GetMapes(Dictionary<String, Double?> skuMapes, List<String> serieNames, List<String> taskNames)
        {
            List<List<String>> splittedSerieNames = SerieOperations.Split(timeSeries.MaxTimeSeries, serieNames);
            List<List<String>> splittedTaskNames = SerieOperations.Split(timeSeries.MaxTimeSeries, taskNames);

            for (int i = 0; i < splittedSerieNames.Count; i++)
            {
                String[] chunkSeriesNames = splittedSerieNames[i].ToArray();

                // The returned array is read by position, so the j-th MAPE is stored under the
                // j-th series name of the chunk.
                Double[] mapes = timeSeries.GetMapes(chunkSeriesNames, splittedTaskNames[i].ToArray());

                for (Int32 j = 0; j < chunkSeriesNames.Length; j++)
                    skuMapes[chunkSeriesNames[j]] = mapes[j];
            }
        }

        /// <summary>
        /// Removes the prefix by its length to get back the SKU identifier, so "A-42" with prefix
        /// "A-" gives "42". FutureDemand is set even when it is still null. DoWork passes a map
        /// that has every key, so Mape is set too, possibly to null.
        /// </summary>
        internal void UpdateSkuCollection(Dictionary<String, TimeValue[]> skuSeries, Dictionary<String, Double?> productMapes)
        {
            foreach (String skuName in skuSeries.Keys)
            {
                String skuId = skuName.Substring(lokadSettings.Prefix.Length);

                ISku product;
                if (skuCollection.TryGetValue(skuId, out product))
                {
                    product.FutureDemand = skuSeries[skuName];

                    if (productMapes.ContainsKey(skuName))
                        product.Mape = productMapes[skuName];
                }
            }
        }
    }
}
