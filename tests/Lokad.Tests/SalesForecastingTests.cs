/*
 * Runs the sales forecasting program's two windows against a real MySQL-compatible shop database
 * and a local forecasting web service, and drives their controls through reflection on private
 * fields. The constructor rebuilds the order table and rewrites the shared application settings,
 * so each test starts from the same data and configuration. Work that the main window runs on a
 * background worker is waited for by pumping the message loop. Tests read the grid's bound
 * DataTable, the status label and the logs window to check results.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lokad.Windows.SalesForecasting;
using MySql.Data.MySqlClient;
using Xunit;
using AppSettings = Lokad.Windows.SalesForecasting.Properties.Settings;

namespace Lokad.Tests
{
	/// <summary>
	/// Sales Forecasting program (014): its get-started window and main window, driven through their own handlers,
	/// against a VirtueMart shop made here in MariaDB (55 products, each selling (id % 5) + 1 a day for 60 days)
	/// and the forecasting service stand-in.
	/// </summary>
	public class SalesForecastingTests
	{
		/// <summary>
		/// Used both as the shop's connection string in settings and to seed the table, so the
		/// window reads exactly the seeded data.
		/// </summary>
		const string ShopCs = "Server=127.0.0.1;Port=3306;Uid=lokad;Pwd=lokad;Database=lokad;";

		public SalesForecastingTests()
		{
			// xUnit builds a new instance for each test, so the table is dropped and refilled
			// before every test. The seq_1_to_N tables give 1..N, and the cross join gives 55 × 60
			// = 3300 rows, one per product per day. Each day is midnight minus 1 to 60 days plus
			// 10 hours, so today has no sales. Example: product 4 sells 4 % 5 + 1 = 5 a day.
			using (var connection = new MySqlConnection(ShopCs))
			{
				connection.Open();
				new MySqlCommand(@"
DROP TABLE IF EXISTS jos_vm_order_item;
CREATE TABLE jos_vm_order_item (order_id INT, product_id INT, order_item_sku VARCHAR(64), order_item_name VARCHAR(64), product_quantity INT, cdate INT);
INSERT INTO jos_vm_order_item SELECT d.seq * 100 + p.seq, p.seq, CONCAT('SKU-', p.seq), CONCAT('Product ', LPAD(p.seq, 2, '0')), p.seq % 5 + 1,
	UNIX_TIMESTAMP(CURDATE() - INTERVAL d.seq DAY + INTERVAL 10 HOUR) FROM seq_1_to_55 p, seq_1_to_60 d;", connection).ExecuteNonQuery();
			}
			// AppSettings.Default is one shared object, so values a test changes stay in place for
			// later tests unless set again here.
			var settings = AppSettings.Default;
			settings["LokadWsUrl"] = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("FORECASTING_PORT") ?? "18090") + "/TimeSeries.asmx";
			settings["LokadPrefix"] = "SalesForecastingTests-";
			settings["LokadPeriod"] = "week";
			// These two counts set the grid's width: name and SKU, then 4 history columns, then 2
			// forecast columns.
			settings["LokadPastPeriods"] = 4;
			settings["LokadFuturePeriods"] = 2;
			settings.LokadUserName = "demo@example.com";
			settings.LokadPassword = "demo";
			settings.SalesProviderName = "VirtueMartProvider";
			settings.SalesProviderConnectionString = ShopCs;
			settings.SalesProviderOption = "";
		}

		static T Field<T>(Form form, string name)
		{
			// Reads a private instance field by name. An unknown name makes GetField return null
			// and the call throw, and a wrong T makes the cast throw.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static void Pump(Func<bool> done)
		{
			// Waits up to 60 seconds while running the message loop, so background-worker
			// completion handlers can reach the UI thread. The final assert fails the test on
			// timeout.
			var until = DateTime.Now.AddSeconds(60);
			while (!done() && DateTime.Now < until)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Assert.True(done());
		}

		/// <summary>Clicks a button of the main window and waits for the work it starts.</summary>
		static void ClickAndWait(SalesReportForm form, string button)
		{
			Field<Button>(form, button).PerformClick();
			// One more DoEvents after the worker stops lets messages queued during completion run
			// before the test reads controls.
			Pump(() => !Field<BackgroundWorker>(form, "worker").IsBusy);
			Application.DoEvents();
		}

		static string Status(SalesReportForm form)
		{
			return Field<ToolStripStatusLabel>(form, "statusLabel").Text;
		}

		[Fact]
		public void Get_started_lists_the_applications_and_closes_only_when_login_and_connection_string_pass()
		{
			using (var form = new GetStartedForm())
			{
				form.Show();
				var names = Field<ComboBox>(form, "salesProviderNameBox");
				// The Adempiere choice shows a sample option and enables the option box. The
				// VirtueMart choice disables it.
				Assert.Equal(23, names.Items.Count);
				names.SelectedIndex = Array.IndexOf(Lokad.Data.SalesProviderFactory.GetSalesProviders(), "AdempiereProvider");
				Assert.Equal("[Sample option] myCompanyId", Field<Label>(form, "sampleProviderOptionLabel").Text);
				Assert.True(Field<TextBox>(form, "salesProviderOptionBox").Enabled);
				names.SelectedIndex = Array.IndexOf(Lokad.Data.SalesProviderFactory.GetSalesProviders(), "VirtueMartProvider");
				Assert.Equal("[Sample string] Server=myServer;Database=myDB;Uid=myId;Pwd=myPwd;", Field<Label>(form, "sampleConnectionStringLabel").Text);
				Assert.False(Field<TextBox>(form, "salesProviderOptionBox").Enabled);

				var go = Field<Button>(form, "goButton");
				Field<TextBox>(form, "passwordBox").Text = "wrong";
				// With a wrong service password, only the service failure label shows, and the
				// shop check's failure label stays hidden.
				go.PerformClick();
				Assert.True(Field<Label>(form, "lokadConnectionFailed").Visible);
				Assert.False(Field<Label>(form, "commerceConnectionFailed").Visible);

				Field<TextBox>(form, "passwordBox").Text = "demo";
				// With the service login passing but a wrong database password, the window reports
				// the shop failure and stays open.
				Field<TextBox>(form, "salesProviderConnectionStringBox").Text = ShopCs.Replace("Pwd=lokad", "Pwd=wrong");
				go.PerformClick();
				Assert.False(Field<Label>(form, "lokadConnectionFailed").Visible);
				Assert.True(Field<Label>(form, "lokadConnectionSucceeded").Visible);
				Assert.True(Field<Label>(form, "commerceConnectionFailed").Visible);
				Assert.False(form.IsDisposed);

				Field<TextBox>(form, "salesProviderConnectionStringBox").Text = ShopCs;
				go.PerformClick();
				// Only after both checks pass does the window close itself and store the chosen
				// provider and connection string in settings.
				Assert.True(form.IsDisposed);
				Assert.Equal("VirtueMartProvider", AppSettings.Default.SalesProviderName);
				Assert.Equal(ShopCs, AppSettings.Default.SalesProviderConnectionString);
			}
		}

		[Fact]
		public void Main_window_shows_the_sales_table_a_page_at_a_time_and_reports_a_failed_read()
		{
			// An empty provider name makes the load fail, and paging stays disabled.
			AppSettings.Default.SalesProviderName = "";
			using (var form = new SalesReportForm())
			{
				form.Show();
				Pump(() => !Field<BackgroundWorker>(form, "worker").IsBusy);
				Application.DoEvents();
				Assert.StartsWith("Failed: Unknown sales provider", Status(form));
				Assert.False(Field<Button>(form, "nextButton").Enabled);
			}

			AppSettings.Default.SalesProviderName = "VirtueMartProvider";
			using (var form = new SalesReportForm())
			{
				form.Show();
				Pump(() => Status(form).StartsWith("Products"));
				var grid = Field<DataGridView>(form, "salesGrid");
				var table = (DataTable)grid.DataSource;
				// 55 products at 50 per page gives 50 rows now and 5 after Next. Each full week of
				// product 1 is 7 × 2 = 14, shown as strings. Row 3 is product 4, whose week is 7 ×
				// 5 = 35.
				Assert.Equal("Products 1-50 of 55", Status(form));
				Assert.Equal(2 + 4, table.Columns.Count);
				// a complete week of Product 01 (2 a day), and of Product 04 (5 a day)
				Assert.Equal(new object[] { "Product 01", "SKU-1", "14", "14", "14" }, table.Rows[0].ItemArray.Take(5));
				Assert.Equal("35", table.Rows[3][4]);
				Assert.False(Field<Button>(form, "previousButton").Enabled);

				ClickAndWait(form, "nextButton");
				table = (DataTable)grid.DataSource;
				Assert.Equal("Products 51-55 of 55", Status(form));
				Assert.Equal(new[] { "Product 51", "Product 52", "Product 53", "Product 54", "Product 55" }, table.Rows.Cast<DataRow>().Select(r => (string)r[0]));
				Assert.False(Field<Button>(form, "nextButton").Enabled);
				Assert.True(Field<Button>(form, "previousButton").Enabled);
			}
		}

		[Fact]
		public void Upload_sends_the_sales_then_forecasts_come_beside_the_history_and_every_work_is_logged()
		{
			using (var form = new SalesReportForm())
			{
				form.Show();
				Pump(() => Status(form).StartsWith("Products"));

				ClickAndWait(form, "uploadButton");
				Assert.Equal("Daily sales uploaded.", Status(form));
				// Each product becomes one series under the prefix set in the constructor, so 55
				// are expected.
				var series = SettingsHelper.GetLocalSettings().GetNewTimeSeries().GetAllSerieNames().Where(n => n.StartsWith("SalesForecastingTests-")).ToArray();
				Assert.Equal(55, series.Length);

				ClickAndWait(form, "forecastsButton");
				var grid = Field<DataGridView>(form, "salesGrid");
				var table = (DataTable)grid.DataSource;
				Assert.Equal(2 + 4 + 2, table.Columns.Count);
				// Columns 6 and 7 hold forecasts as doubles, and only they get the Moccasin
				// background.
				Assert.All(table.Rows.Cast<DataRow>(), r => Assert.True((double)r[6] > 0 && (double)r[7] > 0));
				Assert.Equal(System.Drawing.Color.Moccasin, grid.Columns[6].DefaultCellStyle.BackColor);
				Assert.NotEqual(System.Drawing.Color.Moccasin, grid.Columns[5].DefaultCellStyle.BackColor);

				var logs = Field<LogsForm>(form, "logsForm");
				Field<Button>(form, "logsButton").PerformClick();
				var logsBox = (TextBox)logs.Controls["logsBox"];
				// Separator lines starting with "=====" are dropped. Entries come newest first, so
				// the first load's messages are at the end.
				Func<string[]> entries = () => logsBox.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("=====")).ToArray();
				Pump(() => entries().Length >= 6);
				Assert.Equal(new[] { "Products 1-50 of 55", "Loading sales and forecasts...", "Daily sales uploaded.", "Uploading daily sales...", "Products 1-50 of 55", "Loading sales..." }, entries());
				// Closing the logs window leaves it undisposed, so it can be shown again.
				logs.Close();
				Assert.False(logs.IsDisposed);
			}
		}
	}
}
