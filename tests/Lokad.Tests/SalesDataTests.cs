/*
 * Reads the same small sales history through each kind of sales provider and checks the table
 * SalesDataSource builds from it. Database shops get tables from the scripts in Shops, the shop
 * script and PayPal providers get files written here, and QuickBooks gets a company file. Mock
 * providers and GrowingProvider cover paging, caching, uploads and every period. NewSettings
 * builds the settings each source and provider takes. Lines and Orders render the shared orders
 * into each shop's SQL, and Rows flattens a table for comparison with Expected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using Lokad.Configuration;
using Lokad.Data;
using MySql.Data.MySqlClient;
using Npgsql;
using Xunit;

namespace Lokad.Tests
{
	/// <summary>
	/// Lokad.Data: providers read sales through SalesDataSource from shop tables made here, the shop script
	/// and PayPal stand-ins, a qbXML company file and the mocks; upload and forecasts go to the SOAP stand-in.
	/// Every shop holds the same sales: Alpha 2 (3 days ago) + 3 (yesterday), Beta 10 (2 days ago),
	/// Gamma 1 (3 days ago) + 2 + 3 (yesterday, two orders); a cancelled order of 100 Alpha where the shop has one.
	/// </summary>
	public class SalesDataTests
	{
		const string MySqlCs = "Server=127.0.0.1;Port=3306;Uid=lokad;Pwd=lokad;Database=lokad;";
		const string PgCs = "Host=127.0.0.1;Port=5432;Username=lokad;Password=lokad;Database=lokad;";
		/// <summary>
		/// One row per product: name, then daily quantities from three days ago to yesterday.
		/// Alpha's 2 and 3 give 2|0|3, and Gamma's 2 and 3 yesterday add up to 5.
		/// </summary>
		static readonly string[] Expected = { "Alpha|2|0|3", "Beta|0|10|0", "Gamma|1|0|5" };

		/// <summary>
		/// The defaults give three daily past periods and no future ones; the forecasting service's
		/// port comes from FORECASTING_PORT when it is set.
		/// </summary>
		static Settings NewSettings(string providerType, string connectionString, string option, string period = "day", int past = 3, int future = 0)
		{
			var settings = new Settings(new Hashtable
			{
				{ "username", "demo@example.com" }, { "password", "demo" },
				{ "wsUrl", "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("FORECASTING_PORT") ?? "18090") + "/TimeSeries.asmx" },
				{ "maxForecastingTasks", "5" }, { "serieNamePrefix", "SalesDataTests-" }, { "taskName", "SalesDataTests" },
				{ "pastPeriods", past.ToString() }, { "futurePeriods", future.ToString() }, { "period", period },
				{ "dateFormat", "yyyy-MM-dd" }, { "roundingDecimals", "2" }, { "periodStart", "01/01/2001" }, { "wsPageSize", "10" },
				{ "providerType", providerType }, { "connectionString", connectionString }, { "providerOption", option }
			});
			return settings;
		}

		static string[] Rows(DataTable table)
		{
			return table.Rows.Cast<DataRow>()
				.Select(r => string.Join("|", r.ItemArray.Where((v, i) => i != 1).Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))))
				.ToArray();
		}

		static string Day(int daysAgo, int hour = 10)
		{
			// Formatted with the invariant culture, so the SQL literals read the same on every
			// machine.
			return DateTime.Today.AddDays(-daysAgo).AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Order lines {0} order, {1} product, {2} quantity, {3} date, {4} name, {5} sku; the cancelled order 5 only if asked.</summary>
		static string Lines(string format, bool cancelled)
		{
			// Names and dates are indexed from 1, so index 0 is blank. Each line is {order,
			// product, quantity} and takes its date from its order: {3,3,2} and {4,3,3} put
			// Gamma's 2 at 9:00 and 3 at 20:00 yesterday.
			var names = new[] { "", "Alpha", "Beta", "Gamma" };
			var dates = new[] { "", Day(3), Day(2), Day(1, 9), Day(1, 20), Day(2) };
			var lines = new[] { new[] { 1, 1, 2 }, new[] { 1, 3, 1 }, new[] { 2, 2, 10 }, new[] { 3, 1, 3 }, new[] { 3, 3, 2 }, new[] { 4, 3, 3 }, new[] { 5, 1, 100 } };
			// The SKU is the name's first letter, a dash and the product id, so product 1, Alpha,
			// gives A-1. Order 5's 100 Alpha is included only for shops that can mark it
			// cancelled.
			return string.Join(",", lines.Where(l => cancelled || l[0] != 5)
				.Select(l => string.Format(format, l[0], l[1], l[2], dates[l[0]], names[l[1]], names[l[1]].Substring(0, 1) + "-" + l[1])));
		}

		static string Orders(string format)
		{
			// {2} is the bool o == 5, which string.Format writes as True or False, so a script's
			// CASE WHEN {2} picks the cancelled status for order 5 only; that order is dated two
			// days ago.
			return string.Join(",", Enumerable.Range(1, 5).Select(o => string.Format(format, o, o == 5 ? Day(2) : new[] { "", Day(3), Day(2), Day(1, 9), Day(1, 20) }[o], o == 5)));
		}

		/// <summary>
		/// Each case gives the provider type, whether its tables live in MySQL, and the script that
		/// builds them.
		/// </summary>
		public static IEnumerable<object[]> Shops()
		{
			// MySQL scripts drop their tables first because they share one database. The
			// PostgreSQL scripts need no drop, since the test recreates their schema.
			yield return new object[] { "SmilehouseProvider", true, @"
DROP TABLE IF EXISTS basket, ordr, product;
CREATE TABLE product (id INT PRIMARY KEY, name VARCHAR(50));
CREATE TABLE ordr (id INT PRIMARY KEY, creationTime DATETIME);
CREATE TABLE basket (orderId INT, productId INT, itemCode VARCHAR(20), quantity DECIMAL(10,2));
INSERT INTO product VALUES (1,'Alpha'),(2,'Beta'),(3,'Gamma');
INSERT INTO ordr VALUES " + Orders("({0},'{1}')") + @";
INSERT INTO basket VALUES " + Lines("({0},{1},'{5}',{2})", false) };
			yield return new object[] { "VirtueMartProvider", true, @"
DROP TABLE IF EXISTS jos_vm_order_item;
CREATE TABLE jos_vm_order_item (order_id INT, product_id INT, order_item_sku VARCHAR(64), order_item_name VARCHAR(64), product_quantity INT, cdate INT);
INSERT INTO jos_vm_order_item VALUES " + Lines("({0},{1},'{5}','{4}',{2},UNIX_TIMESTAMP('{3}'))", false) };
			// CubeCart gives the cancelled order status 6 and the others 3; the expected rows
			// leave it out.
			yield return new object[] { "CubeCartProvider", true, @"
DROP TABLE IF EXISTS CubeCart_order_sum, CubeCart_order_inv;
CREATE TABLE CubeCart_order_sum (cart_order_id VARCHAR(30), status INT, time INT);
CREATE TABLE CubeCart_order_inv (productId INT, productCode VARCHAR(60), name VARCHAR(225), quantity INT, cart_order_id VARCHAR(30));
INSERT INTO CubeCart_order_sum VALUES " + Orders("('090101-{0}',CASE WHEN {2} THEN 6 ELSE 3 END,UNIX_TIMESTAMP('{1}'))") + @";
INSERT INTO CubeCart_order_inv VALUES " + Lines("({1},'{5}','{4}',{2},'090101-{0}')", true) };
			yield return new object[] { "OsCommerceProvider", true, @"
DROP TABLE IF EXISTS orders, orders_products;
CREATE TABLE orders (orders_id INT PRIMARY KEY, date_purchased DATETIME, orders_status INT);
CREATE TABLE orders_products (orders_id INT, products_id INT, products_model VARCHAR(12), products_name VARCHAR(64), products_quantity INT);
INSERT INTO orders VALUES " + Orders("({0},'{1}',3)") + @";
INSERT INTO orders_products VALUES " + Lines("({0},{1},'{5}','{4}',{2})", false) };
			yield return new object[] { "OfBizMySqlProvider", true, OfBiz("DATETIME") };
			// Product ids are written as 1 followed by the product number, so Alpha becomes 11,
			// matching m_product. The cancelled order gets document type 2, the quotation. Client
			// 1's value equals the provider option the test passes.
			yield return new object[] { "OpenBravoPostgreSqlProvider", false, @"
CREATE TABLE ad_client (ad_client_id INT, value VARCHAR(40));
CREATE TABLE m_product (m_product_id INT, ad_client_id INT, value VARCHAR(40), sku VARCHAR(40), name VARCHAR(60));
CREATE TABLE c_doctype (c_doctype_id INT, ad_client_id INT, docbasetype CHAR(3), name VARCHAR(60));
CREATE TABLE c_order (c_order_id INT, ad_client_id INT, c_doctype_id INT, isactive CHAR(1), issotrx CHAR(1), docstatus CHAR(2));
CREATE TABLE c_orderline (c_order_id INT, ad_client_id INT, m_product_id INT, isactive CHAR(1), qtyordered NUMERIC, datepromised TIMESTAMP);
INSERT INTO ad_client VALUES (1,'ACME'),(2,'OTHER');
INSERT INTO m_product VALUES (11,1,'1','A-1','Alpha'),(12,1,'2','B-2','Beta'),(13,1,'3','G-3','Gamma');
INSERT INTO c_doctype VALUES (1,1,'SOO','Standard Order'),(2,1,'SOO','Quotation');
INSERT INTO c_order VALUES " + Orders("({0},1,CASE WHEN {2} THEN 2 ELSE 1 END,'Y','Y','CO')") + @";
INSERT INTO c_orderline VALUES " + Lines("({0},1,1{1},'Y',{2},'{3}')", true) };
			yield return new object[] { "OfBizPostgreSqlProvider", false, OfBiz("TIMESTAMP") };
			// The cancelled order's state is 'cancel', the others 'done'.
			yield return new object[] { "TinyErpProvider", false, @"
CREATE TABLE product_template (id INT, name VARCHAR(128));
CREATE TABLE product_product (id INT, default_code VARCHAR(64), product_tmpl_id INT);
CREATE TABLE sale_order (id INT, date_order DATE, state VARCHAR(20));
CREATE TABLE sale_order_line (order_id INT, product_id INT, product_uom_qty NUMERIC, name VARCHAR(256));
INSERT INTO product_template VALUES (21,'Alpha'),(22,'Beta'),(23,'Gamma');
INSERT INTO product_product VALUES (1,'A-1',21),(2,'B-2',22),(3,'G-3',23);
INSERT INTO sale_order VALUES " + Orders("({0},'{1}',CASE WHEN {2} THEN 'cancel' ELSE 'done' END)") + @";
INSERT INTO sale_order_line VALUES " + Lines("({0},{1},{2},'{4}')", true) };
		}

		static string OfBiz(string dateType)
		{
			// The type of order_date is passed in: DATETIME for MySQL, TIMESTAMP for PostgreSQL.
			// Beta's product_name is NULL and only its internal_name holds 'Beta', yet the
			// expected rows still name it Beta.
			return @"
DROP TABLE IF EXISTS order_header, order_item, product;
CREATE TABLE order_header (order_id VARCHAR(20), order_type_id VARCHAR(20), order_date " + dateType + @", status_id VARCHAR(20));
CREATE TABLE order_item (order_id VARCHAR(20), order_item_seq_id VARCHAR(20), product_id VARCHAR(20), quantity DECIMAL(18,6), status_id VARCHAR(20));
CREATE TABLE product (product_id VARCHAR(20), product_name VARCHAR(100), internal_name VARCHAR(100));
INSERT INTO product VALUES ('1','Alpha','alpha'),('2',NULL,'Beta'),('3','Gamma','gamma');
INSERT INTO order_header VALUES " + Orders("('WS{0}','SALES_ORDER','{1}',CASE WHEN {2} THEN 'ORDER_CANCELLED' ELSE 'ORDER_COMPLETED' END)") + @";
INSERT INTO order_item VALUES " + Lines("('WS{0}','0001','{1}',{2},'ITEM_COMPLETED')", true);
		}

		[Theory]
		[MemberData(nameof(Shops))]
		public void Database_shops_give_the_sales_table_through_SalesDataSource(string providerType, bool mySql, string script)
		{
			// MySQL shops use the shared database as it is.
			string connectionString = MySqlCs;
			if (mySql)
			{
				using (var connection = new MySqlConnection(MySqlCs))
					Execute(connection, script);
			}
			else
			{
				// Each PostgreSQL provider gets its own schema, dropped and recreated. search_path
				// is set both for the script's session and in the provider's connection string, so
				// both see the same tables.
				string schema = "salesdata_" + providerType.ToLowerInvariant();
				connectionString = PgCs + "Search Path=" + schema;
				using (var connection = new NpgsqlConnection(PgCs))
					Execute(connection, "DROP SCHEMA IF EXISTS " + schema + " CASCADE; CREATE SCHEMA " + schema + "; SET search_path TO " + schema + ";" + script);
			}
			var settings = NewSettings(providerType, connectionString, "ACME");
			var provider = SalesProviderFactory.GetSalesProvider(settings);
			Assert.True(provider.IsAuthenticated());

			var source = new SalesDataSource(settings);
			// Two rows from index 1 are Beta and Gamma, the last two of Expected; the count covers
			// all three products.
			Assert.Equal(Expected.Skip(1), Rows(source.Select(false, 2, 1)));
			Assert.Equal(3, source.SelectCount(false));

			// the provider's own paging goes by product, past its first page, and ranks the best sellers first
			var page = new List<SalesEntry>();
			// A page of 2 from index 2 holds only Gamma, while the return value is still the total
			// of 3 products.
			Assert.Equal(3, provider.GetDailySales(2, 2, page, provider.GetYesterday()));
			Assert.Equal(new[] { "Gamma 1,0,5" }, page.Select(e => e.ProductName + " " + string.Join(",", e.Quantities)).ToArray());
			// Without the cancelled order the totals are Alpha 5, Beta 10 and Gamma 6, so the top
			// two ids are Beta's 2, then Gamma's 3.
			Assert.Equal(new[] { "2", "3" }, provider.GetTopProducts(2).ToArray());
		}

		static void Execute(DbConnection connection, string sql)
		{
			// Opens the caller's connection, which the caller's using block closes, and sends the
			// whole script as one command.
			connection.Open();
			var command = connection.CreateCommand();
			command.CommandText = sql;
			command.ExecuteNonQuery();
		}

		[Fact]
		public void Shop_script_sales_come_page_after_page_and_a_product_sold_only_today_gets_an_empty_row()
		{
			// 30 products (more than one page of 25 for the provider), a day with two lines, one product sold only today
			var lines = Enumerable.Range(1, 30).Select(i => string.Format("P{0:00};S{0:00};Product {0:00};{1:yyyy-MM-dd};{0}", i, DateTime.Today.AddDays(-1))).ToList();
			lines.Add(string.Format("P01;S01;Product 01;{0:yyyy-MM-dd};1.5", DateTime.Today.AddDays(-1)));
			lines.Add(string.Format("P01;S01;Product 01;{0:yyyy-MM-dd};4", DateTime.Today.AddDays(-3)));
			lines.Add(string.Format("Z99;Z99;Late product;{0:yyyy-MM-dd};7", DateTime.Today));
			// Written under a fixed name in the temp folder and replaced on each run.
			File.WriteAllLines(Path.Combine(Path.GetTempPath(), "lokad-shop-sales.txt"), lines);
			string url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SHOP_SCRIPT_PORT") ?? "18093") + "/admin/lokadapi.php";

			var settings = NewSettings("LokadWebApiProvider", url, "shop:secret");
			Assert.True(SalesProviderFactory.GetSalesProvider(settings).IsAuthenticated());
			// The same URL with the wrong secret is refused.
			Assert.False(SalesProviderFactory.GetSalesProvider("LokadWebApiProvider", url, "shop:wrong").IsAuthenticated());

			var source = new SalesDataSource(settings);
			Assert.Equal(new[] { "Product 01|4|0|2.5", "Product 02|0|0|2" }, Rows(source.Select(false, 2, 0)));
			// From index 29 a page of 5 finds only two products: Product 30, and the product sold
			// today, whose row is all zeros since today falls outside the past periods.
			Assert.Equal(new[] { "Product 30|0|0|30", "Late product|0|0|0" }, Rows(source.Select(false, 5, 29)));
			Assert.Equal(31, source.SelectCount(false));
			// Ranked by quantity, P30 and P29 come first.
			Assert.Equal(new[] { "P30", "P29" }, source.SalesProvider.GetTopProducts(2).ToArray());
		}

		[Fact]
		public void Paypal_transactions_give_daily_sales_over_several_searches()
		{
			// one item line per transaction item; A twice on the same day; C in 105 transactions, more than one search of 100
			var file = new List<string> { "seller_api1.example.com;APIPWD;SIGNATURE" };
			// Times are written in UTC, counted from local midnight of the given day plus the
			// given minutes.
			Func<int, int, string> at = (daysAgo, minutes) => DateTime.Today.AddDays(-daysAgo).AddMinutes(minutes).ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
			file.Add("T1;" + at(2, 600) + ";A;Alpha;2");
			file.Add("T1;" + at(2, 600) + ";B;Beta;1");
			file.Add("T2;" + at(2, 900) + ";A;Alpha;3");
			file.Add("T3;" + at(1, 600) + ";B;Beta;200");
			// C's transactions fall in the first 105 minutes of one day, so they add up to a
			// single cell of 105.
			file.AddRange(Enumerable.Range(0, 105).Select(i => "C" + i + ";" + at(3, i) + ";C;Gamma;1"));
			string path = Path.Combine(Path.GetTempPath(), "salesdata-paypal-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllLines(path, file);
			// The variable names the file written above, whose first line holds the credentials
			// the valid settings use.
			Environment.SetEnvironmentVariable("PAYPAL_TRANSACTIONS_FILE", path);

			// The same credentials with the wrong last part are refused.
			Assert.False(SalesProviderFactory.GetSalesProvider("PaypalProvider", "seller_api1.example.com;APIPWD;WRONG", "").IsAuthenticated());
			var settings = NewSettings("PaypalProvider", "seller_api1.example.com;APIPWD;SIGNATURE", "");
			var source = new SalesDataSource(settings);
			// Alpha's 2 and 3 in two transactions two days ago make 5, Beta has 1 and then 200,
			// and Gamma has 105 three days ago.
			Assert.Equal(new[] { "Alpha|0|5|0", "Beta|0|1|200", "Gamma|105|0|0" }, Rows(source.Select(false, 10, 0)));
			// Beta's 201 ranks above Gamma's 105 and Alpha's 5.
			Assert.Equal(new[] { "B", "C" }, source.SalesProvider.GetTopProducts(2).ToArray());
		}

		[Fact]
		public void QuickBooks_invoices_and_sales_receipts_give_daily_sales()
		{
			string path = Path.Combine(Path.GetTempPath(), "salesdata-" + Guid.NewGuid().ToString("N") + ".QBW");
			// line builds one Invoice or SalesReceipt record for a given day, and item builds one
			// of its lines with the item's ListID, name and quantity.
			Func<int, string, string, string> line = (daysAgo, kind, items) => string.Format(
				"<{0}Ret><TxnID>{1}</TxnID><TxnDate>{2:yyyy-MM-dd}</TxnDate>{3}</{0}Ret>", kind, Guid.NewGuid(), DateTime.Today.AddDays(-daysAgo), items);
			Func<string, string, string, int, string> item = (kind, id, name, quantity) => string.Format(
				"<{0}LineRet><ItemRef><ListID>{1}</ListID><FullName>{2}</FullName></ItemRef><Quantity>{3}</Quantity></{0}LineRet>", kind, id, name, quantity);
			// The file holds exactly the sales of Expected, split across both record kinds.
			File.WriteAllText(path, "<QBCompany>"
				+ line(3, "Invoice", item("Invoice", "80000001", "Alpha", 2) + item("Invoice", "80000003", "Gamma", 1))
				+ line(2, "SalesReceipt", item("SalesReceipt", "80000002", "Beta", 10))
				+ line(1, "Invoice", item("Invoice", "80000001", "Alpha", 3) + item("Invoice", "80000003", "Gamma", 2))
				+ line(1, "SalesReceipt", item("SalesReceipt", "80000003", "Gamma", 3))
				+ "</QBCompany>");

			// The connection string is the file path followed by ';US'.
			var source = new SalesDataSource(NewSettings("QuickBooksProvider", path + ";US", ""));
			Assert.Equal(Expected, Rows(source.Select(false, 10, 0)));
			// Top products come back as ListIDs: Beta with 10 ahead of Gamma with 6.
			Assert.Equal(new[] { "80000002", "80000003" }, source.SalesProvider.GetTopProducts(2).ToArray());
		}

		[Fact]
		public void Providers_are_listed_with_their_samples_and_the_mocks_page_without_a_database()
		{
			// Each listed provider must have a distinct name and its own sample, not the fallback
			// text.
			string[] types = SalesProviderFactory.GetSalesProviders();
			Assert.Equal(types.Length, SalesProviderFactory.GetSalesProviderNames().Distinct().Count());
			foreach (var type in types)
			{
				string sample, option;
				SalesProviderFactory.GetProviderAttributes(type, out sample, out option);
				Assert.NotEqual("missing meta-data attribute", sample);
			}

			var source = new SalesDataSource(NewSettings("MockSalesProvider1", "", ""));
			// From index 145 a page of 10 returns only five rows, so the mock holds 150 products,
			// as SelectCount confirms.
			var rows = source.Select(false, 10, 145);
			Assert.Equal(new[] { "Ref145", "Ref146", "Ref147", "Ref148", "Ref149" }, rows.Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray());
			Assert.Equal(150, source.SelectCount(false));
			// The second mock holds 20 products, fewer than the page of 50.
			Assert.Equal(20, new SalesDataSource(NewSettings("MockSalesProvider2", "", "")).Select(false, 50, 0).Rows.Count);
		}

		/// <summary>A backend whose product count grows between two days.</summary>
		class GrowingProvider : SalesProviderBase
		{
			/// <summary>
			/// Total product count; the test raises it between two days.
			/// </summary>
			public int Count;

			public override int GetDailySales(int pageSize, int startIndex, IList<SalesEntry> salesHistory, DateTime yesterday)
			{
				// Adds the slice from startIndex, cut off at Count, each entry with one zero
				// quantity, and returns Count as the total.
				for (int i = startIndex; i < Math.Min(startIndex + pageSize, Count); i++)
					salesHistory.Add(new SalesEntry { ProductId = i.ToString(), Quantities = new double[1] });
				return Count;
			}

			public override ICollection<string> GetTopProducts(int topProductCount)
			{
				return new string[0];
			}
		}

		[Fact]
		public void The_cache_loads_the_longer_list_of_a_new_day_whole()
		{
			var provider = new GrowingProvider { Count = 3 };
			var cache = new SalesProviderCache(provider);
			// The first day lists 3 products. On the next day the provider has 8, and a page of 10
			// must return all 8 rather than the 3 cached for the day before.
			Assert.Equal(3, cache.GetDailySales(10, 0, new List<SalesEntry>(), DateTime.Today.AddDays(-2)));
			provider.Count = 8;
			var page = new List<SalesEntry>();
			Assert.Equal(8, cache.GetDailySales(10, 0, page, DateTime.Today.AddDays(-1)));
			Assert.Equal(8, page.Count);
		}

		[Fact]
		public void Upload_creates_tasks_for_the_top_products_and_Select_brings_their_forecasts_back()
		{
			// Three past and two future daily periods.
			var settings = NewSettings("MockSalesProvider2", "", "", "day", 3, 2);
			// the second upload, with fewer tasks allowed, updates the series and drops the tasks of products 3 and 4
			foreach (int top in new[] { 5, 3 })
			{
				// top caps the number of forecasting tasks for this upload.
				settings.MaxForecastingTasks = top;
				var source = new SalesDataSource(settings);
				source.UploadDailySales(null);

				bool insufficientPlan;
				// Forecast rows have two leading columns, three past periods and two future ones.
				DataTable table = source.Select(true, 20, 0, out insufficientPlan, null);
				Assert.False(insufficientPlan);
				Assert.Equal(2 + 3 + 2, table.Columns.Count);
				foreach (DataRow row in table.Rows)
				{
					// The id is the number after the SKU's first three characters; lower ids are
					// the top products.
					int id = int.Parse(((string)row["Sku"]).Substring(3));
					// Column 4 is the last past period. With a flat history, forecast columns 5
					// and 6 must equal it for products with a task and stay DBNull for the rest.
					double sold = double.Parse((string)row[4], CultureInfo.InvariantCulture);
					// a flat history forecasts flat; only the top products (the lowest ids) have a task
					Assert.Equal(id < top ? (object)sold : DBNull.Value, row[5]);
					Assert.Equal(id < top ? (object)sold : DBNull.Value, row[6]);
				}
			}

			// a series whose own task is listed before another task keeps it: the next upload adds it no second time
			var timeSeries = settings.GetNewTimeSeries();
			var other = new Lokad.Web.Services.Task { Name = "Other", Aggregator = Lokad.Web.Services.Aggregator.Sum, Period = Lokad.Web.Services.Period.Day, PastPeriods = 3, FuturePeriods = 2, PeriodStart = "01/01/2001" };
			// Gives series SalesDataTests-0 a second task, Other, so its own task is listed next
			// to another one.
			timeSeries.AddTasks(new[] { "SalesDataTests-0" }, new[] { other });
			try
			{
				new SalesDataSource(settings).UploadDailySales(null);
			}
			finally
			{
				// Removed in finally, so the account keeps only the tasks the uploads made even if
				// the upload throws.
				timeSeries.DeleteTasks(new[] { "SalesDataTests-0" }, new[] { "Other" });
			}
			// Task names come back as series|task; exactly one must pair SalesDataTests-0 with the
			// SalesDataTests task.
			Assert.Single(timeSeries.GetAllTaskNames("|"), n => n == "SalesDataTests-0|SalesDataTests");
		}

		[Theory]
		[InlineData("hour", 0)]
		[InlineData("day", 0)]
		[InlineData("week", 0)]
		[InlineData("month", 1)]
		[InlineData("quarter", 3)]
		[InlineData("semester", 6)]
		[InlineData("year", 12)]
		public void Every_period_the_settings_accept_makes_a_sales_table(string period, int months)
		{
			// MockSalesProvider2: 800 days of a flat daily quantity per product
			var yesterday = DateTime.Today.AddDays(-1);
			var entries = new List<SalesEntry>();
			// Finds the first of the first 20 products with a non-zero daily quantity q, so that
			// one row of it can be read.
			SalesProviderFactory.GetSalesProvider("MockSalesProvider2", "", "").GetDailySales(20, 0, entries, yesterday);
			int k = entries.FindIndex(e => e.Quantities[0] > 0);
			double q = entries[k].Quantities[0];

			// A page of one row from index k, with two past periods, gives four columns.
			DataTable table = new SalesDataSource(NewSettings("MockSalesProvider2", "", "", period, 2)).Select(false, 1, k);
			Assert.Equal(4, table.Columns.Count);
			Assert.NotEqual(table.Columns[2].ColumnName, table.Columns[3].ColumnName);
			// the period before the last is whole: its days times the daily quantity (by the hour, sales sit at midnight)
			DateTime end = new DateTime(yesterday.Year, months == 0 ? 1 : (yesterday.Month - 1) / months * months + 1, 1);
			// Periods shorter than a month have fixed sizes: a day gives q, a week 7q, and an hour
			// 0.
			double expected = period == "hour" ? 0 : period == "day" ? q : period == "week" ? 7 * q : (end - end.AddMonths(-months)).TotalDays * q;
			Assert.Equal(expected, double.Parse((string)table.Rows[0][2], CultureInfo.InvariantCulture));
		}
	}
}
