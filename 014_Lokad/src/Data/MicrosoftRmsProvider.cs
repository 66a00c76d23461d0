/*
 * Reads daily sales and best-seller lists from a Microsoft RMS store database on SQL Server, for
 * use as a sales provider. Both query methods open their own connection with the stored connection
 * string and pick their SQL by the stored version string: a value starting with "9" gets
 * window-function queries, and anything else gets self-join or text-substituted forms.
 * GetDailySales pages over products, groups the ordered rows into one SalesEntry per product
 * through GetEntry, and returns a total product count from an output parameter. GetTopProducts
 * returns product ids ranked by total quantity sold.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections;
using System.Data.Common;

namespace Lokad.Data
{
    /// <summary>
    /// Retriving sales information Micorosoft SqlServer RMS database.
    /// </summary>
    [SalesProvider("Microsoft RMS under MSSQL2000 or MSSQL2005",
        ConnectionString = "[Sample string] Data Source=myServer;Initial Catalog=myStoreDB;User Id=myId;Password=myPwd;",
        Option = "[Sample option] 9.0 (SQL Server version)")]
    public class MicrosoftRmsProvider : SalesProviderBase
    {
        /// <summary>
        /// Connection string to MS Sql RMS transaction database.
        /// </summary>
        private string _connectionString;

        /// <summary>
        /// Sql server version (8.0, 9.0, etc) of transaction Source database.
        /// </summary>
        private string _sqlServerVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftRmsProvider"/> class.
        /// </summary>
        /// <param name="config"></param>
        public MicrosoftRmsProvider(IDictionary config)
        {
            // The name must be present as a string; it is looked up in the application's
            // connectionStrings section rather than used as a connection string itself.
            if(! (config["connectionStringName"] is string)  )
            {
                throw new ArgumentException("connectionStringName configuration parameter is required.");
            }


            string connectionStringName = (string)config["connectionStringName"];
            // If no entry has this name, the indexer yields null and reading ConnectionString
            // throws.
            _connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;

            // Unlike the connection string name this is not checked here, but both query methods
            // call StartsWith on it, so it must be set before they run.
            _sqlServerVersion = (string)config["sqlServerVersion"];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftRmsProvider"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="sqlServerVersion">The SQL server version.</param>
        public MicrosoftRmsProvider(string connectionString, string sqlServerVersion)
        {
            // Lets callers supply the connection string and version directly, skipping
            // configuration lookup; the same version rule applies.
            _connectionString = connectionString;
            _sqlServerVersion = sqlServerVersion;
        }

        /// <summary>
        /// Get the daily sales starting from the start row given the page size.
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="startIndex"></param>
        /// <param name="salesHistory"></param>
        /// <param name="yesterday">Yesterday's date, end of the sales history.</param>
        /// <returns>Total number of products in transaction source database</returns>
        public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)

        {
            int rowCount;

            using(SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                string query = null;

                // Only the leading character is tested: "9.0" takes the dense_rank query, while
                // "8.0" or "10.0" take the self-join query.
                if(_sqlServerVersion.StartsWith("9"))
                {
                    // Sql Server 2005, we can use new partitioned row version.
                    query = @"
select
    ProductId,
    Sku,
    ProductName,
    OrderDate,
    Quantity
from
(
    select 
        transactionentry.itemid as ProductId, 
        item.itemlookupcode as Sku, 
        item.description as ProductName, 
        dateadd(dd, datediff(dd, 0, [transaction].time), 0) as OrderDate,
        sum(transactionentry.quantity) as Quantity,
        dense_rank() over (order by item.itemlookupcode) - 1 as RowNumber  
    from 
        transactionentry
        inner join item on transactionentry.itemid = item.id 
        inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber
        group by 
            dateadd(dd, datediff(dd, 0, [transaction].time), 0),
            transactionentry.itemid,
            item.itemlookupcode,
            item.description 
)

as DailySales 

where 
    RowNumber >= @FirstRowNumber and RowNumber < @LastRowNumber

order by Sku, OrderDate

set @RowCount = (select count(distinct item.itemlookupcode) from transactionentry
    inner join item on transactionentry.itemid = item.id 
    inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber)
";
                }
                else
                {
                    // Sql Server 2000, use self join instead.
                    query = @"
select
    ProductId,
    Sku,
    ProductName,
    OrderDate,
    Quantity
from

(
    select 
        s1.itemid ProductId, 
        s1.itemlookupcode  Sku, 
        s1.description ProductName, 
        s1.ttime OrderDate, 
        s1.qty Quantity,
        count(distinct s2.itemlookupcode) - 1 RowNumber
    from 
        (select itemid, itemlookupcode, description, 
        ttime=dateadd(dd, datediff(dd, 0, [transaction].time), 0),
        qty=sum(transactionentry.quantity) from transactionentry
        inner join item on transactionentry.itemid = item.id 
        inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber
        group by dateadd(dd, datediff(dd, 0, [transaction].time), 0), itemid, itemlookupcode, description) s1,

        (select itemid, itemlookupcode, description,
        ttime=dateadd(dd, datediff(dd, 0, [transaction].time), 0),
        qty=sum(transactionentry.quantity) from transactionentry
        inner join item on transactionentry.itemid = item.id 
        inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber
        group by dateadd(dd, datediff(dd, 0, [transaction].time), 0), itemid, itemlookupcode, description) s2

           where s1.itemlookupcode + convert(varchar, s1.ttime, 120) >= s2.itemlookupcode + convert(varchar, s2.ttime, 120)
           group by s1.ttime, s1.itemid, s1.itemlookupcode, s1.description, s1.qty )

as DailySales

where 
    RowNumber >= @FirstRowNumber and RowNumber < @LastRowNumber

order by Sku, OrderDate

set @RowCount = (select count(distinct item.itemlookupcode) from transactionentry
    inner join item on transactionentry.itemid = item.id 
    inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber)
";
                }

                // Both query variants use the same three parameters, so the binding below is
                // shared.
                SqlCommand command = new SqlCommand(query, connection);

                // Products are numbered from 0 by item lookup code and the window is half-open,
                // [startIndex, startIndex + pageSize), so a page holds whole products.
                command.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                // With startIndex 100 and pageSize 50, the query returns every daily row for the
                // products ranked 100 through 149.
                command.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                // The query fills this with the number of products sold, after the paged select runs.
                command.Parameters.Add("@RowCount", System.Data.SqlDbType.BigInt);
                command.Parameters["@RowCount"].Direction = System.Data.ParameterDirection.Output;

                // Rows arrive ordered by Sku then OrderDate, so the rows of one product come
                // together in ascending date order; the loop relies on that to build one entry per
                // product.
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    SalesEntry currentEntry = null;

                    // These lists hold the dates and quantities of the product being read, and are
                    // cleared each time a product is finished.
                    List<DateTime> orderDates = new List<DateTime>();
                    List<double> quantities = new List<double>();

                    while (reader.Read())
                    {
                        // On the first row the current entry is seeded from that same row, so the
                        // comparison below is equal and nothing is flushed yet.
                        if (currentEntry == null)
                        {
                            currentEntry = GetEntry(reader);
                        }

                        // A fresh entry is built for every row to compare product ids; it becomes
                        // the current entry when the id changes.
                        SalesEntry newEntry = GetEntry(reader);

                        if (currentEntry.ProductId != newEntry.ProductId)
                        {
                            // The finished product's collected days go through
                            // ConvertToEquispaced, with yesterday as the end of the history, and
                            // the result becomes its Quantities before it joins the caller's list.
                            currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                            salesHistory.Add(currentEntry);
                            currentEntry = newEntry;
                            orderDates.Clear();
                            quantities.Clear();
                        }

                        // Added after a possible flush, so the row that starts a new product lands
                        // in the new product's lists.
                        orderDates.Add((DateTime)reader["OrderDate"]);
                        quantities.Add((int)reader["Quantity"]);
                    }

                    // The last product is never followed by a different id, so it is flushed here;
                    // with no rows at all, currentEntry stays null and nothing is added.
                    if (currentEntry != null)
                    {
                        currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(currentEntry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }


                // Read only after the reader is disposed, because ADO.NET fills output parameters
                // once the result set is closed. The BigInt value arrives boxed as long, so it
                // must be unboxed as long before narrowing to int.
                rowCount = (int)(long)command.Parameters["@RowCount"].Value;
            }

            // The count covers every product with sales, not just this page, so callers can size
            // their paging from it.
            return rowCount;
        }

        /// <summary>
        /// Gets the product ids of top sold products.
        /// </summary>
        /// <param name="topProductCount">The top product count being requested.</param>
        /// <returns>List of product Ids.</returns>
        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            List<string> topProducts;

            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                SqlCommand command = new SqlCommand(string.Empty, connection);

                // Same version test as GetDailySales: the 2005 form binds the count as a parameter
                // inside Top (...).
                if (_sqlServerVersion.StartsWith("9"))
                {
                    command.CommandText = @"

select
    Top (@TopProductCount)
    ProductId
from
(
    select 
        transactionentry.itemid as ProductId, 
        sum(transactionentry.quantity) as Quantity  
    from 
        transactionentry
        inner join item on transactionentry.itemid = item.id 
        inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber
        group by 
            transactionentry.itemid

) as TotalSales
order by
	Quantity desc, ProductId;

";
                    command.Parameters.AddWithValue("@TopProductCount", topProductCount);
                }
                else
                {
                    // Here the count is written into the SQL text as a number by Replace, since
                    // SQL Server 2000's TOP accepts only a literal.
                    command.CommandText = @"

select
    Top @TopProductCount
    ProductId
from
(
    select 
        transactionentry.itemid as ProductId, 
        sum(transactionentry.quantity) as Quantity  
    from 
        transactionentry
        inner join item on transactionentry.itemid = item.id 
        inner join [transaction] on transactionentry.transactionnumber = [transaction].transactionnumber
        group by 
            transactionentry.itemid

) as TotalSales
order by
	Quantity desc, ProductId;

".Replace("@TopProductCount", topProductCount.ToString());
                }

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    topProducts = new List<string>();

                    while (reader.Read())
                    {
                        // Ids come back as integers and are returned as strings, matching the
                        // ProductId form that GetEntry produces.
                        topProducts.Add(((int)reader["ProductId"]).ToString());
                    }
                }
            }

            return topProducts;
        }

        /// <summary>
        /// Gets the sales entry.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        private SalesEntry GetEntry(SqlDataReader reader)
        {
            // Reads only the identifying columns of the current row; quantities are filled in
            // later by GetDailySales.
            return new SalesEntry()
            {
                ProductId = ((int)reader["ProductId"]).ToString(),
                ProductName = (string)reader["ProductName"],
                Sku = (string)reader["Sku"]
            };
        }
    }
}
