using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Lokad.Rules;
using QBXMLRP2Lib;
using System.Runtime.InteropServices;

namespace Lokad.SafetyStock.InventoryAdapter.QuickBooks
{
  /// <summary>
  /// This Inventory Adapter uses the QuickBooks COM API. 
  /// </summary>
  [global::System.Serializable]
  public class QbInventoryAdapter : InventoryAdapterBase
  {		
    /// <summary>
    /// Version string for the qbxml prolog of every request, such as "5.0" or "3.0". It is null
    /// until GetSkuNames or the QbXmlVersion setter assigns it; while null, requests carry an empty
    /// version attribute and every version test takes its non-5.0 branch.
    /// </summary>
    private string qbXmlVersion;
    /// <summary>
    /// One inventory item read by GetInventoryItemQueue. Items are built only when their on-hand
    /// quantity is above zero, and the transaction parsers use the queue of these items to decide
    /// which lines to keep.
    /// </summary>
    private class InventoryItem
    {
        /// <summary>
        /// qb_list_id is the item's ListID and serves as the SKU identifier in every result.
        /// qb_edit_sequence is the EditSequence that SetQBReorderPoints sends back. sku is the item
        /// Name, sku_name is the PurchaseDesc and vendor is the preferred vendor's FullName; each
        /// is trimmed and is empty when the element is absent.
        /// </summary>
        private string qb_list_id, qb_edit_sequence, sku, sku_name, vendor;
        /// <summary>
        /// stock_onhand is QuantityOnHand clamped at zero, so it is above zero for every queued
        /// item. reorder_point is compared with the requested value in SetReorderPoints and
        /// replaced before the write.
        /// </summary>
        private double stock_onhand, reorder_point;

        public string Qb_list_id
        {
            get { return qb_list_id; }
            set { qb_list_id = value; }
        }

        /// <summary>
        /// Holds the EditSequence read together with the item. SetReorderPoints sends it unchanged
        /// along with the new reorder point, so the value sent is the one read earlier in the same
        /// SetReorderPoints call.
        /// </summary>
        public string Qb_edit_sequence
        {
            get { return qb_edit_sequence; }
            set { qb_edit_sequence = value; }
        }

        public string Sku
        {
            get { return sku; }
            set { sku = value; }
        }

        public string Sku_name
        {
            get { return sku_name; }
            set { sku_name = value; }
        }

        public string Vendor
        {
            get { return vendor; }
            set { vendor = value; }
        }

        public double Stock_onhand
        {
            get { return stock_onhand; }
            set { stock_onhand = value; }
        }

        public double Reorder_point
        {
            get { return reorder_point; }
            set { reorder_point = value; }
        }
    }

    /// <summary>
    /// One invoice line for a queued inventory item. Qb_list_id holds the grouping key rather than
    /// the bare ListID: the ListID, a '#', and the transaction date as yyyymmdd, for example
    /// "&lt;ListID&gt;#20090305". GetOrders sums lines that share this key.
    /// </summary>
    private class ItemSales
    {
        /// <summary>
        /// invoice holds the invoice RefNumber and sku holds the item Name found in the inventory
        /// queue; neither field takes part in the totals.
        /// </summary>
        private string qb_list_id, invoice, sku;
        private DateTime sale_date;
        private double qty;

        public string Qb_list_id
        {
            get { return qb_list_id; }
            set { qb_list_id = value; }
        }

        public string Invoice
        {
            get { return invoice; }
            set { invoice = value; }
        }

        public string Sku
        {
            get { return sku; }
            set { sku = value; }
        }

        public DateTime Sale_date
        {
            get { return sale_date; }
            set { sale_date = value; }
        }

        public double Qty
        {
            get { return qty; }
            set { qty = value; }
        }

    }

    /// <summary>
    /// One sales receipt line, built the same way as ItemSales. Qb_list_id holds the
    /// ListID#yyyymmdd key, Sales_receipt holds the RefNumber, and Qty holds the line quantity, or
    /// 1 for a line that has only an amount.
    /// </summary>
    private class SalesReceipt
    {
        private string qb_list_id, sales_receipt, sku;
        private DateTime sale_date;
        private double qty;

        public string Qb_list_id
        {
            get { return qb_list_id; }
            set { qb_list_id = value; }
        }

        public string Sales_receipt
        {
            get { return sales_receipt; }
            set { sales_receipt = value; }
        }

        public string Sku
        {
            get { return sku; }
            set { sku = value; }
        }

        public DateTime Sale_date
        {
            get { return sale_date; }
            set { sale_date = value; }
        }

        public double Qty
        {
            get { return qty; }
            set { qty = value; }
        }

    }


    /// <summary>
    /// One inventory adjustment line that lowered stock. Qty is the negated QuantityDifference and
    /// is always positive; for example a difference of -4 is stored as 4. Qb_list_id carries the
    /// same ListID#yyyymmdd key as the sales lines.
    /// </summary>
    private class InventoryAdjustments
    {
        private string qb_list_id, adjustment_id, sku;
        private DateTime adjustment_date;
        private double qty;

        public string Qb_list_id
        {
            get { return qb_list_id; }
            set { qb_list_id = value; }
        }

        public string Adjustment_id
        {
            get { return adjustment_id; }
            set { adjustment_id = value; }
        }

        public string Sku
        {
            get { return sku; }
            set { sku = value; }
        }

        public DateTime Adjustment_date
        {
            get { return adjustment_date; }
            set { adjustment_date = value; }
        }

        public double Qty
        {
            get { return qty; }
            set { qty = value; }
        }

    }

    /// <summary>
    /// One component line of a build assembly. Qty is the component's QuantityNeeded and Qb_list_id
    /// is the component's ListID#yyyymmdd key, so GetOrders adds component usage into the same
    /// totals as sales.
    /// </summary>
    private class InventoryAssemblies
    {
        private string qb_list_id, assembly_id, sku;
        private DateTime assembly_date;
        private double qty;

        public string Qb_list_id
        {
            get { return qb_list_id; }
            set { qb_list_id = value; }
        }

        public string Assembly_id
        {
            get { return assembly_id; }
            set { assembly_id = value; }
        }

        public string Sku
        {
            get { return sku; }
            set { sku = value; }
        }

        public DateTime Assembly_date
        {
            get { return assembly_date; }
            set { assembly_date = value; }
        }

        public double Qty
        {
            get { return qty; }
            set { qty = value; }
        }

    }

    /// <summary>
    /// Running total for one key in GetOrders. Sku_id holds the ListID#yyyymmdd key, Order_date
    /// holds the date of the first line merged under that key, and Qty holds the sum of all merged
    /// quantities.
    /// </summary>
    private class FinalOrder
    {
        private string sku_id;
        private DateTime order_date;
        private double qty;

        public string Sku_id
        {
            get { return sku_id; }
            set { sku_id = value; }
        }

        public DateTime Order_date
        {
            get { return order_date; }
            set { order_date = value; }
        }

        public double Qty
        {
            get { return qty; }
            set { qty = value; }
        }
		
    }

    /// <summary>
    /// Counts and the date range that GetOrders passes to the status form's ShowContinueEstimate
    /// and ShowStats dialogs.
    /// </summary>
    public class TxnStatistics
    {
        /// <summary>
        /// Text of the form "yyyy-mm-dd to yyyy-mm-dd", built from the same strings that are sent
        /// as FromTxnDate and ToTxnDate.
        /// </summary>
        private string from_to_dates;
        /// <summary>
        /// Counts returned by GetCount metadata queries. inventory_count is not reduced by the
        /// positive-stock filter that the item queue applies.
        /// </summary>
        private int inventory_count, invoice_count, sales_receipt_count, inventory_adjustment_count, inventory_assemblies_count;
        /// <summary>
        /// Text such as "as long as 4 hour(s)" or "as long as 6 minute(s) ". It is set only when a
        /// timing estimate was measured.
        /// </summary>
        private string estimated_processing_time;
        public string From_to_dates
        {
            get { return from_to_dates; }
            set { from_to_dates = value; }
        }

        public int Inventory_count
        {
            get { return inventory_count; }
            set { inventory_count = value; }
        }

        public int Invoice_count
        {
            get { return invoice_count; }
            set { invoice_count = value; }
        }

        public int Sales_receipt_count
        {
            get { return sales_receipt_count; }
            set { sales_receipt_count = value; }
        }

        public int Inventory_adjustment_count
        {
            get { return inventory_adjustment_count; }
            set { inventory_adjustment_count = value; }
        }

        public int Inventory_assemblies_count
        {
            get { return inventory_assemblies_count; }
            set { inventory_assemblies_count = value; }
        }

        public string Estimated_processing_time
        {
            get { return estimated_processing_time; }
            set { estimated_processing_time = value; }
        }

    }

    /// <summary>
    /// Timing record that switches the *ByIteration methods into test mode. The caller sets
    /// Test_iteration_count to 2. The method records the first request in the "one" fields and the
    /// second request in the "two" fields, decrements the count after each request, and stops at
    /// zero without fetching the remaining records.
    /// </summary>
    public class TestCaseParameters
    {
        /// <summary>
        /// test_iteration_one and test_iteration_two hold how many records each timed request
        /// covered, measured as the drop in the iterator's remaining count. For example, a starting
        /// count of 1000 followed by a remaining count of 900 gives 100.
        /// </summary>
        private int test_iteration_count, test_iteration_one, test_iteration_two;
        /// <summary>
        /// Wall-clock durations of the same two requests, measured from just before the request
        /// document is built to just after its reply has been parsed.
        /// </summary>
        private TimeSpan test_iteration_one_timespan, test_iteration_two_timespan;

        public int Test_iteration_count
        {
            get { return test_iteration_count; }
            set { test_iteration_count = value; }
        }

        public int Test_iteration_one
        {
            get { return test_iteration_one; }
            set { test_iteration_one = value; }
        }

        public TimeSpan Test_iteration_one_timespan
        {
            get { return test_iteration_one_timespan; }
            set { test_iteration_one_timespan = value; }
        }

        public int Test_iteration_two
        {
            get { return test_iteration_two; }
            set { test_iteration_two = value; }
        }

        public TimeSpan Test_iteration_two_timespan
        {
            get { return test_iteration_two_timespan; }
            set { test_iteration_two_timespan = value; }
        }

    }

	/// <summary>
	/// Stores the definition and settings in the base class properties. No QuickBooks call happens
	/// until a data method runs.
	/// </summary>
	public QbInventoryAdapter(IInventoryAdapterDefinition definition, InventoryAdapterSettings settings)
	{
	  Definition = definition;
	  Settings = settings;
	}

    /// <summary>
    /// Lets a caller preset the version. GetSkuNames replaces any value except "CA2.0"; with
    /// "CA2.0" it skips the host query and the non-5.0 branches run.
    /// </summary>
    public string QbXmlVersion
    {
        get { return qbXmlVersion; }
        set { qbXmlVersion = value; }
    }

    /// <summary>
    /// Path to the company file, kept in Settings.ConnectionString.
    /// </summary>
    public string FilePath
    {
        get
        {
            // Returns an empty string rather than null when there are no settings or no connection
            // string, so File.Exists and the path concatenation in GetSkuNames always receive a
            // string.
            if (Settings == null) return string.Empty;
            return Settings.ConnectionString ?? string.Empty;
        }
        set
        {
            // Creates the settings object on first assignment, so the path can be set before any
            // settings exist.
            if (Settings == null) Settings = new InventoryAdapterSettings();
            Settings.ConnectionString = value;
        }
    }

    /// <summary>
    /// This function gets the list of skus with their names.
    /// </summary>
    /// <returns>An array of skus with their names.</returns>
    public override SkuName[] GetSkuNames()
    {
        // GetSkuNames resolves the company file path, settles qbXmlVersion, loads the item queue,
        // and returns one SkuName per queued item (its ListID with its Name), sorted. It is the
        // only method that checks the file exists or asks the host for its version; the other
        // methods use FilePath and qbXmlVersion as they stand.
        string myQBWFileName;
        bool myProcess = true;

        // The path is tried as given first, then relative to the folder of the running executable.
        // The resolved path is used only inside this method; the other methods pass FilePath
        // unchanged.
        myQBWFileName = FilePath;
        if (!System.IO.File.Exists(myQBWFileName))
        {
            try
            {
                // GetDirectoryName throws ArgumentException on invalid path characters. The
                // exception is swallowed, and the unresolved path then fails the second existence
                // check.
                myQBWFileName = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\" + FilePath;
            }
            catch (System.ArgumentException)
            {
            }

            // The file exists in neither location, so the method stops before any COM session is
            // opened.
            if (!System.IO.File.Exists(myQBWFileName))
            {
                throw new InvalidOperationException("File cannot be found: " + FilePath);
            }
        }

        // Any version other than a preset "CA2.0" is replaced by what the host reports.
        // GetHostQuery returns "5.0", "3.0", or an empty string when the call fails or neither
        // version is listed.
        if (qbXmlVersion != "CA2.0")
        {
            qbXmlVersion = GetHostQuery(myQBWFileName);
            // An empty version means the host query failed or listed neither version, so no
            // further request is made.
            if (qbXmlVersion == "")
            {
                myProcess = false;
                throw new InvalidDataException("The Lokad QuickBooks Connector requires a QuickBooks SDK version of 3.0 or higher.");
            }
        }

        SkuName[] skus = null;

        Queue myInventoryItemQueue = null;
        int myItemCount = 0;

        // On 5.0 a MetaDataOnly count runs first, and the full item query runs only when the count
        // reports items. Otherwise the full query runs at once and its queue length stands in for
        // the count.
        if (qbXmlVersion == "5.0")
        {
            // The count includes items regardless of stock, so it can be positive while the queue
            // built next is empty; the method then returns an empty array.
            myItemCount = GetCount(myQBWFileName, "INVENTORY", "", "");
            if (myItemCount > 0)
            {
                myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            }
        }
        else
        {
            // On non-5.0 hosts the item query returns full records. A COM or parse failure shows a
            // message and yields an empty queue, which the next check turns into an exception.
            myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            myItemCount = myInventoryItemQueue.Count;
        }

        // A zero count throws here. With a positive count, the array below is sized by the queue,
        // not by this count.
        if (myItemCount < 1)
        {
            myProcess = false;
            throw new InvalidDataException("No inventory items were found in company data file: " + myQBWFileName);
        }
        
        if (myProcess)
        {
            // Sized by the queue, which holds only items with positive stock.
            skus = new SkuName[myInventoryItemQueue.Count];
            int myCount = 0;

            foreach (InventoryItem myItem in myInventoryItemQueue)
            {
                // The ListID becomes the SKU identifier that every other result of this class
                // uses, and the Name becomes the display name.
                skus[myCount] = new SkuName(myItem.Qb_list_id, myItem.Sku);
                myCount++;
            }
        
            // Sorts with SkuName's own ordering before returning.
            Array.Sort(skus);
        }
        else
        {
            skus = new SkuName[0];
        }

        return skus;
    }

    /// <summary>
    /// Fetches invoices, sales receipts and inventory adjustments for non-5.0 hosts. It cuts
    /// startTime..endTime into slices, runs one whole-list query per type per slice, and appends
    /// the results to the caller's queues. Slices are one month long after 2000-01-01 and one year
    /// long from 1990-01-01; all dates before 1990 form a single slice. Build assemblies are not
    /// fetched on this path, so the caller's assemblies queue stays empty.
    /// </summary>
    private void RetrievalDateLoop(string myQBWFileName, DateTime startTime, DateTime endTime, Queue myInventoryItemQueue, Queue myInvoiceQueue, Queue mySalesReceiptQueue, Queue myInventoryAdjustmentQueue)
    {
        // myCurrentEndTime is overwritten for each slice; its initial value only feeds the step
        // estimate.
        DateTime myCurrentStartTime = startTime;
        DateTime myCurrentEndTime = endTime;

        // Both strings are first used for the progress window title and are rebuilt for each
        // slice.
        string myFromDate = ConvertDateToString(startTime);

        string myEndDate = ConvertDateToString(endTime);                

        // Estimated number of slices for the progress bar: days after 2000 divided by 30, plus a
        // yearly part in days divided by 360, plus 2 when the range starts before 1990.
        // Convert.ToInt16 rounds to the nearest whole number, with ties going to the even number.
        int myEstimatedIncrementSteps = 0;
        TimeSpan myTimeInterval = TimeSpan.Zero;

        // A start on or after 2000-01-01 gives monthly slices only. For example, 2009-01-01 to
        // 2009-12-30 is 363 days, and 363 / 30 = 12.1 rounds to 12 steps.
        if (myCurrentStartTime.CompareTo(DateTime.Parse("2000-01-01")) == 0 ||
            myCurrentStartTime.CompareTo(DateTime.Parse("2000-01-01")) == 1)
        {
            myTimeInterval = myCurrentEndTime - myCurrentStartTime;
            myEstimatedIncrementSteps = Convert.ToInt16(myTimeInterval.TotalDays / 30);
        }
        else
        {
            // A start before 2000 first counts months from 2000-01-01 to the end date, then adds a
            // yearly part.
            myTimeInterval = myCurrentEndTime - DateTime.Parse("2000-01-01");
            myEstimatedIncrementSteps = Convert.ToInt16(myTimeInterval.TotalDays / 30);

            // A start between 1990 and 2000 adds the years from the start to 2000-01-01. For
            // example, 1995-01-01 to 2000-12-31 gives 365 / 30 = 12, plus 1826 / 360 = 5, for 17
            // steps.
            if (myCurrentStartTime.CompareTo(DateTime.Parse("1990-01-01")) == 0 ||
                myCurrentStartTime.CompareTo(DateTime.Parse("1990-01-01")) == 1)
            {
                myTimeInterval = DateTime.Parse("2000-01-01") - myCurrentStartTime;
                myEstimatedIncrementSteps = myEstimatedIncrementSteps + Convert.ToInt16(myTimeInterval.TotalDays / 360);
            }
            else
            {
                // A start before 1990 measures the yearly part from 1990-01-01 to the end date and
                // adds 2 for the slice before 1990.
                myTimeInterval = myCurrentEndTime - DateTime.Parse("1990-01-01");
                myEstimatedIncrementSteps = myEstimatedIncrementSteps + Convert.ToInt16(myTimeInterval.TotalDays / 360);

                if (myCurrentStartTime.CompareTo(DateTime.Parse("1990-01-01")) == -1)
                {
                    myEstimatedIncrementSteps = myEstimatedIncrementSteps + 2;
                }
            }
        }

        frmStatusBar myProgressBar = null;

        // No window appears when the estimate rounds to zero or below, for example a range of 15
        // days or less that starts after 2000.
        if (myEstimatedIncrementSteps > 0)
        {                    
            // The bar runs from 1 up to the estimated slice count in steps of 1.
            myProgressBar = new frmStatusBar();
            myProgressBar.myProgressBar.Minimum = 1;
            myProgressBar.myProgressBar.Maximum = myEstimatedIncrementSteps;
            myProgressBar.myProgressBar.Value = 1;
            myProgressBar.myProgressBar.Step = 1;
            myProgressBar.ShowProgressBar(myFromDate + " to " + myEndDate);
            myProgressBar.lblTextIndicator.Text = "";

            // DoEvents lets the window paint before the first blocking COM call.
            System.Windows.Forms.Application.DoEvents();
        }
        // Loops while the slice start is not after endTime; each pass fetches one slice.
        while (myCurrentStartTime.CompareTo(endTime) != 1)
        {
            // A start strictly after 2000-01-01 gives a one-month slice ending the day before the
            // same date next month, for example 2009-01-15 to 2009-02-14. A start of exactly
            // 2000-01-01 falls through to the yearly branch and gets 2000-01-01 to 2000-12-31.
            if (myCurrentStartTime.CompareTo(DateTime.Parse("2000-01-01")) == 1)
            {
                DateTime myCurrentEndTime1 = myCurrentStartTime.AddMonths(1);
                myCurrentEndTime = myCurrentEndTime1.AddDays(-1);
            }
            else if (myCurrentStartTime.CompareTo(DateTime.Parse("1990-01-01")) != -1)
            {
                // From 1990-01-01 up to 2000-01-01 each slice is one year long, for example
                // 1995-01-01 to 1995-12-31.
                DateTime myCurrentEndTime1 = myCurrentStartTime.AddYears(1);
                myCurrentEndTime = myCurrentEndTime1.AddDays(-1);
            }
            else
            {
                // Before 1990 the slice runs from the start to 1989-12-31 in one query, whatever
                // its length.
                myCurrentEndTime = DateTime.Parse("1990-01-01").AddDays(-1);
            }
            // The last slice is cut at endTime. For example, a monthly slice reaching 2009-02-14
            // with endTime 2009-02-10 ends on 2009-02-10.
            if (myCurrentEndTime.CompareTo(endTime) == 1) myCurrentEndTime = endTime;
           
            if (myProgressBar != null)
            {
                myProgressBar.lblTextIndicator.Text = "Retrieving Dates: " + myCurrentStartTime.ToShortDateString().Trim() + " - " + myCurrentEndTime.ToShortDateString().Trim();

                // Steps only while the bar is below the estimate, because the real slice count can
                // exceed the rounded estimate.
                if (myProgressBar.myProgressBar.Value + 1 <= myEstimatedIncrementSteps)
                {
                    myProgressBar.myProgressBar.PerformStep();
                }
            }

            // Keeps the UI responsive between slices even when no progress window exists.
            System.Windows.Forms.Application.DoEvents();

            // The qbXML date filters take yyyy-mm-dd strings, so they are rebuilt here for the
            // current slice.
            myFromDate = ConvertDateToString(myCurrentStartTime);
            myEndDate = ConvertDateToString(myCurrentEndTime);

            // Each helper appends to the shared queue. A false result, from a COM error or an
            // exception already shown to the user, aborts the whole retrieval with an exception
            // naming the file.
            if (!GetInvoiceQueue(myQBWFileName, myInvoiceQueue, myInventoryItemQueue, myFromDate, myEndDate))
            {
                throw new InvalidDataException("Error occurred during invoice retrieval in company data file: " + myQBWFileName);
            }

            if (!GetSalesReceiptQueue(myQBWFileName, mySalesReceiptQueue, myInventoryItemQueue, myFromDate, myEndDate))
            {
                throw new InvalidDataException("Error occurred during sales receipt retrieval in company data file: " + myQBWFileName);
            }

            if (!GetInventoryAdjustmentQueue(myQBWFileName, myInventoryAdjustmentQueue, myInventoryItemQueue, myFromDate, myEndDate))
            {
                throw new InvalidDataException("Error occurred during inventory adjustment retrieval in company data file: " + myQBWFileName);
            }

            // The next slice starts the day after this one ends, so slices neither overlap nor
            // leave gaps, and the loop ends once the start passes endTime.
            myCurrentStartTime = myCurrentEndTime.AddDays(1);
        }

        // The window exists exactly when the estimate was positive, so the same test guards Close.
        if (myEstimatedIncrementSteps > 0)
        {
            myProgressBar.Close();
        }

    }


