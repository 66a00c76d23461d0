/*
 * Reads daily sales from a SmileHouse MySQL database, one page of products at a time.
 * GetDailySales selects a page of distinct product IDs, sums basket quantities per product per
 * order day, and folds each product's rows into an equispaced daily array. It returns the total
 * count of distinct products so callers can keep paging. GetTopProducts ranks products by total
 * quantity sold. Each call opens and disposes its own connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using MySql.Data.MySqlClient;

namespace Lokad.Data
{
	/// <summary>
	/// Provider for querying daily sales from SmileHouse under MySQL database.
	/// </summary>
	[SalesProvider(
		"SmileHouse under MySQL", 
		ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;",
		Option = "")]
	public class SmilehouseProvider : SalesProviderBase
	{
		#region Private Fields
		private string _connectionString;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructor used by the ordinary config initializer.
		/// </summary>
		/// <param name="config"></param>
		public SmilehouseProvider(IDictionary config)
		{
			// The config entry must be a string naming an entry in the application's connection
			// strings; a missing or non-string value throws here.
			if (!(config["connectionStringName"] is string))
			{
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			}
			string connectionStringName = (string)config["connectionStringName"]; 
			_connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
		}

		/// <summary>
		/// Constructor providing the connection string directly.
		/// </summary>
		/// <param name="connectionString"></param>
		public SmilehouseProvider(string connectionString)
		{
			_connectionString = connectionString;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Retrieve daily sales starting at the specified index.
		/// </summary>
		/// <param name="pageSize"></param>
		/// <param name="startIndex"></param>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{
			using (MySqlConnection connection = new MySqlConnection(_connectionString))
            {
                connection.Open();

                // load the page of products
                string cmdText =

@"
CREATE TEMPORARY TABLE PagedProducts
SELECT DISTINCT
	basket.productId
FROM
	basket
ORDER BY
	basket.productId
LIMIT
	?StartIndex, ?PageSize;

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
    PagedProducts ON PagedProducts.productId = basket.productId
GROUP BY
	ProductId, OrderDate
ORDER BY
	ProductId, OrderDate;

DROP TABLE PagedProducts;
";
                MySqlCommand cmd = new MySqlCommand(cmdText, connection);
                cmd.Parameters.AddWithValue("?StartIndex", startIndex);
                cmd.Parameters.AddWithValue("?PageSize", pageSize);
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    // currEntry is the product whose daily rows are being gathered into dates and
                    // quantities.
                    SalesEntry currEntry = null;
                    List<DateTime> dates = new List<DateTime>();
					List<double> quantities = new List<double>();
                    while (reader.Read())
                    {
                        if (currEntry == null)
                            currEntry = GetEntry(reader);

                        // A new row entry is built only to compare product IDs. When the ID
                        // changes, the previous product's rows are flushed and this row becomes
                        // the current entry.
                        SalesEntry row = GetEntry(reader);
                        if (currEntry.ProductId != row.ProductId)
                        {
                            currEntry.Quantities = SalesProviderBase.ConvertToEquispaced(
								dates, quantities, yesterday);
                            salesHistory.Add(currEntry);
                            currEntry = row;
                            dates.Clear();
							quantities.Clear();
                        }

						// SUM of quantities comes back as a boxed decimal, so the value must be
						// unboxed as decimal before it is converted to double.
						dates.Add((DateTime)reader["OrderDate"]);
						quantities.Add((double)(decimal)reader["Quantity"]);
                    }

                    // The last product never sees an ID change, so it is flushed here. An empty
                    // result adds nothing.
                    if (currEntry != null)
                    {
                        currEntry.Quantities = SalesProviderBase.ConvertToEquispaced(
							dates, quantities, yesterday);
                        salesHistory.Add(currEntry);
                        dates.Clear();
						quantities.Clear();
                    }
                }

                // The count covers every product in basket, not just the page, and this count is
                // what the method returns. Parameters are cleared because the new text has none.
                cmd.CommandText =
@"
SELECT COUNT(*) FROM
(
    SELECT DISTINCT
        basket.productId
    FROM
        basket
) AS T
";
                cmd.Parameters.Clear();
                object result = cmd.ExecuteScalar();
                // COUNT(*) is boxed as a long and is narrowed to int.
                return (int)(long)result;
            }
		}

		/// <summary>
		/// Return product IDs for the top sales within the scope
		/// defined by the provider.
		/// </summary>
		/// <param name="topProductCount"></param>
		/// <returns></returns>
		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			using (MySqlConnection connection = new MySqlConnection(this._connectionString))
            {
                connection.Open();
                // Totals are taken over all orders, with no date limit, and then sorted from the
                // highest total down.
                string cmdText =

@"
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
";
                MySqlCommand cmd = new MySqlCommand(cmdText, connection);
                cmd.Parameters.AddWithValue("?TopProductCount", topProductCount);
                using (MySqlDataReader reader = cmd.ExecuteReader())
                {
                    List<string> result = new List<string>();
                    while (reader.Read())
                        result.Add(reader["ProductId"].ToString());
                    return result;
                }
            }
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Quantities is left unset here; GetDailySales fills it once all of the product's rows
		/// have been read.
		/// </summary>
		private SalesEntry GetEntry(MySqlDataReader reader)
		{
			return new SalesEntry
			{
				ProductId = reader["ProductId"].ToString(),
				ProductName = (string)reader["ProductName"],
				Sku = (string)reader["Sku"]
			};
		}
		#endregion
	}
}
