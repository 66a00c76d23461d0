// Stands in for the data types of the forecasting service's API v3 client library (Lokad.Forecasting.Client).
using System;

namespace Lokad.Forecasting.Client
{
	/// <summary>A named set of series forecast over <see cref="Horizon"/> periods of <see cref="Period"/>
	/// ("quarterhour", "halfhour", "hour", "day", "week" or "month").</summary>
	public class Dataset
	{
		public string Name { get; set; }
		public int Horizon { get; set; }
		public string Period { get; set; }
	}

	public class TimeSerie
	{
		public string Name { get; set; }
		public string[] Tags { get; set; }
		public EventValue[] Events { get; set; }
		public TimeValue[] Values { get; set; }
	}

	public class TimeValue
	{
		public DateTime Time { get; set; }
		public double Value { get; set; }
	}

	public class EventValue
	{
		public DateTime Time { get; set; }
		public DateTime KnownSince { get; set; }
		public string[] Tags { get; set; }
	}

	/// <summary>A forecast value; <see cref="Accuracy"/> is one less the model's mean absolute percentage error
	/// over the serie's history (as a fraction).</summary>
	public class ForecastValue
	{
		public DateTime Time { get; set; }
		public double Value { get; set; }
		public double Accuracy { get; set; }
	}

	public class ForecastSerie
	{
		public string Name { get; set; }
		public ForecastValue[] Values { get; set; }
	}

	public static class ForecastingApiValidators
	{
		/// <summary>Names of datasets, series and tags: 1 to 32 letters or digits.</summary>
		public static bool IsValidApiName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.Length > 32)
				return false;
			foreach (char c in name)
				if (c > 127 || !char.IsLetterOrDigit(c))
					return false;
			return true;
		}
	}
}

namespace Lokad.Forecasting.Client.Extensions
{
	public static class ApiNameExtensions
	{
		public static bool IsValidApiName(this string name)
		{
			return ForecastingApiValidators.IsValidApiName(name);
		}
	}
}