    /// <summary>
    /// This function gets a page of the sales orders from the file that were
    /// made between startTime and endTime, aggregated per sku and day.
    /// </summary>
    /// <param name="index">Index of the first order of the page</param>
    /// <param name="pageSize">Maximum number of orders of the page</param>
    /// <param name="startTime">Start time of the orders</param>
    /// <param name="endTime">End time of the orders</param>
    /// <param name="scope">Scope</param>
    /// <returns>A page of the sales orders between startTime and endTime.</returns>
    public override SkuOrder[] GetOrders(int index, int pageSize, DateTime startTime, DateTime endTime, IScope scope)
    {
        // all holds every total. datePage is the requested page and stays null when nothing is
        // processed.
        SkuOrder[] all = null;
        SkuOrder[] datePage = null;

        string myQBWFileName;
        // myProcess becomes false when the user cancels, when ShowStats declines, or when no
        // transaction lines are found; each of these leads to an empty page.
        bool myProcess = true;

        // myOrderTxnCount is the sum of the four type counts on 5.0. It decides whether the
        // dialogs and the progress window appear, which happens above 5000.
        int myOrderTxnCount = 0;
        int myIncrement = 0;

        // On 5.0 these counts come from MetaDataOnly queries over the same date range. On other
        // hosts only myItemCount is filled and the rest stay zero.
        int myItemCount = 0;
        int myInvoiceCount = 0;
        int mySalesReceiptsCount = 0;
        int myInventoryAdjustmentsCount = 0;
        int myInventoryAssembliesCount = 0;

        // Uses FilePath as stored, without the executable-folder fallback that GetSkuNames
        // applies.
        myQBWFileName = FilePath;

        Queue myInventoryItemQueue = new Queue();

        string myFromDate = ConvertDateToString(startTime);

        // endTime is treated as exclusive while ToTxnDate is inclusive, so one day is subtracted.
        // For example, endTime 2009-02-01 sends ToTxnDate 2009-01-31. The shifted value is also
        // what RetrievalDateLoop receives.
        endTime = endTime.AddDays(-1);
        string myEndDate = ConvertDateToString(endTime);

        // Same item loading as GetSkuNames. The resulting queue decides which transaction lines
        // are kept.
        if (qbXmlVersion == "5.0")
        {
            myItemCount = GetCount(myQBWFileName, "INVENTORY", "", "");
            if (myItemCount > 0)
            {
                myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            }
        }
        else
        {
            myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            myItemCount = myInventoryItemQueue.Count;
        }

        // Without items no transaction line could match, so the method stops with an exception.
        if (myItemCount < 1)
        {
            myProcess = false;
            throw new InvalidDataException("No inventory items were found in company data file: " + myQBWFileName);
        }

        // Per-type counts let the 5.0 path skip types that have no records and size the progress
        // bar for each type.
        if (qbXmlVersion == "5.0")
        {
            myInvoiceCount = GetCount(myQBWFileName, "INVOICE", myFromDate, myEndDate);
            mySalesReceiptsCount = GetCount(myQBWFileName, "SALES", myFromDate, myEndDate);
            myInventoryAdjustmentsCount = GetCount(myQBWFileName, "ADJUSTMENTS", myFromDate, myEndDate);
            myInventoryAssembliesCount = GetCount(myQBWFileName, "ASSEMBLIES", myFromDate, myEndDate);

            // Total across all four types; above 5000 the user is asked before retrieval starts.
            myOrderTxnCount = myInvoiceCount + mySalesReceiptsCount + myInventoryAdjustmentsCount + myInventoryAssembliesCount;

            // myMinutesEstimate accumulates measured minutes across the four types.
            // myMinutesEstimateFinal is the scaled figure shown to the user.
            double myMinutesEstimate = 0;
            double myMinutesEstimateFinal = 0;

            // Performance Stats Message
            if (myOrderTxnCount > 5000)
            {
              // A status form instance used only for the continue dialog.
              var curX = new frmStatusBar();
              var curTxStats = new TxnStatistics();

              // The shown date range matches the filter strings, so its end date is the day before
              // endTime.
              curTxStats.From_to_dates = myFromDate + " to " + myEndDate;
              curTxStats.Inventory_count = myItemCount;
              curTxStats.Invoice_count = myInvoiceCount;
              curTxStats.Sales_receipt_count = mySalesReceiptsCount;
              curTxStats.Inventory_adjustment_count = myInventoryAdjustmentsCount;
              curTxStats.Inventory_assemblies_count = myInventoryAssembliesCount;

              // A result of 0 runs the timing estimate, and DialogResult.Cancel stops processing.
              // Any other value proceeds with no estimate; myMinutesEstimate stays 0, so ShowStats
              // is skipped.
              int myMessageResult = curX.ShowContinueEstimate(curTxStats);

              // Show Estimated Status Bar
              if (myMessageResult == 0)
              {
                  // The estimate runs each iterator query in test mode for two requests per type
                  // and extrapolates from their timings. The records fetched during the test are
                  // discarded.
                  frmStatusBar myProgressBar = null;

                    myProgressBar = new frmStatusBar();
                    myProgressBar.myProgressBar.Minimum = 1;
                    // Four steps, one per transaction type, labelled "1 of 4" through "4 of 4".
                    myProgressBar.myProgressBar.Maximum = 4;
                    myProgressBar.myProgressBar.Value = 1;
                    myProgressBar.myProgressBar.Step = 1;
                    myProgressBar.ShowProgressBar(myFromDate + " to " + myEndDate);
                    myProgressBar.lblTextIndicator.Text = "";

                    System.Windows.Forms.Application.DoEvents();

                    myProgressBar.lblTextIndicator.Text = "Getting Estimate for Invoices   1 of 4";
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();

                    // myTestQueue only receives the discarded test results.
                    Queue myTestQueue = new Queue();
                    var myTestCase = new TestCaseParameters();
                    // A count of 2 makes the iterator method stop after two requests. The "one"
                    // fields are reset before each type, so a type with no records leaves them at
                    // zero and adds nothing.
                    myTestCase.Test_iteration_count = 2;
                    myTestCase.Test_iteration_one = 0;
                    myTestCase.Test_iteration_one_timespan = TimeSpan.Zero;
                    myTestCase.Test_iteration_two_timespan = TimeSpan.Zero;

                    // Test Invoices
                    myTestQueue = GetInvoiceQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, null, myInvoiceCount, myTestCase);                                      

                    // For the first request, minutes per record times its record count equals its
                    // own duration, so this adds the first request's time.
                    if (myTestCase.Test_iteration_one > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_one_timespan.TotalMinutes / myTestCase.Test_iteration_one) * myTestCase.Test_iteration_one;
                    }

                    if (myTestCase.Test_iteration_two > 0)
                    {
                        // For the second request, minutes per record are multiplied by the type
                        // count minus the second request's records. For 1000 invoices with
                        // 100-record requests taking 0.5 and 0.4 minutes: 0.5 + 0.4 / 100 × (1000
                        // - 100) = 0.5 + 3.6 = 4.1 minutes.
                        myMinutesEstimate += (myTestCase.Test_iteration_two_timespan.TotalMinutes / myTestCase.Test_iteration_two) * (myInvoiceCount - myTestCase.Test_iteration_two);
                    }

                    // The same measurement is repeated for sales receipts.
                    myProgressBar.lblTextIndicator.Text = "Getting Estimate for Sales Receipts   2 of 4";
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();


                    // Before each further test the counter and the first-request fields are reset;
                    // the second-request fields keep their previous values until a test overwrites
                    // them.
                    myTestCase.Test_iteration_count = 2;
                    myTestCase.Test_iteration_one = 0;
                    myTestCase.Test_iteration_one_timespan = TimeSpan.Zero;
                    myTestCase.Test_iteration_two_timespan = TimeSpan.Zero;

                    // Test Sales Receipts
                    myTestQueue = GetSalesReceiptQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, null, mySalesReceiptsCount, myTestCase);

                    // Extrapolates as for invoices, using the sales receipt count.
                    if (myTestCase.Test_iteration_one > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_one_timespan.TotalMinutes / myTestCase.Test_iteration_one) * myTestCase.Test_iteration_one;
                    }
                    if (myTestCase.Test_iteration_two > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_two_timespan.TotalMinutes / myTestCase.Test_iteration_two) * (mySalesReceiptsCount - myTestCase.Test_iteration_two);
                    }

                    // Inventory adjustments are timed next.
                    myProgressBar.lblTextIndicator.Text = "Getting Estimate for Inventory Adjustments   3 of 4";
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();

                    myTestCase.Test_iteration_count = 2;
                    myTestCase.Test_iteration_one = 0;
                    myTestCase.Test_iteration_one_timespan = TimeSpan.Zero;
                    myTestCase.Test_iteration_two_timespan = TimeSpan.Zero;

