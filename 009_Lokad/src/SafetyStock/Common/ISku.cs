using System;
using Lokad.Api.Legacy;
using Lokad.Forecasting.Client;


namespace Lokad.SafetyStock.Common
{
	/// <summary>
	/// Generic SKU abstraction which can be specialized for different systems.
	/// </summary>
	public interface ISku
	{
		string Identifier { get; }
        string Name { get; set; }
        string ProductName { get; set; }

	    bool IsForecasted { get; set; }

        /// <remarks>
        /// Can be empty, but never <c>null</c>.
        /// </remarks>
        TimeValue[] PastDemand { get; set; }

        /// <remarks>
        /// Can be empty, but never <c>null</c>.
        /// </remarks>
        ForecastValue[] FutureDemand { get; set; }
        
        /// <remarks>
        /// Can be empty, but never <c>null</c>.
        /// </remarks>
        string[] Tags { get; set; }

        EventValue[] Events { get; set; }

	    double? Mape { get; }

        /// <summary>
        /// Stock On Hand, expected to be corrected by open, unconfirmed orders to be received,
        /// expected to be sold or otherwise removed in the nearest future: customers returns
        /// which are promised to be paid immidiately, regulated markets' zero-dated best before
        /// expirations etc.
        /// </summary>
        double? StockOnHand { get; set; }
        TimeSpan? StockCover { get; set; }

        string Supplier { get; set; }
        double? ServiceLevel { get; set; }
        TimeSpan? LeadTime { get; set; }
        int? ReorderPoint { get; set; }
	}
}
