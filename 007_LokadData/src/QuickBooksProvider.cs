/*
 * Reads the item lines of invoices and sales receipts from a company file with a single qbXML
 * request, and keeps them in memory for the life of the instance. Both GetDailySales and
 * GetTopProducts call CacheSalesLines first, so only the first call talks to the request processor
 * and later calls work on the cached list. Products are keyed by the item ListID and sorted by
 * ordinal order, which keeps pages and tie-breaks stable from call to call. The constructors only
 * store the file path and the country, and the country chooses the qbXML version of the request.
 */
namespace Lokad.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Xml.Linq;
  using QBXMLRP2Lib;

  /// <summary>
  /// Reads the item lines of invoices and sales receipts from a QuickBooks company file through
  /// the qbXML request processor; US and Canadian editions differ in the qbXML version they speak.
  /// </summary>
  [SalesProvider("QuickBooks (US or Canada)", ConnectionString = "[Sample string] C:\\My Company\\company.QBW;US", Option = "", PageSize = int.MaxValue)]
  public class QuickBooksProvider : SalesProviderBase
  {
    string defaultCompanyFile;
    /// <summary>
    /// Compared to "CA" ignoring case; any other value, null included, gets the US version of the
    /// request.
    /// </summary>
    string country;
    /// <summary>
    /// Null until CacheSalesLines has parsed a full response; once set, nothing here sets it again.
    /// </summary>
    List<SalesLine> salesLines;

    /// <summary>
    /// One parsed line: ProductId is the ListID of the line's ItemRef, ProductName its FullName,
    /// Date the TxnDate of the transaction that holds it.
    /// </summary>
    class SalesLine
    {
      public string ProductId;
      public string ProductName;
      public DateTime Date;
      public double Quantity;
    }

    /// <summary>
    /// A missing or non-string "country" entry falls back to "US"; "companyFile" is cast as it is,
    /// so a missing entry gives a null path.
    /// </summary>
    public QuickBooksProvider(IDictionary config)
      : this((string)config["companyFile"], config["country"] as string ?? "US")
    {
    }

    /// <summary>
    /// Constructor taking the connection string 'companyFile;country'.
    /// </summary>
    public QuickBooksProvider(string connectionString)
      : this(connectionString.Split(';')[0], connectionString.Contains(";") ? connectionString.Split(';')[1] : "US")
    {
    }

    /// <summary>
    /// No check is made here; a bad path only shows when BeginSession runs on the first query.
    /// </summary>
    public QuickBooksProvider(string defaultCompanyFile, string country)
    {
      this.defaultCompanyFile = defaultCompanyFile;
      this.country = country;
    }

    /// <summary>
    /// Example: cached products with ListIDs A, B and C, startIndex 1 and pageSize 1 add only B and
    /// return 3.
    /// </summary>
    public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
    {
      CacheSalesLines();

      var products = salesLines.GroupBy(l => l.ProductId).OrderBy(g => g.Key, StringComparer.Ordinal).ToList();
      foreach (var product in products.Skip(startIndex).Take(pageSize))
      {
        // Sorting by date gives ConvertToEquispaced its points in order, and makes lines[0] the
        // earliest line, whose FullName serves as both name and Sku.
        var lines = product.OrderBy(l => l.Date).ToList();
        salesHistory.Add(new SalesEntry
        {
          ProductId = product.Key,
          ProductName = lines[0].ProductName,
          Sku = lines[0].ProductName,
          Quantities = ConvertToEquispaced(lines.ConvertAll(l => l.Date), lines.ConvertAll(l => l.Quantity), yesterday)
        });
      }

      // The total number of products, not the size of the page, so the caller can tell how many
      // pages remain.
      return products.Count;
    }

    public override ICollection<string> GetTopProducts(int topProductCount)
    {
      CacheSalesLines();

      // Example: totals A=5, B=7, C=7 with topProductCount 2 give B and C; the tie is broken by
      // ordinal ListID.
      return salesLines.GroupBy(l => l.ProductId)
        .OrderByDescending(g => g.Sum(l => l.Quantity)).ThenBy(g => g.Key, StringComparer.Ordinal)
        .Take(topProductCount).Select(g => g.Key).ToList();
    }

    private void CacheSalesLines()
    {
      if (salesLines != null)
      {
        return;
      }

      // qbXML 5.0 for the US editions, the 'CA' flavour for the Canadian ones
      string version = "CA".Equals(country, StringComparison.OrdinalIgnoreCase) ? "CA3.0" : "5.0";
      // A single message set holds both queries. IncludeLineItems is asked for because the parsing
      // below reads the line elements.
      var request = new XDocument(
        new XDeclaration("1.0", null, null),
        new XProcessingInstruction("qbxml", "version=\"" + version + "\""),
        new XElement("QBXML", new XElement("QBXMLMsgsRq", new XAttribute("onError", "stopOnError"),
          new XElement("InvoiceQueryRq", new XElement("IncludeLineItems", "true")),
          new XElement("SalesReceiptQueryRq", new XElement("IncludeLineItems", "true")))));

      RequestProcessor2 processor = new RequestProcessor2Class();
      string ticket = null;
      string response;
      try
      {
        processor.OpenConnection("", "Lokad - Sales Forecasting");
        // The finally block ends the session only when BeginSession returned a ticket, and it
        // always closes the connection, also when opening or processing throws.
        ticket = processor.BeginSession(defaultCompanyFile, QBFileMode.qbFileOpenDoNotCare);
        // The declaration is prepended because XDocument.ToString leaves it out.
        response = processor.ProcessRequest(ticket, request.Declaration + request.ToString());
      }
      finally
      {
        if (ticket != null) processor.EndSession(ticket);
        processor.CloseConnection();
      }

      var lines = new List<SalesLine>();
      // Matches every element whose name ends in QueryRs, so both the InvoiceQueryRs and the
      // SalesReceiptQueryRs responses are read.
      foreach (var rs in XDocument.Parse(response).Descendants().Where(e => e.Name.LocalName.EndsWith("QueryRs")))
      {
        // Only the "Error" severity aborts the parse. The throw happens before salesLines is set,
        // so the next call sends the request again.
        if ((string)rs.Attribute("statusSeverity") == "Error")
        {
          throw new InvalidOperationException((string)rs.Attribute("statusMessage"));
        }
        foreach (var txn in rs.Elements())
        {
          var date = DateTime.Parse((string)txn.Element("TxnDate"), CultureInfo.InvariantCulture);
          foreach (var line in txn.Descendants().Where(e => e.Name.LocalName == "InvoiceLineRet" || e.Name.LocalName == "SalesReceiptLineRet"))
          {
            var item = line.Element("ItemRef");
            // Lines that have no ItemRef or no Quantity are skipped.
            if (item != null && line.Element("Quantity") != null)
            {
              lines.Add(new SalesLine
              {
                ProductId = (string)item.Element("ListID"),
                ProductName = (string)item.Element("FullName"),
                Date = date,
                Quantity = double.Parse((string)line.Element("Quantity"), CultureInfo.InvariantCulture)
              });
            }
          }
        }
      }
      // The cache is assigned only after the whole response has been parsed, so a failure partway
      // leaves it empty.
      salesLines = lines;
    }
  }
}
