/*
 * Reads daily sales from a Dynacom database on SQL Server, built from invoice lines (InvoiDet)
 * joined to invoice headers (InvoiHdr) with invoice type 1, 2 or 51. GetDailySales pages by
 * product: a common table expression gives each distinct sold item a zero-based index. The batch
 * then returns per-item, per-invoice-date quantity sums for the requested index range and sets an
 * output parameter to the number of distinct items. Consecutive rows with the same item id are
 * folded into one SalesEntry. GetTopProducts returns the items with the largest summed quantity.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Lokad.Data
{
    [SalesProvider("Dynacom under MSSQL2005", ConnectionString = "Data Source=HOME\\SQLEXPRESS;Initial Catalog=company;Integrated Security=true", Option = "")]
    public class DynacomMsSqlProvider : SalesProviderBase
    {
        private string _connectionString;

        /// <summary>
        /// Needs a string under "connectionStringName" that names a configured connection string,
        /// or an ArgumentException is thrown. An unknown name makes the lookup return null, and
        /// reading ConnectionString then throws.
        /// </summary>
        public DynacomMsSqlProvider(System.Collections.IDictionary config) : base()
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new System.ArgumentException("connectionStringName configuration parameter is required.");
            }
            string connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

        public DynacomMsSqlProvider(string connectionString) : base()
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Appends entries to salesHistory and returns the number of distinct items that pass the
        /// invoice type filter, as counted in the same batch.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, System.DateTime yesterday)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                // PagedProducts numbers distinct item ids from 0 in id order, and the join keeps
                // items whose index lies in the range from @FirstRowNumber up to, but not
                // including, @LastRowNumber. For example, startIndex 0 and pageSize 50 give
                // indices 0 through 49. The final ORDER BY puts ProductName ahead of ProductId,
                // and the grouping loop below treats each change of id as the start of a new
                // entry. OrderDate is InvoiDate as stored, with no truncation to the day.
                var command = new SqlCommand(@"

WITH PagedProducts (ProductId, ProductIndex) AS
(
    SELECT 
        ProductId,
        (row_number() over (order by ProductId) - 1) as [ProductIndex]
    FROM
    (
	    SELECT DISTINCT
            InvoiDet.ExItemId AS [ProductId]
        FROM InvoiDet
            INNER JOIN InvoiHdr ON InvoiHdr.InInvoiId = InvoiDet.ExInvoiId
        WHERE
            (InvoiHdr.InvoiType = 1 OR InvoiHdr.InvoiType = 2 OR InvoiHdr.InvoiType = 51)
    ) AS T
)

select
	DailySales.ProductId,
	DailySales.Sku,
	DailySales.ProductName,
	DailySales.OrderDate,
	DailySales.Quantity
from(
    SELECT 
       InvoiDet.ExItemId AS ProductId,
       Item.StockUnit AS Sku,
       SUBSTRING(Item.Descr1, 1, 1000) AS ProductName,
       InvoiHdr.InvoiDate as OrderDate,
       SUM(InvoiDet.Qty) AS Quantity
    FROM InvoiDet
       INNER JOIN InvoiHdr ON InvoiHdr.InInvoiId = InvoiDet.ExInvoiId
       INNER JOIN Item ON Item.InItemId = InvoiDet.ExItemId
       INNER JOIN PagedProducts ON PagedProducts.ProductId = InvoiDet.ExItemId 
    WHERE
		PagedProducts.ProductIndex >= @FirstRowNumber AND
		PagedProducts.ProductIndex < @LastRowNumber AND
        (InvoiHdr.InvoiType = 1 OR InvoiHdr.InvoiType = 2 OR InvoiHdr.InvoiType = 51)
    GROUP BY
       InvoiHdr.InvoiDate,
       InvoiDet.ExItemId,
       InvoiDet.ItemId,
       SUBSTRING(Item.Descr1, 1, 1000),
       Item.StockUnit
    ) as DailySales
ORDER BY
    DailySales.ProductName,
    DailySales.Sku,
    DailySales.ProductId,	
    DailySales.OrderDate;

SET @RowCount = 
    (SELECT COUNT(*) FROM
        (SELECT DISTINCT
            InvoiDet.ExItemId AS [ProductId]
        FROM InvoiDet
            INNER JOIN InvoiHdr ON InvoiHdr.InInvoiId = InvoiDet.ExInvoiId
        WHERE
            (InvoiHdr.InvoiType = 1 OR InvoiHdr.InvoiType = 2 OR InvoiHdr.InvoiType = 51)
        ) AS T
    );

IF @RowCount IS NULL
BEGIN
    SET @RowCount = 0
END
", connection);

                command.Parameters.AddWithValue("@FirstRowNumber", startIndex);
                command.Parameters.AddWithValue("@LastRowNumber", startIndex + pageSize);
                // Output parameter set by the count at the end of the batch.
                command.Parameters.Add("@RowCount", SqlDbType.BigInt);
                command.Parameters["@RowCount"].Direction = ParameterDirection.Output;

                using (var reader = command.ExecuteReader())
                {
                    SalesEntry currentEntry = null;
                    var orderDates = new List<System.DateTime>();
                    var quantities = new List<double>();

                    while (reader.Read())
                    {
                        // The first row opens the first entry. Each later change of product id
                        // flushes the collected dates and quantities into the current entry and
                        // starts the next one.
                        if (currentEntry == null)
                        {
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

                        orderDates.Add((System.DateTime)reader["OrderDate"]);
                        // The summed quantity is read as decimal and converted to double.
                        quantities.Add((double)(decimal)reader["Quantity"]);
                    }

                    // Flushes the final entry. If the page is empty, nothing is added.
                    if (currentEntry != null)
                    {
                        currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(currentEntry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }

                // Read after the reader is disposed, because SqlClient sets output parameters only
                // then. The bigint is unboxed as long and narrowed to int.
                return (int)(long)command.Parameters["@RowCount"].Value;
            }
        }

        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                // This total sums every InvoiDet row without joining InvoiHdr, so no invoice type
                // filter applies. Ties in quantity are broken by item id.
                var command = new SqlCommand(@"
select top (@TopProductCount)
    ProductId
from
(
select 
    InvoiDet.ExItemId as [ProductId],
    SUM( InvoiDet.Qty ) as [Quantity]
from 
    InvoiDet
group by 
    InvoiDet.ExItemId
)  as [TotalSales]
order by
    Quantity desc,
    ProductID
", connection);

                command.Parameters.AddWithValue("@TopProductCount", topProductCount);
                using (var reader = command.ExecuteReader())
                {
                    var productIds = new List<string>();
                    while (reader.Read())
                    {
                        // ExItemId is read as int, and the cast throws if the column has another
                        // type.
                        productIds.Add(((int)reader["ProductId"]).ToString());
                    }

                    return productIds;
                }
            }
        }

        /// <summary>
        /// ProductName is cast and throws on a database null. Sku uses ToString, so a database null
        /// becomes an empty string and a numeric unit becomes text.
        /// </summary>
        private SalesEntry GetEntry(SqlDataReader reader)
        {
            return new SalesEntry()
            {
                ProductId = ((int)reader["ProductId"]).ToString(),
                ProductName = (string)reader["ProductName"],
                Sku = reader["Sku"].ToString()
            };
        }
    }
}
