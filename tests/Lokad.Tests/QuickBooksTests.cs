/*
 * Runs the company-file adapter, loaded from the shipped QuickBooksAdapters.ladx, over files
 * written by CompanyFile. The tests cover item fields, demand summed from invoices, receipts,
 * assemblies and stock-reducing adjustments, paging, and the month-by-month retrieval of the
 * second factory. They also cover culture-independent numbers, a read failure, a long-retrieval
 * report and very large transaction counts. Dialogs the adapter shows modally are answered by a
 * WinForms Timer. Its ticks still fire during the blocking call because a modal form pumps the
 * message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Lokad.Rules;
using Lokad.SafetyStock;
using Lokad.SafetyStock.Bootstrapping;
using Lokad.SafetyStock.InventoryAdapter.QuickBooks;
using Lokad.Tests.QuickBooks;
using Xunit;

namespace Lokad.Tests
{
	public class QuickBooksTests
	{
		/// <summary>
		/// January and February bound the order range, and February 1 itself is excluded.
		/// </summary>
		static readonly DateTime January = new DateTime(2009, 1, 1);
		static readonly DateTime February = new DateTime(2009, 2, 1);

		/// <summary>
		/// Factory 0 speaks qbXML 5.0 and factory 1 speaks CA2.0.
		/// </summary>
		static IInventoryAdapter Adapter(string path, int factory = 0)
		{
			// the factory as the calculator loads it, from the shipped .ladx file
			var factories = BootstrapLoader.LoadFromFiles(new TrackScope(),
				Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapters", "QuickBooksAdapters.ladx")).ToArray();
			Assert.Equal(new[] {"quickbooks:5.0", "quickbooks-ca:CA2.0"},
				factories.Select(f => f.UniqueIdentifier + ":" + ((QbInventoryAdapterFactory) f).QbXmlVersion).ToArray());
			return factories[factory].GetInventoryAdapter(new InventoryAdapterSettings(path));
		}

		static string[] Orders(IEnumerable<SkuOrder> orders)
		{
			// For example, "I1 01-05 5" is item I1 with 5 ordered on January 5.
			return orders.Select(o => o.SkuId + " " + o.OrderDate.ToString("MM-dd") + " " + o.Quantity).ToArray();
		}

		[Fact]
		public void Adapter_retrieves_from_and_exports_into_a_company_file()
		{
			// Expected demand: I1 on 01-05 is 2 from INV1 plus 3 from INV2, which makes 5. I2's 1
			// on 01-05 sits inside a line group. Assembly BA1 uses 6 of I1 on 01-10. The pending
			// BA2 and the March invoice INV3 are left out.
			var path = CompanyFile.Write(
				CompanyFile.Item("I1", "WID", "Widget 10mm", "Acme", 5, 2),
				CompanyFile.Item("I2", "GAD", "Gadget", "Globex", 3, 0),
				CompanyFile.Txn("InvoiceRet", "INV1", "2009-01-05", CompanyFile.Line("InvoiceLineRet", "I1", 2),
					new XElement("InvoiceLineGroupRet", CompanyFile.Line("InvoiceLineRet", "I2", 1))),
				CompanyFile.Txn("InvoiceRet", "INV2", "2009-01-05", CompanyFile.Line("InvoiceLineRet", "I1", 3)),
				CompanyFile.Txn("InvoiceRet", "INV3", "2009-03-01", CompanyFile.Line("InvoiceLineRet", "I1", 9)),
				CompanyFile.Txn("SalesReceiptRet", "SR1", "2009-01-07", CompanyFile.Line("SalesReceiptLineRet", "I2", 4)),
				CompanyFile.Txn("BuildAssemblyRet", "BA1", "2009-01-10", new XElement("ComponentItemLineRet",
					new XElement("ItemRef", new XElement("ListID", "I1")), new XElement("QuantityNeeded", 6))),
				CompanyFile.Txn("BuildAssemblyRet", "BA2", "2009-01-11", new XElement("IsPending", "true"), new XElement("ComponentItemLineRet",
					new XElement("ItemRef", new XElement("ListID", "I1")), new XElement("QuantityNeeded", 100))));
			var adapter = Adapter(path);

			Assert.Equal(new[] {"I1:WID", "I2:GAD"}, adapter.GetSkuNames().Select(s => s.SkuId + ":" + s.Name).ToArray());
			Assert.Equal(new[] {"I1:Widget 10mm", "I2:Gadget"}, adapter.GetProductNames().Select(s => s.SkuId + ":" + s.ProductName).ToArray());
			Assert.Equal(new[] {"I1:Acme", "I2:Globex"}, adapter.GetSuppliers().Select(s => s.SkuId + ":" + s.Supplier).ToArray());
			Assert.Equal(new[] {"I1:5", "I2:3"}, adapter.GetStocksOnHand().Select(s => s.SkuId + ":" + s.Quantity).ToArray());

			// invoices, sales receipts and built assemblies of the dates asked, summed per item and day, paged by offset
			Assert.Equal(new[] {"I1 01-05 5", "I1 01-10 6", "I2 01-05 1", "I2 01-07 4"},
				Orders(adapter.GetOrders(0, 100, January, February, new TrackScope())));
			// Offset 1 skips "I1 01-05 5", and count 2 keeps the next two entries.
			Assert.Equal(new[] {"I1 01-10 6", "I2 01-05 1"}, Orders(adapter.GetOrders(1, 2, January, February, new TrackScope())));

			// The unknown I9 does not stop the other items from being written.
			adapter.SetReorderPoints(new[] {new SkuQuantity("I1", 7), new SkuQuantity("I2", 4), new SkuQuantity("I9", 1)});
			Assert.Equal("7", (string) CompanyFile.Record(path, "I1").Element("ReorderPoint"));
			// The write raised EditSequence from 100 to 101.
			Assert.Equal("101", (string) CompanyFile.Record(path, "I1").Element("EditSequence"));
			Assert.Equal("4", (string) CompanyFile.Record(path, "I2").Element("ReorderPoint"));
		}

		[Fact]
		public void Stock_reducing_inventory_adjustments_count_as_demand()
		{
			// A negative difference takes stock away and a positive one adds it.
			Func<string, string, double, XElement> adjustment = (id, date, difference) => CompanyFile.Txn("InventoryAdjustmentRet", id, date,
				new XElement("InventoryAdjustmentLineRet", new XElement("ItemRef", new XElement("ListID", "I1")), new XElement("QuantityDifference", difference)));
			var path = CompanyFile.Write(CompanyFile.Item("I1", "WID", "Widget", "Acme", 5, 0),
				CompanyFile.Txn("InvoiceRet", "INV1", "2009-01-05", CompanyFile.Line("InvoiceLineRet", "I1", 5)),
				adjustment("ADJ1", "2009-01-05", -4), adjustment("ADJ2", "2009-01-06", -3), adjustment("ADJ3", "2009-01-07", 10));
			var adapter = Adapter(path);
			adapter.GetSkuNames();

			// On 01-05 the invoice's 5 plus the adjustment's 4 gives 9; on 01-06 the adjustment
			// gives 3. The +10 of 01-07 adds no demand.
			Assert.Equal(new[] {"I1 01-05 9", "I1 01-06 3"}, Orders(adapter.GetOrders(0, 100, January, February, new TrackScope())));
		}

		[Fact]
		public void The_older_SDK_path_reads_every_order_of_the_range_and_none_outside_it()
		{
			// This gives 150 receipts of one unit, spread over January 1 to 28 by i % 28.
			var receipts = Enumerable.Range(0, 150).Select(i => CompanyFile.Txn("SalesReceiptRet", "SR" + i,
				January.AddDays(i % 28).ToString("yyyy-MM-dd"), CompanyFile.Line("SalesReceiptLineRet", "I1", 1)));
			var adapter = Adapter(CompanyFile.Write(CompanyFile.Item("I1", "WID", "Widget", "Acme", 5, 0), receipts,
				CompanyFile.Txn("InvoiceRet", "DEC", "2008-12-31", CompanyFile.Line("InvoiceLineRet", "I1", 1000)),
				CompanyFile.Txn("InvoiceRet", "JAN", "2009-01-31", CompanyFile.Line("InvoiceLineRet", "I1", 7)),
				CompanyFile.Txn("InvoiceRet", "FEB", "2009-02-01", CompanyFile.Line("InvoiceLineRet", "I1", 500))), 1);
			adapter.GetSkuNames();

			// the Canadian edition's qbXML has no iterators: the orders are asked month by month
			var orders = adapter.GetOrders(0, 100, January, February, new TrackScope());
			// 150 receipts plus the 7 of JAN give 157; the 1000 of DEC and the 500 of FEB are
			// outside the range.
			Assert.Equal(157, orders.Sum(o => o.Quantity));
			Assert.Equal(new DateTime(2009, 1, 31), orders.Max(o => o.OrderDate));
		}

		[Fact]
		public void Quantities_and_reorder_points_keep_their_decimals_under_a_comma_culture()
		{
			var path = CompanyFile.Write(CompanyFile.Item("I1", "WID", "Widget", "Acme", 5, 0),
				CompanyFile.Txn("InvoiceRet", "INV1", "2009-01-05", CompanyFile.Line("InvoiceLineRet", "I1", 1.5)));
			var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE uses a comma as the decimal separator. The saved culture is restored in
			// finally so later tests keep theirs.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				var adapter = Adapter(path);
				adapter.GetSkuNames();
				// The 1.5 in the file must read back as 1.5 under de-DE.
				Assert.Equal(1.5, adapter.GetOrders(0, 100, January, February, new TrackScope()).Single().Quantity);
				adapter.SetReorderPoints(new[] {new SkuQuantity("I1", 7.5)});
				// Written with a period despite the comma culture.
				Assert.Equal("7.5", (string) CompanyFile.Record(path, "I1").Element("ReorderPoint"));
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void The_older_SDK_path_fails_when_a_sales_receipt_cannot_be_read()
		{
			// The quantity "two" cannot be read as a number.
			var adapter = Adapter(CompanyFile.Write(CompanyFile.Item("I1", "WID", "Widget", "Acme", 5, 0),
				CompanyFile.Txn("SalesReceiptRet", "SR1", "2009-01-05", new XElement("SalesReceiptLineRet",
					new XElement("ItemRef", new XElement("ListID", "I1")), new XElement("Quantity", "two")))), 1);
			adapter.GetSkuNames();

			// the user closes the error box
			var answer = new Timer {Interval = 200};
			answer.Tick += (s, e) =>
				{
					foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
						form.Close();
				};
			answer.Start();
			try
			{
				// The exception arrives only after the error box is closed.
				Assert.Throws<InvalidDataException>(() => adapter.GetOrders(0, 100, January, February, new TrackScope()));
			}
			finally
			{
				// Disposing stops the ticks before the next test.
				answer.Dispose();
			}
		}

		[Fact]
		public void A_long_retrieval_names_the_QuickBooks_adapter_in_its_problem_report()
		{
			// The first factory is the generic one whose display name the report must carry.
			var factory = BootstrapLoader.LoadFromFiles(new TrackScope(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapters", "QuickBooksAdapters.ladx")).First();
			// A file with no records: the retrieval is never run, only its report.
			var model = new CalculatorModel {AdapterFactory = factory, AdapterSettings = new InventoryAdapterSettings(CompanyFile.Write())};
			var problems = new List<RuleMessage>();
			model.WorkProblemDetected += problems.Add;
			// RetrieveInventoryWork is not public, so it is created by reflection with the model
			// as its constructor argument.
			var work = Activator.CreateInstance(typeof(CalculatorModel).Assembly.GetType("Lokad.SafetyStock.Async.RetrieveInventoryWork"), model);

			// the work reports a retrieval of 30 minutes or more as a problem
			work.GetType().GetMethod("ReportProblemIfNeeded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(work, new object[] {TimeSpan.FromMinutes(31)});

			// Single also checks that exactly one problem was reported.
			Assert.Contains("Display name: QuickBooks (generic)", problems.Single().Message);
		}

		[Fact]
		public void Adapter_counts_more_than_32767_transactions()
		{
			// 33000 one-unit invoices spread over January 1 to 30, which is 1100 per day.
			var invoices = Enumerable.Range(0, 33000).Select(i => CompanyFile.Txn("InvoiceRet", "T" + i,
				January.AddDays(i % 30).ToString("yyyy-MM-dd"), CompanyFile.Line("InvoiceLineRet", "I1", 1)));
			var path = CompanyFile.Write(CompanyFile.Item("I1", "WID", "Widget", "Acme", 5, 0), invoices);
			var adapter = Adapter(path);
			adapter.GetSkuNames();

			// beyond 5000 transactions the adapter asks whether to estimate the time first, then shows the estimate:
			// the user takes the first button of each
			var dialogs = new List<string>();
			var answer = new Timer {Interval = 200};
			answer.Tick += (s, e) =>
				{
					foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
					{
						dialogs.Add(form.GetType().Name);
						// Clicking AcceptButton takes the first button of each dialog.
						form.AcceptButton.PerformClick();
					}
				};
			answer.Start();
			SkuOrder[] orders;
			try
			{
				orders = adapter.GetOrders(0, 1000, January, February, new TrackScope());
			}
			finally
			{
				answer.Dispose();
			}

			// Both dialogs share the frmStatusBar form type.
			Assert.Equal(new[] {"frmStatusBar", "frmStatusBar"}, dialogs.ToArray());
			// One summed order per day, 30 in all, fits in a page of 1000. Their total of 33000 is
			// above 32767.
			Assert.Equal(30, orders.Length);
			Assert.Equal(33000, orders.Sum(o => o.Quantity));
		}
	}
}
