namespace Lokad.Data
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  /// <summary>
  /// This class allows users of ISalesProvider to suffer from fewer penalties of querying
  /// the underlying data source repeatedly. It basically queries the underlying provider
  /// once and then provides virtual paging functionality.
  /// </summary>
  /// <seealso cref="ISalesProvider"/>
  public class SalesProviderCache : SalesProviderBase
  {
    private SalesProviderBase nonCachedProvider;

    private DateTime? cachedProviderYesterday;
    private SalesEntry[] cachedSalesHistory;
    private DateTime cachedYesterday;
    private int productCount = 0;

    private int cachedTopProductCount = -1;
    private List<string> cachedTopProducts;

    int providerPageSize = 50;

    public SalesProviderCache(SalesProviderBase nonCachedProvider)
    {
      this.nonCachedProvider = nonCachedProvider;
      GetPageSizeFromProviderAttribute();
    }

    /// <summary>
    /// Gets or sets the backend provider to cache the sales and obsolescence information for.
    /// </summary>
    /// <value>The backend provider.</value>
    public SalesProviderBase NonCachedProvider
    {
      get { return nonCachedProvider; }
      set
      {
        nonCachedProvider = value;
        GetPageSizeFromProviderAttribute();
        Clear();
      }
    }

    /// <summary>
    /// Clear the sales provider's cache.
    /// </summary>
    public void Clear()
    {
      cachedSalesHistory = null;
      cachedTopProducts = null;
      cachedProviderYesterday = null;
    }

    private void GetPageSizeFromProviderAttribute()
    {
      var customAttributes = nonCachedProvider.GetType().GetCustomAttributes(typeof(SalesProviderAttribute), true);
      if (customAttributes != null && customAttributes.Length > 0)
      {
        providerPageSize = ((SalesProviderAttribute)customAttributes[0]).PageSize;
      }
    }

    /// <summary>
    /// Gets the sales data from the backend.
    /// </summary>
    /// <param name="pageSize">Size of the page.</param>
    /// <param name="startIndex">The start index.</param>
    /// <param name="salesHistory">The sales history.</param>
    /// <param name="yesterday">The yesterday.</param>
    /// <returns></returns>
    public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
    {
      return GetDailySales(pageSize, startIndex, salesHistory, yesterday, null);
    }

    /// <summary>
    /// Gets the sales data from the backend.
    /// </summary>
    /// <param name="pageSize">Size of the page.</param>
    /// <param name="startIndex">The start index.</param>
    /// <param name="salesHistory">The sales history.</param>
    /// <param name="yesterday">The yesterday.</param>
    /// <param name="worker">Set to notify progress when loading the master list (i.e. if a cached version does not exist yet).</param>
    /// <returns></returns>
    public int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday, BackgroundWorker worker)
    {
      if (cachedSalesHistory == null || !yesterday.Date.Equals(cachedYesterday.Date))
      {
        cachedYesterday = yesterday;
        cachedSalesHistory = null;
        // If we are on the master list, we do not know how many items we need
        // available, so we set the number of items to available to the maximum in
        // order to get the maximum number of iterations.
        productCount = System.Int32.MaxValue;
        var i = 0;
        for (var p = 0; p * providerPageSize < productCount; p++)
        {
          // Notify progress if this is the master list.
          if (worker != null)
          {
            worker.ReportProgress(100 * i / productCount);
          }

          var salesHistoryPage = new List<SalesEntry>();
          productCount = nonCachedProvider.GetDailySales(providerPageSize, p * providerPageSize, salesHistoryPage, yesterday);
          if (cachedSalesHistory == null)
          {
            cachedSalesHistory = new SalesEntry[productCount];
          }

          for (var j = 0; j < salesHistoryPage.Count; j++)
          {
            cachedSalesHistory[i + j] = salesHistoryPage[j];
          }
          i += salesHistoryPage.Count;
        }

        var resizedSalesHistory = new SalesEntry[i];
        Array.Copy(cachedSalesHistory, resizedSalesHistory, i);
        cachedSalesHistory = resizedSalesHistory;

        // Notify master list completed.
        if (worker != null)
        {
          worker.ReportProgress(100);
        }
      }

      // Page from the cached version.
      for (var i = startIndex; i < Math.Min(startIndex + pageSize, cachedSalesHistory.Length); i++)
      {
        salesHistory.Add(cachedSalesHistory[i]);
      }

      return cachedSalesHistory.Length;
    }

    /// <summary>
    /// Gets the top n products.
    /// </summary>
    /// <param name="topProductCount">The top product count.</param>
    /// <returns></returns>
    public override ICollection<string> GetTopProducts(int topProductCount)
    {
      if (cachedTopProducts == null || cachedTopProductCount < topProductCount)
      {
        this.cachedTopProductCount = topProductCount;
        this.cachedTopProducts = new List<string>();
        cachedTopProducts.AddRange(nonCachedProvider.GetTopProducts(topProductCount));
      }

      return cachedTopProducts.GetRange(0, Math.Min(topProductCount, cachedTopProducts.Count));
    }

    public override DateTime GetYesterday()
    {
      if (!this.cachedProviderYesterday.HasValue)
      {
        this.cachedProviderYesterday = nonCachedProvider.GetYesterday();
      }
      return this.cachedProviderYesterday.Value;
    }

    public override Boolean AssumeCompleteLastPeriod
    {
      get
      {
        return nonCachedProvider.AssumeCompleteLastPeriod;
      }
    }
  }
}
