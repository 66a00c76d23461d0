using System;
using Lokad.Forecasting.Client;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// A SKU of the report: what the inventory adapter gave, its demand and its computed figures.
	/// </summary>
	[Serializable]
	public class Sku : ISku
	{
		TimeValue[] _pastDemand = new TimeValue[0];
		ForecastValue[] _futureDemand = new ForecastValue[0];
		string[] _tags = new string[0];

		public Sku(string identifier)
		{
			Enforce.Argument(() => identifier);
			Identifier = identifier;
			IsForecasted = true;
			Events = new EventValue[0];
		}

		public string Identifier { get; private set; }
		public string Name { get; set; }
		public string ProductName { get; set; }
		public bool IsForecasted { get; set; }

		public TimeValue[] PastDemand
		{
			get { return _pastDemand; }
			set { _pastDemand = value ?? new TimeValue[0]; }
		}

		public ForecastValue[] FutureDemand
		{
			get { return _futureDemand; }
			set { _futureDemand = value ?? new ForecastValue[0]; }
		}

		public string[] Tags
		{
			get { return _tags; }
			set { _tags = value ?? new string[0]; }
		}

		public EventValue[] Events { get; set; }

		/// <summary>
		/// The error of the forecast (mean absolute percentage error, as a fraction) that came
		/// with the future demand; none without a forecast.
		/// </summary>
		public double? Mape
		{
			get { return _futureDemand.Length == 0 ? (double?) null : 1 - _futureDemand[0].Accuracy; }
		}

		public double? StockOnHand { get; set; }
		public TimeSpan? StockCover { get; set; }
		public string Supplier { get; set; }
		public double? ServiceLevel { get; set; }
		public TimeSpan? LeadTime { get; set; }
		public int? ReorderPoint { get; set; }
	}
}