                    // Test Inventory Adjustments
                    myTestQueue = GetInventoryAdjustmentQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, null, myInventoryAdjustmentsCount, myTestCase);

                    // Extrapolates as for invoices, using the adjustment count.
                    if (myTestCase.Test_iteration_one > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_one_timespan.TotalMinutes / myTestCase.Test_iteration_one) * myTestCase.Test_iteration_one;
                    }
                    if (myTestCase.Test_iteration_two > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_two_timespan.TotalMinutes / myTestCase.Test_iteration_two) * (myInventoryAdjustmentsCount - myTestCase.Test_iteration_two);
                    }

                    // Build assemblies are timed last.
                    myProgressBar.lblTextIndicator.Text = "Getting Estimate for Inventory Assemblies   4 of 4";
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();

                    myTestCase.Test_iteration_count = 2;
                    myTestCase.Test_iteration_one = 0;
                    myTestCase.Test_iteration_one_timespan = TimeSpan.Zero;
                    myTestCase.Test_iteration_two_timespan = TimeSpan.Zero;

                    // Test Inventory Assemblies
                    myTestQueue = GetInventoryAssembliesQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, null, myInventoryAssembliesCount, myTestCase);

                    // Extrapolates as for invoices, using the assembly count.
                    if (myTestCase.Test_iteration_one > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_one_timespan.TotalMinutes / myTestCase.Test_iteration_one) * myTestCase.Test_iteration_one;
                    }
                    
                    if (myTestCase.Test_iteration_two > 0)
                    {
                        myMinutesEstimate += (myTestCase.Test_iteration_two_timespan.TotalMinutes / myTestCase.Test_iteration_two) * (myInventoryAssembliesCount - myTestCase.Test_iteration_two);
                    }

                    // Closes the estimate window before the statistics dialog opens.
                    myProgressBar.Close();
              }
              else if (myMessageResult == (int)DialogResult.Cancel)
              {
                  // Cancel leaves every queue empty, so the validation below yields an empty page.
                  myProcess = false;
              }
            }


            // Only a measured estimate leads to the statistics dialog; when the estimate was
            // skipped, retrieval starts directly.
            if (myProcess && myMinutesEstimate > 0)
            {
                // 2X times estimate to be conservative
                myMinutesEstimate = myMinutesEstimate * 2;

                // Multiplying by 60 / 100 after doubling leaves 1.2 times the measured minutes.
                // For example, 4.1 becomes 8.2, then 4.92.
                myMinutesEstimateFinal = myMinutesEstimate * 60 / 100;

                // A separate form shows the final statistics and the time estimate.
                var curX2 = new frmStatusBar();
                var curTxStats = new TxnStatistics();

                curTxStats.From_to_dates = myFromDate + " to " + myEndDate;
                curTxStats.Inventory_count = myItemCount;
                curTxStats.Invoice_count = myInvoiceCount;
                curTxStats.Sales_receipt_count = mySalesReceiptsCount;
                curTxStats.Inventory_adjustment_count = myInventoryAdjustmentsCount;
                curTxStats.Inventory_assemblies_count = myInventoryAssembliesCount;

                // Over 60 minutes the text is given in whole hours: minutes / 60 + 1, rounded by
                // the "#" format. For example, 150 minutes gives 3.5, shown as 4.
                if (myMinutesEstimateFinal > 60)
                {
                    // Time is in hours
                    int myHours = Convert.ToInt16(String.Format("{0:#}", (myMinutesEstimateFinal / 60) + 1));
                    curTxStats.Estimated_processing_time = "as long as " + myHours.ToString().Trim() + " hour(s)";
                }
                else
                {
                    // Time is in minutes
                    int myMinutes = Convert.ToInt16(String.Format("{0:0}", myMinutesEstimateFinal)) + 1;
                    // The minutes figure above is rounded by the "0" format and then raised by
                    // one. For example, 4.92 becomes 5, then 6.
                    curTxStats.Estimated_processing_time = "as long as " + myMinutes.ToString().Trim() + " minute(s) ";
                }

                // ShowStats returns whether to continue; false skips retrieval and the method ends
                // with an empty page.
                myProcess = curX2.ShowStats(curTxStats);
            }
        }
        
        // Invoices
        Queue myInvoiceQueue = new Queue();
        // Sales Receipts
        Queue mySalesReceiptQueue = new Queue();
        // Inventory Adjustments
        Queue myInventoryAdjustmentsQueue = new Queue();
        // Inventory Assemblies
        Queue myInventoryAssembliesQueue = new Queue();
        // Summary
        Queue myFinalQueue = new Queue();
 
        // Retrieval runs only if no dialog declined it.
        if (myProcess)
        {
            // 5.0 hosts use counted iterator queries; other hosts use date slices.
            if (qbXmlVersion == "5.0")
            {
                // Process with iterators, 100 transactions at a time

                frmStatusBar myProgressBar = null;

                // The progress window appears only for large jobs, using the same threshold as the
                // dialogs.
                if (myOrderTxnCount > 5000)
                {
                    myProgressBar = new frmStatusBar();
                    myProgressBar.ShowProgressBar(myFromDate + " to " + myEndDate);
                    System.Windows.Forms.Application.DoEvents();
                }
            
                // A type whose count is zero is not queried, and its queue stays empty.
                if (myInvoiceCount  > 0)
                {
                    // The bar is reset for each type: its range runs from 0 to the type count,
                    // with a step of 100 to match the page size.
                    if (myOrderTxnCount > 5000)
                    {
                        myProgressBar.myProgressBar.Minimum = 0;
                        myProgressBar.myProgressBar.Maximum = myInvoiceCount;
                        myProgressBar.myProgressBar.Step = 100;
                        myProgressBar.myProgressBar.Value = 0;
                        myProgressBar.lblTextIndicator.Text = "Invoices Retrieved:  0 of " + myInvoiceCount.ToString().Trim();

                        System.Windows.Forms.Application.DoEvents();
                    }
                   
                    // Null test parameters mean real retrieval. The progress bar is null for small
                    // jobs, and the method checks for that before stepping.
                    myInvoiceQueue = GetInvoiceQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, myProgressBar, myInvoiceCount, null);                                    
                }

                if (mySalesReceiptsCount > 0)
                {
                    if (myOrderTxnCount > 5000)
                    {
                        myProgressBar.myProgressBar.Minimum = 0;
                        myProgressBar.myProgressBar.Maximum = mySalesReceiptsCount;
                        myProgressBar.myProgressBar.Step = 100;
                        myProgressBar.myProgressBar.Value = 0;
                        myProgressBar.lblTextIndicator.Text = "Sales Receipts Retrieved:  0 of " + mySalesReceiptsCount.ToString().Trim();

                        System.Windows.Forms.Application.DoEvents();
                    }

                    mySalesReceiptQueue = GetSalesReceiptQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, myProgressBar, mySalesReceiptsCount, null);
                }

                if (myInventoryAdjustmentsCount > 0)
                {
                    if (myOrderTxnCount > 5000)
                    {
                        myProgressBar.myProgressBar.Minimum = 0;
                        myProgressBar.myProgressBar.Maximum = myInventoryAdjustmentsCount;
                        myProgressBar.myProgressBar.Step = 100;
                        myProgressBar.myProgressBar.Value = 0;
                        myProgressBar.lblTextIndicator.Text = "Inventory Adjustments Retrieved:  0 of " + myInventoryAdjustmentsCount.ToString().Trim();

                        System.Windows.Forms.Application.DoEvents();
                    }

                    myInventoryAdjustmentsQueue = GetInventoryAdjustmentQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, myProgressBar, myInventoryAdjustmentsCount, null);                                        
                }

                if (myInventoryAssembliesCount > 0)
                {
                    if (myOrderTxnCount > 5000)
                    {
                        myProgressBar.myProgressBar.Minimum = 0;
                        myProgressBar.myProgressBar.Maximum = myInventoryAssembliesCount;
                        myProgressBar.myProgressBar.Step = 100;
                        myProgressBar.myProgressBar.Value = 0;
                        myProgressBar.lblTextIndicator.Text = "Inventory Assemblies Retrieved:  0 of " + myInventoryAssembliesCount.ToString().Trim();

                        System.Windows.Forms.Application.DoEvents();
                    }

                    myInventoryAssembliesQueue = GetInventoryAssembliesQueueByIteration(myQBWFileName, myInventoryItemQueue, myFromDate, myEndDate, myProgressBar, myInventoryAssembliesCount, null);                                        
                }

                // The same threshold guards Close, since the window exists only above it.
                if (myOrderTxnCount > 5000)
                {
                  myProgressBar.Close();
                }
            }
            else
            {   
                // Process by date intervals because of the transaction
                // record limit for each query.
                RetrievalDateLoop(myQBWFileName, startTime, endTime, myInventoryItemQueue, myInvoiceQueue, mySalesReceiptQueue, myInventoryAdjustmentsQueue);
            }
        }


        // Validation
        if ((myInvoiceQueue.Count < 1) && (myInventoryAdjustmentsQueue.Count < 1) &&
            (myInventoryAssembliesQueue.Count < 1) && (mySalesReceiptQueue.Count < 1))
        {
            // When no type produced any lines, or processing was declined earlier, there is no
            // page to build; datePage stays null and later becomes an empty array.
            myProcess = false;
        }

        // Merges every line queue into one total per key. Each lookup scans myFinalQueue from the
        // start, so the work grows with the number of lines times the number of distinct keys.
        if (myProcess)
        {

        // Add invoices to final pool
        foreach (ItemSales myItem in myInvoiceQueue)
        {
            // myInsert records whether an existing total absorbed the line.
            bool myInsert = false;
            foreach (FinalOrder volItem in myFinalQueue)
            {
                // Keys combine the ListID and the day, so the same item on two days gives two
                // totals. For example, two invoice lines of 2 and 3 units on 2009-03-05 sum to 5
                // under "<ListID>#20090305".
                if (volItem.Sku_id == myItem.Qb_list_id)
                {
                    myInsert = true;
                    // Negative invoice quantities are added as they are and lower the total.
                    volItem.Qty = volItem.Qty + myItem.Qty;
                    break;
                }
            }

            if (!myInsert)
            {
                // The first line for a key sets the total's date; later lines for that key fall on
                // the same day, because the key contains the day.
                FinalOrder myFinalItem = new FinalOrder();
                myFinalItem.Sku_id = myItem.Qb_list_id;
                myFinalItem.Order_date = myItem.Sale_date;
                myFinalItem.Qty = myItem.Qty;

                myFinalQueue.Enqueue(myFinalItem);
            }
        }

        // Add sales receipts to final pool
        foreach (SalesReceipt myItem in mySalesReceiptQueue)
        {
            // Sales receipts merge into the same totals as invoices, so 2 units invoiced and 3 on
            // a receipt for the same item and day give one total of 5.
            bool myInsert = false;
            foreach (FinalOrder volItem in myFinalQueue)
            {
                if (volItem.Sku_id == myItem.Qb_list_id)
                {
                    myInsert = true;
                    volItem.Qty = volItem.Qty + myItem.Qty;
                    break;
                }
            }

            if (!myInsert)
            {
                FinalOrder myFinalItem = new FinalOrder();
                myFinalItem.Sku_id = myItem.Qb_list_id;
                myFinalItem.Order_date = myItem.Sale_date;
                myFinalItem.Qty = myItem.Qty;

                myFinalQueue.Enqueue(myFinalItem);
            }
        }

        // Add inventory assemblies to final pool
        foreach (InventoryAssemblies myItem in myInventoryAssembliesQueue)
        {
            // Assembly component usage joins the same totals, using Assembly_date as its date.
            bool myInsert = false;
            foreach (FinalOrder volItem in myFinalQueue)
            {
                if (volItem.Sku_id == myItem.Qb_list_id)
                {
                    myInsert = true;
                    volItem.Qty = volItem.Qty + myItem.Qty;
                    break;
                }
            }

            if (!myInsert)
            {
                FinalOrder myFinalItem = new FinalOrder();
                myFinalItem.Sku_id = myItem.Qb_list_id;
                myFinalItem.Order_date = myItem.Assembly_date;
                myFinalItem.Qty = myItem.Qty;

                myFinalQueue.Enqueue(myFinalItem);
            }
        }

        // Add inventory adjustments to final pool
        foreach (InventoryAdjustments myItem in myInventoryAdjustmentsQueue)
        {
            // Adjustments are merged last. Only stock decreases were queued, so they only raise
            // totals.
            bool myInsert = false;
            foreach (FinalOrder volItem in myFinalQueue)
            {
                if (volItem.Sku_id == myItem.Qb_list_id)
                {
                    myInsert = true;
                    volItem.Qty = volItem.Qty + myItem.Qty;
                    break;
                }
            }

            if (!myInsert)
            {
                FinalOrder myFinalItem = new FinalOrder();
                myFinalItem.Sku_id = myItem.Qb_list_id;
                myFinalItem.Order_date = myItem.Adjustment_date;
                myFinalItem.Qty = myItem.Qty;

                myFinalQueue.Enqueue(myFinalItem);
            }
        }

        // One SkuOrder is made per key; at this point SkuId still carries the #yyyymmdd suffix.
        int myCount = myFinalQueue.Count;
        all = new SkuOrder[myCount];
        int myPtrCount = 0;

        foreach (FinalOrder myItem in myFinalQueue)
        {
            // Each total becomes one SkuOrder with its key, its first date and its summed
            // quantity.
            all[myPtrCount] = new SkuOrder(myItem.Sku_id, myItem.Order_date, myItem.Qty);
            myPtrCount++;
        }

        // Sorting uses SkuOrder's own ordering on the suffixed ids, before the page is cut, so
        // every page is taken from the same order.
        Array.Sort(all);

       
        // Page start: index counts from 0 into the sorted totals.
        int myLow = index;

        // The page holds the totals from index onward, capped at pageSize. For example, 250 totals
        // with index 200 and pageSize 100 give 50 totals, positions 200 to 249. An index above the
        // total count makes the length negative, and the array allocation then throws
        // OverflowException.
        myCount = myCount - myLow;

        if (pageSize < myCount)
        {
            myCount = pageSize;
        }

        // myHigh is one past the last position copied.
        int myHigh = myCount + myLow;

        datePage = new SkuOrder[myCount];

        int myPtrCount2 = 0;

        for (int d = myLow; d < myHigh; d++)
        {
            SkuOrder myItem = all[d];
            string[] mySplit = new string[2];
            // Strips the date suffix so the returned SkuId is the bare ListID that GetSkuNames
            // returns; the day is kept in OrderDate.
            mySplit = myItem.SkuId.Split('#');
            // The quantity is the summed total for that item and day.
            datePage[myPtrCount2] = new SkuOrder(mySplit[0], myItem.OrderDate, myItem.Quantity);
            myPtrCount2++;
        }
        }

        // When nothing was processed, an empty array is returned instead of null.
        if (datePage == null)
        {
            datePage = new SkuOrder[0];
        }


        return datePage;

    }
		
    /// <summary>
    /// Returns true if suppliers are provided through the interface.
    /// </summary>
    public override bool IsSupplierAvailable
    {
        // Suppliers are read from each item's preferred vendor.
        get { return true; }
    }

    /// <summary>
    /// Lists the suppliers for all skus. Some adapter might not support this.
    /// </summary>
    /// <returns>The list of skus and corresponding suppliers</returns>
    public override SkuSupplier[] GetSuppliers()
    {
        // GetSuppliers loads the item queue as GetSkuNames does and maps each queued item to its
        // ListID and preferred vendor FullName, sorted. Items without a preferred vendor get an
        // empty vendor string.
        string myQBWFileName;
        bool myProcess = true;
        Queue myInventoryItemQueue = null;

        myQBWFileName = FilePath;

        int myItemCount = 0;

        // Same version-dependent loading as GetSkuNames, using FilePath as stored.
        if (qbXmlVersion == "5.0")
        {
            myItemCount = GetCount(myQBWFileName, "INVENTORY", "", "");
            if (myItemCount > 0)
            {
                myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            }
        }
        else
        {
            myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            myItemCount = myInventoryItemQueue.Count;
        }

        // A zero count throws. A positive count with no stocked items returns an empty array.
        if (myItemCount < 1)
        {
            myProcess = false;
            throw new InvalidDataException("No inventory items were found in company data file: " + myQBWFileName);
        }

        SkuSupplier[] skus = null;

        if (myProcess)
        {
            skus = new SkuSupplier[myInventoryItemQueue.Count];
            int myCount = 0;

            foreach (InventoryItem myItem in myInventoryItemQueue)
            {
                // Only items with positive stock appear, since the queue excludes the rest.
                skus[myCount] = new SkuSupplier(myItem.Qb_list_id, myItem.Vendor);
                myCount++;
            }

            // Sorted with SkuSupplier's own ordering.
            Array.Sort(skus);
        }
        else
        {
            skus = new SkuSupplier[0];
        }

        return skus;
    }


    /// <summary>
    /// Returns true if reorderPoints can be written through the interface.
    /// </summary>
    public override bool IsReorderPointWritable
    {
        // Reorder points are written with ItemInventoryModRq requests.
        get { return true; }
    }

    /// <summary>
    /// Transfers the reorderPoints to the underlying system. This method only
    /// transfers the values for the products that already exist in the
    /// underlying file. The new products contained into the file will be silently
    /// ignored.
    /// </summary>
    /// <param name="reorderPoints">The reorder points per SKU.</param>
    public override void SetReorderPoints(SkuQuantity[] reorderPoints)
    {
        // SetReorderPoints sends one modify request for each queued item whose reorder point
        // differs from the requested value. It throws on the first failed write; values written
        // before that failure remain in the file.
        string myQBWFileName;
        bool myProcess = true;
        Queue myInventoryItemQueue = null;
        bool myResult = false;

        myQBWFileName = FilePath;

        // Uses the metadata count on every host version, without the queue-length fallback that
        // the read methods use.
        int myCount = GetCount(myQBWFileName, "INVENTORY", "", "");

        if (myCount < 1)
        {
            myProcess = false;
            throw new InvalidDataException("No inventory items were found in company data file: " + myQBWFileName);
        }

        // Items with zero or negative stock are not in the queue, so their reorder points are not
        // written. Requested ids that match no queued item are skipped silently.
        myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);

        if (myProcess)
        {
            myProcess = false;

            // reorderPoints must not be null. Each requested value is matched by a linear scan of
            // the queue.
            for (int i = 0; i < reorderPoints.Length; i++)
            {
                SkuQuantity myReorderPoint = reorderPoints[i];

                foreach (InventoryItem myItem in myInventoryItemQueue)
                {
                    // Compares exactly against the trimmed ListID. An unchanged value sends
                    // nothing.
                    if (myItem.Qb_list_id == myReorderPoint.SkuId && myItem.Reorder_point != myReorderPoint.Quantity)
                    {
                        // The in-memory item is updated first, because SetQBReorderPoints reads
                        // the new value from it.
                        myItem.Reorder_point = myReorderPoint.Quantity;
                        myResult = SetQBReorderPoints(myQBWFileName, myItem);

                        if (!myResult)
                        {
                            throw new InvalidDataException("An error occurred during update of QuickBooks reorder points in company file: " + myQBWFileName);
                        }

                        // Each ListID appears once, so the scan stops at the first match.
                        break;
                    }
                }
            }

        }
    }


    /// <summary>
    /// Determines whether the inventory adapter can provide a list of product names. Some adapter does not support this.
    /// </summary>
    public override bool IsProductNameAvailable
    {
        // Product names are read from each item's PurchaseDesc.
        get { return true; }
    }

    /// <summary>
    /// Lists the skus and their corresponding product names. Some adapter might not
    /// support this.
    /// </summary>
    /// <returns>The list of skus and corresponding product names.</returns>
    public override SkuProductName[] GetProductNames()
    {
        // GetProductNames maps each queued item to its ListID and PurchaseDesc, loaded and checked
        // as in GetSuppliers. Items without a PurchaseDesc get an empty name.
        string myQBWFileName;
        bool myProcess = true;
        Queue myInventoryItemQueue = null;

        myQBWFileName = FilePath;

        int myItemCount = 0;

        if (qbXmlVersion == "5.0")
        {
            myItemCount = GetCount(myQBWFileName, "INVENTORY", "", "");
            if (myItemCount > 0)
            {
                myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            }
        }
        else
        {
            myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            myItemCount = myInventoryItemQueue.Count;
        }

        if (myItemCount < 1)
        {
            myProcess = false;
            throw new InvalidDataException("No inventory items were found in company data file: " + myQBWFileName);
        }

        SkuProductName[] skus = null;

        if (myProcess)
        {
            skus = new SkuProductName[myInventoryItemQueue.Count];
            int myCount = 0;

            foreach (InventoryItem myItem in myInventoryItemQueue)
            {
                // PurchaseDesc, not Name, is used as the product name; Name goes to GetSkuNames.
                skus[myCount] = new SkuProductName(myItem.Qb_list_id, myItem.Sku_name);
                myCount++;
            }

            Array.Sort(skus);
        }
        else
        {
            skus = new SkuProductName[0];
        }

        return skus;
    }


    /// <summary>
    /// Determines whether the inventory adapter can provide a list of stocks on hand. Some adapter does not support this.
    /// </summary>
    public override bool IsStockOnHandAvailable
    {
        // Stock is read from QuantityOnHand.
        get { return true; }
    }

    /// <summary>
    /// Lists the skus and their corresponding stocks on hand. Some adapter might not
    /// support this.
    /// </summary>
    /// <returns>The list of skus with their corresponding stocks on hand.</returns>
    public override SkuQuantity[] GetStocksOnHand()
    {
        // GetStocksOnHand maps each queued item to its ListID and QuantityOnHand, with the same
        // loading and checks as GetSuppliers.
        string myQBWFileName;
        bool myProcess = true;
        Queue myInventoryItemQueue = null;

        myQBWFileName = FilePath;

        int myItemCount = 0;

        if (qbXmlVersion == "5.0")
        {
            myItemCount = GetCount(myQBWFileName, "INVENTORY", "", "");
            if (myItemCount > 0)
            {
                myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            }
        }
        else
        {
            myInventoryItemQueue = GetInventoryItemQueue(myQBWFileName);
            myItemCount = myInventoryItemQueue.Count;
        }

        if (myItemCount < 1)
        {
            myProcess = false;
            throw new InvalidDataException("No inventory items were found in company data file: " + myQBWFileName);
        }

        SkuQuantity[] skus = null;

        if (myProcess)
        {
            skus = new SkuQuantity[myInventoryItemQueue.Count];
            int myCount = 0;

            foreach (InventoryItem myItem in myInventoryItemQueue)
            {
                // Every value is above zero, because items at or below zero never enter the queue;
                // such items are missing from the result rather than reported as 0.
                skus[myCount] = new SkuQuantity(myItem.Qb_list_id, myItem.Stock_onhand);
                myCount++;
            }

            Array.Sort(skus);
        }
        else
        {
            skus = new SkuQuantity[0];
        }

        return skus;
    }


    /// <summary>
    /// Gets items information and returns queue of items.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <returns>Queue of items.</returns>
    private Queue GetInventoryItemQueue(string myQBWFileName)
    {
        // GetInventoryItemQueue builds one ItemInventoryQueryRq, opens its own session, and parses
        // each ItemInventoryRet into an InventoryItem, keeping those with positive stock. Failures
        // show a message box and return the items parsed so far, which may be none.
        Queue myResultQueue = new Queue();

        try
        {
        // Shows a wait cursor while the blocking COM call runs.
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        // The prolog version comes from qbXmlVersion, which GetSkuNames sets from the host's
        // reply.
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        // The request document is nested as QBXML > QBXMLMsgsRq > ItemInventoryQueryRq.
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement myItemInventoryQueryRq = myDoc.CreateElement("ItemInventoryQueryRq");
        myQBXMLMsgsRq.AppendChild(myItemInventoryQueryRq);
        myItemInventoryQueryRq.SetAttribute("requestID", "Item Inventory Query");

        // Inventory item request content
        myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("ActiveStatus")).InnerText = "All";
        
        
        // ActiveStatus All, added above, includes inactive items as well as active ones. On 5.0
        // the reply is limited to the seven fields parsed below; on other versions full records
        // come back, and the parser ignores the extra elements.
        if (qbXmlVersion == "5.0")
        {
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "ListID";
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "EditSequence";
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "Name";
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "PurchaseDesc";
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "PrefVendorRef";
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "ReorderPoint";
            myItemInventoryQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "QuantityOnHand";
        }

        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Create the session manager object and send the request
        RequestProcessor2 myRequestProcessor = null;
        // The ticket and result are declared outside the try, so the finally block can end the
        // session.
        string myTicket = null;
        string myResult = null;
        try
        {
          // The call sequence is: create the processor, open a connection under the adapter's
          // application name, begin a session on the file in DoNotCare mode, then send the
          // request.
          myRequestProcessor = new RequestProcessor2Class();
          myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
          myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
          myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
          string myErrorDescription = myException.Message;
          MessageBox.Show("COM Error Description = " + myErrorDescription, "COM error");
          // A COM error returns the empty queue; the finally block still ends the session and
          // closes the connection.
          return myResultQueue;
        }
        finally
        {
          // The ticket is non-null only after BeginSession succeeded, so EndSession runs only for
          // an open session, while CloseConnection runs whenever the processor was created.
          if (myTicket != null) myRequestProcessor.EndSession(myTicket);
          if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        XmlDocument myResultDoc = new XmlDocument();
        // An unparsable reply throws into the outer catch, which returns an empty queue.
        myResultDoc.LoadXml(myResult);

        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("ItemInventoryQueryRs");

        // A reply can contain several response elements. Each one is scanned but used only if its
        // first child is an ItemInventoryRet, so an empty or error reply adds nothing.
        if (myResultNodeQuery.Count > 0)
        {
          XmlNodeList myItemList = null;
          XmlNodeList myItemInventoryPropList = null;
          XmlNodeList myVendorPropList = null;

          for (int m = 0; m < myResultNodeQuery.Count; m++)
          {
            myItemList = myResultNodeQuery.Item(m).ChildNodes;

            if (myItemList.Count >= 1)
            {
              if (myItemList.Item(0).Name.Equals("ItemInventoryRet"))
              {
                    for (int n = 0; n < myItemList.Count; n++)
                    {

                      // Each ItemInventoryRet is read field by field. The locals are reset for
                      // each item, so a missing field yields an empty string or zero.
                      myItemInventoryPropList = myItemList.Item(n).ChildNodes;

                      string myListID = "";
                      string myEditSequence = "";
                      string mySku = "";
                      string mySku_Name = "";
                      double myStock_OnHand = 0;
                      double myReorder_Point = 0;
                      string myVendor = "";
                      string myFullName = "";
                      
                      foreach (XmlNode myItemInventoryProp in myItemInventoryPropList)
                        {
                          if (myItemInventoryProp.Name.Equals("ListID")) 
                          {
                            myListID = myItemInventoryProp.InnerText;
                          }
                          else if (myItemInventoryProp.Name.Equals("EditSequence")) 
                          {
                            myEditSequence = myItemInventoryProp.InnerText;
                          }
                          else if (myItemInventoryProp.Name.Equals("Name")) 
                          {
                            mySku = myItemInventoryProp.InnerText;
                          }
                          else if (myItemInventoryProp.Name.Equals("PurchaseDesc")) 
                          {
                            mySku_Name = myItemInventoryProp.InnerText;
                          }
                          else if (myItemInventoryProp.Name.Equals("PrefVendorRef"))
                          {
                            // The vendor is the FullName inside PrefVendorRef; the vendor's ListID
                            // is not read.
                            myVendorPropList = myItemInventoryProp.ChildNodes;
                            foreach (XmlNode myVendorProp in myVendorPropList)
                            {
                                if (myVendorProp.Name.Equals("FullName"))
                                {
                                    myFullName = myVendorProp.InnerText;
                                }
                            }
                          }
                          else if (myItemInventoryProp.Name.Equals("ReorderPoint"))
                          {
                              // Numbers are parsed with the invariant culture, so '.' is the
                              // decimal separator regardless of the machine's locale.
                              myReorder_Point = double.Parse(myItemInventoryProp.InnerText.Trim(), CultureInfo.InvariantCulture);
                          }
                          else if (myItemInventoryProp.Name.Equals("QuantityOnHand"))
                          { 
                            myStock_OnHand = double.Parse(myItemInventoryProp.InnerText.Trim(), CultureInfo.InvariantCulture);
                            // Negative stock is clamped to zero, which the filter below then
                            // drops.
                            if (myStock_OnHand < 0)
                            {
                                myStock_OnHand = 0;
                            }
                          }

                        }

                      // Items with zero or negative stock are left out, so every later lookup
                      // treats their transactions as belonging to unknown items.
                      if (myStock_OnHand > 0)
                      {
                        // Add item
                        InventoryItem myNewItem = new InventoryItem();
                        // Values are trimmed, so later lookups compare trimmed ListIDs.
                        myNewItem.Qb_list_id = myListID.Trim();
                        myNewItem.Qb_edit_sequence = myEditSequence.Trim();
                        myNewItem.Sku = mySku.Trim();
                        myNewItem.Sku_name = mySku_Name.Trim();
                        myNewItem.Vendor = myFullName.Trim();
                        myNewItem.Stock_onhand = myStock_OnHand;
                        myNewItem.Reorder_point = myReorder_Point;
                        myResultQueue.Enqueue(myNewItem);
                      }
                    }
              
              }
            }
          }
        }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            // Any other exception, such as a number that fails to parse, is shown, and the items
            // queued before it are returned.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        return myResultQueue;

    }



    /// <summary>
    /// Sets the Reorder Point in QuickBooks using the item definition.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myItem">Item</param>
    /// <returns>True for success, false for failure.</returns>
    private bool SetQBReorderPoints(string myQBWFileName, InventoryItem myItem)
    {
        // SetQBReorderPoints sends one ItemInventoryModRq carrying the item's ListID, EditSequence
        // and new ReorderPoint in its own session. It reports success only when the reply's
        // statusMessage is exactly "Status OK".
        bool myResultFlag = false;

        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement myItemInventoryModRq = myDoc.CreateElement("ItemInventoryModRq");
        myQBXMLMsgsRq.AppendChild(myItemInventoryModRq);
        myItemInventoryModRq.SetAttribute("requestID", "Item Inventory Mod");
        // The elements inside ItemInventoryMod are appended in the order ListID, EditSequence,
        // ReorderPoint.
        XmlElement myItemInventoryMod = myDoc.CreateElement("ItemInventoryMod");
        myItemInventoryModRq.AppendChild(myItemInventoryMod);

          // Inventory item request content
        myItemInventoryMod.AppendChild(myDoc.CreateElement("ListID")).InnerText = myItem.Qb_list_id;
        myItemInventoryMod.AppendChild(myDoc.CreateElement("EditSequence")).InnerText = myItem.Qb_edit_sequence;
        // Invariant formatting writes the value with '.', so 12.5 becomes "12.5".
        myItemInventoryMod.AppendChild(myDoc.CreateElement("ReorderPoint")).InnerText = myItem.Reorder_point.ToString(CultureInfo.InvariantCulture).Trim();
       
        if (qbXmlVersion == "5.0")
        {
            // On 5.0 the reply is limited to the ListID. This element is placed in
            // ItemInventoryModRq after the ItemInventoryMod block.
            myItemInventoryModRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "ListID";
        }
        
        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Create the session manager object and send the request
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
          myRequestProcessor = new RequestProcessor2Class();
          myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
          myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
          myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
          MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
          // A COM error returns false, which SetReorderPoints turns into an exception.
          return false;
        }
        finally
        {
          // The session and connection end whether or not the request succeeded.
          if (myTicket != null) myRequestProcessor.EndSession(myTicket);
          if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        XmlDocument myResultDoc = new XmlDocument();
        myResultDoc.LoadXml(myResult);

        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("ItemInventoryModRs");

        if (myResultNodeQuery.Count > 0)
        {
            XmlAttributeCollection myResultStatus = myResultNodeQuery.Item(0).Attributes;
 
            // Any other message, or a reply without an ItemInventoryModRs element, leaves the flag
            // false. A missing statusMessage attribute throws, is caught below, and also gives
            // false.
            if (myResultStatus.GetNamedItem("statusMessage").Value == "Status OK")
            {
                myResultFlag = true;
            }
        }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            myResultFlag = false;

        }

        return myResultFlag;
    }

    /// <summary>
    /// Intervalized invoice queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <param name="myProgressBar">Progress bar object (pass null to ignore messages on every iteration)</param>
    /// <param name="myInvoiceCount">Total estimated invoice transaction count</param>
    /// <param name="myTest">Test case parameters object (pass null for actual retrieval)</param>
    /// <returns>Invoice queue.</returns>
    private Queue GetInvoiceQueueByIteration(string myQBWFileName, Queue myInventoryItemQueue, string myFromDate, string myEndDate, frmStatusBar myProgressBar, int myInvoiceCount, TestCaseParameters myTest)
    {
        // GetInvoiceQueueByIteration pages through InvoiceQueryRq with a qbXML iterator, 100
        // invoices per request over one session, and turns each invoice line for a queued item
        // into an ItemSales. When myTest is set, it stops after two requests and records their
        // timings instead of reading everything.
        Queue myResultQueue = new Queue();

        // Start and end times of the current request; they are used only in test mode.
        DateTime myIterationStart = DateTime.Now;
        DateTime myIterationEnd = DateTime.Now;
        bool myTestMode = false;

        if (myTest != null)
        {
            myTestMode = true;
        }

        // The number of records still expected before the current request. After each request it
        // becomes the reply's remaining count, so the difference is the number of records that
        // request returned; for example, 250 then 150 gives 100.
        int myIterationCountStarter = myInvoiceCount;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // The remaining count and the iterator id come from each Info reply. An empty id marks the
        // first request.
        int myIteratorRemainingCount = 0;
        string myIteratorID = "";
        // The loop ends when a reply reports nothing remaining, when a reply is not Info, or when
        // test mode has used its two requests.
        bool myExit = false;

        // Transaction iterator if the transaction count exceeds 100,
        // the code will use the iterators to pick up the stragglers by 100.
        while (!myExit)
        {
            // Timing covers building, sending and parsing one request.
            myIterationStart = DateTime.Now;

            // Create the XML document
            XmlDocument myDoc = new XmlDocument();

            // Add the prolog processing instructions
            myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
            myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

            // Create the outer request XML and insert it into the document
            XmlElement myQBXML = myDoc.CreateElement("QBXML");
            myDoc.AppendChild(myQBXML);
            XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
            myQBXML.AppendChild(myQBXMLMsgsRq);
            myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement myInvoiceQueryRq = myDoc.CreateElement("InvoiceQueryRq");
            myQBXMLMsgsRq.AppendChild(myInvoiceQueryRq);
            myInvoiceQueryRq.SetAttribute("requestID", "Invoice Query");

            // The first request starts the iterator; later requests continue it by id.
            if (myIteratorID.Trim() == "")
            {
                myInvoiceQueryRq.SetAttribute("iterator", "Start");
            }
            else
            {
                myInvoiceQueryRq.SetAttribute("iterator", "Continue");
                myInvoiceQueryRq.SetAttribute("iteratorID", myIteratorID);
            }

            // At most 100 invoices are returned per reply, which matches the progress bar step of
            // 100 that GetOrders sets.
            myInvoiceQueryRq.AppendChild(myDoc.CreateElement("MaxReturned")).InnerText = "100";

            // Filters are sent only with the Start request; Continue requests carry just the
            // iterator id and the same list of return elements.
            if (myIteratorID.Trim() == "")
            {
                // Query
                XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
                myInvoiceQueryRq.AppendChild(myTxnDateRangeFilter);

                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
                // PaidStatus All returns both paid and unpaid invoices, and IncludeLineItems
                // returns the lines the parser reads.
                myInvoiceQueryRq.AppendChild(myDoc.CreateElement("PaidStatus")).InnerText = "All";
                myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeLineItems")).InnerText = "1";
            }

            // Content
            myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnID";
            // The return list limits replies to the id, reference, date and line elements the
            // parser uses. Line groups are included so that grouped lines are counted too.
            myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "RefNumber";
            myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnDate";
            myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "InvoiceLineRet";
            myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "InvoiceLineGroupRet";

            // Convert the XML document into a string
            string myXmlDocStr = myDoc.OuterXml;


            // Default
            myExit = true;

            // The session is opened on the first request and reused for every later one; the outer
            // finally ends it once.
            try
            {
                // Keep session alive
                if (myRequestProcessor == null)
                {
                    myRequestProcessor = new RequestProcessor2Class();
                    myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
                    myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);                        
                }

                // Make the request
                myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
            }
            catch (System.Runtime.InteropServices.COMException myException)
            {
                MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
                // On a COM error the lines collected so far are returned, and the outer finally
                // still closes the session.
                return myResultQueue;
            }

           

            // Create xml document from result
            XmlDocument myResultDoc = new XmlDocument();
            // A reply that is not well-formed XML throws into the outer catch.
            myResultDoc.LoadXml(myResult);

            // Get <InvoiceQueryRs>
            XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("InvoiceQueryRs");

            if (myResultNodeQuery.Count > 0)
            {
                XmlAttributeCollection myResultStatus = null;

                // Check status
                myResultStatus = myResultNodeQuery.Item(0).Attributes;
             
                // Info means success: the remaining count decides whether another request follows,
                // and the iterator id is kept for it.
                if (myResultStatus.GetNamedItem("statusSeverity").Value == "Info")
                {
                    myIteratorRemainingCount = Convert.ToInt32(myResultStatus.GetNamedItem("iteratorRemainingCount").Value.ToString());
                    
                    if (myIteratorRemainingCount > 0)
                    {
                        myExit = false;
                    }

                    // The id from each Info reply is used in the next Continue request.
                    myIteratorID = myResultStatus.GetNamedItem("iteratorID").Value;
                }
                else
                {
                    // Other severities are shown to the user. myExit stays true, so any records in
                    // this reply are still parsed and then the loop ends.
                    string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                    MessageBox.Show(myErrorStatus);
                }

                XmlNodeList myItemList = null;
                XmlNodeList myInvoicePropList = null;
                XmlNodeList myInvoiceLineRetPropList = null;
                XmlNodeList myItemRefPropList = null;
                XmlNodeList myInvoiceLineGroupRetPropList = null;

                for (int m = 0; m < myResultNodeQuery.Count; m++)
                {
                    // Retrieve invoice results                                   
                    myItemList = myResultNodeQuery.Item(m).ChildNodes;

                    if (myItemList.Count >= 1)
                    {
                        // Only responses whose first child is an InvoiceRet are read, and each
                        // child is then taken to be one invoice.
                        if (myItemList.Item(0).Name.Equals("InvoiceRet"))
                        {
                            for (int n = 0; n < myItemList.Count; n++)
                            {
                                // Retrieve invoice properties
                                myInvoicePropList = myItemList.Item(n).ChildNodes;

                                // Per-invoice state. myEditSequence holds the TxnDate text here,
                                // and each line uses the date that was read before it within the
                                // invoice.
                                string myListID = "";
                                string myEditSequence = "";
                                string myRefNumber = "";
                                double myQty = 0;
                                string myInventoryItemListID = "";
                                double myAmount = 0;

                                foreach (XmlNode myInvoiceProp in myInvoicePropList)
                                {
                                    if (myInvoiceProp.Name.Equals("TxnID"))
                                    {
                                        myListID = myInvoiceProp.InnerText;
                                    }
                                    else if (myInvoiceProp.Name.Equals("RefNumber"))
                                    {
                                        myRefNumber = myInvoiceProp.InnerText;
                                    }
                                    else if (myInvoiceProp.Name.Equals("TxnDate"))
                                    {
                                        // TxnDate becomes the date of every later line in this
                                        // invoice.
                                        myEditSequence = myInvoiceProp.InnerText;
                                    }
                                    else if (myInvoiceProp.Name.Equals("InvoiceLineRet"))
                                    {
                                        // The line state is reset so values from the previous line
                                        // cannot carry over into this one.
                                        myQty = 0;
                                        myInventoryItemListID = "";
                                        myAmount = 0;
                                        string myItemSku = "";

                                        myInvoiceLineRetPropList = myInvoiceProp.ChildNodes;
                                        foreach (XmlNode myInvoiceLineRetProp in myInvoiceLineRetPropList)
                                        {
                                            if (myInvoiceLineRetProp.Name.Equals("ItemRef"))
                                            {
                                                myItemRefPropList = myInvoiceLineRetProp.ChildNodes;
                                                foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                {
                                                    if (myItemRefProp.Name.Equals("ListID"))
                                                    {
                                                        myInventoryItemListID = myItemRefProp.InnerText;
                                                    }
                                                    else if (myItemRefProp.Name.Equals("FullName"))
                                                    {
                                                        myItemSku = myItemRefProp.InnerText.Trim();
                                                    }
                                                }

                                            }
                                            else if (myInvoiceLineRetProp.Name.Equals("Quantity")) 
                                            {
                                                // Parsed with the invariant culture, so '.' is the
                                                // decimal separator.
                                                myQty = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            else if (myInvoiceLineRetProp.Name.Equals("Amount"))
                                            {
                                                myAmount = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                            }
                                        }

                                        // Search for active items only
                                        string myFoundInventoryItemSku = "";
                                        // A linear scan of the inventory queue by trimmed ListID.
                                        // Lines for items outside the queue, such as non-inventory
                                        // items or items without stock, are dropped.
                                        foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                        {
                                            if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                            {
                                                myFoundInventoryItemSku = myInventoryValue.Sku;
                                                break;
                                            }
                                        }

                                        if (myFoundInventoryItemSku != "")
                                        {
                                            // A line with no quantity but a positive amount counts
                                            // as one unit; for example, Amount 49.95 with no
                                            // Quantity becomes Qty 1.
                                            if (myQty == 0 && myAmount > 0)
                                            {
                                                myQty = 1;
                                            }

                                            // Zero-quantity lines are skipped. Negative quantities
                                            // such as -2 are kept and later reduce the total.
                                            if (myQty != 0)
                                            {
                                                // Add line item
                                                ItemSales myNewItem = new ItemSales();

                                                // The TxnDate text "2009-03-05" parses to that date,
                                                // and ConvertDateToString with the '-' characters
                                                // removed gives "20090305" for the key. An invoice
                                                // without a TxnDate makes Parse throw, which ends
                                                // the retrieval through the outer catch.
                                                DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                string myMonthPrefix = ConvertDateToString(myDate);

                                                // The key "<ListID>#20090305" groups this line with
                                                // the other lines for the same item and day in
                                                // GetOrders.
                                                myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                myNewItem.Invoice = myRefNumber.Trim();
                                                myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                                myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                                myNewItem.Qty = myQty;

                                               
                                                myResultQueue.Enqueue(myNewItem);
                                            }
                                        }

                                    }
                                    else if (myInvoiceProp.Name.Equals("InvoiceLineGroupRet")) {

                                        // Lines inside a group are handled one by one, exactly
                                        // like top-level lines.
                                        myInvoiceLineGroupRetPropList = myInvoiceProp.ChildNodes;

                                        foreach (XmlNode myInvoiceLineGroupRetProp in myInvoiceLineGroupRetPropList)
                                        {
                                            // Only the group's InvoiceLineRet children are read;
                                            // the group's own fields are ignored.
                                            if (myInvoiceLineGroupRetProp.Name.Equals("InvoiceLineRet"))
                                            {
                                                myQty = 0;
                                                myInventoryItemListID = "";
                                                myAmount = 0;

                                                myInvoiceLineRetPropList = myInvoiceLineGroupRetProp.ChildNodes;
                                                foreach (XmlNode myInvoiceLineRetProp in myInvoiceLineRetPropList)
                                                {
                                                    if (myInvoiceLineRetProp.Name.Equals("ItemRef"))
                                                    {
                                                        myItemRefPropList = myInvoiceLineRetProp.ChildNodes;
                                                        foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                        {
                                                            if (myItemRefProp.Name.Equals("ListID"))
                                                            {
                                                                myInventoryItemListID = myItemRefProp.InnerText;
                                                            }
                                                            else if (myItemRefProp.Name.Equals("FullName"))
                                                            {
                                                                myItemRefProp.InnerText.Trim();
                                                            }
                                                        }

                                                    }
                                                    else if (myInvoiceLineRetProp.Name.Equals("Quantity"))
                                                    {
                                                        myQty = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    else if (myInvoiceLineRetProp.Name.Equals("Amount"))
                                                    {
                                                        myAmount = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                }


                                                // Search for active items only
                                                string myFoundInventoryItemSku = "";
                                                foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                                {
                                                    if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                                    {
                                                        myFoundInventoryItemSku = myInventoryValue.Sku;
                                                        break;
                                                    }
                                                }

                                                if (myFoundInventoryItemSku != "")
                                                {
                                                    // Applies the same amount-only rule as for top-level
                                                    // lines.
                                                    if (myQty == 0 && myAmount > 0)
                                                    {
                                                        myQty = 1;
                                                    }

                                                    if (myQty != 0)
                                                    {
                                                        // Line item found                                                       

                                                            DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                            string myMonthPrefix = ConvertDateToString(myDate);

                                                            ItemSales myNewItem = new ItemSales();
                                                            // Uses the same key format as top-level lines, so
                                                            // grouped and ungrouped sales of an item on one day
                                                            // merge.
                                                            myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                            myNewItem.Invoice = myRefNumber.Trim();
                                                            myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                                            myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                                            myNewItem.Qty = myQty;

                                                            // Add line item to queue
                                                            myResultQueue.Enqueue(myNewItem); 
                                                        
                                                    }
                                                }

                                            }
                                        }

                                    }
                            
                                }

                            }

                        }

                    }
                                    
                }
            }

                // In test mode the first request fills the "one" fields and the second fills the
                // "two" fields. For example, 1000 expected, then 900 remaining, then 800 remaining
                // gives 100 and 100.
                if (myTestMode)
                {
                    // Poll completion and accumulate time and count for later analysis

                    myIterationEnd = DateTime.Now;
                    // Test_iteration_count is 2 on the first request and 1 on the second.
                    if (myTest.Test_iteration_count == 2)
                    {
                        myTest.Test_iteration_one = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_one_timespan = myIterationEnd - myIterationStart;
                    }
                    else
                    {
                        myTest.Test_iteration_two = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_two_timespan = myIterationEnd - myIterationStart;
                    }
                    
                    // The remaining count becomes the baseline for the next request.
                    myIterationCountStarter = myIteratorRemainingCount;
                    myTest.Test_iteration_count = myTest.Test_iteration_count - 1;

                    // Stops after two requests even if records remain. If the first reply already
                    // reports none remaining, the loop ends with the count at 1 and the "two"
                    // fields untouched.
                    if (myTest.Test_iteration_count == 0)
                    {
                        // Testing iteration is complete
                       myExit = true;
                    }
                }

                // The bar steps by 100 only when another request follows, so after the last page
                // it shows the records read before that page. For example, 250 invoices read as
                // pages of 100, 100 and 50 end with "200 of 250".
                if (!myTestMode && !myExit && myProgressBar != null)
                {
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();
                    // The label shows the bar value, not the number of lines queued.
                    myProgressBar.lblTextIndicator.Text = "Invoices Retrieved:  " + myProgressBar.myProgressBar.Value.ToString().Trim() + " of " + myInvoiceCount.ToString().Trim();
                }
             }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            // Any other exception, such as a bad number or date, is shown, and the lines collected
            // so far are returned.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }
        finally
        {                
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            // CloseConnection runs whenever the processor exists; a ticket can only exist if the
            // processor does.
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        return myResultQueue;

    }

    /// <summary>
    /// Non-intervalized invoice queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myInvoiceQueue">Invoice queue</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <returns>True for success, false for failure.</returns>
    private bool GetInvoiceQueue(string myQBWFileName, Queue myInvoiceQueue, Queue myInventoryItemQueue, string myFromDate, string myEndDate)
    {
        // GetInvoiceQueue sends a single InvoiceQueryRq for the caller's date slice, with no
        // paging and no return-element list, and appends each invoice line for a queued item to
        // the caller's queue. It returns false on a COM error or any exception, and true
        // otherwise, even when the reply status was not Info.
        bool myFlag = true;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement myInvoiceQueryRq = myDoc.CreateElement("InvoiceQueryRq");
        myQBXMLMsgsRq.AppendChild(myInvoiceQueryRq);
        myInvoiceQueryRq.SetAttribute("requestID", "Invoice Query");

        // Invoice filters
        XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
        // The date filter uses the slice's yyyy-mm-dd strings. Slices from RetrievalDateLoop run
        // end to start with no gap, so each day falls in exactly one slice.
        myInvoiceQueryRq.AppendChild(myTxnDateRangeFilter);
        
        myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
        myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
        // PaidStatus All and IncludeLineItems work as in the iterator version, but here full
        // records are returned.
        myInvoiceQueryRq.AppendChild(myDoc.CreateElement("PaidStatus")).InnerText = "All";
        myInvoiceQueryRq.AppendChild(myDoc.CreateElement("IncludeLineItems")).InnerText = "1";

        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Make the request
        try
        {
            // Process and close
            myRequestProcessor = new RequestProcessor2Class();
            myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
            // Each call opens a new session, so RetrievalDateLoop opens three sessions per slice.
            myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
            myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
            
           
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
            // Session object is still live at this point
            MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
            
            // The outer finally ends the session, and RetrievalDateLoop turns this false into an
            // exception.
            return false;
        }


        XmlDocument myResultDoc = new XmlDocument();
        myResultDoc.LoadXml(myResult);

        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("InvoiceQueryRs");

        if (myResultNodeQuery.Count > 0)
        {
            XmlAttributeCollection myResultStatus = null;

            // Check status
            myResultStatus = myResultNodeQuery.Item(0).Attributes;
            // A non-Info status is shown, but the reply is still parsed and the method still
            // returns true.
            if (myResultStatus.GetNamedItem("statusSeverity").Value != "Info")
            {
                string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                MessageBox.Show(myErrorStatus);
            }

            XmlNodeList myItemList = null;
            XmlNodeList myInvoicePropList = null;
            XmlNodeList myInvoiceLineRetPropList = null;
            XmlNodeList myItemRefPropList = null;
            XmlNodeList myInvoiceLineGroupRetPropList = null;

            for (int m = 0; m < myResultNodeQuery.Count; m++)
            {
                // Retrieve invoice results                                   
                myItemList = myResultNodeQuery.Item(m).ChildNodes;

                if (myItemList.Count >= 1)
                {
                    // Only responses that begin with an InvoiceRet are read.
                    if (myItemList.Item(0).Name.Equals("InvoiceRet"))
                    {
                        for (int n = 0; n < myItemList.Count; n++)
                        {
                            // Retrieve invoice properties
                            myInvoicePropList = myItemList.Item(n).ChildNodes;

                            string myListID = "";
                            string myEditSequence = "";
                            string myRefNumber = "";
                            double myQty = 0;
                            string myInventoryItemListID = "";
                            double myAmount = 0;

                            foreach (XmlNode myInvoiceProp in myInvoicePropList)
                            {
                                if (myInvoiceProp.Name.Equals("TxnID"))
                                {
                                    myListID = myInvoiceProp.InnerText;
                                }
                                else if (myInvoiceProp.Name.Equals("RefNumber"))
                                {
                                    myRefNumber = myInvoiceProp.InnerText;
                                }
                                else if (myInvoiceProp.Name.Equals("TxnDate"))
                                {
                                    // The date read here applies to the lines that follow it in
                                    // the same invoice.
                                    myEditSequence = myInvoiceProp.InnerText;
                                }
                                else if (myInvoiceProp.Name.Equals("InvoiceLineRet"))
                                {
                                    myQty = 0;
                                    myInventoryItemListID = "";
                                    myAmount = 0;
                                    string myItemSku = "";

                                    myInvoiceLineRetPropList = myInvoiceProp.ChildNodes;
                                    foreach (XmlNode myInvoiceLineRetProp in myInvoiceLineRetPropList)
                                    {
                                        if (myInvoiceLineRetProp.Name.Equals("ItemRef"))
                                        {
                                            myItemRefPropList = myInvoiceLineRetProp.ChildNodes;
                                            foreach (XmlNode myItemRefProp in myItemRefPropList)
                                            {
                                                if (myItemRefProp.Name.Equals("ListID"))
                                                {
                                                    myInventoryItemListID = myItemRefProp.InnerText;
                                                }
                                                else if (myItemRefProp.Name.Equals("FullName"))
                                                {
                                                    myItemSku = myItemRefProp.InnerText.Trim();
                                                }
                                            }

                                        }
                                        else if (myInvoiceLineRetProp.Name.Equals("Quantity"))
                                        {
                                            myQty = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (myInvoiceLineRetProp.Name.Equals("Amount"))
                                        {
                                            myAmount = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                        }
                                    }

                                    // Search for active items only
                                    string myFoundInventoryItemSku = "";
                                    // Lines for items outside the inventory queue are dropped.
                                    foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                    {
                                        if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                        {
                                            myFoundInventoryItemSku = myInventoryValue.Sku;
                                            break;
                                        }
                                    }

                                    if (myFoundInventoryItemSku != "")
                                    {
                                        // Lines that have only an amount count as one unit.
                                        if (myQty == 0 && myAmount > 0)
                                        {
                                            myQty = 1;
                                        }

                                        if (myQty != 0)
                                        {
                                            // Add line item
                                            ItemSales myNewItem = new ItemSales();

                                            DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                            string myMonthPrefix = ConvertDateToString(myDate);

                                            // Uses the same ListID#yyyymmdd key as the iterator
                                            // version, so both paths merge the same way in
                                            // GetOrders.
                                            myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                            myNewItem.Invoice = myRefNumber.Trim();
                                            myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                            myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                            myNewItem.Qty = myQty;

                                           
                                            // Appends to the caller's queue, which accumulates
                                            // across all slices.
                                            myInvoiceQueue.Enqueue(myNewItem);
                                        }
                                    }

                                }
                                else if (myInvoiceProp.Name.Equals("InvoiceLineGroupRet")) {
                                
                                    myInvoiceLineGroupRetPropList = myInvoiceProp.ChildNodes;

                                    foreach (XmlNode myInvoiceLineGroupRetProp in myInvoiceLineGroupRetPropList)
                                    {
                                        // Grouped lines follow the same rules as top-level lines.
                                        if (myInvoiceLineGroupRetProp.Name.Equals("InvoiceLineRet"))
                                        {
                                            myQty = 0;
                                            myInventoryItemListID = "";
                                            myAmount = 0;

                                            myInvoiceLineRetPropList = myInvoiceLineGroupRetProp.ChildNodes;
                                            foreach (XmlNode myInvoiceLineRetProp in myInvoiceLineRetPropList)
                                            {
                                                if (myInvoiceLineRetProp.Name.Equals("ItemRef"))
                                                {
                                                    myItemRefPropList = myInvoiceLineRetProp.ChildNodes;
                                                    foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                    {
                                                        if (myItemRefProp.Name.Equals("ListID"))
                                                        {
                                                            myInventoryItemListID = myItemRefProp.InnerText;
                                                        }
                                                        else if (myItemRefProp.Name.Equals("FullName"))
                                                        {
                                                            myItemRefProp.InnerText.Trim();
                                                        }
                                                    }

                                                }
                                                else if (myInvoiceLineRetProp.Name.Equals("Quantity"))
                                                {
                                                    myQty = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                else if (myInvoiceLineRetProp.Name.Equals("Amount"))
                                                {
                                                    myAmount = double.Parse(myInvoiceLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                }
                                            }


                                            // Search for active items only
                                            string myFoundInventoryItemSku = "";
                                            foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                            {
                                                if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                                {
                                                    myFoundInventoryItemSku = myInventoryValue.Sku;
                                                    break;
                                                }
                                            }

                                            if (myFoundInventoryItemSku != "")
                                            {
                                                if (myQty == 0 && myAmount > 0)
                                                {
                                                    myQty = 1;
                                                }

                                                if (myQty != 0)
                                                {
                                                    // Line item found                                                       

                                                    DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                    string myMonthPrefix = ConvertDateToString(myDate);

                                                    ItemSales myNewItem = new ItemSales();
                                                    // The key is built exactly as for top-level lines.
                                                    myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                    myNewItem.Invoice = myRefNumber.Trim();
                                                    myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                                    myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                                    myNewItem.Qty = myQty;

                                                    // Add line item to queue
                                                    myInvoiceQueue.Enqueue(myNewItem); 


                                                }
                                            }

                                        }
                                    }

                                }

                            }

                        }

                    }

                }

            }

        }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            // Any exception, including an unparsable TxnDate, returns false; lines already
            // appended remain in the caller's queue.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Not Process
            return false;
        }
        finally
        {                
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        // myFlag is never set to false, so reaching this line means true.
        return myFlag;

    }

    /// <summary>
    /// Retrieves the transaction counts and key information from QBW file depending on transaction type.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myCountType">Transaction type</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <returns>Transaction count.</returns>
    private int GetCount(string myQBWFileName, string myCountType, string myFromDate, string myEndDate)
    {
        // GetCount asks QuickBooks for the number of records of one type using metaData
        // MetaDataOnly and reads only the retCount attribute of the reply. Any failure yields 0,
        // which callers treat as no records.
        int myCount = 0;
        string myTxnCount = "";
        string myRetCount = "";
        string myRetIndicator = "";

        // Maps the type word to the request element, its requestID, and the response element to
        // look for.
        switch (myCountType)
        {
            case "INVENTORY":
                myTxnCount = "ItemInventoryQueryRq";
                myRetCount = "Item Inventory Query";
                myRetIndicator = "ItemInventoryQueryRs";
                break;
            case "INVOICE":
                myTxnCount = "InvoiceQueryRq";
                myRetCount = "Invoice Query";
                myRetIndicator = "InvoiceQueryRs";
                break;
            case "SALES":
                myTxnCount = "SalesReceiptQueryRq";
                myRetCount = "SalesReceipt Query";
                myRetIndicator = "SalesReceiptQueryRs";
                break;
            case "ADJUSTMENTS":
                myTxnCount = "InventoryAdjustmentQueryRq";
                myRetCount = "InventoryAdjustment Query";
                myRetIndicator = "InventoryAdjustmentQueryRs";
                break;
            case "ASSEMBLIES":
                myTxnCount = "BuildAssemblyQueryRq";
                myRetCount = "BuildAssembly Query";
                myRetIndicator = "BuildAssemblyQueryRs";
                break;
        }

        // An unknown type word returns 0 without opening a session.
        if (myRetCount == "")
        {
            return 0;
        }

        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement myRequest = myDoc.CreateElement(myTxnCount);
        myQBXMLMsgsRq.AppendChild(myRequest);
        myRequest.SetAttribute("requestID", myRetCount);
        // MetaDataOnly asks for the count alone, not the records.
        myRequest.SetAttribute("metaData", "MetaDataOnly");

        XmlElement myRequestQuery = null;

        if (myCountType != "INVENTORY")
        {
            // Inventory cannot be queried by date
            myRequestQuery = myDoc.CreateElement("TxnDateRangeFilter");
            // Non-inventory types get the same date filter as the retrieval queries, so the counts
            // cover the same range. For INVENTORY, callers pass empty dates, which are not used.
            myRequest.AppendChild(myRequestQuery);

            myRequestQuery.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
            myRequestQuery.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
        }

        switch (myCountType)
        {
            case "INVENTORY":
            case "INVOICE":
            case "SALES":
            case "ADJUSTMENTS":
                break;
            case "ASSEMBLIES":
                // Assemblies count only builds that are not pending, matching the PendingStatus
                // filter of the assembly iterator.
                myRequest.AppendChild(myDoc.CreateElement("PendingStatus")).InnerText = "NotPendingOnly";
                break;
        }

        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Create the session manager object and send the request
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
          myRequestProcessor = new RequestProcessor2Class();
          myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
          myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
          myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
          MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
          // A COM error returns 0; the finally block still ends the session.
          return 0;
        }
        finally
        {
          if (myTicket != null) myRequestProcessor.EndSession(myTicket);
          if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        XmlDocument myResultDoc = new XmlDocument();
        myResultDoc.LoadXml(myResult);

        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName(myRetIndicator);

        if (myResultNodeQuery.Count > 0)
        {
            XmlAttributeCollection myResultStatus = null;

            // Check
            myResultStatus = myResultNodeQuery.Item(0).Attributes;

            string myInException = "0";
            
            // Only the retCount of an Info reply is used; a warning or error leaves the count at
            // 0.
            if (myResultStatus.GetNamedItem("statusSeverity").Value == "Info")
            {
                myInException = myResultStatus.GetNamedItem("retCount").Value;
                // Converts the attribute text, for example "1234" to 1234. A non-numeric value
                // throws into the outer catch and gives 0.
                myCount = System.Convert.ToInt32(myInException);           
            }
        }


        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        return myCount;

    }

    /// <summary>
    /// Converts date to string formatted as yyyy-mm-dd.
    /// </summary>
    /// <param name="myDate">Date</param>
    /// <returns>String formatted as yyyy-mm-dd.</returns>
    private string ConvertDateToString(DateTime myDate)
    {
        // ConvertDateToString builds the yyyy-mm-dd text that the qbXML date filters take,
        // independent of the machine's culture, by prefixing a zero to the month and day and
        // dropping it again for two-digit values.
        string myResult = "";

        try
        {
            // The year is not padded, so a year below 1000 gives fewer than four digits.
            string myYear = System.Convert.ToString(myDate.Year).Trim();
            // Month 3 becomes "03" and stays that way; month 11 becomes "011" and is cut back to
            // "11".
            string myMonth = "0" + System.Convert.ToString(myDate.Month).Trim();
            if (myMonth.Length == 3)
            {
                myMonth = myMonth.Substring(1, 2);
            }
            // The day is handled the same way: 5 becomes "05", and 28 becomes "028" and then "28".
            string myDay = "0" + System.Convert.ToString(myDate.Day).Trim();
            if (myDay.Length == 3)
            {
                myDay = myDay.Substring(1, 2);
            }

            // For example, 5 March 2009 gives "2009-03-05"; removing the '-' characters gives the
            // "20090305" used in keys.
            myResult = myYear + "-" + myMonth + "-" + myDay;
        }
        catch (Exception myException)
        {
            // On an exception the message is shown and an empty string is returned.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        return myResult;
    }

    /// <summary>
    /// Intervalized sales receipt queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <param name="myProgressBar">Progress bar object (pass null to ignore messages on every iteration)</param>
    /// <param name="mySalesReceiptsCount">Total estimated sales receipt transaction count</param>
    /// <param name="myTest">Test case parameters object (pass null for actual retrieval)</param>
    /// <returns>Sales receipt queue.</returns>
    private Queue GetSalesReceiptQueueByIteration(string myQBWFileName, Queue myInventoryItemQueue, string myFromDate, string myEndDate, frmStatusBar myProgressBar, int mySalesReceiptsCount, TestCaseParameters myTest)
    {
        // GetSalesReceiptQueueByIteration pages through SalesReceiptQueryRq, 100 receipts at a
        // time over one session, and turns each receipt line for a queued item into a
        // SalesReceipt. Test mode and progress handling work as in GetInvoiceQueueByIteration.
        Queue myResultQueue = new Queue();

        DateTime myIterationStart = DateTime.Now;
        DateTime myIterationEnd = DateTime.Now;
        bool myTestMode = false;

        if (myTest != null)
        {
            myTestMode = true;
        }

        // Baseline for the records-per-request figure in test mode.
        int myIterationCountStarter = mySalesReceiptsCount;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Iterator state: an empty id means the next request is the Start request.
        int myIteratorRemainingCount = 0;
        string myIteratorID = "";
        bool myExit = false;

        // Transaction iterator if the transaction count exceeds 100,
        // the code will use the iterators to pick up the stragglers by 100.
        while (!myExit)
        {
            myIterationStart = DateTime.Now;

            // Create the XML document
            XmlDocument myDoc = new XmlDocument();

            // Add the prolog processing instructions
            myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
            myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

            // Create the outer request XML and insert it into the document
            XmlElement myQBXML = myDoc.CreateElement("QBXML");
            myDoc.AppendChild(myQBXML);
            XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
            myQBXML.AppendChild(myQBXMLMsgsRq);
            myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement mySalesReceiptQueryRq = myDoc.CreateElement("SalesReceiptQueryRq");
            myQBXMLMsgsRq.AppendChild(mySalesReceiptQueryRq);
            mySalesReceiptQueryRq.SetAttribute("requestID", "SalesReceipt Query");

            // The first request uses Start; later requests use Continue with the stored id.
            if (myIteratorID.Trim() == "")
            {
                mySalesReceiptQueryRq.SetAttribute("iterator", "Start");
            }
            else
            {
                mySalesReceiptQueryRq.SetAttribute("iterator", "Continue");
                mySalesReceiptQueryRq.SetAttribute("iteratorID", myIteratorID);
            }

            // Page size 100, matching the progress step set by GetOrders.
            mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("MaxReturned")).InnerText = "100";

            // The date filter and IncludeLineItems are sent only with the Start request; receipts
            // have no paid-status filter.
            if (myIteratorID.Trim() == "")
            {
                // Query
                XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
                mySalesReceiptQueryRq.AppendChild(myTxnDateRangeFilter);

                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
                mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeLineItems")).InnerText = "1";
            }

            // Content
            mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnID";
            // The return list is limited to the id, date, reference, and both line forms.
            mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnDate";
            mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "RefNumber";
            mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "SalesReceiptLineRet";
            mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "SalesReceiptLineGroupRet";

            // Convert the XML document into a string
            string myXmlDocStr = myDoc.OuterXml;

            // Default
            myExit = true;

            // The session is opened on the first request and reused for the rest.
            try
            {
                // Keep session alive
                if (myRequestProcessor == null)
                {
                    myRequestProcessor = new RequestProcessor2Class();
                    myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
                    myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);                        
                }

                // Make the request
                myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
            }
            catch (System.Runtime.InteropServices.COMException myException)
            {
                MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
                // A COM error returns what was gathered so far; the outer finally closes the
                // session.
                return myResultQueue;
            }


            // Create xml document from result
            XmlDocument myResultDoc = new XmlDocument();
            myResultDoc.LoadXml(myResult);

            // Get <SalesReceiptQueryRs>
            XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("SalesReceiptQueryRs");

            if (myResultNodeQuery.Count > 0)
            {
                XmlAttributeCollection myResultStatus = null;

                // Check status
                myResultStatus = myResultNodeQuery.Item(0).Attributes;
               
                // On Info, the remaining count and id are read; other severities end the loop
                // after this reply has been parsed.
                if (myResultStatus.GetNamedItem("statusSeverity").Value == "Info")
                {
                    myIteratorRemainingCount = Convert.ToInt32(myResultStatus.GetNamedItem("iteratorRemainingCount").Value.ToString());
                    
                    if (myIteratorRemainingCount > 0)
                    {
                        myExit = false;
                    }

                    myIteratorID = myResultStatus.GetNamedItem("iteratorID").Value;
                }
                else
                {
                    // Non-Info replies are shown to the user.
                    string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                    MessageBox.Show(myErrorStatus);
                }

                XmlNodeList myItemList = null;
                XmlNodeList mySalesReceiptPropList = null;
                XmlNodeList mySalesReceiptLineRetPropList = null;
                XmlNodeList myItemRefPropList = null;
                XmlNodeList mySalesReceiptLineGroupRetPropList = null;

                for (int m = 0; m < myResultNodeQuery.Count; m++)
                {
                    // Retrieve SalesReceipt results                                   
                    myItemList = myResultNodeQuery.Item(m).ChildNodes;

                    if (myItemList.Count >= 1)
                    {
                        // Only responses whose first child is a SalesReceiptRet are read.
                        if (myItemList.Item(0).Name.Equals("SalesReceiptRet"))
                        {
                            for (int n = 0; n < myItemList.Count; n++)
                            {
                                // Retrieve SalesReceipt properties
                                mySalesReceiptPropList = myItemList.Item(n).ChildNodes;

                                // Per-receipt state; myEditSequence takes the TxnDate text.
                                string myListID = "";
                                string myEditSequence = "";
                                string myRefNumber = "";
                                double myQty = 0;
                                string myInventoryItemListID = "";
                                double myAmount = 0;

                                foreach (XmlNode mySalesReceiptProp in mySalesReceiptPropList)
                                {
                                    if (mySalesReceiptProp.Name.Equals("TxnID"))
                                    {
                                        myListID = mySalesReceiptProp.InnerText;
                                    }
                                    else if (mySalesReceiptProp.Name.Equals("RefNumber"))
                                    {
                                        myRefNumber = mySalesReceiptProp.InnerText;
                                    }
                                    else if (mySalesReceiptProp.Name.Equals("TxnDate"))
                                    {
                                        myEditSequence = mySalesReceiptProp.InnerText;
                                    }
                                    else if (mySalesReceiptProp.Name.Equals("SalesReceiptLineRet"))
                                    {
                                        // The line state is reset for each receipt line.
                                        myQty = 0;
                                        myInventoryItemListID = "";
                                        myAmount = 0;
                                        string myItemSku = "";

                                        mySalesReceiptLineRetPropList = mySalesReceiptProp.ChildNodes;
                                        foreach (XmlNode mySalesReceiptLineRetProp in mySalesReceiptLineRetPropList)
                                        {
                                            if (mySalesReceiptLineRetProp.Name.Equals("ItemRef"))
                                            {
                                                myItemRefPropList = mySalesReceiptLineRetProp.ChildNodes;
                                                foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                {
                                                    if (myItemRefProp.Name.Equals("ListID"))
                                                    {
                                                        myInventoryItemListID = myItemRefProp.InnerText;
                                                    }
                                                    else if (myItemRefProp.Name.Equals("FullName"))
                                                    {
                                                        myItemSku = myItemRefProp.InnerText.Trim();
                                                    }
                                                }

                                            }
                                            else if (mySalesReceiptLineRetProp.Name.Equals("Quantity"))
                                            {
                                                // Quantity is parsed with the invariant culture;
                                                // Amount, read below, feeds the amount-only rule.
                                                myQty = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                            }
                                            else if (mySalesReceiptLineRetProp.Name.Equals("Amount"))
                                            {
                                                myAmount = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                            }
                                        }

                                        // Search for active items only
                                        string myFoundInventoryItemSku = "";
                                        // Lines whose item is not in the inventory queue are
                                        // dropped.
                                        foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                        {
                                            if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                            {
                                                myFoundInventoryItemSku = myInventoryValue.Sku;
                                                break;
                                            }
                                        }

                                        if (myFoundInventoryItemSku != "")
                                        {
                                            // A receipt line with a positive amount but no
                                            // quantity counts as one unit.
                                            if (myQty == 0 && myAmount > 0)
                                            {
                                                myQty = 1;
                                            }

                                            // Zero quantities are skipped; negative ones are kept.
                                            if (myQty != 0)
                                            {
                                                // Line item found

                                                DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                // The date becomes yyyymmdd for the key, so
                                                // 2009-03-05 gives "20090305".
                                                string myMonthPrefix = ConvertDateToString(myDate);

                                                SalesReceipt myNewItem = new SalesReceipt();
                                                // The key format is shared with invoice lines, so
                                                // receipts and invoices for the same item and day
                                                // merge into one total.
                                                myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                myNewItem.Sales_receipt = myRefNumber.Trim();
                                                myNewItem.Sku = myFoundInventoryItemSku.Trim();

                                                myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                                myNewItem.Qty = myQty;

                                                // Add line item to queue
                                                myResultQueue.Enqueue(myNewItem);
                                            }

                                        }

                                    }
                                    else if (mySalesReceiptProp.Name.Equals("SalesReceiptLineGroupRet"))
                                    {

                                        // In receipt line groups, each SalesReceiptLineRet is
                                        // handled like a top-level line.
                                        mySalesReceiptLineGroupRetPropList = mySalesReceiptProp.ChildNodes;

                                        foreach (XmlNode mySalesReceiptLineGroupRetProp in mySalesReceiptLineGroupRetPropList)
                                        {
                                            if (mySalesReceiptLineGroupRetProp.Name.Equals("SalesReceiptLineRet"))
                                            {
                                                myQty = 0;
                                                myInventoryItemListID = "";
                                                myAmount = 0;

                                                mySalesReceiptLineRetPropList = mySalesReceiptLineGroupRetProp.ChildNodes;
                                                foreach (XmlNode mySalesReceiptLineRetProp in mySalesReceiptLineRetPropList)
                                                {
                                                    if (mySalesReceiptLineRetProp.Name.Equals("ItemRef"))
                                                    {
                                                        myItemRefPropList = mySalesReceiptLineRetProp.ChildNodes;
                                                        foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                        {
                                                            if (myItemRefProp.Name.Equals("ListID"))
                                                            {
                                                                myInventoryItemListID = myItemRefProp.InnerText;
                                                            }
                                                            else if (myItemRefProp.Name.Equals("FullName"))
                                                            {
                                                                myItemRefProp.InnerText.Trim();
                                                            }
                                                        }

                                                    }
                                                    else if (mySalesReceiptLineRetProp.Name.Equals("Quantity"))
                                                    {
                                                        myQty = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                    else if (mySalesReceiptLineRetProp.Name.Equals("Amount"))
                                                    {
                                                        myAmount = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                }


                                                // Search for active items only
                                                string myFoundInventoryItemSku = "";
                                                foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                                {
                                                    if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                                    {
                                                        myFoundInventoryItemSku = myInventoryValue.Sku;
                                                        break;
                                                    }
                                                }

                                                // Applies the same item match, amount-only rule and
                                                // zero-quantity skip as for top-level lines.
                                                if (myFoundInventoryItemSku != "")
                                                {
                                                    if (myQty == 0 && myAmount > 0)
                                                    {
                                                        myQty = 1;
                                                    }

                                                    if (myQty != 0)
                                                    {
                                                        // Line item found

                                                        DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                        string myMonthPrefix = ConvertDateToString(myDate);

                                                        SalesReceipt myNewItem = new SalesReceipt();
                                                        // Same key format as top-level receipt lines.
                                                        myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                        myNewItem.Sales_receipt = myRefNumber.Trim();
                                                        myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                                        myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                                        myNewItem.Qty = myQty;

                                                        // Add line item to queue
                                                        myResultQueue.Enqueue(myNewItem);
                                                    }
                                                }

                                            }
                                        }

                                    }

                                }

                            }

                        }

                    }

                }
            }

                // Test bookkeeping works as for invoices: the first request fills the "one"
                // fields, the second fills the "two" fields, and the loop stops after two
                // requests.
                if (myTestMode)
                {
                    // Poll completion and accumulate time and count for later analysis

                    myIterationEnd = DateTime.Now;
                    if (myTest.Test_iteration_count == 2)
                    {
                        myTest.Test_iteration_one = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_one_timespan = myIterationEnd - myIterationStart;
                    }
                    else
                    {
                        myTest.Test_iteration_two = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_two_timespan = myIterationEnd - myIterationStart;
                    }

                    // The remaining count becomes the baseline for the next timed request.
                    myIterationCountStarter = myIteratorRemainingCount;
                    myTest.Test_iteration_count = myTest.Test_iteration_count - 1;

                    if (myTest.Test_iteration_count == 0)
                    {
                        // Testing iteration is complete
                        myExit = true;
                    }
                }

                // Steps the progress bar only during real retrieval and only when another page
                // follows.
                if (!myTestMode && !myExit && myProgressBar != null)
                {
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();
                    // The label shows the bar value against the expected receipt count.
                    myProgressBar.lblTextIndicator.Text = "Sales Receipts Retrieved:  " + myProgressBar.myProgressBar.Value.ToString().Trim() + " of " + mySalesReceiptsCount.ToString().Trim();
                }
            }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            // Other exceptions are shown, and the partial queue is returned.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }
        finally
        {                
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            // Closes the connection opened on the first request.
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }


        return myResultQueue;

    }

    /// <summary>
    /// Non-intervalized sales receipt queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="mySalesReceiptQueue">Sales receipt queue</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <returns>False if the request could not be processed, true otherwise.</returns>
    private bool GetSalesReceiptQueue(string myQBWFileName, Queue mySalesReceiptQueue, Queue myInventoryItemQueue, string myFromDate, string myEndDate)
    {
        // GetSalesReceiptQueue sends one SalesReceiptQueryRq for the caller's date slice, receives
        // full records, and appends matching lines to the caller's queue. It returns false on a
        // COM error or any exception, and true otherwise.
        bool myFlag = true;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement mySalesReceiptQueryRq = myDoc.CreateElement("SalesReceiptQueryRq");
        myQBXMLMsgsRq.AppendChild(mySalesReceiptQueryRq);
        mySalesReceiptQueryRq.SetAttribute("requestID", "SalesReceipt Query");

        // SalesReceipt filters
        XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
        // The date range covers the slice, matching the slice boundaries used by the invoice
        // query.
        mySalesReceiptQueryRq.AppendChild(myTxnDateRangeFilter);

        myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
        myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
        // IncludeLineItems makes the reply carry the lines parsed below.
        mySalesReceiptQueryRq.AppendChild(myDoc.CreateElement("IncludeLineItems")).InnerText = "1";

        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Make the request
        try
        {
            // Process and close
            myRequestProcessor = new RequestProcessor2Class();
            // Opens a fresh session for this single request.
            myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
            myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
            myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
            MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
            // A false result makes RetrievalDateLoop raise an exception.
            return false;
        }
        


        XmlDocument myResultDoc = new XmlDocument();
        myResultDoc.LoadXml(myResult);

        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("SalesReceiptQueryRs");

        if (myResultNodeQuery.Count > 0)
        {
            XmlAttributeCollection myResultStatus = null;

            // Check status
            myResultStatus = myResultNodeQuery.Item(0).Attributes;
            // A non-Info status is only shown; parsing continues and the method returns true.
            if (myResultStatus.GetNamedItem("statusSeverity").Value != "Info")
            {
                string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                MessageBox.Show(myErrorStatus);
            }

            XmlNodeList myItemList = null;
            XmlNodeList mySalesReceiptPropList = null;
            XmlNodeList mySalesReceiptLineRetPropList = null;
            XmlNodeList myItemRefPropList = null;
            XmlNodeList mySalesReceiptLineGroupRetPropList = null;

            for (int m = 0; m < myResultNodeQuery.Count; m++)
            {
                // Retrieve SalesReceipt results                                   
                myItemList = myResultNodeQuery.Item(m).ChildNodes;

                if (myItemList.Count >= 1)
                {
                    // Only responses that begin with a SalesReceiptRet are read.
                    if (myItemList.Item(0).Name.Equals("SalesReceiptRet"))
                    {
                        for (int n = 0; n < myItemList.Count; n++)
                        {
                            // Retrieve SalesReceipt properties
                            mySalesReceiptPropList = myItemList.Item(n).ChildNodes;

                            string myListID = "";
                            string myEditSequence = "";
                            string myRefNumber = "";
                            double myQty = 0;
                            string myInventoryItemListID = "";
                            double myAmount = 0;

                            foreach (XmlNode mySalesReceiptProp in mySalesReceiptPropList)
                            {
                                if (mySalesReceiptProp.Name.Equals("TxnID"))
                                {
                                    myListID = mySalesReceiptProp.InnerText;
                                }
                                else if (mySalesReceiptProp.Name.Equals("RefNumber"))
                                {
                                    myRefNumber = mySalesReceiptProp.InnerText;
                                }
                                else if (mySalesReceiptProp.Name.Equals("TxnDate"))
                                {
                                    // TxnDate sets the date for the lines that follow it.
                                    myEditSequence = mySalesReceiptProp.InnerText;
                                }
                                else if (mySalesReceiptProp.Name.Equals("SalesReceiptLineRet"))
                                {
                                    myQty = 0;
                                    myInventoryItemListID = "";
                                    myAmount = 0;
                                    string myItemSku = "";

                                    mySalesReceiptLineRetPropList = mySalesReceiptProp.ChildNodes;
                                    foreach (XmlNode mySalesReceiptLineRetProp in mySalesReceiptLineRetPropList)
                                    {
                                        if (mySalesReceiptLineRetProp.Name.Equals("ItemRef"))
                                        {
                                            myItemRefPropList = mySalesReceiptLineRetProp.ChildNodes;
                                            foreach (XmlNode myItemRefProp in myItemRefPropList)
                                            {
                                                if (myItemRefProp.Name.Equals("ListID"))
                                                {
                                                    myInventoryItemListID = myItemRefProp.InnerText;
                                                }
                                                else if (myItemRefProp.Name.Equals("FullName"))
                                                {
                                                    myItemSku = myItemRefProp.InnerText.Trim();
                                                }
                                            }

                                        }
                                        else if (mySalesReceiptLineRetProp.Name.Equals("Quantity"))
                                        {
                                            myQty = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        else if (mySalesReceiptLineRetProp.Name.Equals("Amount"))
                                        {
                                            myAmount = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                        }
                                    }

                                    // Search for active items only
                                    string myFoundInventoryItemSku = "";
                                    // Lines for items outside the inventory queue are dropped.
                                    foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                    {
                                        if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                        {
                                            myFoundInventoryItemSku = myInventoryValue.Sku;
                                            break;
                                        }
                                    }

                                    if (myFoundInventoryItemSku != "")
                                    {
                                        // Lines that have only an amount count as one unit.
                                        if (myQty == 0 && myAmount > 0)
                                        {
                                            myQty = 1;
                                        }

                                        if (myQty != 0)
                                        {
                                            // Line item found

                                            DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                            string myMonthPrefix = ConvertDateToString(myDate);

                                            SalesReceipt myNewItem = new SalesReceipt();
                                            // Same key format as in the iterator version.
                                            myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                            myNewItem.Sales_receipt = myRefNumber.Trim();
                                            myNewItem.Sku = myFoundInventoryItemSku.Trim();

                                            myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                            myNewItem.Qty = myQty;

                                           
                                            // Appends to the caller's queue, which accumulates
                                            // across slices.
                                            mySalesReceiptQueue.Enqueue(myNewItem);
                                        }

                                    }

                                }
                                else if (mySalesReceiptProp.Name.Equals("SalesReceiptLineGroupRet")) {

                                    // Grouped receipt lines follow the same rules as top-level
                                    // lines.
                                    mySalesReceiptLineGroupRetPropList = mySalesReceiptProp.ChildNodes;

                                    foreach (XmlNode mySalesReceiptLineGroupRetProp in mySalesReceiptLineGroupRetPropList)
                                    {
                                        if (mySalesReceiptLineGroupRetProp.Name.Equals("SalesReceiptLineRet"))
                                        {
                                            myQty = 0;
                                            myInventoryItemListID = "";
                                            myAmount = 0;

                                            mySalesReceiptLineRetPropList = mySalesReceiptLineGroupRetProp.ChildNodes;
                                            foreach (XmlNode mySalesReceiptLineRetProp in mySalesReceiptLineRetPropList)
                                            {
                                                if (mySalesReceiptLineRetProp.Name.Equals("ItemRef"))
                                                {
                                                    myItemRefPropList = mySalesReceiptLineRetProp.ChildNodes;
                                                    foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                    {
                                                        if (myItemRefProp.Name.Equals("ListID"))
                                                        {
                                                            myInventoryItemListID = myItemRefProp.InnerText;
                                                        }
                                                        else if (myItemRefProp.Name.Equals("FullName"))
                                                        {
                                                            myItemRefProp.InnerText.Trim();
                                                        }
                                                    }

                                                }
                                                else if (mySalesReceiptLineRetProp.Name.Equals("Quantity"))
                                                {
                                                    myQty = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                }
                                                else if (mySalesReceiptLineRetProp.Name.Equals("Amount"))
                                                {
                                                    myAmount = double.Parse(mySalesReceiptLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                                }
                                            }


                                            // Search for active items only
                                            string myFoundInventoryItemSku = "";
                                            foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                            {
                                                if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                                {
                                                    myFoundInventoryItemSku = myInventoryValue.Sku;
                                                    break;
                                                }
                                            }

                                            // Applies the same amount-only rule and zero skip to
                                            // grouped lines.
                                            if (myFoundInventoryItemSku != "")
                                            {
                                                if (myQty == 0 && myAmount > 0)
                                                {
                                                    myQty = 1;
                                                }

                                                if (myQty != 0)
                                                {
                                                    // Line item found

                                                    DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                    string myMonthPrefix = ConvertDateToString(myDate);

                                                    SalesReceipt myNewItem = new SalesReceipt();
                                                    // Same key format for grouped lines.
                                                    myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                    myNewItem.Sales_receipt = myRefNumber.Trim();
                                                    myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                                    myNewItem.Sale_date = DateTime.Parse(myEditSequence.Trim());
                                                    myNewItem.Qty = myQty;

                                                    // Add line item to queue
                                                    mySalesReceiptQueue.Enqueue(myNewItem);
                                                }
                                            }

                                        }
                                    }

                                }

                            }

                        }

                    }

                }

            }

        }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Any exception returns false; lines already appended remain in the caller's queue.
            return false;
        }
        finally
        {
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        // myFlag is never set to false, so reaching this line means true.
        return myFlag;

    }

    /// <summary>
    /// Intervalized inventory assemblies queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <param name="myProgressBar">Progress bar object (pass null to ignore messages on every iteration)</param>
    /// <param name="myInventoryAssembliesCount">Total estimated inventory assemblies transaction count</param>
    /// <param name="myTest">Test case parameters object (pass null for actual retrieval)</param>
    /// <returns>Inventory assemblies queue.</returns>
    private Queue GetInventoryAssembliesQueueByIteration(string myQBWFileName, Queue myInventoryItemQueue, string myFromDate, string myEndDate, frmStatusBar myProgressBar, int myInventoryAssembliesCount, TestCaseParameters myTest)
    {
        // GetInventoryAssembliesQueueByIteration pages through BuildAssemblyQueryRq, 100 builds at
        // a time over one session, and turns each component line whose item is queued into an
        // InventoryAssemblies record, so component usage counts alongside sales. Test mode and
        // progress handling work as for invoices.
        Queue myResultQueue = new Queue();


        DateTime myIterationStart = DateTime.Now;
        DateTime myIterationEnd = DateTime.Now;
        bool myTestMode = false;

        if (myTest != null)
        {
            myTestMode = true;
        }

        // Baseline for the records-per-request figure in test mode.
        int myIterationCountStarter = myInventoryAssembliesCount;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        int myIteratorRemainingCount = 0;
        string myIteratorID = "";
        // The loop runs until no builds remain, a non-Info reply arrives, or the test budget is
        // used up.
        bool myExit = false;

        // Transaction iterator if the transaction count exceeds 100,
        // the code will use the iterators to pick up the stragglers by 100.
        while (!myExit)
        {
            myIterationStart = DateTime.Now;

            // Create the XML document
            XmlDocument myDoc = new XmlDocument();

            // Add the prolog processing instructions
            myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
            myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

            // Create the outer request XML and insert it into the document
            XmlElement myQBXML = myDoc.CreateElement("QBXML");
            myDoc.AppendChild(myQBXML);
            XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
            myQBXML.AppendChild(myQBXMLMsgsRq);
            myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement myBuildAssemblyQueryRq = myDoc.CreateElement("BuildAssemblyQueryRq");
            myQBXMLMsgsRq.AppendChild(myBuildAssemblyQueryRq);
            myBuildAssemblyQueryRq.SetAttribute("requestID", "Inventory Assemblies Query");

            // The first request uses Start; later requests use Continue with the stored id.
            if (myIteratorID.Trim() == "")
            {
                myBuildAssemblyQueryRq.SetAttribute("iterator", "Start");
            }
            else
            {
                myBuildAssemblyQueryRq.SetAttribute("iterator", "Continue");
                myBuildAssemblyQueryRq.SetAttribute("iteratorID", myIteratorID);
            }

            // Page size 100, matching the progress step.
            myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("MaxReturned")).InnerText = "100";

            if (myIteratorID.Trim() == "")
            {
                // Query
                XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
                myBuildAssemblyQueryRq.AppendChild(myTxnDateRangeFilter);

                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
                // Pending builds are excluded, matching the count query in GetCount.
                myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("PendingStatus")).InnerText = "NotPendingOnly";
                // IncludeComponentLineItems returns the ComponentItemLineRet elements read below.
                myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("IncludeComponentLineItems")).InnerText = "1";
            }

            // Content
            myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnID";
            // The return list covers the id, date, reference, quantity built and component lines;
            // the parser reads the date, reference and component lines.
            myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnDate";
            myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "RefNumber";
            myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "QuantityToBuild";
            myBuildAssemblyQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "ComponentItemLineRet";

            // Convert the XML document into a string
            string myXmlDocStr = myDoc.OuterXml;

            // Default
            myExit = true;

            // The session is opened on the first request and reused.
            try
            {
                // Keep session alive
                if (myRequestProcessor == null)
                {
                    myRequestProcessor = new RequestProcessor2Class();
                    myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
                    myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);                        
                }

                // Make the request
                myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
            }
            catch (System.Runtime.InteropServices.COMException myException)
            {
                MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
                // A COM error returns the lines gathered so far.
                return myResultQueue;
            }



            // Create xml document from result
            XmlDocument myResultDoc = new XmlDocument();
            myResultDoc.LoadXml(myResult);

            // Get <BuildAssemblyQueryRs>
            XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("BuildAssemblyQueryRs");

            if (myResultNodeQuery.Count > 0)
            {
                XmlAttributeCollection myResultStatus = null;

                // Check status
                myResultStatus = myResultNodeQuery.Item(0).Attributes;
                // Info continues the iteration while builds remain; other severities are shown and
                // end the loop after this reply.
                if (myResultStatus.GetNamedItem("statusSeverity").Value == "Info")
                {
                    myIteratorRemainingCount = Convert.ToInt32(myResultStatus.GetNamedItem("iteratorRemainingCount").Value.ToString());
                    
                    if (myIteratorRemainingCount > 0)
                    {
                        myExit = false;
                    }

                    myIteratorID = myResultStatus.GetNamedItem("iteratorID").Value;
                }
                else
                {
                    string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                    MessageBox.Show(myErrorStatus);
                }

                XmlNodeList myItemList = null;
                XmlNodeList myBuildAssemblyRetPropList = null;
                XmlNodeList myComponentItemLineRetPropList = null;
                XmlNodeList myItemRefPropList = null;

                for (int m = 0; m < myResultNodeQuery.Count; m++)
                {
                    // Retrieve BuildAssemblyRet results                                   
                    myItemList = myResultNodeQuery.Item(m).ChildNodes;

                    if (myItemList.Count >= 1)
                    {
                        // Only responses whose first child is a BuildAssemblyRet are read.
                        if (myItemList.Item(0).Name.Equals("BuildAssemblyRet"))
                        {
                            for (int n = 0; n < myItemList.Count; n++)
                            {
                                // Retrieve BuildAssemblyRet properties
                                myBuildAssemblyRetPropList = myItemList.Item(n).ChildNodes;

                                // Per-build state; myEditSequence holds the TxnDate text.
                                string myListID = "";
                                string myRefNumber = "";
                                double myQty = 0;
                                string myInventoryItemListID = "";
                                string myEditSequence = "";

                                foreach (XmlNode myBuildAssemblyRetProp in myBuildAssemblyRetPropList)
                                {
                                    if (myBuildAssemblyRetProp.Name.Equals("TxnID"))
                                    {
                                        myListID = myBuildAssemblyRetProp.InnerText;
                                    }
                                    else if (myBuildAssemblyRetProp.Name.Equals("TxnDate"))
                                    {
                                        // The build date applies to the component lines that
                                        // follow it.
                                        myEditSequence = myBuildAssemblyRetProp.InnerText;
                                    }
                                    else if (myBuildAssemblyRetProp.Name.Equals("RefNumber"))
                                    {
                                        myRefNumber = myBuildAssemblyRetProp.InnerText;
                                    }
                                    else if (myBuildAssemblyRetProp.Name.Equals("ComponentItemLineRet"))
                                    {
                                        // The component line state is reset for each line.
                                        myQty = 0;
                                        myInventoryItemListID = "";
                                        string myItemSku = "";

                                        myComponentItemLineRetPropList = myBuildAssemblyRetProp.ChildNodes;
                                        foreach (XmlNode myComponentItemLineRetProp in myComponentItemLineRetPropList)
                                        {
                                            if (myComponentItemLineRetProp.Name.Equals("ItemRef"))
                                            {
                                                myItemRefPropList = myComponentItemLineRetProp.ChildNodes;
                                                foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                {
                                                    if (myItemRefProp.Name.Equals("ListID"))
                                                    {
                                                        myInventoryItemListID = myItemRefProp.InnerText;
                                                    }
                                                    else if (myItemRefProp.Name.Equals("FullName"))
                                                    {
                                                        myItemSku = myItemRefProp.InnerText.Trim();
                                                    }
                                                }

                                            }
                                            else if (myComponentItemLineRetProp.Name.Equals("QuantityNeeded"))
                                            {
                                                // QuantityNeeded is parsed with the invariant
                                                // culture. Assemblies have no amount-only rule.
                                                myQty = double.Parse(myComponentItemLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                            }
                                        }

                                        // Search for matching active items only
                                        string myFoundInventoryItemSku = "";
                                        // Only components that are queued inventory items count.
                                        foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                        {
                                            if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                            {
                                                myFoundInventoryItemSku = myInventoryValue.Sku;
                                                break;
                                            }
                                        }

                                        // Any non-zero quantity is kept, including negative ones.
                                        if ((myFoundInventoryItemSku != "") && ((myQty != 0)))
                                        {
                                            // Line item found

                                            DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                            // The date becomes yyyymmdd for the key.
                                            string myMonthPrefix = ConvertDateToString(myDate);

                                            InventoryAssemblies myNewItem = new InventoryAssemblies();
                                            // The key format matches the sales lines, so a
                                            // component's usage merges with its sales on the same
                                            // day.
                                            myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                            myNewItem.Assembly_id = myRefNumber.Trim();
                                            myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                            myNewItem.Assembly_date = DateTime.Parse(myEditSequence.Trim());
                                            myNewItem.Qty = myQty;

                                           
                                            // Appends to this call's result queue, which GetOrders
                                            // merges after invoices and receipts.
                                            myResultQueue.Enqueue(myNewItem);
                                        }

                                    }

                                }

                            }

                        }

                    }

                }
            }

                // Test bookkeeping works as for invoices: two timed requests, then stop.
                if (myTestMode)
                {
                    // Poll completion and accumulate time and count for later analysis

                    myIterationEnd = DateTime.Now;
                    if (myTest.Test_iteration_count == 2)
                    {
                        myTest.Test_iteration_one = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_one_timespan = myIterationEnd - myIterationStart;
                    }
                    else
                    {
                        myTest.Test_iteration_two = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_two_timespan = myIterationEnd - myIterationStart;
                    }

                    // The remaining count becomes the baseline for the next timed request.
                    myIterationCountStarter = myIteratorRemainingCount;
                    myTest.Test_iteration_count = myTest.Test_iteration_count - 1;

                    if (myTest.Test_iteration_count == 0)
                    {
                        // Testing iteration is complete
                        myExit = true;
                    }
                }

                // Steps the progress bar only during real retrieval and only when another page
                // follows.
                if (!myTestMode && !myExit && myProgressBar != null)
                {
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();
                    myProgressBar.lblTextIndicator.Text = "Inventory Assemblies Retrieved:  " + myProgressBar.myProgressBar.Value.ToString().Trim() + " of " + myInventoryAssembliesCount.ToString().Trim();
                }
            }

       Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            // Other exceptions are shown, and the partial queue is returned.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }
        finally
        {                
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            // Closes the connection opened on the first request.
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        return myResultQueue;

    }

    /// <summary>
    /// Intervalized inventory adjustment queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <param name="myProgressBar">Progress bar object (pass null to ignore messages on every iteration)</param>
    /// <param name="myInventoryAdjustmentsCount">Total estimated inventory adjustments transaction count</param>
    /// <param name="myTest">Test case parameters object (pass null for actual retrieval)</param>
    /// <returns>Inventory adjustments queue.</returns>
    private Queue GetInventoryAdjustmentQueueByIteration(string myQBWFileName, Queue myInventoryItemQueue, string myFromDate, string myEndDate, frmStatusBar myProgressBar, int myInventoryAdjustmentsCount, TestCaseParameters myTest)
    {
        // GetInventoryAdjustmentQueueByIteration pages through InventoryAdjustmentQueryRq, 100
        // adjustments at a time over one session, and keeps only lines that lowered a queued
        // item's stock, stored as positive quantities. Test mode and progress handling work as for
        // invoices.
        Queue myResultQueue = new Queue();

        DateTime myIterationStart = DateTime.Now;
        DateTime myIterationEnd = DateTime.Now;
        bool myTestMode = false;

        if (myTest != null)
        {
            myTestMode = true;
        }

        // Baseline for the records-per-request figure in test mode.
        int myIterationCountStarter = myInventoryAdjustmentsCount;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        int myIteratorRemainingCount = 0;
        string myIteratorID = "";
        bool myExit = false;

        // Transaction iterator if the transaction count exceeds 100,
        // the code will use the iterators to pick up the stragglers by 100.
        while (!myExit)
        {
            myIterationStart = DateTime.Now;

            // Create the XML document
            XmlDocument myDoc = new XmlDocument();

            // Add the prolog processing instructions
            myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
            myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

            // Create the outer request XML and insert it into the document
            XmlElement myQBXML = myDoc.CreateElement("QBXML");
            myDoc.AppendChild(myQBXML);
            XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
            myQBXML.AppendChild(myQBXMLMsgsRq);
            myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
            XmlElement myInventoryAdjustmentQueryRq = myDoc.CreateElement("InventoryAdjustmentQueryRq");
            myQBXMLMsgsRq.AppendChild(myInventoryAdjustmentQueryRq);
            myInventoryAdjustmentQueryRq.SetAttribute("requestID", "Inventory Adjustment Query");

            // The first request uses Start; later requests use Continue with the stored id.
            if (myIteratorID.Trim() == "")
            {
                myInventoryAdjustmentQueryRq.SetAttribute("iterator", "Start");
            }
            else
            {
                myInventoryAdjustmentQueryRq.SetAttribute("iterator", "Continue");
                myInventoryAdjustmentQueryRq.SetAttribute("iteratorID", myIteratorID);
            }

            // Page size 100, matching the progress step.
            myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("MaxReturned")).InnerText = "100";

            if (myIteratorID.Trim() == "")
            {
                // Query
                XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
                myInventoryAdjustmentQueryRq.AppendChild(myTxnDateRangeFilter);

                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
                myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
                // The date filter and IncludeLineItems are sent only with the Start request.
                myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("IncludeLineItems")).InnerText = "1";
            }

            // Content
            myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnID";
            // The return list is limited to the date, reference and line elements, plus the id
            // added above.
            myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "TxnDate";
            myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "RefNumber";
            myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "InventoryAdjustmentLineRet";

            // Convert the XML document into a string
            string myXmlDocStr = myDoc.OuterXml;

            // Default
            myExit = true;

            // The session is opened on the first request and reused.
            try
            {
                // Keep session alive
                if (myRequestProcessor == null)
                {
                    myRequestProcessor = new RequestProcessor2Class();
                    myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
                    myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);                      
                }

                // Make the request
                myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
            }
            catch (System.Runtime.InteropServices.COMException myException)
            {
                MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
                // A COM error returns the lines gathered so far.
                return myResultQueue;
            }



            // Create xml document from result
            XmlDocument myResultDoc = new XmlDocument();
            myResultDoc.LoadXml(myResult);

            // Get <InventoryAdjustmentQueryRs>
            XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("InventoryAdjustmentQueryRs");

            if (myResultNodeQuery.Count > 0)
            {
                XmlAttributeCollection myResultStatus = null;

                // Check status
                myResultStatus = myResultNodeQuery.Item(0).Attributes;
                // Info continues the iteration while adjustments remain; other severities are
                // shown and end the loop after this reply.
                if (myResultStatus.GetNamedItem("statusSeverity").Value == "Info")
                {
                    myIteratorRemainingCount = Convert.ToInt32(myResultStatus.GetNamedItem("iteratorRemainingCount").Value.ToString());
                    
                    if (myIteratorRemainingCount > 0)
                    {
                        myExit = false;
                    }

                    myIteratorID = myResultStatus.GetNamedItem("iteratorID").Value;
                }
                else
                {
                    string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                    MessageBox.Show(myErrorStatus);
                }

                XmlNodeList myItemList = null;
                XmlNodeList myInventoryAdjustmentRetPropList = null;
                XmlNodeList myInventoryAdjustmentLineRetPropList = null;
                XmlNodeList myItemRefPropList = null;

                for (int m = 0; m < myResultNodeQuery.Count; m++)
                {
                    // Retrieve InventoryAdjustmentRet results                                   
                    myItemList = myResultNodeQuery.Item(m).ChildNodes;

                    if (myItemList.Count >= 1)
                    {
                        // Only responses whose first child is an InventoryAdjustmentRet are read.
                        if (myItemList.Item(0).Name.Equals("InventoryAdjustmentRet"))
                        {
                            for (int n = 0; n < myItemList.Count; n++)
                            {
                                // Retrieve InventoryAdjustmentRet properties
                                myInventoryAdjustmentRetPropList = myItemList.Item(n).ChildNodes;

                                // Per-adjustment state; myEditSequence holds the TxnDate text.
                                string myListID = "";
                                string myEditSequence = "";
                                string myRefNumber = "";
                                double myQty = 0;
                                string myInventoryItemListID = "";

                                foreach (XmlNode myInventoryAdjustmentRetProp in myInventoryAdjustmentRetPropList)
                                {
                                    if (myInventoryAdjustmentRetProp.Name.Equals("TxnID"))
                                    {
                                        myListID = myInventoryAdjustmentRetProp.InnerText;
                                    }
                                    else if (myInventoryAdjustmentRetProp.Name.Equals("TxnDate"))
                                    {
                                        myEditSequence = myInventoryAdjustmentRetProp.InnerText;
                                    }
                                    else if (myInventoryAdjustmentRetProp.Name.Equals("RefNumber"))
                                    {
                                        myRefNumber = myInventoryAdjustmentRetProp.InnerText;
                                    }
                                    else if (myInventoryAdjustmentRetProp.Name.Equals("InventoryAdjustmentLineRet"))
                                    {
                                        // The line state is reset for each adjustment line.
                                        myQty = 0;
                                        myInventoryItemListID = "";
                                        string myItemSku = "";

                                        myInventoryAdjustmentLineRetPropList = myInventoryAdjustmentRetProp.ChildNodes;
                                        foreach (XmlNode myInventoryAdjustmentLineRetProp in myInventoryAdjustmentLineRetPropList)
                                        {
                                            if (myInventoryAdjustmentLineRetProp.Name.Equals("ItemRef"))
                                            {
                                                myItemRefPropList = myInventoryAdjustmentLineRetProp.ChildNodes;
                                                foreach (XmlNode myItemRefProp in myItemRefPropList)
                                                {
                                                    if (myItemRefProp.Name.Equals("ListID"))
                                                    {
                                                        myInventoryItemListID = myItemRefProp.InnerText;
                                                    }
                                                    else if (myItemRefProp.Name.Equals("FullName"))
                                                    {
                                                        myItemSku = myItemRefProp.InnerText.Trim();
                                                    }
                                                }

                                            }
                                            else if (myInventoryAdjustmentLineRetProp.Name.Equals("QuantityDifference"))
                                            {
                                                // QuantityDifference is the signed change in stock,
                                                // parsed with the invariant culture.
                                                myQty = double.Parse(myInventoryAdjustmentLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                            }
                                        }

                                        // Search for matching items only
                                        string myFoundInventoryItemSku = "";
                                        // Lines for items outside the inventory queue are dropped.
                                        foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                        {
                                            if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                            {
                                                myFoundInventoryItemSku = myInventoryValue.Sku;
                                                break;
                                            }
                                        }

                                        if (myFoundInventoryItemSku != "")
                                        {
                                            // Line item found
                                            myQty = myQty * -1;

                                            // The difference was negated just above, so only
                                            // decreases pass this test: -4 becomes 4 and is kept,
                                            // while +3 becomes -3 and is dropped.
                                            if (myQty > 0)
                                            {
          
                                                // The date becomes yyyymmdd for the key.
                                                DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                                string myMonthPrefix = ConvertDateToString(myDate);

                                                InventoryAdjustments myNewItem = new InventoryAdjustments();
                                                // The key format matches the sales lines, so a stock
                                                // write-down merges with that day's sales of the
                                                // item.
                                                myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                                myNewItem.Adjustment_id = myRefNumber.Trim();
                                                myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                                myNewItem.Adjustment_date = DateTime.Parse(myEditSequence.Trim());
                                                // The stored quantity is always positive.
                                                myNewItem.Qty = myQty;

                                                
                                                myResultQueue.Enqueue(myNewItem);
                                            }

                                        }

                                    }

                                }

                            }

                        }

                    }

                }
            }

                // Test bookkeeping works as for invoices: two timed requests, then stop.
                if (myTestMode)
                {
                    // Poll completion and accumulate time and count for later analysis

                    myIterationEnd = DateTime.Now;
                    if (myTest.Test_iteration_count == 2)
                    {
                        myTest.Test_iteration_one = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_one_timespan = myIterationEnd - myIterationStart;
                    }
                    else
                    {
                        myTest.Test_iteration_two = myIterationCountStarter - myIteratorRemainingCount;
                        myTest.Test_iteration_two_timespan = myIterationEnd - myIterationStart;
                    }

                    myIterationCountStarter = myIteratorRemainingCount;
                    myTest.Test_iteration_count = myTest.Test_iteration_count - 1;

                    if (myTest.Test_iteration_count == 0)
                    {
                        // Testing iteration is complete
                        myExit = true;
                    }
                }

                // Steps the progress bar only during real retrieval and only when another page
                // follows.
                if (!myTestMode && !myExit && myProgressBar != null)
                {
                    myProgressBar.myProgressBar.PerformStep();

                    System.Windows.Forms.Application.DoEvents();
                    myProgressBar.lblTextIndicator.Text = "Inventory Adjustments Retrieved:  " + myProgressBar.myProgressBar.Value.ToString().Trim() + " of " + myInventoryAdjustmentsCount.ToString().Trim();
                }
           }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            // Other exceptions are shown, and the partial queue is returned.
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }
        finally
        {                
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            // Closes the connection opened on the first request.
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        return myResultQueue;

    }

    /// <summary>
    /// Non-intervalized inventory adjustment queue.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <param name="myInventoryAdjustmentQueue">Inventory adjustments queue</param>
    /// <param name="myInventoryItemQueue">Item queue</param>
    /// <param name="myFromDate">From date</param>
    /// <param name="myEndDate">End date</param>
    /// <returns>False if the request could not be processed, true otherwise.</returns>
    private bool GetInventoryAdjustmentQueue(string myQBWFileName, Queue myInventoryAdjustmentQueue, Queue myInventoryItemQueue, string myFromDate, string myEndDate)
    {
        // GetInventoryAdjustmentQueue sends one InventoryAdjustmentQueryRq for the caller's date
        // slice, receives full records, and appends each stock decrease on a queued item to the
        // caller's queue as a positive quantity. It returns false on a COM error or any exception.
        bool myFlag = true;

        // Prepare connection to QBW file
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement myInventoryAdjustmentQueryRq = myDoc.CreateElement("InventoryAdjustmentQueryRq");
        myQBXMLMsgsRq.AppendChild(myInventoryAdjustmentQueryRq);
        myInventoryAdjustmentQueryRq.SetAttribute("requestID", "Inventory Adjustment Query");

        // Inventory adjustment filters
        XmlElement myTxnDateRangeFilter = myDoc.CreateElement("TxnDateRangeFilter");
        // The date range covers the slice passed by RetrievalDateLoop.
        myInventoryAdjustmentQueryRq.AppendChild(myTxnDateRangeFilter);

        myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("FromTxnDate")).InnerText = myFromDate;
        myTxnDateRangeFilter.AppendChild(myDoc.CreateElement("ToTxnDate")).InnerText = myEndDate;
        // IncludeLineItems makes the reply carry the lines parsed below.
        myInventoryAdjustmentQueryRq.AppendChild(myDoc.CreateElement("IncludeLineItems")).InnerText = "1";

        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Create the session manager object and send the request
         try
        {
            // Process and close
            myRequestProcessor = new RequestProcessor2Class();
            // Opens a fresh session for this single request.
            myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
            myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
            myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
            MessageBox.Show("COM Error Description = " + myException.Message, "COM error");
            // A false result makes RetrievalDateLoop raise an exception.
            return false;
        }


        XmlDocument myResultDoc = new XmlDocument();
        myResultDoc.LoadXml(myResult);

        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("InventoryAdjustmentQueryRs");

        if (myResultNodeQuery.Count > 0)
        {
            XmlAttributeCollection myResultStatus = null;

            // Check status
            myResultStatus = myResultNodeQuery.Item(0).Attributes;
            // A non-Info status is only shown; parsing continues and the method returns true.
            if (myResultStatus.GetNamedItem("statusSeverity").Value != "Info")
            {
                string myErrorStatus = myResultStatus.GetNamedItem("statusSeverity").Value + " " + myResultStatus.GetNamedItem("statusMessage").Value;
                MessageBox.Show(myErrorStatus);
            }

            XmlNodeList myItemList = null;
            XmlNodeList myInventoryAdjustmentRetPropList = null;
            XmlNodeList myInventoryAdjustmentLineRetPropList = null;
            XmlNodeList myItemRefPropList = null;

            for (int m = 0; m < myResultNodeQuery.Count; m++)
            {
                // Retrieve InventoryAdjustmentRet results                                   
                myItemList = myResultNodeQuery.Item(m).ChildNodes;

                if (myItemList.Count >= 1)
                {
                    // Only responses that begin with an InventoryAdjustmentRet are read.
                    if (myItemList.Item(0).Name.Equals("InventoryAdjustmentRet"))
                    {
                        for (int n = 0; n < myItemList.Count; n++)
                        {
                            // Retrieve InventoryAdjustmentRet properties
                            myInventoryAdjustmentRetPropList = myItemList.Item(n).ChildNodes;

                            string myListID = "";
                            string myEditSequence = "";
                            string myRefNumber = "";
                            double myQty = 0;
                            string myInventoryItemListID = "";

                            foreach (XmlNode myInventoryAdjustmentRetProp in myInventoryAdjustmentRetPropList)
                            {
                                if (myInventoryAdjustmentRetProp.Name.Equals("TxnID"))
                                {
                                    myListID = myInventoryAdjustmentRetProp.InnerText;
                                }
                                else if (myInventoryAdjustmentRetProp.Name.Equals("TxnDate"))
                                {
                                    // TxnDate sets the date for the lines that follow it.
                                    myEditSequence = myInventoryAdjustmentRetProp.InnerText;
                                }
                                else if (myInventoryAdjustmentRetProp.Name.Equals("RefNumber"))
                                {
                                    myRefNumber = myInventoryAdjustmentRetProp.InnerText;
                                }
                                else if (myInventoryAdjustmentRetProp.Name.Equals("InventoryAdjustmentLineRet"))
                                {
                                    // The line state is reset for each adjustment line.
                                    myQty = 0;
                                    myInventoryItemListID = "";
                                    string myItemSku = "";

                                    myInventoryAdjustmentLineRetPropList = myInventoryAdjustmentRetProp.ChildNodes;
                                    foreach (XmlNode myInventoryAdjustmentLineRetProp in myInventoryAdjustmentLineRetPropList)
                                    {
                                        if (myInventoryAdjustmentLineRetProp.Name.Equals("ItemRef"))
                                        {
                                            myItemRefPropList = myInventoryAdjustmentLineRetProp.ChildNodes;
                                            foreach (XmlNode myItemRefProp in myItemRefPropList)
                                            {
                                                if (myItemRefProp.Name.Equals("ListID"))
                                                {
                                                    myInventoryItemListID = myItemRefProp.InnerText;
                                                }
                                                else if (myItemRefProp.Name.Equals("FullName"))
                                                {
                                                    myItemSku = myItemRefProp.InnerText.Trim();
                                                }
                                            }

                                        }
                                        else if (myInventoryAdjustmentLineRetProp.Name.Equals("QuantityDifference"))
                                        {
                                            // QuantityDifference is parsed with the invariant
                                            // culture.
                                            myQty = double.Parse(myInventoryAdjustmentLineRetProp.InnerText, CultureInfo.InvariantCulture);
                                        }
                                    }

                                    // Search for active items only
                                    string myFoundInventoryItemSku = "";
                                    // Lines for items outside the inventory queue are dropped.
                                    foreach (InventoryItem myInventoryValue in myInventoryItemQueue)
                                    {
                                        if (myInventoryValue.Qb_list_id.Trim() == myInventoryItemListID.Trim())
                                        {
                                            myFoundInventoryItemSku = myInventoryValue.Sku;
                                            break;
                                        }
                                    }

                                    if (myFoundInventoryItemSku != "")
                                    {
                                        // Line item found
                                        myQty = myQty * -1;

                                        // After negation only decreases remain, so -4 is kept as 4
                                        // and +3 is dropped.
                                        if (myQty > 0)
                                        {
                                           // Add line item to queue
                                            DateTime myDate = DateTime.Parse(myEditSequence.Trim());
                                            string myMonthPrefix = ConvertDateToString(myDate);

                                            InventoryAdjustments myNewItem = new InventoryAdjustments();
                                            // Same key format as the sales lines.
                                            myNewItem.Qb_list_id = myInventoryItemListID.Trim() + "#" + myMonthPrefix.Replace("-", "");
                                            myNewItem.Adjustment_id = myRefNumber.Trim();
                                            myNewItem.Sku = myFoundInventoryItemSku.Trim();
                                            myNewItem.Adjustment_date = DateTime.Parse(myEditSequence.Trim());
                                            myNewItem.Qty = myQty;

                                            
                                            // Appends to the caller's queue, which accumulates
                                            // across slices.
                                            myInventoryAdjustmentQueue.Enqueue(myNewItem);
                                        }

                                    }

                                }

                            }

                        }

                    }

                }

            }

        }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            string myErrorDescription = myException.Message;
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Any exception returns false; lines already appended remain in the caller's queue.
            return false;
        }
        finally
        {            
            // Close session     
            if (myTicket != null) myRequestProcessor.EndSession(myTicket);
            if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        // myFlag is never set to false, so reaching this line means true.
        return myFlag;

    }

    /// <summary>
    /// Retrieves and returns QuickBooks' supported QBXML version from QBW file.
    /// </summary>
    /// <param name="myQBWFileName">Path to QuickBooks data file (QBW file)</param>
    /// <returns>Supported QBXML version (3.0 or higher)</returns>
    private string GetHostQuery(string myQBWFileName)
    {
        // GetHostQuery sends a HostQueryRq and returns "5.0" or "3.0" from the host's
        // SupportedQBXMLVersion entries, or an empty string when the call fails or neither version
        // is listed.
        string myResultValue = "";

        try
        {
        Cursor.Current = Cursors.WaitCursor;

        // Create the XML document
        XmlDocument myDoc = new XmlDocument();

        // Add the prolog processing instructions
        myDoc.AppendChild(myDoc.CreateXmlDeclaration("1.0", null, null));
        // While qbXmlVersion is still null, string concatenation yields an empty version attribute
        // in the prolog.
        myDoc.AppendChild(myDoc.CreateProcessingInstruction("qbxml", "version=\"" + qbXmlVersion + "\""));

        // Create the outer request XML and insert it into the document
        XmlElement myQBXML = myDoc.CreateElement("QBXML");
        myDoc.AppendChild(myQBXML);
        XmlElement myQBXMLMsgsRq = myDoc.CreateElement("QBXMLMsgsRq");
        myQBXML.AppendChild(myQBXMLMsgsRq);
        myQBXMLMsgsRq.SetAttribute("onError", "stopOnError");
        XmlElement myHostQueryRq = myDoc.CreateElement("HostQueryRq");
        myQBXMLMsgsRq.AppendChild(myHostQueryRq);
        myHostQueryRq.SetAttribute("requestID", "Host Query");
       
        // The return-element limit is added only when the version is already "5.0", for example on
        // a repeated GetSkuNames call.
        if (qbXmlVersion == "5.0")
        {
            myHostQueryRq.AppendChild(myDoc.CreateElement("IncludeRetElement")).InnerText = "SupportedQBXMLVersion";
        }
        
        // Convert the XML document into a string
        string myXmlDocStr = myDoc.OuterXml;

        // Create the session manager object and send the request
        RequestProcessor2 myRequestProcessor = null;
        string myTicket = null;
        string myResult = null;
        try
        {
          // Opens its own session for this single request.
          myRequestProcessor = new RequestProcessor2Class();
          myRequestProcessor.OpenConnection("", "Lokad - QB Adapter");
          myTicket = myRequestProcessor.BeginSession(myQBWFileName, QBFileMode.qbFileOpenDoNotCare);
          myResult = myRequestProcessor.ProcessRequest(myTicket, myXmlDocStr);
        }
        catch (System.Runtime.InteropServices.COMException myException)
        {
          string myErrorDescription = myException.Message;
          MessageBox.Show("COM Error Description = " + myErrorDescription, "COM error");
          // A COM error returns an empty string, which GetSkuNames turns into an exception.
          return myResultValue;
        }
        finally
        {
          if (myTicket != null) myRequestProcessor.EndSession(myTicket);
          if (myRequestProcessor != null) myRequestProcessor.CloseConnection();
        }

        XmlDocument myResultDoc = new XmlDocument();
        myResultDoc.LoadXml(myResult);

        // HostQueryRs responses are scanned, and each is read only if its first child is a
        // HostRet.
        XmlNodeList myResultNodeQuery = myResultDoc.GetElementsByTagName("HostQueryRs");

        if (myResultNodeQuery.Count > 0)
        {
          XmlNodeList myItemList = null;
          XmlNodeList myHostPropList = null;

          for (int m = 0; m < myResultNodeQuery.Count; m++)
          {
            myItemList = myResultNodeQuery.Item(m).ChildNodes;

            if (myItemList.Count >= 1)
            {
              if (myItemList.Item(0).Name.Equals("HostRet"))
              {
                    for (int n = 0; n < myItemList.Count; n++)
                    {

                      myHostPropList = myItemList.Item(n).ChildNodes;

                      foreach (XmlNode myHostProp in myHostPropList)
                        {
                          // Each SupportedQBXMLVersion child is checked. Versions other than 3.0
                          // and 5.0 are ignored, so a host that lists neither gives an empty
                          // string.
                          if (myHostProp.Name.Equals("SupportedQBXMLVersion"))
                          {
                            // 3.0 is recorded, but scanning continues in case 5.0 follows.
                            if (myHostProp.InnerText.Trim() == "3.0")
                            {
                                myResultValue = "3.0";
                            }

                            if (myHostProp.InnerText.Trim() == "5.0")
                            {
                                myResultValue = "5.0";
                                // Finding 5.0 ends the scan of this HostRet, so within one HostRet
                                // 5.0 wins over 3.0 in either order.
                                break;

                            }
                          }

                        }
                        
                      
                    }
              
              }
            }
          }
        }

        Cursor.Current = Cursors.Default;

        }
        catch (Exception myException)
        {
            string myErrorDescription = myException.Message;
            // Other exceptions are shown, and the method returns whatever value was set before the
            // exception, which may be an empty string.
            MessageBox.Show(myErrorDescription, "System Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        return myResultValue;
    }


  }
}
