/*
 * Reads per-product daily sales and best-selling product ids from a MySQL shop database with
 * basket, ordr and product tables. GetDailySales first counts every product that has sales, then
 * pages over distinct product ids. It groups each product's basket rows by order day and folds
 * them into SalesEntry objects, whose quantities come from the base class's ConvertToEquispaced,
 * anchored on yesterday. Each call opens and disposes its own connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;

namespace Lokad.Data {
	/// <summary>
	/// Sales provider for the Smilehouse shop database.
	/// </summary>
	public class SmilehouseProvider : SalesProviderBase {
		/// <summary>
		/// Set once by a constructor, and each query opens a fresh connection from it.
		/// </summary>
		private string _connectionString;

		/// <summary>
		/// Initializes a new instance of the <see cref="SmilehouseProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public SmilehouseProvider(IDictionary config) {
			// The config dictionary must hold the connection string's name as a string; the string
			// itself is read from the application's connectionStrings section.
			if (!(config["connectionStringName"] is string))
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			string connectionStringName = (string)config["connectionStringName"];
			_connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="SmilehouseProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public SmilehouseProvider(string connectionString) {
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
			// Midnight of the previous local day, passed back so the caller knows the date the
			// series end on.
			yesterday = DateTime.Now.Date.AddDays(-1);

			using(MySqlConnection connection = new MySqlConnection(_connectionString)) {
				connection.Open();

				// LIMIT pages over distinct products, so all rows of one product stay on one page.
				MySqlCommand command = new MySqlCommand(@"
SELECT
    basket.productId AS ProductId,
	basket.itemCode AS Sku,
	product.name AS ProductName,
	DATE(ordr.creationTime) AS OrderDate,
	SUM(basket.quantity) AS Quantity
FROM
    basket
INNER JOIN
	ordr ON basket.orderId = ordr.id
INNER JOIN
    product ON basket.productId = product.id
INNER JOIN
	(SELECT DISTINCT pb.productId FROM basket pb
	INNER JOIN ordr po ON pb.orderId = po.id
	INNER JOIN product pp ON pb.productId = pp.id
	ORDER BY pb.productId
	LIMIT ?StartIndex, ?PageSize) AS page ON basket.productId = page.productId
GROUP BY
	ProductId, OrderDate
ORDER BY
	ProductId, OrderDate
", connection);
				// MySQL LIMIT takes an offset and then a count: startIndex 20 with pageSize 10
				// picks the 21st to 30th product id in ascending order, and the outer query
				// returns every day row of just those products.
				command.Parameters.Add("?StartIndex", startIndex);
				command.Parameters.Add("?PageSize", pageSize);
				// This method returns the total count of products that have sales.
				MySqlCommand countCommand = new MySqlCommand(@"
SELECT
	COUNT(DISTINCT basket.productId)
FROM
    basket
INNER JOIN
	ordr ON basket.orderId = ordr.id
INNER JOIN
    product ON basket.productId = product.id
", connection);
				// Executed before the data reader is opened on the same connection. It uses the
				// same joins as the page query, so the total matches the set of products that
				// paging walks through.
				int productCount = Convert.ToInt32(countCommand.ExecuteScalar());
				using(MySqlDataReader reader = command.ExecuteReader()) {
					SalesEntry salesEntry = null;
					List<DateTime> salesDates = new List<DateTime>();
					List<double> salesQuantities = new List<double>();

					while(reader.Read()) {
						if (salesEntry == null)
							salesEntry = GetEntry(reader);
						SalesEntry currentEntry = GetEntry(reader);
						// Rows come ordered by ProductId and then date, so a changed id closes the
						// previous product: its days are converted and added, and the lists
						// restart for the new product.
						if (salesEntry.ProductId != currentEntry.ProductId) {
							salesEntry.Quantities = ConvertToEquispaced(salesDates, salesQuantities, yesterday);
							salesHistory.Add(salesEntry);
							salesEntry = currentEntry;
							salesDates.Clear();
							salesQuantities.Clear();
						}
						salesDates.Add((DateTime)reader["OrderDate"]);
						salesQuantities.Add((double)reader["Quantity"]);
					}
					// Flushes the last product, since no later row closes it; an empty page leaves
					// salesEntry null and adds nothing.
					if(salesEntry != null) {
						salesEntry.Quantities = ConvertToEquispaced(salesDates, salesQuantities, yesterday);
						salesHistory.Add(salesEntry);
						salesDates.Clear();
						salesQuantities.Clear();
					}
				}

				return productCount;
			}
		}

		/// <summary>
		/// Returns up to topProductCount product ids as strings, ranked by the sum of quantity over
		/// every basket row. Products with equal totals come back in no fixed order.
		/// </summary>
		public override ICollection<string> GetTopProducts(int topProductCount) {
			using(MySqlConnection connection = new MySqlConnection(_connectionString)) {
				connection.Open();
				MySqlCommand command = new MySqlCommand(@"
SELECT
    basket.productId AS ProductId,
	SUM(basket.quantity) AS Quantity
FROM
    basket
GROUP BY
	ProductId
ORDER BY
	Quantity DESC
LIMIT
	?TopProductCount
", connection);
				command.Parameters.Add("?TopProductCount", topProductCount);

				using(MySqlDataReader reader = command.ExecuteReader()) {
					List<string> affectedProducts = new List<string>();
					while(reader.Read()) {
						affectedProducts.Add(reader["ProductId"].ToString());
					}

					return affectedProducts;
				}
			}
		}
		/// <summary>
		/// Builds an entry from the current row's product columns only; quantities are attached
		/// once all of that product's rows have been read.
		/// </summary>
		private SalesEntry GetEntry(MySqlDataReader reader) {
			return new SalesEntry {
				ProductId = reader["ProductId"].ToString(),
				ProductName = (string)reader["ProductName"],
				Sku = (string)reader["Sku"],
			};
		}
	}
}
