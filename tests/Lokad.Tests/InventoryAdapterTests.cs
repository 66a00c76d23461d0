/*
 * Tests the XML inventory adapter against live MySQL and PostgreSQL tables, and the bootstrap
 * loader against a folder of .ladx files. The theory seeds the prefixed tables through
 * InventoryTables, checks every read method and order paging, and then checks reorder-point
 * writes, including a failing batch that must leave nothing written. The fact copies the shipped
 * definitions into a new temp folder next to a broken .ladx. It then checks which factories load
 * and which errors are reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lokad.Rules;
using Lokad.SafetyStock;
using Lokad.SafetyStock.Bootstrapping;
using Lokad.Tests.InventoryAdapter;
using Xunit;

namespace Lokad.Tests
{
	public class InventoryAdapterTests
	{
		/// <summary>
		/// This differs from SkuTables' "sscalc_", so the two suites write to separate tables.
		/// </summary>
		const string Prefix = "iatest_";

		[Theory]
		[InlineData(DatabaseType.MySQL)]
		[InlineData(DatabaseType.PostgreSQL)]
		public void Xml_adapter_reads_and_writes_inventory_tables(DatabaseType type)
		{
			InventoryTables.Create(type, Prefix);
			IInventoryAdapter adapter = InventoryTables.Adapter(type, Prefix);

			// Results come sorted by SKU id even though B-200 was inserted before A-100.
			Assert.Equal(new[] {"A-100:Widget", "B-200:Gadget", "C-300:Gizmo"},
				adapter.GetSkuNames().Select(s => s.SkuId + ":" + s.Name).ToArray());
			// C-300 has a NULL product name and a NULL supplier, so it is missing from both lists.
			Assert.Equal(new[] {"A-100:Blue widget", "B-200:Red gadget"},
				adapter.GetProductNames().Select(s => s.SkuId + ":" + s.ProductName).ToArray());
			Assert.Equal(new[] {"A-100:Acme", "B-200:Globex"},
				adapter.GetSuppliers().Select(s => s.SkuId + ":" + s.Supplier).ToArray());
			// negative stock counts as none, lead times are at least a day, service levels stay within (0, 1)
			Assert.Equal(new[] {"A-100:12", "B-200:0"}, adapter.GetStocksOnHand().Select(s => s.SkuId + ":" + s.Quantity).ToArray());
			// B-200 stores a lead time of 0 days and reads back as 1.
			Assert.Equal(new[] {"A-100:7", "B-200:1"}, adapter.GetLeadTimes().Select(s => s.SkuId + ":" + s.LeadTime.TotalDays).ToArray());
			// B-200 stores 1.5 and reads back as 0.999. The invariant culture keeps "0.95" from
			// printing with a comma.
			Assert.Equal(new[] {"A-100:0.95", "B-200:0.999"}, adapter.GetServiceLevels().Select(s => s.SkuId + ":" + s.ServiceLevel.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());

			// Offset 1 skips A-100, the first tagged SKU, so only B-200's single tag "red"
			// remains.
			Assert.Equal(new[] {"B-200:red"}, adapter.GetTags(1, 10).Select(t => t.SkuId + ":" + string.Join(",", t.Tag)).ToArray());
			var events = adapter.GetEvents(0, 10);
			Assert.Equal(new[] {"A-100:promo:2009-05-01:2009-04-01", "B-200:fair:2009-06-10:2009-05-01"},
				events.Select(e => e.SkuId + ":" + e.Event.Tags[0] + ":" + e.Event.Time.ToString("yyyy-MM-dd") + ":" + e.Event.KnownSince.ToString("yyyy-MM-dd")).ToArray());

			// the page starts at the given offset among the orders of the dates asked
			var orders = adapter.GetOrders(1, 2, new DateTime(2009, 1, 1), new DateTime(2010, 1, 1), new TrackScope());
			// The 2009 range holds A-100 on 01-05, 02-10 and 03-15, and B-200 on 01-20. Offset 1
			// and count 2 skip A-100 01-05, which shows the orders are sorted by SKU and then by
			// date.
			Assert.Equal(new[] {"A-100 2009-02-10 5", "A-100 2009-03-15 2"},
				orders.Select(o => o.SkuId + " " + o.OrderDate.ToString("yyyy-MM-dd") + " " + o.Quantity).ToArray());

			adapter.SetReorderPoints(new[] {new SkuQuantity("A-100", 42), new SkuQuantity("B-200", 7.5)});
			Assert.Equal(42.0, Convert.ToDouble(InventoryTables.Scalar(type, Prefix, "SELECT reorder_point FROM {0}skus WHERE sku_id = 'A-100'")));

			// an unknown SKU writes nothing: the whole update is rolled back
			Assert.Throws<InvalidOperationException>(() => adapter.SetReorderPoints(new[] {new SkuQuantity("A-100", 1), new SkuQuantity("X-999", 2)}));
			// A-100 still holds 42, not the 1 from the rejected batch.
			Assert.Equal(42.0, Convert.ToDouble(InventoryTables.Scalar(type, Prefix, "SELECT reorder_point FROM {0}skus WHERE sku_id = 'A-100'")));
		}

		[Fact]
		public void Bootstrap_loader_loads_the_adapters_of_a_ladx_file()
		{
			// A new folder per run, so earlier copies never mix in.
			var folder = Path.Combine(Path.GetTempPath(), "iatest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var shipped = Path.GetDirectoryName(InventoryTables.DefinitionPath(DatabaseType.MySQL));
			foreach (var file in Directory.GetFiles(shipped, "*InventoryAdapter.xml").Concat(Directory.GetFiles(shipped, "SafetyStockAdapters.ladx")))
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			// One adapter points to a definition file that does not exist and the other has an
			// empty id. Both are reported as errors without stopping the load.
			File.WriteAllText(Path.Combine(folder, "broken.ladx"),
				"<lokad><lssc-adapters><adapter id='lost' factory='{xmlfactory}' definition='Missing.xml' />" +
				"<adapter id='' factory='{xmlfactory}' /></lssc-adapters></lokad>");
			var errors = new List<string>();
			// Only Error-level messages are collected; warnings are dropped.
			var scope = new SimpleScope("adapters", (path, level, message) => { if (level == RuleLevel.Error) errors.Add(path + ": " + message); });

			var factories = BootstrapLoader.LoadFromFolder(scope, folder).ToArray();

			// Only the four adapters of the shipped SafetyStockAdapters.ladx load, in file order;
			// neither adapter of broken.ladx appears.
			Assert.Equal(new[] {"mysql:MySQL / MariaDB database", "postgresql:PostgreSQL database",
				"excel:Microsoft Excel workbook", "excel-horizontal:Microsoft Excel workbook, dates as columns"},
				factories.Select(f => f.UniqueIdentifier + ":" + f.Definition.DisplayName).ToArray());
			// the wizard shows the connection option (lssc_=prefix_) of the database definitions only
			Assert.Equal(new[] {true, true, false, false}, factories.Select(f => f.Definition.IsConnectionOptionRequired).ToArray());
			// factories[1] is the postgresql factory. It builds an adapter even when the
			// connection option is null.
			var adapter = (XmlInventoryAdapter) factories[1].GetInventoryAdapter(new InventoryAdapterSettings("Host=127.0.0.1", null));
			Assert.Equal(DatabaseType.PostgreSQL, adapter.Definition.DatabaseType);
			Assert.Contains(errors, e => e.Contains("File not found: Missing.xml"));
			Assert.Contains(errors, e => e.Contains("UniqueIdentifier"));
		}
	}
}
