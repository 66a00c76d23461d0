/*
 * Reads daily sales from a SQL Server store database and turns them into per-product SalesEntry
 * objects for the shared base class. The constructors only fix a connection string. Each public
 * method opens its own connection, runs one T-SQL batch built in a StringBuilder and reads the
 * rows. GetDailySales pages over the distinct products found in order items and groups consecutive
 * rows of one product into an entry through GetEntry. It passes that product's dates and
 * quantities to the inherited ConvertToEquispaced and returns the product total through an output
 * parameter. GetTopProducts ranks products by total quantity sold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Lokad.Data
{
	/// <summary>
	/// Sales data provider for
	/// <a href="http://www.asp.net/learn/adminbasics/04-Starter-Kit-Overview.aspx">Commerce Starter Kit</a>.
	/// </summary>
	[SalesProvider("Commerce Starter Kit under MSSQL2005",
		ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;",
		Option = "")]
    public class CommerceStarterKitProvider : SalesProviderBase
	{
        /// <summary>
        /// Set by either constructor and read by both query methods; each call opens and disposes
        /// its own connection from it.
        /// </summary>
        private string _connectionString;

		/// <summary>
		/// Provides a default constructor for the
		/// <see cref="CommerceStarterKitProvider"/>.
		/// </summary>
		/// <param name="config">configuration dictionary</param> 
        public CommerceStarterKitProvider(IDictionary config)
        {
            // A missing key and a non-string value both end here in ArgumentException, before any
            // configuration lookup.
            if (!(config["connectionStringName"] is string))
            {
                throw new ArgumentException(
                    "connectionStringName configuration parameter is required.");
            }

            string connectionStringName = (string)config["connectionStringName"];
            // The name is looked up in the application's connectionStrings section; for an unknown
            // name the indexer returns null, so reading ConnectionString throws
            // NullReferenceException.
            _connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

		/// <summary>
		/// Provides a constructor for the
		/// <see cref="CommerceStarterKitProvider"/>.
		/// </summary>
		/// <param name="connectionString">SQL Server connection string</param> 
        public CommerceStarterKitProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

		/// <summary>
		/// Gets the daily sales history.
		/// </summary>
		/// <param name="pageSize">Page size.</param>
		/// <param name="startIndex">Start index.</param>
		/// <param name="salesHistory">The collection where daily sales history
		/// is going to be stored.</param>
		/// <param name="yesterday">Yesterday's date.</param>
		/// <returns>Total number of sales entries.</returns>
		public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
		{
			StringBuilder sqlCommand = new StringBuilder();
			sqlCommand.AppendLine("");
			sqlCommand.AppendLine("WITH PagedProducts (ProductId, ProductIndex) AS");
			sqlCommand.AppendLine("(");
			sqlCommand.AppendLine("	SELECT");
            sqlCommand.AppendLine("        ProductId,");
            // row_number starts at 1, so subtracting 1 gives zero-based indexes that line up with
            // startIndex: the lowest product id gets index 0.
            sqlCommand.AppendLine("        (row_number() over (order by ProductId) - 1) as [ProductIndex]");
			sqlCommand.AppendLine("    FROM");
			sqlCommand.AppendLine("		(SELECT DISTINCT CSK_Store_OrderItem.productID AS [ProductId] FROM CSK_Store_OrderItem) AS T");
			sqlCommand.AppendLine(")");
			sqlCommand.AppendLine("");
			sqlCommand.AppendLine("select");
			sqlCommand.AppendLine("    ProductId,");
			sqlCommand.AppendLine("	Sku,");
			sqlCommand.AppendLine("	ProductName,");
			sqlCommand.AppendLine("	OrderDate,");
			sqlCommand.AppendLine("	Quantity");
			sqlCommand.AppendLine("from");
			sqlCommand.AppendLine("	(select ");
            sqlCommand.AppendLine("        CSK_Store_Product.productID as [ProductId],");
			sqlCommand.AppendLine("		CSK_Store_Product.sku as [Sku],");
			sqlCommand.AppendLine("		CSK_Store_Product.productName as [ProductName],");
			// DATEDIFF counts whole days from day 0 and DATEADD adds them back, dropping the time
			// of day, so orders at 09:00 and 14:30 on one day fall into one group and their
			// quantities are summed.
			sqlCommand.AppendLine("		DATEADD(dd, DATEDIFF(dd, 0, CSK_Store_Order.orderDate), 0) as [OrderDate],");
			sqlCommand.AppendLine("		Sum(CSK_Store_OrderItem.quantity) as [Quantity]");
			sqlCommand.AppendLine("	from");
			sqlCommand.AppendLine("		CSK_Store_Product");
			sqlCommand.AppendLine("	inner join");
			sqlCommand.AppendLine("		CSK_Store_OrderItem on CSK_Store_OrderItem.productID = CSK_Store_Product.productID");
            sqlCommand.AppendLine("	inner join");
            sqlCommand.AppendLine("		CSK_Store_Order on CSK_Store_Order.orderID = CSK_Store_OrderItem.orderID");
            sqlCommand.AppendLine("	inner join");
            sqlCommand.AppendLine("		CSK_Store_ProductStatus on CSK_Store_ProductStatus.statusID = CSK_Store_Product.statusID");
			sqlCommand.AppendLine("	inner join");
			sqlCommand.AppendLine("		PagedProducts on CSK_Store_Product.productId = PagedProducts.ProductId");
			sqlCommand.AppendLine("	where");
			// Paging counts products, not rows: with startIndex 50 and pageSize 25 the bounds are
			// 50 and 75, so products with index 50 to 74 are read, each with all of its days.
			sqlCommand.AppendLine("		CSK_Store_ProductStatus.statusID <= 5 AND");
			sqlCommand.AppendLine("		PagedProducts.ProductIndex >= @FirstRowNumber AND");
			sqlCommand.AppendLine("		PagedProducts.ProductIndex < @LastRowNumber");
			sqlCommand.AppendLine("	group by");
			sqlCommand.AppendLine("		DATEADD(dd, DATEDIFF(dd, 0, CSK_Store_Order.orderDate), 0),");
            sqlCommand.AppendLine("        CSK_Store_Product.productId,");
			sqlCommand.AppendLine("		CSK_Store_Product.sku,");
			sqlCommand.AppendLine("		CSK_Store_Product.productName");
			sqlCommand.AppendLine("	) as DailySales");
			sqlCommand.AppendLine("order by");
			// The loop below starts a new entry whenever ProductId changes, so it relies on each
			// product's rows being adjacent; here rows are sorted by Sku and then by day.
			sqlCommand.AppendLine("	Sku, OrderDate;");
			sqlCommand.AppendLine("");
			// Counts every distinct product id in the order items, without the status filter, and
			// goes back to the caller as the total used for paging.
			sqlCommand.AppendLine("set @RowCount = ");
			sqlCommand.AppendLine("    (SELECT COUNT(DISTINCT CSK_Store_OrderItem.productID) FROM CSK_Store_OrderItem);");
			sqlCommand.AppendLine("");
			// Ensures the output parameter does not come back as NULL, which the unboxing to long
			// after the read could not take.
			sqlCommand.AppendLine("IF @RowCount IS NULL");
			sqlCommand.AppendLine("BEGIN");
			sqlCommand.AppendLine("    SET @RowCount = 0");
			sqlCommand.AppendLine("END");

			using (SqlConnection conn = new SqlConnection(_connectionString))
			{
				conn.Open();

				//Execute query
				SqlCommand cmd = new SqlCommand(sqlCommand.ToString(), conn);
				cmd.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                cmd.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                cmd.Parameters.Add("@RowCount", SqlDbType.BigInt);
                cmd.Parameters["@RowCount"].Direction = ParameterDirection.Output;

				using (SqlDataReader reader = cmd.ExecuteReader())
				{
					SalesEntry entry = null;
					List<DateTime> dates = new List<DateTime>(200);
					List<double> values = new List<double>(200);

					// Example: rows A/day1/3, A/day2/1, B/day1/5. The first row creates entry A.
					// At B's row, A is flushed with two dates and two values and B starts. B's
					// single point is flushed after the loop.
					while (reader.Read())
					{
						//For the first row initialize the temporary SalesEntry for
						//the current product.
						if (entry == null)
						{
							entry = GetEntry(reader);
						}

						SalesEntry newEntry = GetEntry(reader);
						if (entry.ProductId != newEntry.ProductId)
						{
							//Analyze the quantities (sales).
							entry.Quantities =
								ConvertToEquispaced(dates, values, yesterday);

							//Add SalesEntry to the output collection
							salesHistory.Add(entry);

							//Remember the new product id
							entry = newEntry;

							//Clear temporary date and value collections
							dates.Clear();
							values.Clear();
						}

						//Grab the quantity and the date
						dates.Add((DateTime)reader["OrderDate"]);
						values.Add((int)reader["Quantity"]);
					}

					// Flushes the last product, which no id change inside the loop would flush;
					// when the query returns no rows, entry stays null and nothing is added.
					if (entry != null)
					{
						//Analyze the quantities (sales) for the last remaining product.
						entry.Quantities =
							ConvertToEquispaced(dates, values, yesterday);

						//Add SalesEntry to the output collection
						salesHistory.Add(entry);

						//Clear temporary date and value collections
						dates.Clear();
						values.Clear();
					}
				}

			    // ADO.NET fills output parameters only after the reader is closed, so this read
			    // follows the reader's using block. The value is a boxed long and must be unboxed
			    // to long before narrowing to int, because a direct int cast of the boxed value
			    // throws.
			    return (int)(long)cmd.Parameters["@RowCount"].Value;
			}
		}

		/// <summary>
		/// Returns up to topProductCount product ids ordered by total quantity sold, with ties
		/// broken by ascending ProductId so the order is repeatable.
		/// </summary>
		public override ICollection<string> GetTopProducts(int topProductCount)
		{
			StringBuilder sqlCommand = new StringBuilder();
			sqlCommand.AppendLine("");
			sqlCommand.AppendLine("");
			sqlCommand.AppendLine("select");
			sqlCommand.AppendLine("    Top (@TopProductCount)");
			sqlCommand.AppendLine("    ProductId");
			sqlCommand.AppendLine("from");
			sqlCommand.AppendLine("	(select ");
            sqlCommand.AppendLine("        CSK_Store_Product.productID as [ProductId],");
			sqlCommand.AppendLine("		Sum(CSK_Store_OrderItem.quantity) as [Quantity]");
			sqlCommand.AppendLine("	from");
			sqlCommand.AppendLine("		CSK_Store_Product");
			sqlCommand.AppendLine("	inner join");
			sqlCommand.AppendLine("		CSK_Store_OrderItem on CSK_Store_OrderItem.productID = CSK_Store_Product.productID");
            sqlCommand.AppendLine("	inner join");
            sqlCommand.AppendLine("		CSK_Store_Order on CSK_Store_Order.orderID = CSK_Store_OrderItem.orderID");
            sqlCommand.AppendLine("	inner join");
            sqlCommand.AppendLine("		CSK_Store_ProductStatus on CSK_Store_ProductStatus.statusID = CSK_Store_Product.statusID");
			sqlCommand.AppendLine("	where");
			sqlCommand.AppendLine("		CSK_Store_ProductStatus.statusID <= 5");
			sqlCommand.AppendLine("	group by");
            sqlCommand.AppendLine("        CSK_Store_Product.productId");
			sqlCommand.AppendLine("	) as TotalSales");
			sqlCommand.AppendLine("order by");
			sqlCommand.AppendLine("	Quantity desc, ProductId;");
			sqlCommand.AppendLine("");

			using (SqlConnection conn = new SqlConnection(_connectionString))
			{
				conn.Open();

				//Execute query
				SqlCommand cmd = new SqlCommand(sqlCommand.ToString(), conn);
				cmd.Parameters.AddWithValue("@TopProductCount", topProductCount);

				using (SqlDataReader reader = cmd.ExecuteReader())
				{
					//Grab Product ids for Top Products
					List<string> topProductIds = new List<string>();
					while (reader.Read())
					{
						// The int id is turned into a string, the same form GetEntry stores in
						// SalesEntry.ProductId.
						topProductIds.Add(((int)reader["ProductId"]).ToString());
					}

					return topProductIds;
				}
			}
		}

        /// <summary>
        /// Fills only the identity fields from the current row; Quantities is set later by
        /// GetDailySales. A NULL in any of these columns makes its cast throw.
        /// </summary>
        private SalesEntry GetEntry(SqlDataReader reader)
        {
            SalesEntry entry = new SalesEntry();

            entry.ProductId = ((int)reader["ProductId"]).ToString();
            entry.ProductName = (string)reader["ProductName"];
            entry.Sku = (string)reader["Sku"];

            return entry;
        }
    }
}
