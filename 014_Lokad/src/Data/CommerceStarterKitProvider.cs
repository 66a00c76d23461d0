/*
 * Reads per-product daily sales and best-selling product ids from a SQL Server database with
 * CSK_Store_* tables, counting only products whose status id is at most 5. GetDailySales pages
 * over products and streams rows ordered by product and day. It folds each product's rows into one
 * SalesEntry, whose quantities come from the base class's ConvertToEquispaced, anchored on
 * yesterday. Each query opens its own connection from the stored connection string, so an instance
 * keeps no other state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;

namespace Lokad.Data {
	/// <summary>
	/// Sales provider for the Commerce Starter Kit.
	/// </summary>
	public class CommerceStarterKitProvider : SalesProviderBase {
		/// <summary>
		/// Set once by a constructor, and each query opens a fresh connection from it.
		/// </summary>
		private string _connectionString;

		/// <summary>
		/// Initializes a new instance of the <see cref="CommerceStarterKitProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public CommerceStarterKitProvider(IDictionary config) {
			// The config dictionary must hold the connection string's name as a string; the string
			// itself is then looked up in the application's connectionStrings section.
			if (!(config["connectionStringName"] is string))
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			string connectionStringName = (string)config["connectionStringName"];
			_connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="CommerceStarterKitProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public CommerceStarterKitProvider(string connectionString) {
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
			// Midnight of the previous local day, handed back so the caller knows the date the
			// series were aligned to.
			yesterday = DateTime.Now.Date.AddDays(-1);

			using(SqlConnection connection = new SqlConnection(_connectionString)) {
				connection.Open();

				// dense_rank minus one gives each product a zero-based index by sku, and all of
				// that product's day rows share it, so a page holds whole products. Each row sums
				// one product's quantity over one calendar day, with the DATEADD/DATEDIFF pair
				// truncating orderDate to midnight.
				SqlCommand command = new SqlCommand(@"
select
    ProductId,
	Sku,
	ProductName,
	OrderDate,
	Quantity
from
	(select 
        CSK_Store_Product.productID as [ProductId],
		CSK_Store_Product.sku as [Sku],
		CSK_Store_Product.productName as [ProductName],
		DATEADD(dd, DATEDIFF(dd, 0, CSK_Store_Order.orderDate), 0) as [OrderDate],
		Sum(CSK_Store_OrderItem.quantity) as [Quantity],
		dense_rank() over (order by CSK_Store_Product.sku) - 1 as [RowNumber]
	from
		CSK_Store_Product
	inner join
		CSK_Store_OrderItem on CSK_Store_OrderItem.productID = CSK_Store_Product.productID
	inner join
		CSK_Store_Order on CSK_Store_Order.orderID = CSK_Store_OrderItem.orderID
	inner join
		CSK_Store_ProductStatus on CSK_Store_ProductStatus.statusID = CSK_Store_Product.statusID
	where
		CSK_Store_ProductStatus.statusID <= 5
	group by
		DATEADD(dd, DATEDIFF(dd, 0, CSK_Store_Order.orderDate), 0),
        CSK_Store_Product.productId,
		CSK_Store_Product.sku,
		CSK_Store_Product.productName
	) as DailySales
where
	RowNumber >= @FirstRowNumber and
    RowNumber < @LastRowNumber
order by
	Sku, OrderDate;

set @RowCount = (select count(distinct CSK_Store_OrderItem.productID) from CSK_Store_OrderItem);
", connection);
				command.Parameters.AddWithValue("@FirstRowNumber", startIndex);
				// The upper rank is exclusive: startIndex 20 with pageSize 10 returns the products
				// ranked 20 to 29.
				command.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
				// Set after the select to the count of products sold; readable
				// only after the reader closes.
				command.Parameters.Add("@RowCount", SqlDbType.BigInt);
				command.Parameters["@RowCount"].Direction = ParameterDirection.Output;

				using(SqlDataReader reader = command.ExecuteReader()) {
					// This is the entry being filled. It stays null until the first row, and if
					// the page is empty it is still null after the loop, so nothing is added.
					SalesEntry salesEntry = null;
					List<DateTime> salesDates = new List<DateTime>();
					List<double> salesQuantities = new List<double>();

					while(reader.Read()) {
						if (salesEntry == null)
							salesEntry = GetEntry(reader);
						SalesEntry currentEntry = GetEntry(reader);
						// Rows arrive sorted by Sku and then date, so a change of ProductId ends
						// the previous product: its collected days are converted and added, and
						// the lists restart for the new product.
						if (salesEntry.ProductId != currentEntry.ProductId) {
							salesEntry.Quantities = ConvertToEquispaced(salesDates, salesQuantities, yesterday);
							salesHistory.Add(salesEntry);
							salesEntry = currentEntry;
							salesDates.Clear();
							salesQuantities.Clear();
						}
						salesDates.Add((DateTime)reader["OrderDate"]);
						// SQL Server's SUM over the int quantity column yields int, so the value
						// is unboxed as int before it widens to double.
						salesQuantities.Add((int)reader["Quantity"]);
					}
					// Flushes the last product, since no following row closes it.
					if(salesEntry != null) {
						salesEntry.Quantities = ConvertToEquispaced(salesDates, salesQuantities, yesterday);
						salesHistory.Add(salesEntry);
						salesDates.Clear();
						salesQuantities.Clear();
					}
				}

				// The output parameter is bigint, so it unboxes as long before it narrows to int.
				// It counts distinct product ids across all order items, not just the page.
				return (int) ((long) command.Parameters["@RowCount"].Value);
			}
		}

		/// <summary>
		/// Returns up to topProductCount product ids as strings, ranked by total quantity sold,
		/// with ties going to the higher ProductId, under the same status filter as the daily
		/// query.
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
        CSK_Store_Product.productID as [ProductId],
		Sum(CSK_Store_OrderItem.quantity) as [Quantity]
	from
		CSK_Store_Product
	inner join
		CSK_Store_OrderItem on CSK_Store_OrderItem.productID = CSK_Store_Product.productID
	inner join
		CSK_Store_Order on CSK_Store_Order.orderID = CSK_Store_OrderItem.orderID
	inner join
		CSK_Store_ProductStatus on CSK_Store_ProductStatus.statusID = CSK_Store_Product.statusID
	where
		CSK_Store_ProductStatus.statusID <= 5
	group by
        CSK_Store_Product.productId
	) as TotalSales
order by
	Quantity desc, ProductId desc;

", connection);
				command.Parameters.AddWithValue("@TopProductCount", topProductCount);

				using(SqlDataReader reader = command.ExecuteReader()) {
					List<string> affectedProducts = new List<string>();
					while(reader.Read()) {
						affectedProducts.Add(((int)reader["ProductId"]).ToString());
					}
					return affectedProducts;
				}
			}
		}

		/// <summary>
		/// Builds an entry from the current row's product columns only; quantities are attached
		/// once all of the product's rows are read.
		/// </summary>
		private SalesEntry GetEntry(SqlDataReader reader) {
			return new SalesEntry{
				ProductId = ((int)reader["ProductId"]).ToString(),
				ProductName = (string) reader["ProductName"],
				Sku = (string) reader["Sku"]
			};
		}
	}
}
