/*
 * Deletes from the Lokad account every series whose name starts with the configured prefix,
 * running on the base class's worker thread. The service client is built once in the constructor.
 * DoWork lists the matching names, then deletes them in batches. It reports progress 50 after
 * listing and 51 to 98 across the batches; any progress report throws once cancellation is
 * pending, so the work stops between steps.
 */
using System.Collections.Generic;
using Lokad.Web.Services;

namespace Lokad.CallCenter
{
    class ClearAccountWork : CalculatorWorkBase
    {
        internal readonly ILokadSettings lokadSettings;
        internal readonly TimeSeries timeSeries;

        public ClearAccountWork(ICalculatorModel model) : base(model)
        {
            lokadSettings = model.LokadSettings;
            // Credentials and URL are fixed here at construction, while SeriePrefix is read from
            // the settings only when DoWork runs.
            timeSeries = CreateTimeSeries();
        }

        TimeSeries CreateTimeSeries()
        {
            return new TimeSeries
            {
                AuthHeaderValue = new AuthHeader(lokadSettings.UserName, lokadSettings.UserPassword),
                Url = lokadSettings.WsdlUrl.ToString()
            };
        }

        protected override void DoWork()
        {
            DoWorkMessage("Clearing the Lokad account.");
            List<string> serieNames = GetExistingSeries(lokadSettings.SeriePrefix);
            DoWorkProgress(50);
            DeleteSeries(serieNames);
            DoWorkProgress(99);
        }

        internal List<string> GetExistingSeries(string prefix)
        {
            var serieNames = new List<string>();
            foreach (string attr in timeSeries.GetAllSerieNames())
            {
                // A series is kept only if its name starts with the prefix under an
                // invariant-culture comparison.
                if (attr.StartsWith(prefix, System.StringComparison.InvariantCulture))
                    serieNames.Add(attr);
            }
            return serieNames;
        }

        internal void DeleteSeries(List<string> serieNames)
        {
            // Split groups the names by the service's MaxDeleteSerieNames value so each
            // DeleteSeries call stays within that count.
            List<List<string>> serieNamesSets =
                SerieOperations.Split<string>(timeSeries.MaxDeleteSerieNames, serieNames);
            for (int i = 0; i < serieNamesSets.Count; i++)
            {
                // Integer progress for batch i of n: with 4 batches this reports 51, 63, 75 and
                // 87; with no names the loop never runs.
                DoWorkProgress(51 + i*48/serieNamesSets.Count);
                timeSeries.DeleteSeries(serieNamesSets[i].ToArray());
            }
        }
    }
}
