/*
 * Reads daily sales from the AspDotNetStoreFront Orders_ShoppingCart table on SQL Server.
 * GetDailySales sends one batch that returns per-product, per-day quantity totals for a page of
 * products, and also sets an output parameter to the number of distinct products. Consecutive rows
 * with the same product id become one SalesEntry whose dates and quantities go through
 * ConvertToEquispaced. GetTopProducts returns the ids with the largest total quantity. Each call
 * opens and disposes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Lokad.Data
{
    /// <summary>
    /// Configured by keyword AspDotNetStoreFrontProvider
    /// </summary>
    [SalesProvider("AspDotNetStoreFront under MSSQL2005", ConnectionString = "[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;", Option = "")]
    public class AspDotNetStoreFrontProvider : SalesProviderBase
    {
        private string _connectionString;

        /// <summary>
        /// Needs a string under "connectionStringName" that names a configured connection string,
        /// or an ArgumentException is thrown. An unknown name makes the lookup return null, and
        /// reading ConnectionString then throws.
        /// </summary>
        public AspDotNetStoreFrontProvider(System.Collections.IDictionary config)
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new ArgumentException("connectionStringName configuration parameter is required.");
            }

            var connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;

        }

        public AspDotNetStoreFrontProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Appends one entry per product to salesHistory and returns the total number of distinct
        /// products, so callers can page by product.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex,
            IList<SalesEntry> salesHistory, DateTime yesterday)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                // DATEADD(dd, DATEDIFF(dd, 0, CreatedOn), 0) drops the time of day, so quantities
                // are summed per calendar day. dense_rank minus 1 gives each product a zero-based
                // index that all of its rows share, so a page holds whole products. For example,
                // startIndex 20 and pageSize 10 return every day of the products indexed 20
                // through 29.
                var command = new SqlCommand(@"
select
    ProductId,
	Sku,
	ProductName,
	OrderDate,
	Quantity
from
	(select
        ProductID as [ProductId],
        OrderedProductSKU as [Sku],
        cast(OrderedProductName as nvarchar(255)) as [ProductName],
        DATEADD(dd, DATEDIFF(dd, 0, CreatedOn), 0) as [OrderDate],
        Sum(Quantity) as [Quantity],
        dense_rank() over (order by ProductID) - 1 as [RowNumber]
    from
        Orders_ShoppingCart
    group by
        DATEADD(dd, DATEDIFF(dd, 0, CreatedOn), 0),
        ProductID,
        OrderedProductSKU,
        cast(OrderedProductName as nvarchar(255))
	) as DailySales
where
	RowNumber >= @FirstRowNumber and
    RowNumber < @LastRowNumber
order by
	ProductId, OrderDate;

set @RowCount = (select count(distinct ProductID) from Orders_ShoppingCart);
", connection);

                command.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                command.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                // Output parameter filled by the set statement at the end of the batch.
                command.Parameters.Add("@RowCount", SqlDbType.BigInt);
                command.Parameters["@RowCount"].Direction = ParameterDirection.Output;

                using (var reader = command.ExecuteReader())
                {
                    SalesEntry currentEntry = null;
                    var orderDates = new List<DateTime>();
                    var quantities = new List<double>();

                    while (reader.Read())
                    {
                        if (currentEntry == null)
                        {
                            // The first row starts the first entry. After that, a new entry starts
                            // whenever the product id differs, which relies on the batch ordering
                            // rows by ProductId.
                            currentEntry = GetEntry(reader);
                        }

                        var nextEntry = GetEntry(reader);
                        if (currentEntry.ProductId != nextEntry.ProductId)
                        {
                            currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                            salesHistory.Add(currentEntry);

                            currentEntry = nextEntry;
                            orderDates.Clear();
                            quantities.Clear();
                        }

                        orderDates.Add((DateTime)reader["OrderDate"]);
                        // The summed quantity is read as int and widened to double.
                        quantities.Add((int)reader["Quantity"]);
                    }

                    // Flushes the last product after the loop ends.
                    if (currentEntry != null)
                    {
                        currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(currentEntry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }

                // SqlClient fills output parameters only once the reader is closed, so this is
                // read after the using block. The bigint count is unboxed as long and narrowed to
                // int.
                return (int)(long)command.Parameters["@RowCount"].Value;
            }
        }
        
        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                // Ties in total quantity are broken by ProductId, so at most topProductCount ids
                // are returned.
                var command = new SqlCommand(@"

select
    Top (@TopProductCount)
    ProductId
from
	(select
        ProductID as [ProductId],
        Sum(Quantity) as [Quantity]
    from
        Orders_ShoppingCart
    group by
        ProductID
	) as TotalSales
order by
	Quantity desc, ProductId;

", connection);

                command.Parameters.AddWithValue("@TopProductCount", topProductCount);
                using (var reader = command.ExecuteReader())
                {
                    var productIds = new List<string>();
                    while (reader.Read())
                    {
                        productIds.Add(((int)reader["ProductId"]).ToString());
                    }
                    return productIds;
                }
            }
        }

        /// <summary>
        /// The string casts throw if ProductName or Sku is a database null.
        /// </summary>
        private SalesEntry GetEntry(SqlDataReader reader)
        {
            return new SalesEntry()
            {
                ProductId = ((int)reader["ProductId"]).ToString(),
                ProductName = (string)reader["ProductName"],
                Sku = (string)reader["Sku"]
            };
        }
    }
}
