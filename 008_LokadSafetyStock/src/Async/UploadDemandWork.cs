/*
 * Uploads past demand of the forecasted SKUs and asks the service to compute forecasts. DoWork
 * validates the selection, SyncDataset makes sure a dataset with the report's period and horizon
 * exists under the settings prefix and removes series that no SKU maps to, then SyncSeries builds
 * one series per SKU and upserts them. Series names come from GetSerieNameMappings, which
 * DownloadDemandWork also uses to read forecasts back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Lokad.Forecasting.Client;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Async
{
	internal class UploadDemandWork : CalculatorWorkBase
	{
		readonly ILokadSettings _settings;
		readonly IReportSettings _reportSettings;

		private readonly long? _partnerId;

		public UploadDemandWork(ICalculatorWorkModel workModel)
			: base(workModel)
		{
			_settings = workModel.LokadSettings;
			_reportSettings = workModel.ReportSettings;
			if (workModel.GetInventoryAdapter() != null)
			{
				_partnerId = workModel.GetInventoryAdapter().PartnerId;
			}
		}

		protected override void DoWork()
		{
			DoWorkMessage("Uploading past demand data to Lokad.");

			var skus = CalculatorWork.SkuCollection.ToArray();
			// Runs on the whole collection: at least one SKU must be forecasted and at least one
			// forecasted SKU must have past demand, otherwise DoWork throws and the run completes
			// with that exception.
			ThrowIfSelectionsAreInvalid(skus);
			// Only the SKUs to be forecasted are sent.
			skus = skus.Where(s => s.IsForecasted).ToArray();

			var service = _settings.GetClient();
			// Read from the whole collection, and saved as the last uploaded date only after the
			// compute has been triggered, so a failure earlier leaves the old date in place.
			var reportEndDate = CalculatorWork.SkuCollection.GetLastPastDemandTime();

			SyncDataset(service, _settings, _reportSettings, skus);
			SyncSeries(skus, service, _settings);

			
			service.TriggerForecastCompute(_settings.Prefix);

			// save this as the last uploaded past demand date
			_settings.LastUploadedPastDemand = reportEndDate;
		}

		/// <summary>
		/// Returns the series whose name equals the filtered identifier, or a new series with that
		/// name; unlike GetSerieNameMappings it adds no collision suffix.
		/// </summary>
		static TimeSerie FindOrCreate(IEnumerable<TimeSerie> series, ISku sku)
		{
			var serie = series.FirstOrDefault(s => s.Name.Equals(FilterInvalidChars(sku.Identifier)));
			if (serie == null)
			{
				serie = new TimeSerie { Name = FilterInvalidChars(sku.Identifier) };
			}
			return serie;
		}

		static void ThrowIfSelectionsAreInvalid(IEnumerable<ISku> skus)
		{
			if (!skus.Exists(t => t.IsForecasted))
			{
				throw new InvalidOperationException("No forecast selected (select at least one SKU).");
			}

			if (!skus.Exists(t => t.IsForecasted && !t.PastDemand.IsNullOrEmpty()))
			{
				throw new InvalidOperationException("No orders to be forecasted (make sure data are correctly retrieved).");
			}
		}

		static void SyncDataset
			(
				ForecastingClient service,
				ILokadSettings settings,
				IReportSettings reportSettings,
				ISku[] skus
			)
		{

			// An invalid prefix is replaced by the first free generated name; if none is free the
			// Maybe is empty and the prefix stays as it was.
			if (!ForecastingApiValidators.IsValidApiName(settings.Prefix))
			{
				GetNewDatasetName(service).Apply(pfx => settings.Prefix = pfx);
			}

			var datasets = service.ListDatasets().ToArray();
			var originalDataset = datasets.FirstOrDefault(d => settings.Prefix == d.Name);

			bool datasetIsNew = false;
			if (null != originalDataset)
			{
				// A dataset whose period or horizon no longer matches the report settings is
				// deleted and then inserted again below with the current values.
				if (originalDataset.Period != reportSettings.Period.ToPeriodAsApi3() 
					|| originalDataset.Horizon != reportSettings.FuturePeriods)
				{
					service.DeleteDatasetAndWait(settings.Prefix);
					datasetIsNew = true;
				}
			}

			var ds = new Dataset
				{
					Name = settings.Prefix,
					Horizon = reportSettings.FuturePeriods,
					Period = reportSettings.Period.ToPeriodAsApi3()
				};

			// If inserting throws InvalidOperationException, a freshly generated name is used and
			// the insert is retried once; a second failure propagates.
			try
			{
				if (null == originalDataset || datasetIsNew)
					service.InsertDataset(ds);
			}
			catch (InvalidOperationException)
			{
				GetNewDatasetName(service).Apply(pfx => settings.Prefix = pfx);
				ds.Name = settings.Prefix;
				service.InsertDataset(ds);
				datasetIsNew = true;
			}

			// Only a reused dataset is pruned: series whose names are not produced by the current
			// mapping are deleted.
			if (!datasetIsNew)
			{
				var series = service.ListTimeSeries(settings.Prefix);
				var mappings = GetSerieNameMappings(skus).ToDictionary(m => m.Item1, m => m.Item2);

				var toRemove = series.Where(s => !mappings.ContainsKey(s.Name));
				service.DeleteTimeSeries(settings.Prefix, toRemove.ToArray());
			}
		}

		static Maybe<string> GetNewDatasetName(ForecastingClient service)
		{
			var datasets = service.ListDatasets().ToArray();
			
			// Tries lssc0 through lssc999 against the existing dataset names and returns the first
			// one not taken.
			for (int i = 0; i < 1000; i++)
			{
				string prefix = "lssc" + i;
				if (!datasets.Any(d => prefix.Equals(d.Name))) return prefix;
			}
			return Maybe<string>.Empty;
		}

		/// <summary>
		/// Gets unique filtered SKU identifier.
		/// Makes identifiers and tags Valid for the API.
		/// Makes sure the past demand data is the same length for all series and is up to date.
		/// </summary>
		private static void SyncSeries(IEnumerable<ISku> skus, ForecastingClient service, ILokadSettings settings)
		{
			var mappings = GetSerieNameMappings(skus).ToDictionary(m => m.Item2, m => m.Item1);

			var series = skus.Select(e => new TimeSerie
			                 	{
			                 		Name = mappings[e.Identifier],
			                 		Tags = e.Tags != null ? e.Tags.Select(t => FilterInvalidChars(t)).Distinct().ToArray() : null,
			                 		Events = e.Events != null
			                 		         	? e.Events
			                 		         	  	.Where(ev => ev.Tags != null && ev.Tags.Length > 0)
			                 		         	  	.Select(
			                 		         	  		ev =>
			                 		         	  			new EventValue
			                 		         	  				{
			                 		         	  					Time = ev.Time,
			                 		         	  					KnownSince = ev.KnownSince,
			                 		         	  					Tags = ev.Tags.Select(t => FilterInvalidChars(t)).Distinct().ToArray()
			                 		         	  				}).ToArray()
			                 		         	: null,
			                 		Values = e.PastDemand
			                 	}).ToArray();
			
			// Pads series so all end at the latest time found. Example: series ending at times 5
			// and 7, plus one with no values; the first and third get a zero value at time 7.
			if (series.Any(SerieHasValues))
			{
				// make sure that every time serie has record up to report end value
				var maxTime = series
					.Where(s => null != s.Values)
					.SelectMany(v => v.Values)
					.Max(v => v.Time);

				var lastValue = new TimeValue
						{
							Time = maxTime,
							Value = 0,
						};

				foreach (var set in series)
				{
					if (SerieHasValues(set) && set.Values.Max(v => v.Time) >= maxTime) continue;
					// A series with null values ends up holding only the zero value at the latest
					// time.
					set.Values = (set.Values ?? new TimeValue[0]).Union(new[] { lastValue }).ToArray();
				}
			}
			
			service.UpsertTimeSeries(settings.Prefix, series, false);
		}

		private static bool SerieHasValues(TimeSerie serie)
		{
			return serie.Values != null && serie.Values.Any();
		}

		/// <summary>
		/// Sorting first makes suffixes repeatable: if three identifiers all filter to A1, the
		/// first in sorted order keeps A1, the second gets A10 and the third A11.
		/// </summary>
		public static Tuple<string, string>[] GetSerieNameMappings(IEnumerable<ISku> skus)
		{
			var ids = skus.Select(s => s.Identifier).OrderBy(i => i).ToArray();
			var mapping = new Dictionary<string, string>();
			foreach (string identifier in ids)
			{
				var filtered = FilterInvalidChars(identifier);
				var name = filtered;
				var t = 0;
				while (mapping.ContainsKey(name))
				{
					name = filtered + t++;
					// The front is cut, keeping the last 32 characters so the numeric suffix is
					// kept.
					if (name.Length > 32)
						name = name.Substring(name.Length - 32);
				}
				mapping.Add(name, identifier);
			}
			return mapping.Keys.Select(k => new Tuple<string, string>(k, mapping[k])).ToArray();
		}

		private static string FilterInvalidChars(string skuIdentifier)
		{
			// Keeps only ASCII letters and digits, then only the last 32 characters of what is
			// left.
			var result = new string(
				skuIdentifier.ToCharArray().Where(c => Regex.Match(c.ToString(), "[a-zA-Z0-9]").Success).ToArray());
			if (result.Length > 32)
				return result.Substring(result.Length - 32);
			return result;
		}
	}
}
