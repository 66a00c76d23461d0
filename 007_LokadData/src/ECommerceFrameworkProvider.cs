/*
 * Reads daily sales per product from SQL Server, where a product is sold through one or more SKUs,
 * and turns them into SalesEntry objects for the shared base class. Order lines are tied to SKUs,
 * so every query joins Product, SKU, OrderSku and Order. GetDailySales pages over products that
 * have at least one order line and sums quantities per product, SKU name and completion day. It
 * groups consecutive rows of one product into an entry and returns the product count through an
 * output parameter. GetTopProducts ranks visible products from orders outside statuses 4 and 5 by
 * quantity.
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
	/// <a href="http://www.mediachase.com/ecf/">Mediachase
	/// Commerce Framework</a>.
	/// </summary>
	[SalesProvider("Mediachase eCF under MSSQL2005",
		ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;",
		Option = "")]
    public class ECommerceFrameworkProvider : SalesProviderBase
    {
        /// <summary>
        /// Holds the connection string from either constructor; each query method opens and
        /// disposes its own connection with it.
        /// </summary>
        private string _connectionString;

		/// <summary>
		/// Provides a default constructor for the
		/// <see cref="ECommerceFrameworkProvider"/>.
		/// </summary>
		/// <param name="config">configuration dictionary</param>
        public ECommerceFrameworkProvider(IDictionary config)
        {
            // Rejects a missing or non-string connectionStringName with ArgumentException before
            // touching configuration.
            if (!(config["connectionStringName"] is string))
            {
                throw new ArgumentException(
                    "connectionStringName configuration parameter is required.");
            }

            string connectionStringName = (string)config["connectionStringName"];
            // The indexer returns null for an unknown name, so this line throws
            // NullReferenceException in that case.
            _connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }
        /// <summary>
        /// Stores the connection string as given; it is first used when a query opens a connection.
        /// </summary>
        public ECommerceFrameworkProvider(string connectionString)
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
		    // Products get zero-based indexes in id order, but only those reached through a SKU,
		    // an order line and an order, so products never ordered take no index.
		    sqlCommand.AppendLine("    SELECT ");
            sqlCommand.AppendLine("		ProductId,");
            sqlCommand.AppendLine("		(row_number() over (order by ProductId) - 1) as [ProductIndex]");
            sqlCommand.AppendLine("	FROM");
            sqlCommand.AppendLine("	(");
            sqlCommand.AppendLine("	    SELECT DISTINCT");
            sqlCommand.AppendLine("            Product.ProductID AS [ProductId]");
            sqlCommand.AppendLine("        FROM");
            sqlCommand.AppendLine("		    Product");
            sqlCommand.AppendLine("        inner join");
            sqlCommand.AppendLine("	        SKU on SKU.ProductId = Product.ProductId");
            sqlCommand.AppendLine("        inner join");
            sqlCommand.AppendLine("	        OrderSku on OrderSku.SkuId = SKU.SkuId");
            sqlCommand.AppendLine("        inner join");
            sqlCommand.AppendLine("	        [Order] on [Order].OrderID = OrderSku.OrderID");
            sqlCommand.AppendLine("    ) AS T");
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
            sqlCommand.AppendLine("        Product.ProductID as [ProductId],");
		    sqlCommand.AppendLine("	    SKU.[Name] as [Sku],");
		    sqlCommand.AppendLine("	    Product.[Name] as [ProductName],");
		    // The day comes from the order's Completed time with the time of day cut off, so a
		    // product's orders completed on one day share one date.
		    sqlCommand.AppendLine("	    DATEADD(dd, DATEDIFF(dd, 0, [Order].Completed), 0) as [OrderDate],");
		    sqlCommand.AppendLine("	    Sum(OrderSku.Quantity) as [Quantity]");
            sqlCommand.AppendLine("    from");
            sqlCommand.AppendLine("	    Product");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    SKU on SKU.ProductId = Product.ProductId");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    OrderSku on OrderSku.SkuId = SKU.SkuId");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    [Order] on [Order].OrderID = OrderSku.OrderID");
			sqlCommand.AppendLine("	inner join");
			// Indexes come from the unfiltered product set, while status and visibility are tested
			// below, so a page range can contain products that return no rows and the page can
			// come out shorter than pageSize.
			sqlCommand.AppendLine("		PagedProducts on Product.ProductID = PagedProducts.ProductId");
            sqlCommand.AppendLine("    where");
		    sqlCommand.AppendLine("	    [Order].OrderStatusId != 4 AND");
		    sqlCommand.AppendLine("	    [Order].OrderStatusId != 5 AND");
			sqlCommand.AppendLine("	    Product.Visible = 1 AND");
			sqlCommand.AppendLine("		PagedProducts.ProductIndex >= @FirstRowNumber AND");
			sqlCommand.AppendLine("		PagedProducts.ProductIndex < @LastRowNumber");
		    sqlCommand.AppendLine("    group by");
		    // SKU name is part of the group key, so a product whose two SKUs both sold on one day
		    // gives two rows with that date; the loop keeps both in the same entry because it
		    // splits only on ProductId.
		    sqlCommand.AppendLine("	    DATEADD(dd, DATEDIFF(dd, 0, [Order].Completed), 0),");
            sqlCommand.AppendLine("        Product.ProductId,");
		    sqlCommand.AppendLine("	    SKU.[Name],");
		    sqlCommand.AppendLine("	    Product.[Name]");
		    sqlCommand.AppendLine("	) as DailySales");
		    sqlCommand.AppendLine("order by");
		    // Ordering on ProductId keeps a product's rows adjacent for the loop; within it rows
		    // follow the day.
		    sqlCommand.AppendLine("	ProductId, OrderDate;");
		    sqlCommand.AppendLine("");
		    sqlCommand.AppendLine("set @RowCount = ");
            // Counts distinct products reachable through the same joins as the paging set, with no
            // status or visibility test, and reports that count as the paging total.
            sqlCommand.AppendLine("    (SELECT ");
            sqlCommand.AppendLine("        COUNT(DISTINCT Product.ProductID) ");
            sqlCommand.AppendLine("    FROM ");
            sqlCommand.AppendLine("        Product");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    SKU on SKU.ProductId = Product.ProductId");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    OrderSku on OrderSku.SkuId = SKU.SkuId");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    [Order] on [Order].OrderID = OrderSku.OrderID);");
		    sqlCommand.AppendLine("");
		    sqlCommand.AppendLine("IF @RowCount IS NULL");
		    sqlCommand.AppendLine("BEGIN");
		    sqlCommand.AppendLine("    SET @RowCount = 0");
		    sqlCommand.AppendLine("END");
		    sqlCommand.AppendLine("");

			using (SqlConnection conn = new SqlConnection(_connectionString))
			{
				conn.Open();

				//Execute query
				SqlCommand cmd = new SqlCommand(sqlCommand.ToString(), conn);
				// With startIndex 25 and pageSize 25 the query reads product indexes 25 through
				// 49; the upper bound is exclusive.
				cmd.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                cmd.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                cmd.Parameters.Add("@RowCount", SqlDbType.BigInt);
                cmd.Parameters["@RowCount"].Direction = ParameterDirection.Output;

				using (SqlDataReader reader = cmd.ExecuteReader())
				{
					SalesEntry entry = null;
					List<DateTime> dates = new List<DateTime>(200);
					List<double> values = new List<double>(200);

					// Example: rows P1/day1/2, P1/day1/4 (second SKU), P2/day3/1. P1 collects two
					// values for day1. At P2's row P1 is flushed, and P2 is flushed after the
					// loop.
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
						// The summed quantity comes back as int and is stored as double alongside
						// its date.
						values.Add((int)reader["Quantity"]);
					}

					// Without this block the last product of the page would never be added; with
					// no rows, entry remains null.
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

			    // The output value is available only once the reader above is closed; it is a
			    // boxed long, so it is unboxed to long and then narrowed to int.
			    return (int)(long)cmd.Parameters["@RowCount"].Value;
			}
		}

		/// <summary>
		/// Returns up to topProductCount ids of visible products, ranked by quantity across all
		/// their SKUs, ties ordered by id.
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
            sqlCommand.AppendLine("        Product.ProductID as [ProductId],");
			sqlCommand.AppendLine("	    Sum(OrderSku.Quantity) as [Quantity]");
            sqlCommand.AppendLine("    from");
            sqlCommand.AppendLine("	    Product");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    SKU on SKU.ProductId = Product.ProductId");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    OrderSku on OrderSku.SkuId = SKU.SkuId");
            sqlCommand.AppendLine("    inner join");
            sqlCommand.AppendLine("	    [Order] on [Order].OrderID = OrderSku.OrderID");
            sqlCommand.AppendLine("    where");
		    sqlCommand.AppendLine("	    [Order].OrderStatusId != 4 AND");
		    sqlCommand.AppendLine("	    [Order].OrderStatusId != 5 AND");
			// Same status and visibility tests as GetDailySales, but with no paging, so the whole
			// catalogue is ranked.
			sqlCommand.AppendLine("	    Product.Visible = 1");
		    sqlCommand.AppendLine("    group by");
            sqlCommand.AppendLine("        Product.ProductId");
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
						// The int product id becomes a string to match the ProductId form set by
						// GetEntry.
						topProductIds.Add(((int)reader["ProductId"]).ToString());
					}

					return topProductIds;
				}
			}
		}

        /// <summary>
        /// Takes Sku from the SKU name of the current row, so when a product has several SKUs the
        /// entry keeps the name from that product's first row.
        /// </summary>
        private SalesEntry GetEntry(SqlDataReader reader)
        {
            return new SalesEntry
            {
                ProductId = ((int)reader["ProductId"]).ToString(),
                ProductName = (string)reader["ProductName"],
                Sku = (string)reader["Sku"]
            };
        }
    }
}
