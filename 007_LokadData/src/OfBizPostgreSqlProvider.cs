/*
 * Reads OFBiz sales order lines from PostgreSQL through Npgsql and hands each product's daily
 * totals to ConvertToEquispaced. The SalesLines fragment holds the shared FROM and WHERE. It is
 * spliced into the paging subquery, the product count and the top-product query, so all three
 * filter lines the same way. GetDailySales reads a page of products summed per day and folds the
 * rows into SalesEntry objects, then reuses its command for the total count. Each call opens its
 * own connection.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Collections.Generic;
using Npgsql;

namespace Lokad.Data
{
	/// <summary>
	/// A sales provider that reads the Apache OFBiz ERP PostgreSQL database: sales order lines in
	/// order_item, sales orders and their date in order_header, names in product. Cancelled
	/// orders and cancelled lines are left out.
	/// </summary>
	[SalesProvider("OFBiz under PostgreSQL", ConnectionString = "[Sample string] Server=127.0.0.1;Port=5432;User Id=ofbiz;Password=ofbiz;Database=ofbiz;",
	   Option = "")]
	public class OfBizPostgreSqlProvider : SalesProviderBase
	{
		/// <summary>
		/// Begins with FROM, so it is appended directly after a select list. It keeps only sales
		/// orders and drops cancelled orders and cancelled lines.
		/// </summary>
		const string SalesLines = @"
                    FROM
	                    order_item a
                    INNER JOIN order_header b ON
	                    b.order_id = a.order_id
                    WHERE
	                    b.order_type_id = 'SALES_ORDER' AND
	                    b.status_id <> 'ORDER_CANCELLED' AND
	                    a.status_id <> 'ITEM_CANCELLED'";

		/// <summary>
		/// Set by a constructor and read by every query.
		/// </summary>
		string _connectionString = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="OfBizPostgreSqlProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public OfBizPostgreSqlProvider(IDictionary config)
		{
			// A missing or non-string 'connectionStringName' value throws before the configuration
			// lookup.
			if (!(config["connectionStringName"] is string))
			{
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			}

			string connectionStringName = (string)config["connectionStringName"];
			this._connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OfBizPostgreSqlProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public OfBizPostgreSqlProvider(string connectionString)
		{
			this._connectionString = connectionString;
		}

		/// <summary>
		/// Queries the OFBiz database for a page of daily product sales.
		/// </summary>
		/// <returns>The total number of products with sales.</returns>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(this._connectionString))
			{
				connection.Open();

				// Inside IN, the alias a refers to the subquery's own order_item. LIMIT with
				// OFFSET picks the page by product, so pageSize 50 and startIndex 100 give the
				// 101st to 150th sold id, and every day of a product stays together. GROUP BY
				// lists product_name and internal_name because PostgreSQL requires every
				// non-aggregated selected column there. ORDER BY 1,4 sorts by product then date,
				// which the loop relies on.
				NpgsqlCommand command = new NpgsqlCommand(@"
                    SELECT
	                    a.product_id AS ProductId,
	                    a.product_id AS Sku,
	                    coalesce(p.product_name, p.internal_name) AS ProductName,
	                    date(b.order_date) AS OrderDate,
	                    SUM(a.quantity) AS Quantity
                    FROM
	                    order_item a
                    INNER JOIN order_header b ON
	                    b.order_id = a.order_id
                    INNER JOIN product p ON
	                    p.product_id = a.product_id
                    WHERE
	                    b.order_type_id = 'SALES_ORDER' AND
	                    b.status_id <> 'ORDER_CANCELLED' AND
	                    a.status_id <> 'ITEM_CANCELLED' AND
	                    a.product_id IN (
		                    SELECT DISTINCT a.product_id" + SalesLines + @"
		                    ORDER BY a.product_id
		                    LIMIT @PageSize OFFSET @StartIndex)
                    GROUP BY
	                    a.product_id,
	                    p.product_name,
	                    p.internal_name,
	                    date(b.order_date)
                    ORDER BY
	                    1,4;
                ", connection);
				// Npgsql matches these to @PageSize and @StartIndex by name, so the order they are
				// added in does not matter.
				command.Parameters.AddWithValue("PageSize", pageSize);
				command.Parameters.AddWithValue("StartIndex", startIndex);
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					SalesEntry currentEntry = null;
					List<DateTime> orderDates = new List<DateTime>();
					List<double> quantities = new List<double>();
					while (reader.Read())
					{
						// The first row seeds the current entry, so no product change is seen on
						// it.
						if (currentEntry == null)
						{
							currentEntry = GetEntry(reader);
						}

						SalesEntry readerEntry = GetEntry(reader);
						// A changed ProductId closes the previous product: its series is converted
						// and stored, and the lists are cleared.
						if (currentEntry.ProductId != readerEntry.ProductId)
						{
							currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
							salesHistory.Add(currentEntry);
							currentEntry = readerEntry;

							orderDates.Clear();
							quantities.Clear();
						}

						orderDates.Add((DateTime)reader["OrderDate"]);
						quantities.Add(Convert.ToDouble(reader["Quantity"]));
					}

					// Flushes the last product, which no later row closes; with no rows nothing is
					// added.
					if (currentEntry != null)
					{
						currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
						salesHistory.Add(currentEntry);
					}
				}
				// Counts distinct products over the same lines, with no paging; the parameters are
				// cleared because this text uses none.
				command.CommandText = "SELECT count(DISTINCT a.product_id)" + SalesLines;
				command.Parameters.Clear();
				// count returns a boxed long, which has to be unboxed as long before narrowing to
				// int.
				return (int)(long)command.ExecuteScalar();
			}
		}

		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(this._connectionString))
			{
				connection.Open();

				// ORDER BY 2 desc, 1 sorts by summed quantity and then by id, so ties come back in
				// a stable order.
				NpgsqlCommand command = new NpgsqlCommand(@"
                    SELECT
	                    a.product_id AS ProductId,
	                    SUM(a.quantity) AS Quantity" + SalesLines + @"
                    GROUP BY
	                    a.product_id
                    ORDER BY
	                    2 desc, 1
                    LIMIT @TopProductCount;
                ", connection);
				command.Parameters.AddWithValue("TopProductCount", topProductCount);

				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					List<String> products = new List<String>();
					while (reader.Read())
					{
						products.Add(reader["ProductId"].ToString());
					}

					return products;
				}
			}
		}

		/// <summary>
		/// 'as string' yields null for a NULL name or SKU instead of throwing.
		/// </summary>
		private SalesEntry GetEntry(NpgsqlDataReader reader)
		{
			return new SalesEntry()
			{
				ProductId = reader["ProductId"].ToString(),
				ProductName = reader["ProductName"] as string,
				Sku = reader["Sku"] as string
			};
		}
	}
}
