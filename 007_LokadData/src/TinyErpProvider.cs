/*
 * Reads sales straight from PostgreSQL through Npgsql on every call, with no caching between
 * calls. The SalesLines fragment holds the shared FROM and WHERE, which keep only lines of orders
 * that are neither draft nor cancelled. It is reused by the paging subquery, the product count and
 * the top-product ranking, so all three count the same set of lines. GetDailySales fetches one
 * page of products with their quantities summed per order day. It then cuts the rows, which are
 * ordered by product, into one SalesEntry per product, and answers with a second count query on
 * the same connection.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Collections.Generic;
using Npgsql;

namespace Lokad.Data
{
	/// <summary>
	/// A sales provider that reads the Tiny ERP PostgreSQL database: sales order lines in
	/// sale_order_line, sales orders and their date in sale_order, codes in product_product and
	/// names in product_template. Draft and cancelled orders are left out.
	/// </summary>
	[SalesProvider("Tiny ERP under PostgreSQL", ConnectionString = "[Sample string] Server=127.0.0.1;Port=5432;User Id=tinyerp;Password=tinyerp;Database=terp;",
	   Option = "")]
	public class TinyErpProvider : SalesProviderBase
	{
		/// <summary>
		/// The fragment starts at FROM and uses the aliases a and b, so callers put a select list
		/// in front of it and may add GROUP BY, ORDER BY or LIMIT after it.
		/// </summary>
		const string SalesLines = @"
                    FROM
	                    sale_order_line a
                    INNER JOIN sale_order b ON
	                    b.id = a.order_id
                    WHERE
	                    b.state NOT IN ('draft', 'cancel')";

		string _connectionString = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="TinyErpProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public TinyErpProvider(IDictionary config)
		{
			// The name is looked up in the connectionStrings section of the application
			// configuration.
			if (!(config["connectionStringName"] is string))
			{
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			}

			string connectionStringName = (string)config["connectionStringName"];
			this._connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TinyErpProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		public TinyErpProvider(string connectionString)
		{
			this._connectionString = connectionString;
		}

		/// <summary>
		/// Queries the Tiny ERP database for a page of daily product sales.
		/// </summary>
		/// <returns>The total number of products with sales.</returns>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{
			// One connection serves both the page query and the count query, and it is disposed on
			// return.
			using (NpgsqlConnection connection = new NpgsqlConnection(this._connectionString))
			{
				connection.Open();

				// The subquery picks the page of product ids by id order, for example pageSize 2
				// and startIndex 2 give the third and fourth ids. The outer query sums quantities
				// per product and per calendar day, since date() drops the time. ORDER BY 1,4
				// keeps each product's rows together and in date order, and the reading loop below
				// relies on that.
				NpgsqlCommand command = new NpgsqlCommand(@"
                    SELECT
	                    a.product_id AS ProductId,
	                    p.default_code AS Sku,
	                    t.name AS ProductName,
	                    date(b.date_order) AS OrderDate,
	                    SUM(a.product_uom_qty) AS Quantity
                    FROM
	                    sale_order_line a
                    INNER JOIN sale_order b ON
	                    b.id = a.order_id
                    INNER JOIN product_product p ON
	                    p.id = a.product_id
                    INNER JOIN product_template t ON
	                    t.id = p.product_tmpl_id
                    WHERE
	                    b.state NOT IN ('draft', 'cancel') AND
	                    a.product_id IN (
		                    SELECT DISTINCT a.product_id" + SalesLines + @"
		                    ORDER BY a.product_id
		                    LIMIT @PageSize OFFSET @StartIndex)
                    GROUP BY
	                    a.product_id,
	                    p.default_code,
	                    t.name,
	                    date(b.date_order)
                    ORDER BY
	                    1,4;
                ", connection);
				command.Parameters.AddWithValue("PageSize", pageSize);
				command.Parameters.AddWithValue("StartIndex", startIndex);
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					// currentEntry is the product being collected; orderDates and quantities hold
					// its daily points in step.
					SalesEntry currentEntry = null;
					List<DateTime> orderDates = new List<DateTime>();
					List<double> quantities = new List<double>();
					while (reader.Read())
					{
						if (currentEntry == null)
						{
							// The first row seeds currentEntry, so the comparison below does not
							// flush an empty entry.
							currentEntry = GetEntry(reader);
						}

						SalesEntry readerEntry = GetEntry(reader);
						// A new product id means the previous product is complete: its points are
						// converted, it is added, and the lists are reset for the new one.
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

					// Flushes the last product; when the page has no rows nothing is added.
					if (currentEntry != null)
					{
						currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
						salesHistory.Add(currentEntry);
					}
				}
				// The same command is reused for the count. The parameters are cleared because
				// this text has none, and count returns a 64-bit value, hence the cast through
				// long.
				command.CommandText = "SELECT count(DISTINCT a.product_id)" + SalesLines;
				command.Parameters.Clear();
				return (int)(long)command.ExecuteScalar();
			}
		}

		/// <summary>
		/// Ranks by total product_uom_qty, highest first, with ties going to the lower product id;
		/// the ids come back as strings.
		/// </summary>
		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(this._connectionString))
			{
				connection.Open();

				NpgsqlCommand command = new NpgsqlCommand(@"
                    SELECT
	                    a.product_id AS ProductId,
	                    SUM(a.product_uom_qty) AS Quantity" + SalesLines + @"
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
		/// Reads the current row. A null name or code arrives as DBNull and becomes null through
		/// the "as" cast.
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
