/*
 * Reads daily sales history and top-selling product ids for one client from an Oracle sales
 * schema, behind the SalesProviderBase contract. ServiceProviderFactory.CreateFromConfigSection
 * can invoke the IDictionary constructor with the section's entries, minus "type". GetDailySales
 * fetches one page of products, groups their per-day rows into SalesEntry objects, and uses
 * ConvertToEquispaced to spread each product's quantities over consecutive days. It then counts
 * all matching products, so callers can advance startIndex until they have every product. Each
 * public method opens its own connection, and all queries use the same order filters.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Collections.Generic;
using System.Data.OracleClient;

namespace Lokad.Data
{
	/// <summary>
	/// A sales provider that allows data retrieval from the OpenBRAVO Oracle database.
	/// </summary>
	[SalesProvider("OpenBravo under Oracle", ConnectionString = "[Sample string] Data Source=erp;User Id=openbravo;Password=openbravo;",
	   Option = "[Sample option] myCompanyId")]
	public class OpenBravoOracleProvider : SalesProviderBase
	{
		/// <summary>
		/// Set only by the constructors; each query method opens a new connection from it.
		/// </summary>
		string _connectionString = null;
		/// <summary>
		/// Compared with ad_client.value. A null is bound as DBNull, and because "= NULL" is never
		/// true in SQL, the queries then match no rows and the count is zero.
		/// </summary>
		string _clientId = null;


		/// <summary>
		/// Initializes a new instance of the <see cref="OpenBravoOracleProvider"/> class.
		/// </summary>
		/// <param name="config">The config.</param>
		public OpenBravoOracleProvider(IDictionary config)
		{
			// The entry names a connection string to look up; a missing key or a non-string value
			// is rejected here.
			if (!(config["connectionStringName"] is string))
			{
				throw new ArgumentException("connectionStringName configuration parameter is required.");
			}

			// store connection string
			string connectionStringName = (string)config["connectionStringName"];
			// Resolves the name against the application's connectionStrings section. clientId is
			// optional in the dictionary, and an absent key leaves it null.
			this._connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;

			// store clientId
			this._clientId = (string)config["clientId"];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OpenBravoOracleProvider"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="clientId">The client id.</param>
		public OpenBravoOracleProvider(string connectionString, string clientId)
		{
			// store backup data
			this._connectionString = connectionString;
			this._clientId = clientId;
		}

		/// <summary>
		/// Queries OpenBRAVO Oracle database for a page of daily product sales.
		/// </summary>
		/// <param name="yesterday">Yesterday's date, considered the last historical data available.</param>
		/// <returns>The total number of products with sales.</returns>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{


			// create connection
			using (OracleConnection connection = new OracleConnection(this._connectionString))
			{
				// open db
				connection.Open();

				// create command to retrieve products details
				OracleCommand command = new OracleCommand(@"
                    SELECT 
	                    b.VALUE as ProductId,
	                    Nvl(b.sku,Nvl(b.VALUE ,'?')) as Sku,
	                    b.NAME as ProductName,
	                    Trunc(a.datepromised) as OrderDate,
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
							SELECT * FROM (
		                    	SELECT 
			                    	DISTINCT b.VALUE,
									Dense_Rank() over (ORDER BY b.Value) AS r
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
			                    	e.VALUE = :clientId and 
			                    	a.isactive = 'Y' and 
			                    	c.isactive = 'Y' and 
			                    	c.issotrx = 'Y' and 
			                    	c.docstatus in ('CL','CO','IP','WP') AND 
			                    	d.docbasetype = 'SOO' and 
			                    	d.NAME not in ('Proposal', 'Quotation')
		                    	ORDER BY
			                    	b.VALUE)
							WHERE 
								r > " + startIndex + @" AND r <= (to_number('" + startIndex + @"') + 
                                                 to_number('" + pageSize + @"')) ) pagedproducts ON

	                    PagedProducts.VALUE = b.VALUE
                    where 
	                    e.VALUE = :clientId  and 
	                    a.isactive = 'Y' and 
	                    c.isactive = 'Y' and 
	                    c.issotrx = 'Y' and 
	                    c.docstatus in ('CL','CO','IP','WP') AND 
	                    d.docbasetype = 'SOO' and 
	                    d.NAME not in ('Proposal', 'Quotation')
                    GROUP BY 
	                    b.VALUE,
	                    b.sku,
	                    b.NAME,
	                    Trunc(a.datepromised)
                    ORDER BY
	                    1,4
                "
					, connection);
				// The query above pages by product, not by row. Dense_Rank numbers the distinct
				// product values in order, and only ranks startIndex+1 to startIndex+pageSize are
				// joined back. With startIndex 10 and pageSize 10, products ranked 11 to 20 return
				// all their daily rows. Ordering by columns 1 and 4 keeps each product's rows
				// together and its dates ascending, which the grouping loop and
				// ConvertToEquispaced rely on.
				command.Parameters.AddWithValue("clientId", (object)this._clientId ?? DBNull.Value);
				// create a reader
				using (OracleDataReader reader = command.ExecuteReader())
				{
					// One product is held at a time: currentEntry and the two parallel lists
					// collect its rows until a row with a different ProductId arrives.
					SalesEntry currentEntry = null;
					List<DateTime> orderDates = new List<DateTime>();
					List<double> quantities = new List<double>();
					// retrieve the data
					while (reader.Read())
					{
						// initialize current product detail
						if (currentEntry == null)
						{
							currentEntry = GetEntry(reader);
						}

						SalesEntry readerEntry = GetEntry(reader);
						if (currentEntry.ProductId != readerEntry.ProductId)
						{
							// A new ProductId closes the previous product. For rows (A, day 1, 2),
							// (A, day 3, 1), (B, day 2, 5), product A is flushed with dates [day
							// 1, day 3] and quantities [2, 1] when B's row is read. Rows dated
							// after yesterday add nothing to the array.
							currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
							salesHistory.Add(currentEntry);
							currentEntry = readerEntry;

							orderDates.Clear();
							quantities.Clear();
						}

						// store product id, sku, and name
						orderDates.Add((DateTime)reader["OrderDate"]);
						// The summed NUMBER is unboxed as decimal first, because a boxed value
						// unboxes only to its own type.
						quantities.Add((double)(decimal)reader["Quantity"]);
					}

					// last ref
					if (currentEntry != null)
					{
						// The last product has no following row to trigger its flush, so it is
						// flushed here. An empty result leaves currentEntry null and salesHistory
						// unchanged.
						currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
						salesHistory.Add(currentEntry);
						orderDates.Clear();
						quantities.Clear();
					}
				}

				// Reuses the open connection to count distinct products under the same filters,
				// without paging. The method returns this total, not the number of entries it
				// added.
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
	                            e.value = :clientId and 
	                            a.isactive = 'Y' and 
	                            c.isactive = 'Y' and 
	                            c.issotrx = 'Y' and 
	                            c.docstatus in ('CL','CO','IP','WP') AND 
	                            d.docbasetype = 'SOO' and 
	                            d.name not in ('Proposal', 'Quotation') 
                            )
                ";
				// Clearing before re-adding leaves exactly one clientId parameter on the reused
				// command.
				command.Parameters.Clear();
				command.Parameters.AddWithValue("clientId", (object)this._clientId ?? DBNull.Value);
				// The count arrives as an OracleNumber, whose decimal Value is narrowed to int.
				var productCountNumeric = (OracleNumber)command.ExecuteOracleScalar();
				int productCount = (int)productCountNumeric.Value;

				return productCount;
			}
		}

		/// <summary>
		/// Returns up to topProductCount product values, ranked by total ordered quantity, highest
		/// first. Sorting happens inside the subquery so that the outer ROWNUM filter keeps the top
		/// rows after ordering; a count of 0 yields an empty list.
		/// </summary>
		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			// create connection
			using (OracleConnection connection = new OracleConnection(this._connectionString))
			{
				// open db
				connection.Open();

				// create command to retrieve products details
				OracleCommand command = new OracleCommand(@"
 					SELECT * FROM (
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
	    	                e.value = :clientId and 
	                    	a.isactive = 'Y' and 
	                    	c.isactive = 'Y' and 
	                    	c.issotrx = 'Y' and 
	                    	c.docstatus in ('CL','CO','IP','WP') AND 
	                    	d.docbasetype = 'SOO' and 
	                    	d.name not in ('Proposal', 'Quotation')
                    	GROUP BY
	                    	b.VALUE
                    	ORDER BY
	                    	2 desc )
					WHERE ROWNUM <= " + topProductCount
						, connection);
				command.Parameters.AddWithValue("clientId", (object)this._clientId ?? DBNull.Value);

				// create a reader
				using (OracleDataReader reader = command.ExecuteReader())
				{
					// create list of top rated products
					List<String> products = new List<String>();

					// retrieve the rows
					while (reader.Read())
					{
						// ToString gives the string id whatever the column's type.
						products.Add(reader["ProductId"].ToString());
					}

					return products;
				}
			}
		}

		/// <summary>
		/// Fills only the product fields; the caller sets Quantities. Sku is never null here,
		/// because the query substitutes the product value or '?'.
		/// </summary>
		private SalesEntry GetEntry(OracleDataReader reader)
		{
			return new SalesEntry(){
			ProductId = reader["ProductId"].ToString(),
			ProductName = (string)reader["ProductName"],
			Sku = reader["Sku"] as string
			};
		}
	}


}
