/*
 * Reads daily sales totals from an ADempiere database on Oracle and hands them out page by page as
 * SalesEntry objects, each carrying an equally spaced quantity series. GetDailySales runs a
 * row-paged query of per-product, per-day entered quantities and appends one entry per run of
 * consecutive rows with the same product id. It then reuses the same command for a count query and
 * returns that count. GetTopProducts ranks products by total entered quantity. Every query is
 * limited to completed or closed sales orders of the configured client id, and each call opens and
 * disposes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;

namespace Lokad.Data
{
    /// <summary>
    /// Configured by keyword AdempiereProvider
    /// </summary>
    [SalesProvider("ADempiere under Oracle", ConnectionString = "[Sample string] Provider=msdaora;Data Source=myDB;User Id=myId;Password=myPwd;", Option = "[Sample option] myCompanyId")]
    public class AdempiereProvider : SalesProviderBase
    {
        /// <summary>
        /// Oracle connection string; every public call opens a new connection with it.
        /// </summary>
        private string _connectionString;
        /// <summary>
        /// Bound to :ClientId in every query, so only rows of this one ADempiere client are read.
        /// </summary>
        private int _clientId;

        /// <summary>
        /// Needs a string under "connectionStringName" that names an entry in the application's
        /// connection strings, or an ArgumentException is thrown. An unknown name makes the lookup
        /// return null, and reading ConnectionString then throws. "clientId" must be a string
        /// holding an integer, or the cast or int.Parse throws.
        /// </summary>
        public AdempiereProvider(System.Collections.IDictionary config)
        {
            if (!(config["connectionStringName"] is string))
            {
                throw new System.ArgumentException("connectionStringName configuration parameter is required.");
            }
            var connectionStringName = (string)config["connectionStringName"];
            _connectionString = System.Configuration.ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;

            _clientId = int.Parse((string)config["clientId"]);
        }

        /// <summary>
        /// Builds the provider directly from a connection string and client id, without reading
        /// configuration.
        /// </summary>
        public AdempiereProvider(string connectionString, int clientId) : base()
        {
            _connectionString = connectionString;
            _clientId = clientId;
        }

        /// <summary>
        /// Appends entries to salesHistory and returns the count from the second query, not the
        /// number of entries added.
        /// </summary>
        public override int GetDailySales(int pageSize, int startIndex,
            IList<SalesEntry> salesHistory, DateTime yesterday)
        {
            using (var connection = new OracleConnection(_connectionString))
            {
                connection.Open();
                // ROW_NUMBER numbers the grouped rows by sku from 1, and the outer filter keeps
                // row numbers from startIndex up to, but not including, startIndex + pageSize. For
                // example, startIndex 10 and pageSize 10 keep rows 10 through 19. Paging counts
                // rows rather than products, so the days of one product can fall on two pages. The
                // outer ORDER BY Sku, OrderDate keeps rows of the same sku together, which the
                // grouping loop below depends on.
                var command = new OracleCommand(@"
SELECT
    ProductId,
	Sku,
	ProductName,
	OrderDate,
	Quantity
FROM
	(
    SELECT 
        -- in ADempiere ID's are internal, consider the usage of Value instead  
        -- of m_product_id 
        orders_products.m_product_id AS ProductId, 
        products.sku AS Sku, 
        products.name AS ProductName, 
        TRUNC(orders.dateordered) AS OrderDate, 
        -- there are 4 qtys in ADempiere - Delivered, Entered, Invoiced, Ordered, Reserved 
        -- maybe you can need other different from entered 
        SUM(orders_products.qtyentered) AS Quantity,
        ROW_NUMBER() OVER (ORDER BY products.sku) as RowNumber
    FROM 
        c_orderline orders_products 
    INNER JOIN 
        c_order orders ON orders_products.c_order_id = orders.c_order_id 
    INNER JOIN 
        m_product products ON orders_products.m_product_id = products.m_product_id 
    WHERE  
        -- Only Sales - ADempiere store sales and purchases in same table 
        orders.IsSOTrx = 'Y'  
        -- status completed or closed 
        AND orders.docstatus IN ('CO','CL')  
        -- ADempiere is multicompany, so every query must be restricted by company 
        AND orders.ad_client_id = :ClientId  
    GROUP BY 
        orders_products.m_product_id, orders.dateordered, 
        -- Oracle needs all columns shown to be grouped  
        products.sku, products.name  
    ORDER BY 
        orders_products.m_product_id, orders.dateordered 
	)
where
	RowNumber >= :FirstRowNumber and
    RowNumber < :LastRowNumber
order by
	Sku, OrderDate", connection);

                command.Parameters.AddWithValue(":ClientId", _clientId);
                command.Parameters.AddWithValue(":FirstRowNumber", startIndex);
                // Upper bound is exclusive, so a page holds at most pageSize rows.
                command.Parameters.AddWithValue(":LastRowNumber", startIndex + pageSize);

                using (var reader = command.ExecuteReader())
                {
                    // Rows are folded into entries by product id: the dates and quantities collect
                    // until the id changes. For rows A, A, B, the first row creates entry A and
                    // the second adds to it. The third row flushes A with two points and starts B,
                    // and B is flushed after the loop. With no rows at all, nothing is added.
                    SalesEntry currentEntry = null;
                    var orderDates = new List<DateTime>();
                    var quantities = new List<double>();

                    while (reader.Read())
                    {
                        if(currentEntry == null)
                        {
                            currentEntry = GetEntry(reader);
                        }

                        // A SalesEntry is built for every row only to compare its product id with
                        // the current one.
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
                        // OracleClient returns the summed quantity boxed as decimal, so it is
                        // unboxed as decimal before being converted to double.
                        quantities.Add((double)(decimal)reader["Quantity"]);
                    }

                    // Flushes the last product, which the loop never reaches a change of id for.
                    if (currentEntry != null)
                    {
                        currentEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
                        salesHistory.Add(currentEntry);
                        orderDates.Clear();
                        quantities.Clear();
                    }
                }

                // The reader has already been disposed here, so the same connection and command
                // can run the count. This query counts distinct product and truncated-day pairs
                // for the same client and order filters.
                command.CommandText = @"
SELECT
    COUNT(*)
FROM
	(
    SELECT DISTINCT 
        orders_products.m_product_id AS ProductId, 
        TRUNC(orders.dateordered) AS OrderDate
    FROM 
        c_orderline orders_products 
    INNER JOIN 
        c_order orders ON orders_products.c_order_id = orders.c_order_id 
    INNER JOIN 
        m_product products ON orders_products.m_product_id = products.m_product_id 
    WHERE  
        -- Only Sales - ADempiere store sales and purchases in same table 
        orders.IsSOTrx = 'Y'  
        -- status completed or closed 
        AND orders.docstatus IN ('CO','CL')  
        -- ADempiere is multicompany, so every query must be restricted by company 
        AND orders.ad_client_id = :ClientId  
    GROUP BY 
        orders_products.m_product_id, orders.dateordered
	)
";
                // Only :ClientId is bound for the count query.
                command.Parameters.Clear();
                command.Parameters.AddWithValue(":ClientId", _clientId);
                // ExecuteOracleScalar returns an OracleNumber; its decimal Value is narrowed to
                // int.
                return (int)((OracleNumber)command.ExecuteOracleScalar()).Value;
            }
        }

        /// <summary>
        /// RANK gives tied quantities the same rank, so more ids than topProductCount can come
        /// back. For example, with a limit of 2 and totals 10, 8 and 8, the ranks are 1, 2 and 2,
        /// and all three ids are returned.
        /// </summary>
        public override ICollection<string> GetTopProducts(int topProductCount)
        {
            using (var connection = new OracleConnection(_connectionString))
            {
                connection.Open();

                var command = new OracleCommand(@"

SELECT
    ProductId
FROM
(
    SELECT
        ProductId,
        RANK() OVER (ORDER BY Quantity DESC) as Ranking
    FROM
    (
        SELECT 
            orders_products.m_product_id AS ProductId,
            SUM(orders_products.qtyentered) AS Quantity
        FROM 
            c_orderline orders_products 
        INNER JOIN 
            c_order orders ON orders_products.c_order_id = orders.c_order_id 
        INNER JOIN 
            m_product products ON orders_products.m_product_id = products.m_product_id 
        WHERE  
            -- Only Sales - ADempiere store sales and purchases in same table 
            orders.IsSOTrx = 'Y'  
            -- status completed or closed 
            AND orders.docstatus IN ('CO','CL')  
            -- ADempiere is multicompany, so every query must be restricted by company 
            AND orders.ad_client_id = :ClientId 
        GROUP BY 
            orders_products.m_product_id
    )
)
WHERE
    Ranking <= :TopProductCount

", connection);

                command.Parameters.AddWithValue(":ClientId", _clientId);
                command.Parameters.AddWithValue(":TopProductCount", topProductCount);
                using (var reader = command.ExecuteReader())
                {
                    var productIds = new List<string>();
                    while (reader.Read())
                    {
                        // Product ids come back as Oracle numbers, unboxed as decimal and returned
                        // as strings.
                        productIds.Add(((decimal)reader["ProductId"]).ToString());
                    }
                    return productIds;
                }
            }
        }

        /// <summary>
        /// Reads only the identity columns. The ProductName cast throws on a database null, while a
        /// null Sku becomes a null string through "as".
        /// </summary>
        private SalesEntry GetEntry(OracleDataReader reader)
        {
            return new SalesEntry()
            {
                ProductId = ((decimal)reader["ProductId"]).ToString(),
                ProductName = (string) reader["ProductName"],
                Sku = reader["Sku"] as string
            };
        }
    }
}
