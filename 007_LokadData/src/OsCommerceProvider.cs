/*
 * Reads osCommerce order lines from MySql one page of products at a time and hands each product's
 * daily totals to ConvertToEquispaced. No query filters on order status, so every line in
 * orders_products counts. GetDailySales sums a page of products per day, folds the rows into one
 * SalesEntry per product, then reuses the command to count all products sold. GetTopProducts ranks
 * products by quantity. Each call opens its own connection.
 */
namespace Lokad.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using MySql.Data.MySqlClient;

	/// <summary>
	/// Pulls sales history from the osCommerce shop database on MySql: order lines in
	/// orders_products, orders and their purchase date in orders.
	/// </summary>
	[SalesProvider( "osCommerce under MySQL", ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;", Option = "" )]
	public class OsCommerceProvider : SalesProviderBase
	{
		/// <summary>
		/// Set once by a constructor and read by every query.
		/// </summary>
		private string _connectionString;

		/// <summary>
		/// Reads the connection string name from the 'connectionStringName' key; a missing or
		/// non-string value throws.
		/// </summary>
		public OsCommerceProvider( IDictionary config )
		{
			if ( !( config[ "connectionStringName" ] is string ) )
				throw new ArgumentException( "connectionStringName configuration parameter is required." );
			string name = ( string )config[ "connectionStringName" ];

			_connectionString = ConfigurationManager.ConnectionStrings[ name ].ConnectionString;
		}

		public OsCommerceProvider( string connectionString )
		{
			_connectionString = connectionString;
		}

		/// <summary>
		/// Adds up to pageSize products from the zero-based position startIndex to salesHistory,
		/// and returns the count of all products in orders_products.
		/// </summary>
		public override int GetDailySales( int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				// The page is cut from orders_products alone. LIMIT takes the offset then the
				// count, so startIndex 40 and pageSize 20 give the 41st to 60th id. The outer
				// query joins orders for the purchase date and sums per product and day, with MAX
				// choosing one model and name per group. ORDER BY 1,4 sorts by product then date
				// for the folding loop.
				string sql = @"
                    SELECT
                        a.products_id AS ProductId,
                        MAX(a.products_model) AS Sku,
                        MAX(a.products_name) AS ProductName,
                        DATE(b.date_purchased) AS OrderDate,
                        SUM(a.products_quantity) AS Quantity
                    FROM orders_products a
                    INNER JOIN orders b ON b.orders_id = a.orders_id
                    INNER JOIN (
                            SELECT DISTINCT
                                orders_products.products_id
                            FROM
                                orders_products
                            ORDER BY
                                orders_products.products_id
                            LIMIT
                                ?StartIndex,?PageSize) PagedProducts ON
                        PagedProducts.products_id = a.products_id
                    GROUP BY
                        a.products_id,
                        DATE(b.date_purchased)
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
						// A new ProductId closes the previous product: its days are converted and
						// stored, and the lists are cleared.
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

					// Flushes the last product, which no later row closes.
					if ( salesEntry != null )
					{
						salesEntry.Quantities = ConvertToEquispaced( orderDates, quantities, yesterday );
						salesHistory.Add( salesEntry );
					}
				}

				command.CommandText = @"
                    SELECT COUNT(DISTINCT products_id) FROM orders_products;
                ";
				// The count query takes no parameters, so the paging ones are removed before
				// reuse.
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

				// Sums every line per product; ties in quantity are broken by ProductId so the
				// list is stable.
				string sql = @"
                    SELECT
                        products_id AS ProductId,
                        SUM(products_quantity) AS Quantity
                    FROM orders_products
                    GROUP BY
                        products_id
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
		/// 'as string' gives null for a NULL name or model instead of throwing.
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
