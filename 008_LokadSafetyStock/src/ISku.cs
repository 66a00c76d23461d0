using System;
using Lokad.Web.Services;

namespace Lokad.SafetyStock
{
    /// <summary>
    /// Represents a business entity as known by <see cref="CalculatorModel"/>
    /// to serve safety stock calculation.
    /// </summary>
    public interface ISku
    {
        /// <summary>
        /// SKU identifier.
        /// read-only. set once.
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// SKU name used for forecast. read - write.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// SKU product name. read - write.
        /// </summary>
        string ProductName { get; set; }

        /// <summary>
        /// Is the Sku forecasted or not forecasted? read - write.
        /// </summary>
        bool IsForecasted { get; set; }

        /// <summary>
        /// Historical demand. read - write.
        /// </summary>
        TimeValue[] PastDemand { get; set; }

        /// <summary>
        /// Future demand. read - write
        /// </summary>
        TimeValue[] FutureDemand { get; set; }

        /// <summary>
        /// Mean Absolute Percentage Error
        /// </summary>
        double? Mape { get; set; }

        /// <summary>
        /// Quantity in stock of the given sku.
        /// Read - write
        /// </summary>
        double? StockOnHand { get; set; }

        /// <summary>
        /// Stock cover is the total duration in time that the current
        /// stock on hand can be used to fulfill the demand.
        /// read - write.
        /// </summary>
        TimeSpan? StockCover { get; set; }

        /// <summary>
        /// Supplier for this sku. read - write.
        /// </summary>
        string Supplier { get; set; }

        /// <summary>
        /// Service level constrain (in percentages) that evaluates the
        /// best compromise between storage and ordering costs.
        /// </summary>
        double? ServiceLevel { get; set; }

        /// <summary>
        /// Lead-time is the time taken to ship products (in timespan) for a 
        /// given supplier; the delivery time is the time taken after goods has
        /// arrived at premises for the goods to be moved to where it is needed.
        /// </summary>
        TimeSpan? LeadTime { get; set; }

        /// <summary>
        /// reorder point is the level of stock that triggers replenishment of that item.
        /// </summary>
        int? ReorderPoint { get; set; }
    }
}
