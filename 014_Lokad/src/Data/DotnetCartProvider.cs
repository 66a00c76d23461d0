using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

namespace Lokad.Data {
	/// <summary>
	/// Sales provider for DotNetCart.
	/// </summary>
	public class DotnetCartProvider : SalesProviderBase {
		/// <summary>
		/// Set once by a constructor and opened fresh for each query, so no connection outlives a
		/// call.
		/// </summary>
		private string _connectionString;

		/// <summary>
		/// Initializes a new instance of the <see cref="DotnetCartProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public DotnetCartProvider(IDictionary config) {
			// A missing key or a non-string value both fail here, before the connection string
			// lookup.
			if (!(config["connectionStringName"] is string))
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			string connectionStringName = (string)config["connectionStringName"];
			// Indexing an unknown name yields null, so a bad name fails here with a null reference
			// rather than an argument error.
			_connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="DotnetCartProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public DotnetCartProvider(string connectionString) {
			_connectionString = connectionString;
		}

		/// <summary>
		/// Gets the daily sales.
		/// </summary>
		/// <param name="pageSize">Size of the page.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="salesHistory">The sales history.</param>
		/// <param name="yesterday">The yesterday.</param>
		/// <returns>Total product count.</returns>
		public override int GetDailySales(
			int pageSize,
			int startIndex,
			IList<SalesEntry> salesHistory,
			out DateTime yesterday) {
			// Local midnight of the previous day; each per-product series is filled up to this
			// date.
			yesterday = DateTime.Now.Date.AddDays(-1);

			using(SqlConnection connection = new SqlConnection(_connectionString)) {
				connection.Open();

				// Row numbers count products ordered by ItemID, so a page holds whole products.
				SqlCommand command = new SqlCommand(@"
select
    ProductId,
	Sku,
	ProductName,
	OrderDate,
	Quantity
from
	(select 
        Items.ItemID as [ProductId],
        Items.ItemID as [Sku],
		Items.[Name] as [ProductName],
		DATEADD(dd, DATEDIFF(dd, 0, Orders.OrderDate), 0) as [OrderDate],
		Sum(OrderItems.Quantity) as [Quantity],
		dense_rank() over (order by Items.ItemID) - 1 as [RowNumber]
	from
		Items
	inner join
		OrderItems on OrderItems.ItemID = Items.ItemID
	inner join
		Orders on Orders.OrderID = OrderItems.OrderID
	where
		Items.Disabled = 0
	group by
		DATEADD(dd, DATEDIFF(dd, 0, Orders.OrderDate), 0),
        Items.ItemID,
		Items.[Name]
	) as DailySales
where
	RowNumber >= @FirstRowNumber and
    RowNumber < @LastRowNumber
order by
	ProductId, OrderDate;

set @RowCount = (select count(distinct OrderItems.ItemID) from OrderItems);
", connection);
				// Rows from startIndex inclusive to startIndex + pageSize exclusive; with 0 and 50
				// the page is rows 0 to 49.
				command.Parameters.AddWithValue("@FirstRowNumber", startIndex);
				command.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
				// Filled after the select with the count of items sold,
				// and it is readable only once the reader is closed.
				command.Parameters.Add("@RowCount", SqlDbType.BigInt);
				command.Parameters["@RowCount"].Direction = ParameterDirection.Output;

				using(SqlDataReader reader = command.ExecuteReader()) {
					SalesEntry salesEntry = null;
					List<DateTime> salesDates = new List<DateTime>();
					List<double> salesQuantities = new List<double>();

					// Rows arrive sorted by product then date, so a change of ProductId marks the
					// end of one product's run.
					while(reader.Read()) {
						// The first row seeds the current entry; the same row is then read again
						// as currentEntry and matches it.
						if (salesEntry == null)
							salesEntry = GetEntry(reader);
						SalesEntry currentEntry = GetEntry(reader);
						if (salesEntry.ProductId != currentEntry.ProductId) {
							// Dates and quantities gathered so far become a day-by-day series
							// ending at yesterday.
							salesEntry.Quantities = ConvertToEquispaced(salesDates, salesQuantities, yesterday);
							salesHistory.Add(salesEntry);
							salesEntry = currentEntry;
							salesDates.Clear();
							salesQuantities.Clear();
						}
						salesDates.Add((DateTime)reader["OrderDate"]);
						// The cast is unboxing, so the summed Quantity column must come back as
						// int or this throws.
						salesQuantities.Add((int)reader["Quantity"]);
					}
					// Flushes the last product, which the loop never closes; an empty page adds
					// nothing.
					if(salesEntry != null) {
						salesEntry.Quantities = ConvertToEquispaced(salesDates, salesQuantities, yesterday);
						salesHistory.Add(salesEntry);
						salesDates.Clear();
						salesQuantities.Clear();
					}
				}

				// Read after the reader's using block, when the output parameter has been set.
				return (int) ((long) command.Parameters["@RowCount"].Value);
			}
		}

		/// <summary>
		/// Ties on total quantity fall back to the higher ItemID, so the order is stable between
		/// calls.
		/// </summary>
		public override ICollection<string> GetTopProducts(int topProductCount) {
			using(SqlConnection connection = new SqlConnection(_connectionString)) {
				connection.Open();

				SqlCommand command = new SqlCommand(@"
select
    Top (@TopProductCount)
    ProductId
from
	(select 
        Items.ItemID as [ProductId],
		Sum(OrderItems.Quantity) as [Quantity]
	from
		Items
	inner join
		OrderItems on OrderItems.ItemID = Items.ItemID
	inner join
		Orders on Orders.OrderID = OrderItems.OrderID
	where
		Items.Disabled = 0
	group by
        Items.ItemID
	) as TotalSales
order by
	Quantity desc, ProductId desc;

", connection);
				command.Parameters.AddWithValue("@TopProductCount", topProductCount);

				using(SqlDataReader reader = command.ExecuteReader()) {
					List<string> affectedProducts = new List<string>();
					while(reader.Read()) {
						affectedProducts.Add(reader["ProductId"].ToString());
					}
					return affectedProducts;
				}
			}
		}

		/// <summary>
		/// ItemID stands in for both ProductId and Sku, read as a string.
		/// </summary>
		private SalesEntry GetEntry(SqlDataReader reader) {
			SalesEntry entry = new SalesEntry();
			entry.ProductId = reader["ProductId"].ToString();
			entry.ProductName = (string) reader["ProductName"];
			entry.Sku = entry.ProductId;
			return entry;
		}
	}
}
