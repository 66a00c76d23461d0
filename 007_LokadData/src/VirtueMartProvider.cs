/*
 * Reads VirtueMart order items from MySQL and turns them into per-product daily sales and a
 * best-seller list. GetDailySales runs a paged query whose rows arrive sorted by product and day,
 * and groups consecutive rows into one SalesEntry per product. It then runs a second query on the
 * same connection for the total product count used for paging. GetTopProducts sums quantities per
 * product in SQL and returns the ids of the largest. Each call opens and disposes its own
 * connection.
 */
namespace Lokad.Data
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Configuration;
	using MySql.Data.MySqlClient;

  /// <summary>
  /// Pulls sales history information from the VirtueMart database on MySql.  VirtueMart
  /// is a Joomla component.  Other providers may also be available for VirtueMart/Joomla
  /// using different database platforms.  See the VirtueMart Database documentation page 
  /// for field descriptions.
  /// 
  /// http://dev.virtuemart.net:8080/dokuwiki/doku.php?id=developers:virtuemart_database
  /// </summary>
	[SalesProvider( "VirtueMart under MySQL", ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;", Option = "" )]
	public class VirtueMartProvider: SalesProviderBase
	{
		private string _connectionString;

		/// <summary>
		/// Looks the name up in the application's connectionStrings configuration; a missing or
		/// non-string connectionStringName throws ArgumentException.
		/// </summary>
		public VirtueMartProvider( IDictionary config )
		{
			if ( !( config[ "connectionStringName" ] is string ) )
				throw new ArgumentException( "connectionStringName configuration parameter is required." );
			string name = ( string )config[ "connectionStringName" ];

			_connectionString = ConfigurationManager.ConnectionStrings[ name ].ConnectionString;
		}

		public VirtueMartProvider( string connectionString )
		{
			_connectionString = connectionString;
		}

		public override int GetDailySales( int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				// The inner query picks one page of distinct product ids in id order, so
				// startIndex 20 and pageSize 10 give the 21st to 30th ids. The outer query sums
				// quantities per product, sku, name and calendar day of the Unix cdate. It sorts
				// by ProductId then OrderDate, the order the grouping loop below needs.
				string sql = @"
                    SELECT
                        a.Product_Id as ProductId,
                        a.order_item_sku as Sku,
                        a.order_item_name as ProductName,
                        date(from_unixtime(a.cdate)) as OrderDate,
                        SUM(a.product_quantity) AS Quantity
                    FROM jos_vm_order_item a
                    INNER JOIN (
                            SELECT DISTINCT
                                jos_vm_order_item.product_id
                            FROM
                                jos_vm_order_item
                            ORDER BY
                                jos_vm_order_item.product_id
                            LIMIT
                                ?StartIndex,?PageSize) PagedProducts ON
                        PagedProducts.product_id = a.Product_Id
                    GROUP BY
                        a.Product_Id,
                        a.order_item_sku,
                        a.order_item_name,
                        date(from_unixtime(a.cdate))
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
						if ( salesEntry == null )
						{
							salesEntry = GetEntry( reader );
						}

						SalesEntry e = GetEntry( reader );
						// A change of ProductId closes the previous entry; because rows are sorted
						// by product, each product's rows are consecutive.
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

					// The final product is flushed after the loop; an empty page adds nothing.
					if ( salesEntry != null )
					{
						salesEntry.Quantities = ConvertToEquispaced( orderDates, quantities, yesterday );
						salesHistory.Add( salesEntry );

						orderDates.Clear();
						quantities.Clear();
					}
				}

				// The reader is disposed before the command is reused. The count covers all
				// distinct products, not just this page, and callers use it to page.
				command.CommandText = @"
                    SELECT COUNT(1) FROM
                    (
                        SELECT DISTINCT
                            Product_Id
                        FROM
                            jos_vm_order_item
                    ) AS T;

                ";
				command.Parameters.Clear();

				object result = command.ExecuteScalar();
				// COUNT arrives boxed as a 64-bit long, so it must be unboxed to long before
				// narrowing to int.
				return ( int )( long )result;
			}
		}

		public override ICollection<string> GetTopProducts( int topProductCount )
		{
			using ( MySqlConnection connection = new MySqlConnection( _connectionString ) )
			{
				connection.Open();

				string sql = @"
                    SELECT
                        Product_Id as ProductId,
	                    SUM(product_quantity) AS Quantity
                    FROM
                        jos_vm_order_item
                    GROUP BY
	                    Product_Id
                    ORDER BY
	                    Quantity DESC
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
						// ToString handles numeric product ids; the LIMIT parameter caps the list
						// at topProductCount.
						productIds.Add( reader[ "ProductId" ].ToString() );
					}

					return productIds;
				}
			}
		}

		/// <summary>
		/// Name and sku are cast directly, so a NULL column, read as DBNull, throws
		/// InvalidCastException.
		/// </summary>
		private SalesEntry GetEntry( MySqlDataReader reader )
		{
			return new SalesEntry
			{
				ProductId = reader[ "ProductId" ].ToString(),
				ProductName = ( string )reader[ "ProductName" ],
				Sku = ( string )reader[ "Sku" ]
			};
		}
	}
}
