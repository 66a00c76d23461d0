using System;
using System.Collections.Generic;

namespace Lokad.Data
{
	/// <summary>
	/// Help you plug-in your data.
	///
	/// Use ConnectionString and ProviderOption properties in the application's .config file.
	/// </summary>
	/// <remarks>Inherit from this class to create an ERP connector.</remarks>
	public abstract class SalesProviderBase
	{
		private static SalesProviderBase _defaultSalesProvider;

		/// <summary>
		/// Populates the list with a page of sales entries.
		/// </summary>
		/// <param name="pageSize">The page size.</param>
		/// <param name="startIndex">The index of the first entry.</param>
		/// <param name="salesHistory">The sales history list to populate.</param>
		/// <param name="yesterday">The last day of the returned history</param>
		/// <returns>The total number of entries in the data.</returns>
		/// <remarks>
		/// Use the yesterday parameter to define the last day of the returned history, the default implementation
		/// use it to try to determine if the last day of your history is complete or not.
		/// 
		/// To change this behavior change the AssumeCompleteLastPeriod property.
		/// 
		/// You can completely bypass this processing by overriding the GetYesterday method.
		/// </remarks>
		public abstract int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday);

		/// <summary>
		/// Gets product ids of top ranking products.
		/// </summary>
		/// <param name="topProductCount">The top product count.</param>
		public abstract ICollection<string> GetTopProducts(int topProductCount);

		/// <summary>
		/// Returns whether the sales data can be read from the ERP.
		/// </summary>
		public virtual bool IsAuthenticated()
		{
			try
			{
				List<SalesEntry> entries = new List<SalesEntry>();

				// poll first products where order date <= yesterday => should fail if wrong username/password
				this.GetDailySales(1, 0, entries, GetYesterday());
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the operational day used as upper limit for historical sales.
		/// </summary>
		public virtual DateTime GetYesterday()
		{
			DateTime now = DateTime.Now;
			return now.Date.AddDays(-1);
		}


		/// <summary>
		/// Gets a value indicating whether to assume that the last period in the data is complete.
		/// </summary>
		public virtual bool AssumeCompleteLastPeriod
		{
			get { return false; }
		}

		/// <summary>
		/// Converts the from sale date to upper 24 hour period boundary.
		/// </summary>
		/// <param name="orderDates">The order dates.</param>
		/// <param name="quantities">The quantities.</param>
		/// <param name="yesterday">The last day of the returned history</param>
		/// <returns>One quantity per day, from the first order date up to yesterday.</returns>
		public static double[] ConvertToEquispaced(List<DateTime> orderDates, List<double> quantities, DateTime yesterday)
		{
			// compute length and instantiate array
			DateTime firstDay = orderDates[0];
			int length = Math.Max(yesterday.Subtract(firstDay.Date).Days + 1, 0);
			double[] result = new double[length];

			int resultIndex = -1;
			int quantityIndex = 0;

			for (DateTime day = orderDates[0].Date; day.CompareTo(yesterday) <= 0; day = day.AddDays(1))
			{
				resultIndex++;
				// rows sharing a date are summed into that day
				while (quantityIndex < orderDates.Count && day.Equals(orderDates[quantityIndex].Date))
				{
					result[resultIndex] += quantities[quantityIndex++];
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the default Sales Provider.
		/// </summary>
		public static SalesProviderBase Default
		{
			get
			{
				if (_defaultSalesProvider == null)
				{
					SalesProviderBase salesProvider = (SalesProviderBase)Lokad.Configuration.ServiceProviderFactory.CreateFromConfigSection("Lokad.Web.SalesForecasting/SalesProvider");

					_defaultSalesProvider = salesProvider;
				}

				return _defaultSalesProvider;
			}
			set { _defaultSalesProvider = value; }
		}
	}
}
