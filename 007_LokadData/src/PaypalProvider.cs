/*
 * Loads received PayPal payments through the PayPal SOAP API into an in-memory DataTable and
 * answers both sales queries from it. The first call to GetDailySales or GetTopProducts runs
 * CacheTransactions. That method creates the table once, then pulls batches with
 * RetrievePaypalTransactionBatch, each ending shortly after the earliest payment of the previous
 * batch. Each transaction id not seen before is looked up in detail, and its items become rows.
 * The shared transactionIds list stops overlapping batches from adding the same transaction twice.
 */
namespace Lokad.Data
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Linq;
  using com.paypal.soap.api;


  [SalesProvider("Paypal through Web Services", ConnectionString = "[Sample string] username;password;signature", Option = "", PageSize = int.MaxValue)]
  public class PaypalProvider : SalesProviderBase
  {
    /// <summary>
    /// Seconds added past a batch's earliest payment to form the next end date, so payments at that
    /// boundary instant are searched again rather than lost.
    /// </summary>
    const int OVERLAPSECONDS = 5;
    private enum Environment { Production, Sandbox }
    /// <summary>
    /// Beginning of time. Date and time used to record when a transaction occured,
    /// but which ultimately is too old and could not sensibly be used as a real value.
    /// </summary>
    static readonly DateTime ZERO = new DateTime(1971, 1, 1).ToUniversalTime();

    /// <summary>
    /// Not assigned in this class, so it keeps the enum default, Production, and GetPaypalUrl
    /// returns the production endpoint.
    /// </summary>
    Environment environment;
    List<string> transactionIds = new List<string>();
    /// <summary>
    /// Null until CacheTransactions builds it; RetrievePaypalTransactionBatch adds rows to it and
    /// so must run only after the table exists.
    /// </summary>
    DataTable transactions = null;

    string password;
    string username;
    string signature;

    /// <summary>
    /// Constructs a PayPal sales provider.
    /// </summary>
    /// <param name="config"></param>
    public PaypalProvider(
      System.Collections.IDictionary config
      )
    {
      // The config will be null if Discovery is enabled.
      if (config != null
        && config["username"] is string
        && config["password"] is string
        && config["signature"] is string)
      {
        username = (string)config["username"];
        password = (string)config["password"];
        signature = (string)config["signature"];
      }
    }

    public PaypalProvider(string username,  string password, string signature)
    {
      this.username = username;
      this.password = password;
      this.signature = signature;
    }

    /// <summary>
    /// Retrieve a batch of transactions.
    /// </summary>
    /// <param name="startDate">Start date of transactions to retrieve.</param>
    /// <param name="endDate">End date of transactions to retrieve, or null for a maximum of 100 transactions.</param>
    /// <param name="transactionCount">Count of transactions retrieved.</param>
    /// <param name="newEndDate">End date to use for the next batch.</param>
    private void RetrievePaypalTransactionBatch(DateTime startDate, DateTime? endDate, out int transactionCount, out DateTime newEndDate)
    {
      // MinValue means no payment date seen yet; it lies below ZERO, which the test further down
      // relies on.
      var newStartDate = DateTime.MinValue;
      transactionCount = 0;

      // Search for PayPal transactions for a date range
      var request = new TransactionSearchRequestType();
      request.Version = "2.20";
      request.TransactionClass = PaymentTransactionClassCodeType.Received;
      request.StartDate = startDate;
      if(endDate.HasValue) 
      {
        request.EndDate = endDate.Value.ToUniversalTime();
        request.EndDateSpecified = true;
      }

      // Create the web service wrapper (optional HTTPGetResponse class, otherwise use namespace com.paypal.soap.api)
      var ppreq = new TransactionSearchReq();
      ppreq.TransactionSearchRequest = request;

      // get paypal API endpoints
      var ppservice = new PayPalAPISoapBinding();
      ppservice.Url = GetPaypalUrl(environment);

      // Insert paypal credentials (API username, password and signature)
      var upt = new UserIdPasswordType();
      upt.Username = username;
      upt.Password = password;
      upt.Signature = signature;
      ppservice.RequesterCredentials = new CustomSecurityHeaderType();
      ppservice.RequesterCredentials.Credentials = upt;

      TransactionSearchResponseType ppresponse = ppservice.TransactionSearch(ppreq);
      // Any acknowledgement other than Success or SuccessWithWarning aborts the whole load with
      // the text built by ErrorResponseToString.
      if (ppresponse.Ack != AckCodeType.Success && ppresponse.Ack != AckCodeType.SuccessWithWarning)
      {
        throw new InvalidOperationException(ErrorResponseToString(ppresponse));
      }

      // Loop through the transactions, and use GetTransactionDetails to get information about each one
      transactionCount = ppresponse.PaymentTransactions == null ? 0 : ppresponse.PaymentTransactions.Length;
      // The count is the raw size of the search result, including ids already seen, so
      // CacheTransactions can tell whether the batch was full.
      if (transactionCount > 0)
      {
        var PayPalReqDetail = new GetTransactionDetailsRequestType();
        var PayPalResponse = new GetTransactionDetailsResponseType();
        var PayPalReq = new GetTransactionDetailsReq();
        PayPalReqDetail.Version = "2.20";

        foreach (var transaction in ppresponse.PaymentTransactions)
        {
          if (!transactionIds.Contains(transaction.TransactionID))
          {
            transactionIds.Add(transaction.TransactionID);
            PayPalReqDetail.TransactionID = transaction.TransactionID;
            PayPalReq.GetTransactionDetailsRequest = PayPalReqDetail;
            ppservice.RequesterCredentials = new CustomSecurityHeaderType();
            ppservice.RequesterCredentials.Credentials = upt;
            // execute GetTransactionDetails API
            PayPalResponse = ppservice.GetTransactionDetails(PayPalReq);

            // A failed lookup is skipped so that the remaining transactions can still be retrieved.
            if (PayPalResponse.Ack == AckCodeType.Success || PayPalResponse.Ack == AckCodeType.SuccessWithWarning)
            {
              var paymentDate = PayPalResponse.PaymentTransactionDetails.PaymentInfo.PaymentDate.ToLocalTime();
              // Keeps the earliest payment date of the batch: the first successful lookup replaces
              // the sentinel, later ones only move it earlier. Example: payments at 10:00, 09:30
              // and 11:15 leave 09:30.
              if (newStartDate < ZERO)
              {
                newStartDate = paymentDate;
              }
              else if (newStartDate > paymentDate)
              {
                newStartDate = paymentDate;
              }

              foreach (var p in PayPalResponse.PaymentTransactionDetails.PaymentItemInfo.PaymentItem)
              {
                double quantity;
                // Items with no product number, or with a quantity that does not parse as a
                // double, are skipped. Values follow the column order OrderId, ProductId,
                // ProductName, OrderDate, Quantity.
                if (!string.IsNullOrEmpty(p.Number) && double.TryParse(p.Quantity, out quantity))
                {
                  transactions.Rows.Add(new object[] { transaction.TransactionID, p.Number, p.Name, paymentDate, quantity });
                }
              }
            }
          }
        }
      }
      // Example: an earliest payment at 09:30:00 local time gives a next end date of 09:30:05,
      // converted to UTC.
      newEndDate = newStartDate.AddSeconds(OVERLAPSECONDS).ToUniversalTime();
    }

    /// <summary>
    /// Walks the rows sorted by product and then date, and closes an entry each time the product id
    /// changes. Products are numbered from zero, and only indexes in [startIndex, startIndex +
    /// pageSize) are added. The total product count is returned. Example: startIndex 50 and
    /// pageSize 50 add products 50 to 99.
    /// </summary>
    public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
    {
      CacheTransactions();

      SalesEntry curEntry = null;
      var orderDates = new List<DateTime>();
      var quantities = new List<double>();

      var count = 0;
      foreach (DataRow row in transactions.Select(null, "ProductId, OrderDate ASC"))
      {
        if (curEntry == null)
        {
          // The first row seeds the current entry; the comparison below then sees the same product
          // and does not flush.
          curEntry = GetEntry(row);
        }

        var entry = GetEntry(row);
        if (curEntry.ProductId != entry.ProductId)
        {
          curEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);

          if (count >= startIndex && count < startIndex + pageSize)
          {
            salesHistory.Add(curEntry);
          }

          count++;
          curEntry = entry;
          orderDates.Clear();
          quantities.Clear();
        }

        orderDates.Add((DateTime)row["OrderDate"]);
        quantities.Add((double)row["Quantity"]);
      }

      // Flushes the last product, which the loop never closes; with no rows nothing is added and 0
      // is returned.
      if (curEntry != null)
      {
        curEntry.Quantities = ConvertToEquispaced(orderDates, quantities, yesterday);

        if (count >= startIndex && count < startIndex + pageSize)
        {
          salesHistory.Add(curEntry);
        }

        count++;
        orderDates.Clear();
        quantities.Clear();
      }

      return count;
    }

    /// <summary>
    /// Sums quantities per product over rows sorted by id, then returns at most topProductCount ids
    /// by descending sum; a zero or negative count gives an empty list.
    /// </summary>
    public override ICollection<string> GetTopProducts(int topProductCount)
    {
      CacheTransactions();

      var productSums = new DataTable();
      productSums.Columns.Add("ProductId", typeof(string));
      productSums.Columns.Add("Quantity", typeof(double));

      string lastProductId = null;
      var sum = 0.0;
      foreach (DataRow row in transactions.Select(null, "ProductId ASC"))
      {
        var productId = (string)row["ProductId"];

        if (lastProductId == null)
        {
          lastProductId = productId;
        }

        if (lastProductId != productId)
        {
          productSums.Rows.Add(new object[] { lastProductId, sum });
          sum = 0.0;
        }

        lastProductId = productId;
        sum += (double)row["Quantity"];
      }

      if (lastProductId != null)
      {
        productSums.Rows.Add(new object[] { lastProductId, sum });
      }

      var topProducts = new List<string>();
      {
        var rows = productSums.Select(null, "Quantity DESC");
        for (var i = 0; i < rows.Length && i < topProductCount; i++)
        {
          topProducts.Add((string)rows[i]["ProductId"]);
        }

        return topProducts;
      }
    }

    /// <summary>
    /// The download runs only while the table is null, so later calls reuse it. The first batch has
    /// no end date. While a batch returns more than 99 transactions it is taken as possibly
    /// truncated, and another search runs up to the returned end date.
    /// </summary>
    private void CacheTransactions()
    {
      if (transactions == null)
      {
        this.transactions = new DataTable();
        transactions.Columns.Add("OrderId", typeof(string));
        transactions.Columns.Add("ProductId", typeof(string));
        transactions.Columns.Add("ProductName", typeof(string));
        transactions.Columns.Add("OrderDate", typeof(DateTime));
        transactions.Columns.Add("Quantity", typeof(double));

        int transactionCount;
        DateTime newStartDate;
				RetrievePaypalTransactionBatch(ZERO, null, out transactionCount, out newStartDate);
        while (transactionCount > 99)
        {
          var nextStartDate = newStartDate;
          RetrievePaypalTransactionBatch(ZERO, nextStartDate, out transactionCount, out newStartDate);
        }
      }
    }

    /// <summary>
    /// ProductId also serves as the Sku, since the rows carry no separate SKU column.
    /// </summary>
    private static SalesEntry GetEntry(DataRow row)
    {
      return new SalesEntry
      {
        ProductId = (string)row["ProductId"],
        ProductName = (string)row["ProductName"],
        Sku = (string)row["ProductId"]
      };
    }

    /// <summary>
    /// A value outside the two enum members throws NotImplementedException.
    /// </summary>
    private static string GetPaypalUrl(Environment environment)
    {
      switch (environment)
      {
        case Environment.Production:
          return "https://api-3t.paypal.com/2.0/";
        case Environment.Sandbox:
          return "https://api.sandbox.paypal.com/2.0/";
        default:
          throw new NotImplementedException();
      }
    }

    /// <summary>
    /// Write out Paypal Response object containing error
    /// </summary>
    /// <param name="response"></param>
    /// <returns></returns>
    private static String ErrorResponseToString(AbstractResponseType response)
    {
      // Only the first entry of Errors is read, so the response must carry at least one error.
      return
        response.Ack + "\n" +
        response.Timestamp.ToLongTimeString() + "\n" +
        response.Version.ToString() + "\n" +
        "Error Code: " + response.Errors[0].ErrorCode + "\n" +
        "Short Error: " + response.Errors[0].ShortMessage + "\n" +
        "Long Error: " + response.Errors[0].LongMessage;
    }
  }
}
