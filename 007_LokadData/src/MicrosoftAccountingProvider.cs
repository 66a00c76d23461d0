/*
 * Reads daily sales from a Microsoft Accounting database on SQL Server, built from document lines
 * (DocumentLineEntityView) that join to sales orders (SalesOrderView) and have a non-null line
 * item id. GetDailySales pages by item: each distinct item gets a zero-based index. One batch
 * returns per-item, per-day quantity sums for the requested index range and sets an output
 * parameter to the number of distinct items. Consecutive rows with the same item id are folded
 * into one SalesEntry. GetTopProducts ranks items by total quantity from the document line view
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Lokad.Data
{
    /// <summary>
    /// Configured by keyword MsAccountingProvider
    /// </summary>
    [SalesProvider("MS Accounting 2007 under MSSQL2005", ConnectionString = "Data Source=HOME\\MSSMLBIZ;Initial Catalog=company;Integrated Security=true", Option = "")]
    public class MicrosoftAccountingProvider : SalesProviderBase
    {
        private string _connectionString;

        /// <summary>
        /// Needs a string under "connectionStringName" that names a configured connection string,
        /// or an ArgumentException is thrown. An unknown name makes the lookup return null, and
        /// reading ConnectionString then throws.
        /// </summary>
        public MicrosoftAccountingProvider(System.Collections.IDictionary config)
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new ArgumentException("connectionStringName configuration parameter is required.");
            }

            var connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

        public MicrosoftAccountingProvider(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Appends entries to salesHistory and returns the count of distinct non-null line item ids
        /// on sales orders, not the number of entries added.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory,
            DateTime yesterday)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                // PagedProducts gives each distinct item an index from 0 in id order, and the
                // range filter selects whole items. For example, startIndex 100 and pageSize 25
                // return every day of the items indexed 100 through 124. Sku is the same
                // LineItemID as ProductID, so ordering by Sku and then OrderDate keeps each item's
                // rows together for the loop below. FinancialDateTime is cut to the day with
                // DATEADD and DATEDIFF.
                var command = new SqlCommand(@"
WITH PagedProducts (ProductId, ProductIndex) AS
(
	SELECT 
		ProductId,
		(row_number() over (order by ProductId) - 1) as [ProductIndex]
	FROM
	(
	    SELECT DISTINCT
            DocumentLineEntityView.LineItemID AS [ProductId]
        FROM 
            DocumentLineEntityView
	    INNER JOIN
		    SalesOrderView ON SalesOrderView.DocumentID = DocumentLineEntityView.DocumentID
        WHERE
		    DocumentLineEntityView.LineItemID is not NULL
	) AS T
)

select
    DailySales.ProductId,
	DailySales.Sku,
	DailySales.ProductName,
	DailySales.OrderDate,
	DailySales.Quantity
from
	(select DocumentLineEntityView.LineItemID as [ProductID],
			DocumentLineEntityView.LineItemID as [Sku],
			DocumentLineEntityView.ItemName as [ProductName],
			DATEADD(dd, DATEDIFF(dd, 0, SalesOrderView.FinancialDateTime), 0) as [OrderDate],
			Sum(Quantity) as [Quantity]
	from 
        DocumentLineEntityView
	inner join
		SalesOrderView on SalesOrderView.DocumentID = DocumentLineEntityView.DocumentID
	inner join
		PagedProducts on DocumentLineEntityView.LineItemID = PagedProducts.ProductId
	where
		DocumentLineEntityView.LineItemID is not NULL AND -- record is order type
		PagedProducts.ProductIndex >= @FirstRowNumber AND
		PagedProducts.ProductIndex < @LastRowNumber
	group by  
		DATEADD(dd, DATEDIFF(dd, 0, SalesOrderView.FinancialDateTime), 0),
		DocumentLineEntityView.LineItemID,
		DocumentLineEntityView.ItemName
)  as DailySales
order by
	DailySales.Sku, 
	DailySales.OrderDate;

set @RowCount = 
    (SELECT COUNT(DISTINCT DocumentLineEntityView.LineItemID)
    FROM 
        DocumentLineEntityView
	INNER JOIN
		SalesOrderView ON SalesOrderView.DocumentID = DocumentLineEntityView.DocumentID
    WHERE
		DocumentLineEntityView.LineItemID is not NULL);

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
                        // The first row starts an entry. Each change of item id flushes the dates
                        // and quantities gathered so far and starts the next entry.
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

                    // Flushes the last item. An empty page adds nothing.
                    if (currentEntry != null)
                    {
                        currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(currentEntry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }

                // Read after the reader is disposed, because SqlClient fills output parameters
                // only then. The bigint is unboxed as long and narrowed to int.
                return (int)(long)command.Parameters["@RowCount"].Value;
            }
        }

        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            using (var connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                // Uses only the document line view with ParentLineType = 0 and no join to
                // SalesOrderView. Ties in quantity are broken by ProductID, so at most
                // topProductCount ids are returned.
                var command = new SqlCommand(@"
select top (@TopProductCount)
	ProductID
from
( select LineItemID as [ProductID],
	     Sum(Quantity) as Quantity
  from DocumentLineEntityView
  where ParentLineType = 0 -- record is order type
  group by LineItemID
) as [TotalSales]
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
                        // Converted with ToString rather than a cast, so any column type is
                        // accepted here.
                        productIds.Add(reader["ProductId"].ToString());
                    }

                    return productIds;
                }
            }
        }

        /// <summary>
        /// ProductId is cast to int, so LineItemID must come back as int. Sku holds the same id,
        /// and ToString turns it into text.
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
