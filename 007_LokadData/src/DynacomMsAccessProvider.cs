/*
 * Reads Dynacom invoice lines from an Access file through OLE DB and hands each product's daily
 * totals to ConvertToEquispaced. GetDailySales first loads the sorted list of every sold product
 * id. It uses that list to turn the requested page into an id range, then sums per product and day
 * inside that range and folds the rows into SalesEntry objects. GetTopProducts ranks products by
 * total quantity and stops reading after the requested count. Each call opens its own connection
 * on the stored connection string.
 */
using System.Collections.Generic;
using System.Data.OleDb;

namespace Lokad.Data
{
    /// <summary>
    /// Dynacom on an MS Access database, read through OLE DB: the same invoice tables as
    /// <see cref="DynacomMsSqlProvider"/>. Access has no row_number, so the page of products is
    /// cut from the ordered list of sold products.
    /// </summary>
    [SalesProvider("Dynacom under MS Access", ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\\Dynacom\\company.mdb", Option = "")]
    public class DynacomMsAccessProvider : SalesProviderBase
    {
        /// <summary>
        /// Set by a constructor and read by every query.
        /// </summary>
        private string _connectionString;

        public DynacomMsAccessProvider(System.Collections.IDictionary config) : base()
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new System.ArgumentException("connectionStringName configuration parameter is required.");
            }
            string connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

        public DynacomMsAccessProvider(string connectionString) : base()
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Returns the number of sold products whether or not any entry was added, so the caller
        /// can page through them.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, System.DateTime yesterday)
        {
            using (var connection = new OleDbConnection(_connectionString))
            {
                connection.Open();

                var productIds = new List<int>();
                // Only invoices of type 1, 2 or 51 count. The sales query below uses the same
                // filter, so the id list and the summed rows cover the same products.
                var command = new OleDbCommand(@"
SELECT DISTINCT InvoiDet.ExItemId
FROM InvoiDet INNER JOIN InvoiHdr ON InvoiHdr.InInvoiId = InvoiDet.ExInvoiId
WHERE InvoiHdr.InvoiType = 1 OR InvoiHdr.InvoiType = 2 OR InvoiHdr.InvoiType = 51
ORDER BY InvoiDet.ExItemId", connection);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        productIds.Add(System.Convert.ToInt32(reader[0]));
                    }
                }
                // Past the end, no sales are read and only the count is returned. This also keeps
                // the productIds indexes below in range.
                if (startIndex >= productIds.Count)
                {
                    return productIds.Count;
                }

                // Left and DateValue are repeated in GROUP BY so it matches the selected
                // expressions. DateValue drops the time, so every line of one day sums together.
                // Sorting by product and then date lets the folding loop detect product changes.
                command.CommandText = @"
SELECT
    InvoiDet.ExItemId AS ProductId,
    Item.StockUnit AS Sku,
    Left(Item.Descr1, 255) AS ProductName,
    DateValue(InvoiHdr.InvoiDate) AS OrderDate,
    SUM(InvoiDet.Qty) AS Quantity
FROM (InvoiDet
    INNER JOIN InvoiHdr ON InvoiHdr.InInvoiId = InvoiDet.ExInvoiId)
    INNER JOIN Item ON Item.InItemId = InvoiDet.ExItemId
WHERE
    (InvoiHdr.InvoiType = 1 OR InvoiHdr.InvoiType = 2 OR InvoiHdr.InvoiType = 51) AND
    InvoiDet.ExItemId >= ? AND InvoiDet.ExItemId <= ?
GROUP BY
    InvoiDet.ExItemId, Item.StockUnit, Left(Item.Descr1, 255), DateValue(InvoiHdr.InvoiDate)
ORDER BY
    InvoiDet.ExItemId, DateValue(InvoiHdr.InvoiDate)";
                // OLE DB binds the ? marks by position, so the first id must be added before the
                // last. Example: sorted ids 3, 7, 9, 12, 20 with startIndex 1 and pageSize 3 give
                // Min(4, 5) - 1 = 3. The range is then 7 to 12, and the page holds 7, 9 and 12.
                command.Parameters.AddWithValue("@FirstProductId", productIds[startIndex]);
                command.Parameters.AddWithValue("@LastProductId", productIds[System.Math.Min(startIndex + pageSize, productIds.Count) - 1]);

                using (var reader = command.ExecuteReader())
                {
                    SalesEntry currentEntry = null;
                    var orderDates = new List<System.DateTime>();
                    var quantities = new List<double>();

                    while (reader.Read())
                    {
                        // The first row seeds the current entry, so no product change is seen on
                        // it.
                        if (currentEntry == null)
                        {
                            currentEntry = GetEntry(reader);
                        }

                        var nextEntry = GetEntry(reader);
                        // A new id closes the previous product: its dates and quantities are
                        // converted and stored, and the lists are reset.
                        if (currentEntry.ProductId != nextEntry.ProductId)
                        {
                            currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                            salesHistory.Add(currentEntry);

                            currentEntry = nextEntry;
                            orderDates.Clear();
                            quantities.Clear();
                        }

                        orderDates.Add((System.DateTime)reader["OrderDate"]);
                        quantities.Add(System.Convert.ToDouble(reader["Quantity"]));
                    }

                    // Flushes the last product, which no later row closes; an empty range adds
                    // nothing.
                    if (currentEntry != null)
                    {
                        currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(currentEntry);
                    }
                }

                return productIds.Count;
            }
        }

        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            using (var connection = new OleDbConnection(_connectionString))
            {
                connection.Open();

                // Sums every invoice line, with no invoice type filter. The SQL has no row limit,
                // so the loop below stops after topProductCount rows. Ties go to the lower id.
                var command = new OleDbCommand(@"
SELECT InvoiDet.ExItemId AS ProductId, SUM(InvoiDet.Qty) AS Quantity
FROM InvoiDet
GROUP BY InvoiDet.ExItemId
ORDER BY SUM(InvoiDet.Qty) DESC, InvoiDet.ExItemId", connection);

                using (var reader = command.ExecuteReader())
                {
                    var productIds = new List<string>();
                    while (productIds.Count < topProductCount && reader.Read())
                    {
                        productIds.Add(reader["ProductId"].ToString());
                    }

                    return productIds;
                }
            }
        }

        /// <summary>
        /// ToString turns a NULL column into an empty string here, not null.
        /// </summary>
        private SalesEntry GetEntry(OleDbDataReader reader)
        {
            return new SalesEntry()
            {
                ProductId = reader["ProductId"].ToString(),
                ProductName = reader["ProductName"].ToString(),
                Sku = reader["Sku"].ToString()
            };
        }
    }
}
