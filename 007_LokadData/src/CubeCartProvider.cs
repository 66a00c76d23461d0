/*
 * Reads CubeCart order lines from MySql one page of products at a time and hands each product's
 * dated daily totals to the base class's ConvertToEquispaced. GetDailySales runs one query that
 * both picks the page and sums per day, then folds its rows into one SalesEntry per product. It
 * reuses the same command to count all sold products, so the caller knows how many pages exist.
 * GetTopProducts ranks products by quantity sold. Each method opens and disposes its own
 * connection, so the connection string is the only state kept between calls.
 */
namespace Lokad.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using MySql.Data.MySqlClient;

	/// <summary>
	/// Pulls sales history from the CubeCart shop database on MySql (tables with the default
	/// 'CubeCart_' prefix): order lines in CubeCart_order_inv, orders and their unix time in
	/// CubeCart_order_sum. Declined (4), fraud (5) and cancelled (6) orders are left out.
	/// </summary>
	[SalesProvider( "CubeCart under MySQL", ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;", Option = "" )]
	public class CubeCartProvider : SalesProviderBase
	{
		/// <summary>
		/// Set once by a constructor and read by both queries; each call opens a new connection
		/// from it.
		/// </summary>
		private string _connectionString;

		/// <summary>
		/// Reads the connection string name from the 'connectionStringName' key; a missing or
		/// non-string value throws before the configuration lookup.
		/// </summary>
		public CubeCartProvider( IDictionary config )
		{
			if ( !( config[ "connectionStringName" ] is string ) )
				throw new ArgumentException( "connectionStringName configuration parameter is required." );
			string name = ( string )config[ "connectionStringName" ];

			_connectionString = ConfigurationManager.ConnectionStrings[ name ].ConnectionString;
		}

		public CubeCartProvider( string connectionString )
		{
			_connectionString = connectionString;
		}

		/// <summary>
		/// Adds up to pageSize products, starting at the zero-based product position startIndex, to
		/// salesHistory. It returns the total count of sold products, not the number added here.
		/// </summary>
		public override int GetDailySales( int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				// The inner query picks the page by product. MySql's LIMIT takes the offset and
				// then the count, so startIndex 100 and pageSize 50 give the 101st to 150th sold
				// product by productId, and every day of a product lands on the same page. The
				// outer query sums quantities per product and calendar day, with MAX picking one
				// code and name per group. Statuses 4, 5 and 6 are left out in both places so
				// paging and sums see the same orders. ORDER BY 1,4 sorts by product then date,
				// which the row folding below relies on.
				string sql = @"
                    SELECT
                        a.productId AS ProductId,
                        MAX(a.productCode) AS Sku,
                        MAX(a.name) AS ProductName,
                        DATE(FROM_UNIXTIME(b.time)) AS OrderDate,
                        SUM(a.quantity) AS Quantity
                    FROM CubeCart_order_inv a
                    INNER JOIN CubeCart_order_sum b ON b.cart_order_id = a.cart_order_id
                    INNER JOIN (
                            SELECT DISTINCT
                                i.productId
                            FROM
                                CubeCart_order_inv i
                            INNER JOIN CubeCart_order_sum s ON s.cart_order_id = i.cart_order_id
                            WHERE
                                s.status NOT IN (4, 5, 6)
                            ORDER BY
                                i.productId
                            LIMIT
                                ?StartIndex,?PageSize) PagedProducts ON
                        PagedProducts.productId = a.productId
                    WHERE
                        b.status NOT IN (4, 5, 6)
                    GROUP BY
                        a.productId,
                        DATE(FROM_UNIXTIME(b.time))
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
						// The first row seeds the current entry, so the comparison below sees no
						// product change on it.
						if ( salesEntry == null )
						{
							salesEntry = GetEntry( reader );
						}

						SalesEntry e = GetEntry( reader );
						// Rows arrive sorted by product, so a new ProductId means the previous
						// product's days are complete. They are converted, the entry is stored,
						// and the lists are cleared for the next product.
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

					// No later row closes the last product, so it is flushed here; with no rows
					// nothing is added.
					if ( salesEntry != null )
					{
						salesEntry.Quantities = ConvertToEquispaced( orderDates, quantities, yesterday );
						salesHistory.Add( salesEntry );
					}
				}

				command.CommandText = @"
                    SELECT COUNT(DISTINCT i.productId)
                    FROM CubeCart_order_inv i
                    INNER JOIN CubeCart_order_sum s ON s.cart_order_id = i.cart_order_id
                    WHERE s.status NOT IN (4, 5, 6);
                ";
				// The count query takes no parameters, so the paging ones are dropped before the
				// command is reused.
				command.Parameters.Clear();

				// COUNT comes back as a boxed long, and unboxing needs the exact type, so the
				// value goes through long before being narrowed to int.
				return ( int )( long )command.ExecuteScalar();
			}
		}

		public override ICollection<string> GetTopProducts( int topProductCount )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				// Ties in total quantity are broken by ProductId, so the same top list comes back
				// on each call.
				string sql = @"
                    SELECT
                        i.productId AS ProductId,
                        SUM(i.quantity) AS Quantity
                    FROM CubeCart_order_inv i
                    INNER JOIN CubeCart_order_sum s ON s.cart_order_id = i.cart_order_id
                    WHERE s.status NOT IN (4, 5, 6)
                    GROUP BY
                        i.productId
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
		/// Name and SKU use 'as string', so a NULL column gives null rather than an exception.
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
