/*
 * Reads sales rows from one worksheet of an Excel workbook and groups them by product.
 * GetDailySales reads the whole sheet sorted by product and date. It counts products as it goes
 * and keeps only those whose position falls inside the requested page. GetTopProducts sums the
 * sheet by product. Open and GetSheet split the same connection string, one taking the file path
 * and the other the sheet name.
 */
namespace Lokad.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Configuration;
  using System.Data.OleDb;

  /// <summary>
  /// Reads sales lines from an Excel workbook through OLE DB (Jet for .xls, ACE for .xlsx).
  /// The connection string is the workbook path, optionally followed by '?' and the sheet name
  /// (default 'Sales'); the sheet holds one sale per row under the headers
  /// ProductId, Sku, ProductName, OrderDate, Quantity.
  /// </summary>
  [SalesProvider("Excel workbook", ConnectionString = "[Sample string] sales.xls?Sales", Option = "")]
  public class ExcelProvider : SalesProviderBase
  {
    private string _connectionString;

    public ExcelProvider(IDictionary config)
    {
      if (!(config["connectionStringName"] is string))
      {
        throw new ArgumentException("connectionStringName configuration parameter is required.");
      }
      string connectionStringName = (string)config["connectionStringName"];
      _connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
    }

    public ExcelProvider(string connectionString)
    {
      _connectionString = connectionString;
    }

    /// <summary>
    /// Paging happens in code, and count is the zero-based position of the product being closed.
    /// With products A to E, startIndex 2 and pageSize 2, only C and D are kept and 5 is returned.
    /// </summary>
    public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
    {
      SalesEntry curEntry = null;
      var orderDates = new List<DateTime>();
      var quantities = new List<double>();
      var count = 0;

      using (var connection = Open())
      using (var reader = new OleDbCommand("SELECT ProductId, Sku, ProductName, OrderDate, Quantity FROM [" + GetSheet() + "$] WHERE ProductId IS NOT NULL ORDER BY ProductId, OrderDate", connection).ExecuteReader())
      {
        while (reader.Read())
        {
          var entry = new SalesEntry
          {
            ProductId = reader["ProductId"].ToString(),
            ProductName = reader["ProductName"].ToString(),
            Sku = reader["Sku"].ToString()
          };
          if (curEntry == null)
          {
            curEntry = entry;
          }

          // A product change closes the previous product. It is converted only when it falls
          // inside the page, but count always moves on so the total stays right.
          if (curEntry.ProductId != entry.ProductId)
          {
            if (count >= startIndex && count < startIndex + pageSize)
            {
              curEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
              salesHistory.Add(curEntry);
            }

            count++;
            curEntry = entry;
            orderDates.Clear();
            quantities.Clear();
          }

          orderDates.Add(Convert.ToDateTime(reader["OrderDate"]));
          quantities.Add(Convert.ToDouble(reader["Quantity"]));
        }
      }

      // The last product is closed here and counted even when it falls outside the page; an empty
      // sheet returns 0.
      if (curEntry != null)
      {
        if (count >= startIndex && count < startIndex + pageSize)
        {
          curEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);
          salesHistory.Add(curEntry);
        }

        count++;
      }

      return count;
    }

    public override ICollection<string> GetTopProducts(int topProductCount)
    {
      using (var connection = Open())
      using (var reader = new OleDbCommand("SELECT ProductId, SUM(Quantity) AS Total FROM [" + GetSheet() + "$] WHERE ProductId IS NOT NULL GROUP BY ProductId ORDER BY SUM(Quantity) DESC, ProductId", connection).ExecuteReader())
      {
        var topProducts = new List<string>();
        // The SQL has no row limit, so reading stops after topProductCount products.
        while (topProducts.Count < topProductCount && reader.Read())
        {
          topProducts.Add(reader["ProductId"].ToString());
        }

        return topProducts;
      }
    }

    /// <summary>
    /// The part before '?' is the file. A name ending in .xlsx, in any letter case, uses the ACE
    /// provider; any other name uses Jet with Excel 8.0. HDR=YES makes the first row the column
    /// names the queries rely on.
    /// </summary>
    private OleDbConnection Open()
    {
      string path = _connectionString.Split('?')[0];
      var connection = new OleDbConnection(string.Format(path.EndsWith(".xlsx", StringComparison.InvariantCultureIgnoreCase)
        ? "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=YES;\""
        : "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=YES;\"", path));
      connection.Open();
      return connection;
    }

    private string GetSheet()
    {
      string[] parts = _connectionString.Split('?');
      // Falls back to 'Sales' when no '?' is given or nothing follows it. The queries add '$', the
      // OLE DB way of naming a worksheet.
      return parts.Length > 1 && parts[1].Length > 0 ? parts[1] : "Sales";
    }
  }
}
