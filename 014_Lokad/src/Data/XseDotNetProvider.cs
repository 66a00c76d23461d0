/*
 * Reads daily sales for SalesProviderBase from the tbproduct, tborderitem and tborder tables in
 * SQL Server, counting only products whose status is between 1 and 3. GetDailySales pages through
 * products ranked by SKU. It gathers each product's rows into a SalesEntry whose per-day array
 * comes from the inherited ConvertToEquispaced, and returns the number of distinct SKUs for
 * paging. GetTopProducts ranks product ids by total quantity. Each method opens its own connection
 * from the stored string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;

namespace Lokad.Data
{
    [SalesProvider("XSE.NET under MSSQL2005",
        ConnectionString = "[Sample string] Data Source=myServer;Initial Catalog=myDB;User Id=myId;Password=myPwd;",
        Option = "")]
    public class XseDotnetProvider : SalesProviderBase
    {
        /// <summary>
        /// Set once by either constructor and used to open a new connection on every call.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Looks up the connection string by the name under the "connectionStringName" key in the
        /// application's configuration; a missing or non-string key throws ArgumentException.
        /// </summary>
        public XseDotnetProvider(IDictionary config)
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new ArgumentException("connectionStringName configuration parameter is required.");
            }
            
            string connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

        public XseDotnetProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Products are numbered from 0 by SKU, so a page holds whole products.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
        {
            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();
                // Order dates are cut to midnight so quantities sum per day, and dense_rank minus
                // 1 numbers SKUs from 0, so every row of a SKU shares one RowNumber. The @RowCount
                // statement repeats the joins and status filter, so the total matches the ranking
                // used for pages.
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
        tbproduct.prod_id as [ProductId],
		tbproduct.sku as [Sku],
		tbproduct.[name] as [ProductName],
		DATEADD(dd, DATEDIFF(dd, 0, tborder.rec_date), 0) as [OrderDate],
		Sum(tborderitem.qty) as [Quantity],
		dense_rank() over (order by tbproduct.sku) - 1 as [RowNumber]
	from
		tbproduct
	inner join
		tborderitem on tbproduct.prod_id = tborderitem.prod_id
	inner join
		tborder on tborder.order_id = tborderitem.order_id
	where
		tbproduct.status >= 1 AND tbproduct.status <= 3 
	group by
		DATEADD(dd, DATEDIFF(dd, 0, tborder.rec_date), 0),
        tbproduct.prod_id,
		tbproduct.sku,
		tbproduct.[name]
	) as DailySales
where
	RowNumber >= @FirstRowNumber and
    RowNumber < @LastRowNumber
order by
	Sku, OrderDate;

set @RowCount = (select count(distinct tbproduct.sku) from tbproduct
	inner join tborderitem on tbproduct.prod_id = tborderitem.prod_id
	inner join tborder on tborder.order_id = tborderitem.order_id
	where tbproduct.status >= 1 AND tbproduct.status <= 3);
", connection);

                // The product range is half-open: products startIndex up to startIndex + pageSize - 1.
                cmd.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                cmd.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                // The number of products sold; the value is only read once the reader has been closed.
                cmd.Parameters.Add("@RowCount", SqlDbType.BigInt);
                cmd.Parameters["@RowCount"].Direction = ParameterDirection.Output;

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    // entry is the product being collected; its dates and quantities build up
                    // until a row of another product arrives.
                    SalesEntry entry = null;
                    List<DateTime> orderDates = new List<DateTime>();
                    List<double> quantities = new List<double>();

                    while (reader.Read())
                    {
                        if (entry == null)
                        {
                            // The first row seeds entry, so the first comparison does not close an
                            // empty product.
                            entry = GetEntry(reader);
                        }

                        SalesEntry readEntry = GetEntry(reader);
                        // String != compares contents; rows are ordered by Sku, then date, so the
                        // rows of one SKU arrive together.
                        if (entry.ProductId != readEntry.ProductId)
                        {
                            entry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                            salesHistory.Add(entry);
                            entry = readEntry;
                            orderDates.Clear();
                            quantities.Clear();
                        }
                        orderDates.Add((DateTime)reader["OrderDate"]);
                        // The unboxing cast needs the summed qty to come back as int; it is
                        // widened to double when stored.
                        quantities.Add((int)reader["Quantity"]);
                    }

                    // Flushes the last product; on an empty page entry stays null and nothing is
                    // added.
                    if (entry != null)
                    {
                        entry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(entry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }
                // The BigInt output is unboxed as long, then narrowed to int.
                return (int)((long)cmd.Parameters["@RowCount"].Value);
            }
        }

        /// <summary>
        /// Returns at most topProductCount ids as strings, highest total quantity first, with ties
        /// going to the smaller product id.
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
        tbproduct.prod_id as [ProductId],
		Sum(tborderitem.qty) as [Quantity]
	from
		tbproduct
	inner join
		tborderitem on tbproduct.prod_id = tborderitem.prod_id
	inner join
		tborder on tborder.order_id = tborderitem.order_id
	where
		tbproduct.status >= 1 AND tbproduct.status <= 3 
	group by
        tbproduct.prod_id
	) as TotalSales
order by
	Quantity desc, ProductId;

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
            // Builds an entry without quantities; a DBNull name or SKU throws InvalidCastException
            // on the string cast.
            return new SalesEntry() {ProductId = ((int) reader["ProductId"]).ToString(), ProductName = (string) reader["ProductName"], Sku = (string) reader["Sku"]};
        }
    }
}
