/*
 * Reads sold quantities from the Orders_ShoppingCart table in SQL Server and hands them to
 * SalesProviderBase as SalesEntry objects. GetDailySales fetches one page of products and folds
 * each product's daily rows into a dense per-day array through the inherited ConvertToEquispaced.
 * It returns the number of distinct products so the caller can keep paging. GetTopProducts ranks
 * product ids by total quantity sold. Each method opens and disposes its own connection, so the
 * only shared state is the connection string set by a constructor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;

namespace Lokad.Data
{
    public class AspDotNetStoreFrontProvider : SalesProviderBase
    {
        /// <summary>
        /// Set once by either constructor and used to open a new connection on every call.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Looks up the connection string by the name stored under the "connectionStringName" key,
        /// using the application's connectionStrings configuration; a missing or non-string key
        /// throws ArgumentException.
        /// </summary>
        public AspDotNetStoreFrontProvider(IDictionary config)
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new ArgumentException("connectionStringName configuration parameter is required.");
            }
            
            string connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

        public AspDotNetStoreFrontProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Rows are numbered by product id, so a page holds whole products; the rows of a
        /// product's several SKUs or names are summed per day into its one entry.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, out DateTime yesterday)
        {
            // Series end on yesterday: ConvertToEquispaced stops there, so rows dated today are
            // left out of every array.
            yesterday = DateTime.Now.Date.AddDays(-1);
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                // DATEADD/DATEDIFF truncates CreatedOn to midnight so sales group per day, and
                // dense_rank minus 1 numbers products from 0. With pageSize 50 and startIndex 100,
                // the page holds the products ranked 100 to 149. The second statement fills
                // @RowCount with the number of distinct products.
                SqlCommand cmd = new SqlCommand(
@"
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

                cmd.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                cmd.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                cmd.Parameters.Add("@RowCount", SqlDbType.BigInt);
                cmd.Parameters["@RowCount"].Direction = ParameterDirection.Output;

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // entry is the product being collected; orderDates and quantities hold its
                    // rows in date order until the next product starts.
                    SalesEntry entry = null;
                    List<DateTime> orderDates = new List<DateTime>();
                    List<double> quantities = new List<double>();

                    while (reader.Read())
                    {
                        if (entry == null)
                        {
                            // The first row seeds entry, so the comparison below does not close an
                            // empty product.
                            entry = GetEntry(reader);
                        }

                        SalesEntry readEntry = GetEntry(reader);
                        // Rows come ordered by product id, so a change of product id closes the current
                        // entry.
                        if (entry.ProductId != readEntry.ProductId)
                        {
                            entry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                            salesHistory.Add(entry);
                            entry = readEntry;
                            orderDates.Clear();
                            quantities.Clear();
                        }
                        orderDates.Add((DateTime)reader["OrderDate"]);
                        // The unboxing cast needs the summed Quantity to come back as int; it is
                        // widened to double when stored.
                        quantities.Add((int)reader["Quantity"]);
                    }

                    // Flushes the last product; an empty page leaves entry null and adds nothing.
                    if (entry != null)
                    {
                        entry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(entry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }
                // Read after the reader is disposed, because the output parameter is filled only
                // once the result set is closed; the BigInt value is unboxed as long, then
                // narrowed to int.
                return (int)((long)cmd.Parameters["@RowCount"].Value);
            }
        }

        /// <summary>
        /// Returns at most topProductCount product ids as strings, highest total quantity first,
        /// with ties going to the larger ProductId.
        /// </summary>
        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                SqlCommand cmd = new SqlCommand(@"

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
	Quantity desc, ProductId desc;

", connection);
                cmd.Parameters.AddWithValue("@TopProductCount", topProductCount);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    List<string> productIds = new List<string>();
                    while (reader.Read())
                    {
                        productIds.Add(((int)reader["ProductId"]).ToString());
                    }
                    return productIds;
                }
            }
        }

        private SalesEntry GetEntry(SqlDataReader reader)
        {
            // Builds an entry with no quantities yet; a DBNull name or SKU makes the string cast
            // throw InvalidCastException.
            return new SalesEntry() {ProductId = ((int) reader["ProductId"]).ToString(), ProductName = (string) reader["ProductName"], Sku = (string) reader["Sku"]};
        }
    }
}
