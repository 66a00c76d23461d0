/*
 * Builds a DataTable for a paged grid of product sales, optionally followed by forecast columns.
 * Select asks the sales provider for one page of daily histories, aggregates each into the
 * configured period, and pads or trims them to PastPeriods columns. When forecasts are wanted and
 * the time-series lock is free, it downloads forecasts and appends them rounded. It caches the
 * provider's total product count, which SelectCount returns, so SelectCount reflects the most
 * recent Select on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lokad.Configuration;
using System.Data;
using Lokad.Web.Services;
using Lokad.Data;
using System.Threading;

namespace Lokad.Data
{
    /// <summary>
    /// Provides sales, product and forecasting data from DataProvider.
    /// </summary>
    public class SalesDataSource
    {
        SalesProviderBase salesProvider;

        /// <summary>
        /// How many records were selected via last select query.
        /// </summary>
        private int _cachedProductCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesDataSource"/> class.
        /// </summary>
        public SalesDataSource()
        {
            // Uses the provider configured as SalesProviderBase.Default.
            salesProvider = SalesProviderBase.Default;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesDataSource"/> class.
        /// </summary>
        /// <param name="salesProvider">The sales provider.</param>
        public SalesDataSource(SalesProviderBase salesProvider)
        {
            this.salesProvider = salesProvider;
        }


        /// <summary>
        /// Returns the sales and forecast table.
        /// </summary>
        /// <param name="includeForecasts">if set to <c>true</c> [include forecasts].</param>
        /// <param name="maximumRows">The maximum rows.</param>
        /// <param name="startRowIndex">Start index of the row.</param>
        /// <returns></returns>
        public DataTable Select(bool includeForecasts, int maximumRows, int startRowIndex)
        {
            // The lock is released at once, so this only tests whether another thread holds it; if
            // one does, forecasts are left out of this call.
            bool isAvailable = Monitor.TryEnter(Locks.TimeSeries);

            if (isAvailable)
                Monitor.Exit(Locks.TimeSeries);

            includeForecasts &= isAvailable;

            List<SalesEntry> salesHistory = new List<SalesEntry>();

            DateTime yesterday;

            // The provider fills salesHistory with one entry per product in the page and reports
            // the last day of the history.
            _cachedProductCount = salesProvider.GetDailySales(maximumRows, startRowIndex, salesHistory, out yesterday);

            DateTime lastDay = yesterday;
            // lastDay keeps the exact last day for placing daily values, while yesterday becomes
            // the start of its period, the anchor for the column headers.
            yesterday = TimeSerieOperations.FloorPeriod(yesterday, Settings.Default.Period, Settings.Default.PeriodStart);

            Dictionary<string, double[]> forecasts = new Dictionary<string, double[]>();

            DateTime forecastLastDate = DateTime.MinValue;

            if (includeForecasts)
            {
                salesProvider.DownloadForecasts(salesHistory.ConvertAll<string>(delegate(SalesEntry entry)
                {
                    return entry.ProductId;
                }),
                    forecasts,
                    out forecastLastDate);
            }

            DataTable salesTable = new DataTable("salesTable");
            salesTable.Columns.Add("Product name", typeof(string));
            salesTable.Columns.Add("Sku", typeof(string));

            int pastPeriods = Settings.Default.PastPeriods;
            DateTime[] dates = new DateTime[pastPeriods];

            for (int i = 0; i < pastPeriods; i++)
            {
                // Offsets run from 1 - pastPeriods up to 0; with pastPeriods 3 and monthly periods
                // ending in March, the headers are January, February and March.
                dates[i] = TimeSerieOperations.AddPeriod(yesterday, Settings.Default.Period, 1 - pastPeriods + i);

                salesTable.Columns.Add(
                    dates[i].ToString(Settings.Default.DateFormat));
            }


            int forecastCount = Settings.Default.FuturePeriods;

            if (includeForecasts && forecasts.Count > 0)
            {
                for (int i = 0; i < forecastCount; i++)
                {
                    string columnName = TimeSerieOperations.AddPeriod(forecastLastDate, Settings.Default.Period, i)
                        .ToString(Settings.Default.DateFormat);


                    // Column names must be unique in a DataTable, so a past column with the same
                    // date header is renamed with a leading # and the forecast column takes the
                    // plain name.
                    if (!salesTable.Columns.Contains(columnName))
                    {
                        salesTable.Columns.Add(columnName, typeof(double));
                    }
                    else
                    {
                        int nextColumn = salesTable.Columns.IndexOf(columnName);
                        salesTable.Columns[nextColumn].ColumnName = "#" + salesTable.Columns[nextColumn].ColumnName;
                        salesTable.Columns.Add(columnName, typeof(double));
                    }
                }
            }


            foreach (SalesEntry entry in salesHistory)
            {
                List<object> rowValues = new List<object>();

                rowValues.Add(entry.ProductName);

                rowValues.Add(entry.Sku);

                // The daily series is placed so that it ends on lastDay: ten quantities with
                // lastDay on the 10th start on the 1st.
                TimeValue[] actualValues = TimeSerieOperations.Convert(lastDay.AddDays(1 - entry.Quantities.Length), entry.Quantities, Period.Day);

                actualValues = TimeSerieOperations.Aggregate(actualValues, Settings.Default.Period, Settings.Default.PeriodStart);

                // Rows with fewer aggregated periods than columns get leading zeros: with
                // pastPeriods 4 and two values, two zeros come first, while six values skip the
                // first two.
                for (int i = 0; i < pastPeriods - actualValues.Length; i++)
                {
                    rowValues.Add(0D);
                }

                for (int i = Math.Max(0, actualValues.Length - pastPeriods); i < actualValues.Length; i++)
                {
                    rowValues.Add(actualValues[i].Value);
                }

                if (includeForecasts && forecasts.Count > 0)
                {
                    if (forecasts.ContainsKey(entry.ProductId))
                    {
                        double[] forecast = forecasts[entry.ProductId];

                        // At most FuturePeriods values are added, each rounded to
                        // RoundingDecimals.
                        for (int i = 0; i < Math.Min(forecast.Length, forecastCount); i++)
                        {
                            rowValues.Add(Math.Round(forecast[i], Settings.Default.RoundingDecimals));
                        }
                    }
                    else
                    {
                        // Products without a forecast get null cells, so their rows keep the same
                        // column layout as the others.
                        for (int i = 0; i < forecastCount; i++)
                        {
                            rowValues.Add(null);
                        }
                    }
                }

                salesTable.Rows.Add(rowValues.ToArray());
            }

            return salesTable;
        }

        /// <summary>
        /// Gets the product catalog item count.
        /// </summary>
        /// <param name="includeForecasts">if set to <c>true</c> [include forecasts].</param>
        /// <returns></returns>
        public int SelectCount(bool includeForecasts)
        {
            // Returns the count cached by the latest Select; the argument is not used.
            return _cachedProductCount;
        }
    }
}
