/*
 * Reads daily sales history and top-selling product ids for one client from a PostgreSQL sales
 * schema through Npgsql, behind the SalesProviderBase contract.
 * ServiceProviderFactory.CreateFromConfigSection can invoke the IDictionary constructor with the
 * section's entries, minus "type". GetDailySales reads one page of products, groups their daily
 * rows into SalesEntry objects with day-by-day quantities up to yesterday, and returns the total
 * number of matching products so callers can page through all of them. Each public method opens
 * its own connection.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Collections.Generic;
using Npgsql;

namespace Lokad.Data
{
	/// <summary>
	/// A sales provider that allows data retrieval from the OpenBRAVO PostgreSQL database.
	/// </summary>
	[SalesProvider("OpenBravo under PostgreSQL", ConnectionString = "[Sample string] Server=127.0.0.1;Port=5432;User Id=openbravo;Password=openbravo;Database=openbravo;",
	   Option = "[Sample option] myCompanyId")]
	public class OpenBravoPostgreSqlProvider : SalesProviderBase
	{
		/// <summary>
		/// Set only by the constructors; each query method opens a new connection from it.
		/// </summary>
		string _connectionString = null;
		string _clientId = null;


		/// <summary>
		/// Initializes a new instance of the <see cref="OpenBravoPostgreSqlProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public OpenBravoPostgreSqlProvider(IDictionary config)
		{
			// The entry names a connection string rather than holding one; a missing key or a
			// non-string value is rejected.
			if (!(config["connectionStringName"] is string))
			{
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			}

			// store connection string
			string connectionStringName = (string)config["connectionStringName"];
			// Looked up in the application's connectionStrings section. clientId may be absent
			// from the dictionary, which leaves it null.
			this._connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;

			// store clientId
			this._clientId = (string)config["clientId"];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenBravoPostgreSqlProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="clientId">The client id.</param>
		public OpenBravoPostgreSqlProvider(string connectionString, string clientId)
		{
			// store backup data
			this._connectionString = connectionString;
			this._clientId = clientId;
		}

		/// <summary>
		/// Queries OpenBRAVO PostgreSQL database for a page of daily product sales.
		/// </summary>
		/// <param name="yesterday">Yesterday's date, considered the last historical data available.</param>
		/// <returns>The total number of products with sales.</returns>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{


			// create connection
			using (NpgsqlConnection connection = new NpgsqlConnection(this._connectionString))
			{
				// open db
				connection.Open();

				// create command to retrieve products details
				NpgsqlCommand command = new NpgsqlCommand(@"
                    SELECT 
	                    b.value as ProductId,
	                    coalesce(b.sku,b.value,'?') as Sku,
	                    b.name as ProductName,
	                    date(a.datepromised) as OrderDate,
	                    SUM(a.qtyordered) AS Quantity
                    FROM
	                    c_orderline a
                    Inner Join m_product b on
	                    a.m_product_id = b.m_product_id and 
	                    a.ad_client_id = b.ad_client_id
                    inner join c_order c on
	                    a.c_order_id = c.c_order_id and 
	                    a.ad_client_id = b.ad_client_id
                    inner join c_doctype d on
	                    c.c_doctype_id = d.c_doctype_id and 
	                    c.ad_client_id = d.ad_client_id	
                    inner join ad_client e on
                        a.ad_client_id = e.ad_client_id
                    INNER JOIN (
		                    SELECT 
			                    DISTINCT b.value
		                    FROM
			                    c_orderline a
		                    Inner Join m_product b on
			                    a.m_product_id = b.m_product_id and 
			                    a.ad_client_id = b.ad_client_id
		                    inner join c_order c on
			                    a.c_order_id = c.c_order_id and 
			                    a.ad_client_id = b.ad_client_id
		                    inner join c_doctype d on
			                    c.c_doctype_id = d.c_doctype_id and 
			                    c.ad_client_id = d.ad_client_id	
                            inner join ad_client e on
                                a.ad_client_id = e.ad_client_id
		                    where 
			                    e.value = @clientId and 
			                    a.isactive = 'Y' and 
			                    c.isactive = 'Y' and 
			                    c.issotrx = 'Y' and 
			                    c.docstatus in ('CL','CO','IP','WP') AND 
			                    d.docbasetype = 'SOO' and 
			                    d.name not in ('Proposal', 'Quotation')
		                    ORDER BY
			                    b.value 
		                    LIMIT " + pageSize + @"
			                OFFSET " + startIndex + @" ) pagedproducts ON
	                    PagedProducts.value = b.value
                    where 
	                    e.value = @clientId and 
	                    a.isactive = 'Y' and 
	                    c.isactive = 'Y' and 
	                    c.issotrx = 'Y' and 
	                    c.docstatus in ('CL','CO','IP','WP') AND 
	                    d.docbasetype = 'SOO' and 
	                    d.name not in ('Proposal', 'Quotation')
                    GROUP BY 
	                    b.value,
	                    b.sku,
	                    b.name,
	                    date(a.datepromised)
                    ORDER BY
	                    1,4;
                "
					, connection);
				// The query pages by product: the subquery sorts distinct product values and keeps
				// pageSize of them after skipping startIndex. With pageSize 10 and startIndex 20,
				// the 21st to 30th products return all their rows. Ordering by columns 1 and 4
				// groups rows by product with dates ascending, which the loop below and
				// ConvertToEquispaced need.
				command.Parameters.AddWithValue("clientId", (object)this._clientId ?? DBNull.Value);
				// create a reader
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					// Only one product is open at a time: its entry and the parallel date and
					// quantity lists grow until a row with another ProductId appears.
					SalesEntry currentEntry = null;
					List<DateTime> orderDates = new List<DateTime>();
					List<double> quantities = new List<double>();
					// retrieve the data
					while (reader.Read())
					{
						// initialize current product detail
						if (currentEntry == null)
						{
							// Runs on the first row only. The readerEntry built next has the same
							// ProductId, so no flush happens yet.
							currentEntry = GetEntry(reader);
						}

						SalesEntry readerEntry = GetEntry(reader);
						if (currentEntry.ProductId != readerEntry.ProductId)
						{
							// A change of ProductId flushes the previous product. For rows (A, day
							// 1, 2), (A, day 3, 1), (B, day 2, 5), A gets dates [day 1, day 3] and
							// quantities [2, 1], and B starts fresh after the clear. Dates past
							// yesterday add nothing to the array.
							currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
							salesHistory.Add(currentEntry);
							currentEntry = readerEntry;

							orderDates.Clear();
							quantities.Clear();
						}

						// store product id, sku, and name
						orderDates.Add((DateTime)reader["OrderDate"]);
						quantities.Add(Convert.ToDouble(reader["Quantity"]));
					}

					// last ref
					if (currentEntry != null)
					{
						// The final product is flushed after the loop because no later row
						// triggers it. An empty page leaves salesHistory unchanged.
						currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
						salesHistory.Add(currentEntry);
						orderDates.Clear();
						quantities.Clear();
					}
				}
				// The command keeps its clientId parameter, so only the text changes. The count
				// covers distinct products under the same filters without paging, and is what the
				// method returns.
				command.CommandText = @"
                    select count(1) from (
                        SELECT 
	                        DISTINCT b.value 
                        FROM
	                        c_orderline a
                        Inner Join m_product b on
	                        a.m_product_id = b.m_product_id and 
	                        a.ad_client_id = b.ad_client_id
                        inner join c_order c on
	                        a.c_order_id = c.c_order_id and 
	                        a.ad_client_id = b.ad_client_id
                        inner join c_doctype d on
	                        c.c_doctype_id = d.c_doctype_id and 
	                        c.ad_client_id = d.ad_client_id	
                        inner join ad_client e on
                            a.ad_client_id = e.ad_client_id
                        where 
	                        e.value = @clientId and 
	                        a.isactive = 'Y' and 
	                        c.isactive = 'Y' and 
	                        c.issotrx = 'Y' and 
	                        c.docstatus in ('CL','CO','IP','WP') AND 
	                        d.docbasetype = 'SOO' and 
	                        d.name not in ('Proposal', 'Quotation') ) as T;
                ";
				var productCountNumeric = command.ExecuteScalar();
				// count(1) comes back as a boxed 64-bit integer, so it is unboxed as long before
				// narrowing to int.
				int productCount = (int)((long)productCountNumeric);

				return productCount;
			}
		}

		/// <summary>
		/// Returns up to topProductCount product values, ordered by total ordered quantity,
		/// descending. LIMIT applies after ORDER BY, so a count of 3 gives the three largest
		/// sellers, and 0 gives an empty list.
		/// </summary>
		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			// create connection
			using (NpgsqlConnection connection = new NpgsqlConnection(this._connectionString))
			{
				// open db
				connection.Open();

				// create command to retrieve products details
				NpgsqlCommand command = new NpgsqlCommand(@"
                    SELECT 
	                    b.value AS ProductId,
	                    SUM(a.qtyordered) AS Quantity
                    FROM
	                    c_orderline a
                    Inner Join m_product b on
	                    a.m_product_id = b.m_product_id and 
	                    a.ad_client_id = b.ad_client_id
                    inner join c_order c on
	                    a.c_order_id = c.c_order_id and 
	                    a.ad_client_id = b.ad_client_id
                    inner join c_doctype d on
	                    c.c_doctype_id = d.c_doctype_id and 
	                    c.ad_client_id = d.ad_client_id	
                    inner join ad_client e on
                        a.ad_client_id = e.ad_client_id
                    where 
	                    e.value = @clientId and 
	                    a.isactive = 'Y' and 
	                    c.isactive = 'Y' and 
	                    c.issotrx = 'Y' and 
	                    c.docstatus in ('CL','CO','IP','WP') AND 
	                    d.docbasetype = 'SOO' and 
	                    d.name not in ('Proposal', 'Quotation')
                    GROUP BY
	                    b.value
                    ORDER BY
	                    2 desc 
                    LIMIT " + topProductCount + @";

                "
					, connection);
				command.Parameters.AddWithValue("clientId", (object)this._clientId ?? DBNull.Value);

				// create a reader
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					// create list of top rated products
					List<String> products = new List<String>();

					// retrieve the rows
					while (reader.Read())
					{
						// ToString turns the product value into the string id, whatever the
						// column's type.
						products.Add(reader["ProductId"].ToString());
					}

					return products;
				}
			}
		}

		/// <summary>
		/// Sets only the product fields; the caller fills Quantities. Sku is never null here,
		/// because the query falls back to the product value or '?'.
		/// </summary>
		private SalesEntry GetEntry(NpgsqlDataReader reader)
		{
			return new SalesEntry()
			{
				ProductId = reader["ProductId"].ToString(),
				ProductName = (string)reader["ProductName"],
				Sku = reader["Sku"] as string
			};
		}
	}
}
