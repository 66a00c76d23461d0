// Stands in for the forecasting service's API v3 client (Lokad.Forecasting.Client.ForecastingClient).
// The service can't be had: the datasets of each endpoint and API key are kept in a local folder store
// (one XML file per dataset under %LOCALAPPDATA%/Lokad.Forecasting.Client, or $LOKAD_FORECASTING_STORE),
// and TriggerForecastCompute computes the forecasts itself, by a seasonal average over the dataset's period.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Lokad.ForecastingService;

namespace Lokad.Forecasting.Client
{
	public class ForecastingClient
	{
		/// <summary>What one dataset file holds.</summary>
		public class DatasetFile
		{
			public Dataset Dataset;
			public List<TimeSerie> Series = new List<TimeSerie>();
			public List<ForecastSerie> Forecasts = new List<ForecastSerie>();
		}

		static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DatasetFile));
		readonly string _folder;

		public ForecastingClient(string apiKey, string serviceUrl)
		{
			if (string.IsNullOrEmpty(apiKey))
				throw new ArgumentException("The API key is empty.", "apiKey");
			string root = Environment.GetEnvironmentVariable("LOKAD_FORECASTING_STORE");
			if (string.IsNullOrEmpty(root))
				root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lokad.Forecasting.Client");
			using (var sha = SHA1.Create())
			{
				var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(serviceUrl + "\n" + apiKey));
				_folder = Path.Combine(root, BitConverter.ToString(hash).Replace("-", ""));
			}
			Directory.CreateDirectory(_folder);
		}

		string PathOf(string dataset)
		{
			if (!ForecastingApiValidators.IsValidApiName(dataset))
				throw new ArgumentException("Not a valid dataset name: " + dataset);
			return Path.Combine(_folder, dataset + ".xml");
		}

		DatasetFile Load(string dataset)
		{
			string path = PathOf(dataset);
			if (!File.Exists(path))
				throw new InvalidOperationException("Dataset not found: " + dataset);
			using (var stream = File.OpenRead(path))
				return (DatasetFile) Serializer.Deserialize(stream);
		}

		void Save(DatasetFile file)
		{
			using (var stream = File.Create(PathOf(file.Dataset.Name)))
				Serializer.Serialize(stream, file);
		}

		public IEnumerable<Dataset> ListDatasets()
		{
			return Directory.GetFiles(_folder, "*.xml")
				.Select(f => Load(Path.GetFileNameWithoutExtension(f)).Dataset)
				.ToArray();
		}

		/// <summary>Creates an empty dataset; throws <see cref="InvalidOperationException"/> if the name is taken.</summary>
		public void InsertDataset(Dataset dataset)
		{
			if (File.Exists(PathOf(dataset.Name)))
				throw new InvalidOperationException("Dataset already exists: " + dataset.Name);
			Season(dataset.Period);
			if (dataset.Horizon < 1)
				throw new ArgumentException("The horizon must be at least one period.");
			Save(new DatasetFile { Dataset = dataset });
		}

		public void DeleteDatasetAndWait(string dataset)
		{
			File.Delete(PathOf(dataset));
		}

		public IEnumerable<TimeSerie> ListTimeSeries(string dataset)
		{
			return Load(dataset).Series;
		}

		/// <summary>Adds the series, replacing those of the same name (or, with <paramref name="append"/>,
		/// adding their values to them, a value replacing the one at the same time).</summary>
		public void UpsertTimeSeries(string dataset, TimeSerie[] series, bool append)
		{
			var file = Load(dataset);
			foreach (var serie in series)
			{
				if (!ForecastingApiValidators.IsValidApiName(serie.Name))
					throw new ArgumentException("Not a valid serie name: " + serie.Name);
				var old = file.Series.FirstOrDefault(s => s.Name == serie.Name);
				if (old != null && append)
					serie.Values = serie.Values.Concat((old.Values ?? new TimeValue[0]).Where(v => serie.Values.All(n => n.Time != v.Time)))
						.OrderBy(v => v.Time).ToArray();
				file.Series.Remove(old);
				file.Series.Add(serie);
			}
			Save(file);
		}

		public void DeleteTimeSeries(string dataset, TimeSerie[] series)
		{
			var file = Load(dataset);
			file.Series.RemoveAll(s => series.Any(d => d.Name == s.Name));
			file.Forecasts.RemoveAll(f => series.Any(d => d.Name == f.Name));
			Save(file);
		}

		/// <summary>Computes the forecasts of every serie of the dataset; returns true once they are ready.</summary>
		public bool TriggerForecastCompute(string dataset)
		{
			var file = Load(dataset);
			string period = file.Dataset.Period;
			Func<DateTime, int, DateTime> add = (t, n) => Add(t, period, n);
			file.Forecasts = file.Series
				.Where(s => s.Values != null && s.Values.Length > 0)
				.Select(s =>
					{
						DateTime next;
						var history = SeasonalAverage.Aggregate(
							s.Values.Select(v => new KeyValuePair<DateTime, double>(v.Time, v.Value)), s.Values.Min(v => v.Time), add, out next);
						double error = SeasonalAverage.Mape(history, Season(period));
						return new ForecastSerie
							{
								Name = s.Name,
								Values = SeasonalAverage.Forecast(history, Season(period), file.Dataset.Horizon)
									.Select((v, k) => new ForecastValue { Time = add(next, k), Value = v, Accuracy = 1 - error })
									.ToArray()
							};
					})
				.ToList();
			Save(file);
			return true;
		}

		/// <summary>The last computed forecasts of the named series (those that have one).</summary>
		public IEnumerable<ForecastSerie> GetForecasts(string dataset, string[] serieNames)
		{
			return Load(dataset).Forecasts.Where(f => serieNames.Contains(f.Name)).ToArray();
		}

		static DateTime Add(DateTime time, string period, int count)
		{
			switch (period)
			{
				case "quarterhour": return time.AddMinutes(15 * count);
				case "halfhour": return time.AddMinutes(30 * count);
				case "hour": return time.AddHours(count);
				case "day": return time.AddDays(count);
				case "week": return time.AddDays(7 * count);
				default: return time.AddMonths(count);
			}
		}

		/// <summary>Periods in one season: a week of the periods up to a day, a year of weeks or months.</summary>
		static int Season(string period)
		{
			switch (period)
			{
				case "quarterhour": return 4 * 24 * 7;
				case "halfhour": return 2 * 24 * 7;
				case "hour": return 24 * 7;
				case "day": return 7;
				case "week": return 52;
				case "month": return 12;
				default: throw new ArgumentException("Not a supported period: " + period);
			}
		}
	}
}
