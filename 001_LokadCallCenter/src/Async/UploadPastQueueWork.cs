/*
 * Uploads the past call counts of the forecasted call queues to the Lokad Forecasting service and
 * then starts a forecast computation, all inside the background DoWork. DoWork checks the queue
 * selection, then SyncDataset makes sure a dataset named by the settings prefix exists with the
 * right period and horizon. SyncSeries then writes one time series per queue. Both steps derive
 * series names from GetSerieNameMappings over the same queues, so the names they use agree. The
 * settings prefix and LastUploadedPastDemand are written back to the model's settings as side
 * effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Lokad.CallCenter.Common;
using Lokad.Client.Events;
using Lokad.Forecasting.Client;
using Lokad.Forecasting.Client.Extensions;

namespace Lokad.CallCenter.Async
{
    /// <summary>
    /// Work to upload past queue count to Lokad Forecasting API
    /// </summary>
    internal class UploadPastQueueWork : CalculatorWorkBase
    {
        private readonly ILokadSettings _settings;
        private readonly IReportSettings _reportSettings;

        public UploadPastQueueWork( ICalculatorModel model)
            : base(model)
        {
            _settings = model.LokadSettings;
            // The report settings are taken through Clone when the work is constructed, rather
            // than read from the model while DoWork runs.
            _reportSettings = (IReportSettings)model.ReportSettings.Clone();
        }

        /// <summary>
        /// Counts the periods in futureWeeks weeks, e.g. 2 weeks at HalfHour gives 2*7*24*2 = 672.
        /// Any other period throws.
        /// </summary>
        static int GetHorizon(Lokad.Api.Period period, int futureWeeks)
        {
            switch (period)
            {
                case Api.Period.Hour:
                    return futureWeeks * 7 * 24;
                case Api.Period.HalfHour:
                    return futureWeeks * 7 * 24 * 2;
                case Api.Period.FifteenMinutes:
                    return futureWeeks * 7 * 24 * 4;
                default:
                    throw new NotSupportedException("#E00");
            }
        }

        /// <summary>
        /// Template method, that perform synchronous work of the operation
        /// </summary>
        protected internal override void DoWork()
        {
            DoWorkMessage("Uploading past demand data to Lokad.");

            // because of all the exceptions, we don't want to do twice including correcting settings
            var queues = Model.Data.ToArray();
            // Validation runs on all queues before filtering, so the message can tell "nothing
            // selected" apart from "selected queues have no past counts".
            ThrowIfSelectionsAreInvalid(queues);
            // Only the queues to be forecasted are sent.
            queues = queues.Where(s => s.IsForecasted).ToArray();

            var service = _settings.GetClient();
            // The end time is read before any upload but stored only after TriggerForecastCompute
            // returns, so an exception anywhere earlier leaves LastUploadedPastDemand unchanged.
            var end = Model.Data.GetLastPastDemandTime();

            SyncDataset(service, _settings, _reportSettings, queues);
            SyncSeries(queues, service, _settings);

            service.TriggerForecastCompute(_settings.Prefix);
            _settings.LastUploadedPastDemand = end;
        }

        static TimeSerie FindOrCreate(IEnumerable<TimeSerie> series, ICallQueue queue)
        {
            // Matches on the filtered identifier only, without the numeric suffix
            // GetSerieNameMappings adds on collisions; when nothing matches it returns a new,
            // empty serie with that name.
            var result =
                series.FirstOrDefault(serie => serie.Name.Equals(FilterInvalidChars(queue.Identifier)))
                ?? new TimeSerie {Name = FilterInvalidChars(queue.Identifier)};

            return result;
        }


        static void ThrowIfSelectionsAreInvalid(IEnumerable<ICallQueue> queues)
        {
            if(!queues.Exists(t => t.IsForecasted))
                throw new InvalidOperationException("No forecast selected (select at least one queue).");

            // At least one selected queue must have past counts; queues without data may still be
            // uploaded alongside it.
            if( !queues.Exists(t => t.IsForecasted && !t.PastCallCounts.IsNullOrEmpty() ))
                throw new InvalidOperationException("No queue to be forecasted (make sure data are correctly retrieved).");
        }

        static void SyncDataset(ForecastingClient service, ILokadSettings settings, IReportSettings reportSettings, ICallQueue[] queues)
        {
            // corrects client settings
            if (!settings.Prefix.IsValidApiName())
                GetNewDatasetName(service).Apply(prefix => settings.Prefix = prefix);

            var datasets = service.ListDatasets().ToArray();
            var dataset = datasets.FirstOrDefault(d => settings.Prefix == d.Name);
            // Converts FuturePeriods from weeks into periods, e.g. HalfHour gives 336 per week, so
            // 3 weeks is a horizon of 1008. Any other period keeps 1, making the horizon equal to
            // FuturePeriods.
            var periodsPerWeek = 1;
            switch (reportSettings.Period)
            {
                case Api.Period.Hour: periodsPerWeek = 24 * 7; break;
                case Api.Period.HalfHour: periodsPerWeek = 48 * 7; break;
                case Api.Period.FifteenMinutes: periodsPerWeek = 96 * 7; break;
            }
            var needsUpdate = false;
            if (dataset != null)
            {
                // An existing dataset is kept only if both period and horizon match; otherwise it
                // is deleted and flagged for re-insertion.
                if (dataset.Period == reportSettings.Period.ToPeriodAsApi3()
                    && dataset.Horizon == reportSettings.FuturePeriods * periodsPerWeek)
                {
                    // this one is good dataset, apparently.
                }
                else
                {
                    // this one is just bad, some of the settings are wrong
                    service.DeleteDatasetAndWait(settings.Prefix);
                    needsUpdate = true;
                }
            }

            // The new dataset is also built when an existing one is kept, but it is inserted only
            // when there was none or the old one was deleted.
            var newDataset = new Dataset
            {
                Name = settings.Prefix,
                Horizon = reportSettings.FuturePeriods * periodsPerWeek,
                Period = reportSettings.Period.ToPeriodAsApi3()
            };
            // A matching dataset is kept. Otherwise the dataset is inserted; on a name conflict
            // the code falls back to a fresh prefix.
            if (dataset == null || needsUpdate)
            try
            {
                // An InvalidOperationException here is treated as a prefix conflict. The retry
                // uses a fresh prefix, and needsUpdate is set so the pruning below is skipped for
                // the newly created dataset.
                service.InsertDataset(newDataset);
            }
            catch (InvalidOperationException)
            {
                // conflict in prefix
                GetNewDatasetName(service).Apply(prefix => settings.Prefix = prefix);
                newDataset.Name = settings.Prefix;
                service.InsertDataset(newDataset);
                needsUpdate = true;
            }

            // Pruning runs only on a kept dataset. Series whose names are not in the current
            // mapping are deleted, e.g. those of queues no longer forecasted.
            if (!needsUpdate)
            {
                // remove all other time-series
                var series = service.ListTimeSeries(settings.Prefix);
                var mappings =
                    GetSerieNameMappings(queues).ToDictionary(m => m.Item1, m => m.Item2);
                var additionalSeries = series.Where(s => !mappings.ContainsKey(s.Name));

                service.DeleteTimeSeries(settings.Prefix, additionalSeries.ToArray());
            }
        }

        /// <summary>
        /// This method attempts to create dataset prefix that does
        /// not conflict with already existing prefices
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        static Maybe<string> GetNewDatasetName(ForecastingClient service)
        {
            var datasets = service.ListDatasets().ToArray();
            // Tries l3c0 through l3c999 against one listing of datasets and returns the first
            // unused name. If all 1000 are taken, it returns Empty.
            for (int i = 0; i < 1000; i++)
            {
                var prefix = "l3c" + i;
                if (!datasets.Any(d => prefix.Equals(d.Name)))
                    return prefix;
            }

            return Maybe<string>.Empty;
        }

        /// <summary>
        /// Synchronize the series contained within Lokad Forecasting
        /// with the dataset of historical values describe by <paramref name="queues"/>.
        /// </summary>
        /// <param name="queues"></param>
        /// <param name="service"></param>
        /// <param name="settings"> </param>
        static void SyncSeries(IEnumerable<ICallQueue> queues, ForecastingClient service,ILokadSettings settings)
        {
            // The mapping is reversed here to look up a serie name by queue identifier.
            var mappings =
                    GetSerieNameMappings(queues).ToDictionary(m => m.Item2, m => m.Item1);

            var series = (from e in queues
                          select
                              new TimeSerie
                              {
                                  // Tags are filtered and de-duplicated the same way as names;
                                  // null tags or events stay null.
                                  Name = mappings[e.Identifier],
                                  Tags = (e.Tags != null) ? e.Tags.Select(t => FilterInvalidChars(t)).Distinct().ToArray() : null,
                                  // An event with no tags (as the adapters give them) is tagged by its name.
                                  Events = (e.Events != null) ? e.Events
                                                                .Select(ev =>
                                                                    new EventValue() {
                                                                        Time = ev.Starts,
                                                                        KnownSince = ev.KnownSince,
                                                                        Tags = (ev.Tags != null && ev.Tags.Length > 0 ? ev.Tags : new[] {ev.Name}).Select(t => FilterInvalidChars(t)).Distinct().ToArray()
                                                                    }).ToArray()
                                                                : null,

                                  Values = (
                                    from tv in
                                        e.PastCallCounts.Skip(Math.Max(0, e.PastCallCounts.Length - 20000)).Take(20000)
                                    select new TimeValue
                                    {
                                        // Only the most recent 20000 counts are sent, e.g. 25000
                                        // counts skip the first 5000.
                                        Time = tv.Time,
                                        Value = tv.Value
                                    }).ToArray()
                              }).ToArray();

            // make sure that some values are for the maximal historical day
            if (series.Any(v=>v.Values.Any()))
            {
                // Every series that ends before the overall latest time, or has no values, gets a
                // zero value at that time, so all series end together.
                var maxTime = series.SelectMany(v => v.Values).Max(v => v.Time);
                var regularityTV = new TimeValue() { Time = maxTime, Value = 0 };
                foreach (var s in series)
                {
                    if( s.Values.Any() && s.Values.Max(v=>v.Time) >= maxTime )
                        continue;

                    // Union also drops duplicates already in the array, so the shared zero value
                    // is added once per series.
                    s.Values = s.Values.Union(new [] { regularityTV }).ToArray();
                }
            }

            service.UpsertTimeSeries(settings.Prefix, series, false);
        }

        public static Tuple<string, string>[] GetSerieNameMappings(IEnumerable<ICallQueue> queues)
        {
            // Sorting the identifiers makes suffix assignment repeatable, so SyncDataset and
            // SyncSeries get the same names from the same queues.
            var queueIdentifiers = queues.Select(s => s.Identifier).OrderBy(i => i).ToArray();
            var mapping = new Dictionary<string, string>();


            // Filtering invalid chars
            foreach (var queueIdentifier in queueIdentifiers)
            {
                string serieName = FilterInvalidChars(queueIdentifier);

                var uniqueSerieName = serieName;
                var i = 0;
                // On a clash a counter is appended, e.g. "Q-1" and "Q_1" both filter to "Q1": the
                // one sorted first keeps "Q1", the other becomes "Q10". Checking again inside the
                // loop handles names that still clash after the suffix.
                while (mapping.ContainsKey(uniqueSerieName))
                {
                    uniqueSerieName = serieName + (i++);
                    // Cutting to the last 32 characters keeps the suffix and drops leading
                    // characters.
                    if (uniqueSerieName.Length > 32)
                        uniqueSerieName = uniqueSerieName.Substring(uniqueSerieName.Length - 32);
                }
                mapping.Add(uniqueSerieName, queueIdentifier);
            }

            return mapping.Keys.Select(k => new Tuple<string, string>(k, mapping[k])).ToArray();
        }

        private static string FilterInvalidChars(string queueIdentifier)
        {
            // Each character is kept only if it is an ASCII letter or digit, e.g. "Sales/EU-1"
            // becomes "SalesEU1"; an identifier with none of these becomes empty.
            string serieName = new string(queueIdentifier.ToCharArray().Where(c => Regex.Match(c.ToString(), @"[a-zA-Z0-9]").Success).ToArray());
            // Names longer than 32 keep their trailing 32 characters.
            if (serieName.Length > 32)
                return serieName.Substring(serieName.Length - 32);
            return serieName;
        }
    }
}
