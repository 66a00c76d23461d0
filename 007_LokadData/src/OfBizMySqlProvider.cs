/*
 * Reads OFBiz sales order lines from MySql one page of products at a time and hands each product's
 * daily totals to ConvertToEquispaced. GetDailySales runs one query that picks the page and sums
 * per day, folds the rows into one SalesEntry per product, then reuses the command to count all
 * sold products. GetTopProducts ranks products by quantity sold. The same three conditions (sales
 * order type, order not cancelled, line not cancelled) appear in every query. Each call opens its
 * own connection.
 */
namespace Lokad.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using MySql.Data.MySqlClient;

	/// <summary>
	/// Pulls sales history from the Apache OFBiz ERP database on MySql: sales order lines in
	/// order_item, sales orders and their date in order_header, names in product. Cancelled
	/// orders and cancelled lines are left out.
	/// </summary>
	[SalesProvider( "OFBiz under MySQL", ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;", Option = "" )]
	public class OfBizMySqlProvider : SalesProviderBase
	{
		/// <summary>
		/// Set once by a constructor and read by every query.
		/// </summary>
		private string _connectionString;

		/// <summary>
		/// Reads the connection string name from the 'connectionStringName' key; a missing or
		/// non-string value throws.
		/// </summary>
		public OfBizMySqlProvider( IDictionary config )
		{
			if ( !( config[ "connectionStringName" ] is string ) )
				throw new ArgumentException( "connectionStringName configuration parameter is required." );
			string name = ( string )config[ "connectionStringName" ];

			_connectionString = ConfigurationManager.ConnectionStrings[ name ].ConnectionString;
		}

		public OfBizMySqlProvider( string connectionString )
		{
			_connectionString = connectionString;
		}

		/// <summary>
		/// Adds up to pageSize products from the zero-based position startIndex to salesHistory,
		/// and returns the count of all sold products.
		/// </summary>
		public override int GetDailySales( int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				// The inner query pages over distinct product ids. LIMIT takes the offset then the
				// count, so startIndex 0 and pageSize 20 give the first 20 ids, with every day of
				// each product on the same page. Sku repeats product_id. COALESCE falls back to
				// internal_name when product_name is NULL, and MAX keeps one name per group. The
				// cancel filters are repeated inside and outside so paging and sums agree. ORDER
				// BY 1,4 sorts by product then date, which the folding loop needs.
				string sql = @"
                    SELECT
                        a.product_id AS ProductId,
                        a.product_id AS Sku,
                        MAX(COALESCE(p.product_name, p.internal_name)) AS ProductName,
                        DATE(b.order_date) AS OrderDate,
                        SUM(a.quantity) AS Quantity
                    FROM order_item a
                    INNER JOIN order_header b ON b.order_id = a.order_id
                    INNER JOIN product p ON p.product_id = a.product_id
                    INNER JOIN (
                            SELECT DISTINCT
                                i.product_id
                            FROM
                                order_item i
                            INNER JOIN order_header h ON h.order_id = i.order_id
                            WHERE
                                h.order_type_id = 'SALES_ORDER' AND h.status_id <> 'ORDER_CANCELLED' AND i.status_id <> 'ITEM_CANCELLED'
                            ORDER BY
                                i.product_id
                            LIMIT
                                ?StartIndex,?PageSize) PagedProducts ON
                        PagedProducts.product_id = a.product_id
                    WHERE
                        b.order_type_id = 'SALES_ORDER' AND b.status_id <> 'ORDER_CANCELLED' AND a.status_id <> 'ITEM_CANCELLED'
                    GROUP BY
                        a.product_id,
                        DATE(b.order_date)
                    ORDER BY
                        1,4;
                ";

				MySqlCommand command = new MySqlCommand( sql, connection );
				command.Parameters.AddWithValue( "?StartIndex", startIndex );
				command.Parameters.AddWithValue( "?PageSize", pageSize );

				using ( MySqlDataReader reader = command.ExecuteReader() )
				{
					SalesEntry salesEntry = null;
					List<DateTime> orderDates = new List<DateTime>();
					List<double> quantities = new List<double>();

					while ( reader.Read() )
					{
						// The first row seeds the current entry, so no product change is seen on
						// it.
						if ( salesEntry == null )
						{
							salesEntry = GetEntry( reader );
						}

						SalesEntry e = GetEntry( reader );
						// A new ProductId means the previous product's days are complete: they are
						// converted and stored, and the lists are cleared for the next product.
						if ( salesEntry.ProductId != e.ProductId )
						{
							salesEntry.Quantities = ConvertToEquispaced( orderDates, quantities, yesterday );
							salesHistory.Add( salesEntry );

							salesEntry = e;
							orderDates.Clear();
							quantities.Clear();
						}
						orderDates.Add( ( DateTime )reader[ "OrderDate" ] );
						quantities.Add( Convert.ToDouble( reader[ "Quantity" ] ) );
					}

					// Flushes the last product, which no later row closes; no rows means nothing
					// is added.
					if ( salesEntry != null )
					{
						salesEntry.Quantities = ConvertToEquispaced( orderDates, quantities, yesterday );
						salesHistory.Add( salesEntry );
					}
				}

				command.CommandText = @"
                    SELECT COUNT(DISTINCT i.product_id)
                    FROM order_item i
                    INNER JOIN order_header h ON h.order_id = i.order_id
                    WHERE h.order_type_id = 'SALES_ORDER' AND h.status_id <> 'ORDER_CANCELLED' AND i.status_id <> 'ITEM_CANCELLED';
                ";
				// The count query has no parameters, so the paging values are removed before the
				// command is reused.
				command.Parameters.Clear();

				// COUNT arrives as a boxed long and must be unboxed as long before narrowing to
				// int.
				return ( int )( long )command.ExecuteScalar();
			}
		}

		public override ICollection<string> GetTopProducts( int topProductCount )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				// Ties in quantity are broken by ProductId, so repeated calls give the same list.
				string sql = @"
                    SELECT
                        i.product_id AS ProductId,
                        SUM(i.quantity) AS Quantity
                    FROM order_item i
                    INNER JOIN order_header h ON h.order_id = i.order_id
                    WHERE h.order_type_id = 'SALES_ORDER' AND h.status_id <> 'ORDER_CANCELLED' AND i.status_id <> 'ITEM_CANCELLED'
                    GROUP BY
                        i.product_id
                    ORDER BY
                        Quantity DESC, ProductId
                    LIMIT
                      ?TopProductCount;
                ";

				MySqlCommand command = new MySqlCommand( sql, connection );
				command.Parameters.AddWithValue( "?TopProductCount", topProductCount );

				using ( MySqlDataReader reader = command.ExecuteReader() )
				{
					List<string> productIds = new List<string>();

					while ( reader.Read() )
					{
						productIds.Add( reader[ "ProductId" ].ToString() );
					}

					return productIds;
				}
			}
		}

		/// <summary>
		/// 'as string' gives null for a NULL name or SKU instead of throwing.
		/// </summary>
		private SalesEntry GetEntry( MySqlDataReader reader )
		{
			return new SalesEntry
			{
				ProductId = reader[ "ProductId" ].ToString(),
				ProductName = reader[ "ProductName" ] as string,
				Sku = reader[ "Sku" ] as string
			};
		}
	}
}
