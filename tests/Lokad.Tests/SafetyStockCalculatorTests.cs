/*
 * Runs the calculator's jobs end to end through CalculatorViews. NewReport builds the SKU tables,
 * registers their adapter factory, gives a CalculatorPresenter the views object and starts a new
 * report whose wizard callback fills the adapter, report and connection settings. Each test then
 * runs the jobs its checks depend on, in the order Retrieve, Upload, Download, Export, and
 * inspects the grid table, the reported problems, the database and the forecasting account. Two
 * tests stand apart: one recomputes the reorder-point formulas on fixed numbers, the other checks
 * the report window's log appender. xUnit builds a new instance for each test, so each test gets
 * its own temporary folder and store path, and Dispose removes them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lokad.Api.Legacy;
using Lokad.Client.Events;
using Lokad.Forecasting.Client;
using Lokad.SafetyStock;
using Lokad.SafetyStock.DataSource;
using Lokad.Tests.SafetyStock;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using Xunit;

namespace Lokad.Tests
{
	/// <summary>
	/// The jobs of the Safety Stock Calculator, run as its window runs them: through the presenter and
	/// the model, with the XML-defined adapters on MariaDB and PostgreSQL and the forecasting client.
	/// </summary>
	public class SafetyStockCalculatorTests : IDisposable
	{
		const string ApiKey = "sscalc-key";
		static readonly Uri Endpoint = new Uri("https://api.forecast-vendor.example/forecasting3.svc");
		/// <summary>
		/// Named by a GUID, so repeated or parallel runs never share files.
		/// </summary>
		readonly string _folder = Path.Combine(Path.GetTempPath(), "sscalc-" + Guid.NewGuid().ToString("N"));

		public SafetyStockCalculatorTests()
		{
			Directory.CreateDirectory(_folder);
			// The store variable points into this instance's folder, so whatever reads it works
			// under files that Dispose deletes.
			Environment.SetEnvironmentVariable("LOKAD_FORECASTING_STORE", Path.Combine(_folder, "store"));
		}

		public void Dispose()
		{
			// Passing null removes the variable; the folder is then deleted with everything in it.
			Environment.SetEnvironmentVariable("LOKAD_FORECASTING_STORE", null);
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// A new report, configured in the wizard for the tables of <paramref name="type"/>.
		/// </summary>
		static CalculatorViews NewReport(DatabaseType type)
		{
			SkuTables.Create(type);
			// Clearing the shared default collection first leaves the SKU tables' factory at index
			// 0, which the wizard callback picks.
			InventoryAdapterFactoryCollection.Default.Clear();
			InventoryAdapterFactoryCollection.Default.Add(SkuTables.Factory(type));
			var views = new CalculatorViews
				{
					LastStorePath = "",
					Wizard = v =>
						{
							v.AdapterFactory = InventoryAdapterFactoryCollection.Default[0];
							v.AdapterSettings.ConnectionString = SkuTables.Settings(type).ConnectionString;
							v.AdapterSettings.ConnectionOption = SkuTables.Settings(type).ConnectionOption;
							// Monthly periods: 24 past months give the 24 past-demand columns that
							// Retrieve produces, and 6 future months give the 6 future-demand
							// columns that Download produces.
							v.ReportSettings.Period = Period.Month;
							v.ReportSettings.PastPeriods = 24;
							v.ReportSettings.FuturePeriods = 6;
							// The key set here must come back from a saved report without being
							// written into its file, as the save test checks.
							v.Connection = new ServiceConnection("auth-with-key", ApiKey, Endpoint);
						}
				};
			// The presenter is not stored; the tests reach it only through views, which it takes
			// in four roles. New then opens the wizard once, so ConfiguratorsCreated is 1 when
			// this returns.
			new CalculatorPresenter(views, views, new ManageEventsController(views), views);
			views.New();
			return views;
		}

		static double Sum(DataRow row, Func<DataColumn, bool> columns)
		{
			// Adds the row's values in the chosen columns and counts DBNull as 0; each chosen cell
			// must hold a double, or the cast throws.
			return row.Table.Columns.Cast<DataColumn>().Where(columns).Sum(c => row.IsNull(c) ? 0 : (double) row[c]);
		}

		static TimeValue[] Forecast(DataRow row)
		{
			// Turns the row's future-demand cells, in column order, into the time/value pairs
			// SkuFormulas takes, so the tests can recompute what the model stored.
			return row.Table.Columns.OfType<FutureDemandDataColumn>()
				.Select(c => new TimeValue {Time = c.DemandTimePoint, Value = (double) row[c]}).ToArray();
		}

		[Fact]
		public void New_report_takes_the_wizard_settings_only_when_it_finishes()
		{
			var views = NewReport(DatabaseType.MySQL);
			Assert.Equal(1, views.ConfiguratorsCreated);

			// the wizard shows the report's settings
			views.Wizard = null;
			views.Configure();
			Assert.Equal(ApiKey, views.Connection.Password);
			Assert.Equal(Endpoint, views.Connection.Endpoint);
			Assert.Equal(24, views.ReportSettings.PastPeriods);
			Assert.Equal("lssc_=sscalc_;", views.AdapterSettings.ConnectionOption);

			// canceled: the new report keeps no adapter, so retrieving opens the wizard again
			views.FinishWizard = false;
			views.New();
			views.Retrieve();
			// Four wizards: the first New, the Configure above, the canceled New, and the one
			// Retrieve opens because the canceled report has no adapter.
			Assert.Equal(4, views.ConfiguratorsCreated);
			Assert.Equal(0, views.Table.Rows.Count);
		}

		[Theory]
		[InlineData(DatabaseType.MySQL)]
		public void Retrieve_inventory_fills_the_grid(DatabaseType type)
		{
			var views = NewReport(type);
			views.Run(v => v.Retrieve());

			Assert.Null(views.Error);
			Assert.Equal(new[] {"A-1", "B-2", "C-3"}, views.Table.Rows.Cast<DataRow>().Select(r => (string) r[SkuColumnNames.SkuId]).ToArray());
			var a = views.Row("A-1");
			// Lead time is compared in days and service level as a fraction, and the seven fields
			// are joined with '|' so one assert shows them all.
			Assert.Equal("Hammer|Claw hammer|Acme|tools|40|14|0.95", string.Join("|", new[]
				{
					a[SkuColumnNames.SkuName], a[SkuColumnNames.ProductName], a[SkuColumnNames.Supplier], a[SkuColumnNames.Tags],
					a[SkuColumnNames.StockOnHand], ((TimeSpan) a[SkuColumnNames.LeadTime]).TotalDays, a[SkuColumnNames.ServiceLevel]
				}.Select(Convert.ToString).ToArray()));
			Assert.Contains("promo", (string) views.Row("B-2")[SkuColumnNames.Events]);

			// one column per month; every order counted once, though they come in pages of 1000
			Assert.Equal(24, views.Table.Columns.OfType<PastDemandDataColumn>().Count());
			foreach (var sku in new[] {"A-1", "B-2"})
			{
				// The expected demand comes straight from the orders table, so an order page read
				// twice or skipped would change the sum.
				var total = Convert.ToDouble(SkuTables.Scalar(type, "SELECT SUM(quantity) FROM {0}orders WHERE sku_id = '" + sku + "'"));
				Assert.Equal(total, Sum(views.Row(sku), c => c is PastDemandDataColumn));
			}
			Assert.Empty(views.Problems);
		}

		[Fact]
		public void Retrieve_shows_refused_values_and_failed_parts_as_warnings()
		{
			var views = NewReport(DatabaseType.MySQL);
			// Two bad values, a tag that Retrieve refuses and an empty SKU name, must each become
			// a problem while all three rows still load.
			SkuTables.Execute(DatabaseType.MySQL, "UPDATE {0}skus SET tags = 'power-tools' WHERE sku_id = 'B-2'",
				"UPDATE {0}skus SET sku_name = '' WHERE sku_id = 'C-3'");
			views.Run(v => v.Retrieve());

			Assert.Null(views.Error);
			Assert.Equal(3, views.Table.Rows.Count);
			Assert.Contains(views.Problems, p => p.Message.Contains("Tags") && p.Message.Contains("power-tools"));
			Assert.Contains(views.Problems, p => p.Message.Contains("empty"));
			// A SKU that was not touched still reads normally.
			Assert.Equal(40.0, views.Row("A-1")[SkuColumnNames.StockOnHand]);
		}

		[Fact]
		public void Upload_and_download_give_each_sku_its_stock_cover_and_reorder_point()
		{
			var views = NewReport(DatabaseType.MySQL);
			views.Run(v => v.Retrieve());
			views.Run(v => v.Upload());
			views.Run(v => v.Download());

			Assert.Null(views.Error);
			Assert.Equal(6, views.Table.Columns.OfType<FutureDemandDataColumn>().Count());
			foreach (var sku in new[] {"A-1", "B-2"})
			{
				var row = views.Row(sku);
				var forecast = Forecast(row);
				var mape = (double) row[SkuColumnNames.Mape];
				Assert.True(Sum(row, c => c is FutureDemandDataColumn) > 0);
				// ReorderPoint holds the formula's result rounded up to an int, so the expected
				// value goes through Math.Ceiling and the same cast; StockCover holds the
				// formula's TimeSpan as is.
				Assert.Equal((int) Math.Ceiling(SkuFormulas.GetReorderPoint(forecast, mape, (TimeSpan) row[SkuColumnNames.LeadTime], (double) row[SkuColumnNames.ServiceLevel])),
					row[SkuColumnNames.ReorderPoint]);
				Assert.Equal(SkuFormulas.GetStockCover((double) row[SkuColumnNames.StockOnHand], forecast), row[SkuColumnNames.StockCover]);
			}
			// no lead time nor service level: no reorder point
			Assert.True(views.Row("C-3").IsNull(SkuColumnNames.ReorderPoint));
			Assert.True(views.Exportable);
		}

		[Fact]
		public void Full_refresh_runs_every_step_and_saves_the_report()
		{
			var views = NewReport(DatabaseType.PostgreSQL);
			views.PathToAnswer = Path.Combine(_folder, "report.lssc");
			// SaveAs first gives the report a file. After the refresh, IsChanged is false and the
			// file holds A-1's reorder point, so the refresh saved the report.
			views.SaveAs();
			views.Run(v => v.FullRefresh(), 6);

			Assert.Null(views.Error);
			Assert.NotNull(views.LastFullRefresh);
			Assert.False(views.IsChanged);
			Assert.False(views.Row("A-1").IsNull(SkuColumnNames.ReorderPoint));
			// The reorder point is matched as the text of its element in the report file.
			Assert.Contains("<reorder-point>" + views.Row("A-1")[SkuColumnNames.ReorderPoint] + "</reorder-point>", File.ReadAllText(views.PathToAnswer));
		}

		[Fact]
		public void Export_writes_the_reorder_points_into_the_database()
		{
			var views = NewReport(DatabaseType.MySQL);
			views.Run(v => v.Retrieve());
			views.Run(v => v.Upload());
			views.Run(v => v.Download());
			views.Run(v => v.Export());

			Assert.Null(views.Error);
			foreach (var sku in new[] {"A-1", "B-2"})
			{
				Assert.Equal(Convert.ToDouble(views.Row(sku)[SkuColumnNames.ReorderPoint]),
					Convert.ToDouble(SkuTables.Scalar(DatabaseType.MySQL, "SELECT reorder_point FROM {0}skus WHERE sku_id = '" + sku + "'")));
			}
		}

		[Fact]
		public void Clear_account_deletes_the_dataset_and_clear_report_the_skus()
		{
			var views = NewReport(DatabaseType.MySQL);
			views.Run(v => v.Retrieve());
			views.Run(v => v.Upload());
			// a second upload goes to the same dataset
			views.Run(v => v.Upload());
			var client = new ForecastingClient(ApiKey, Endpoint.ToString());
			// Two uploads still leave a single dataset, named LSSC.
			Assert.Equal(new[] {"LSSC"}, client.ListDatasets().Select(d => d.Name).ToArray());

			// Clearing the account removes the dataset but leaves the grid's three rows; only
			// ClearReport empties the table.
			views.Run(v => v.ClearAccount());
			Assert.Empty(client.ListDatasets());
			Assert.Equal(3, views.Table.Rows.Count);

			views.Run(v => v.ClearReport());
			Assert.Null(views.Error);
			Assert.Equal(0, views.Table.Rows.Count);
		}

		[Fact]
		public void Cancel_stops_the_running_work_and_drops_the_queued_ones()
		{
			var views = NewReport(DatabaseType.MySQL);
			// Cancel is called from the description callback when the retrieve step announces
			// itself, so the refresh stops there and the later queued steps never upload: no
			// dataset exists afterwards.
			views.OnDescription = text =>
				{
					if (text.StartsWith("Retrieving inventory data"))
						views.Cancel();
				};
			views.Run(v => v.FullRefresh(), 5);

			Assert.IsType<WorkFailedException>(views.Error);
			Assert.Contains(views.Problems, p => p.Message == "Operation canceled");
			Assert.Null(views.LastFullRefresh);
			Assert.Empty(new ForecastingClient(ApiKey, Endpoint.ToString()).ListDatasets());

			// the export stops before it writes
			views.OnDescription = text => { };
			views.Run(v => v.Retrieve());
			views.Run(v => v.Upload());
			views.Run(v => v.Download());
			// Canceling at the first 0% progress report must leave A-1's reorder_point NULL in the
			// database.
			views.OnProgress = percentage =>
				{
					if (percentage == 0)
						views.Cancel();
				};
			views.Run(v => v.Export());
			Assert.IsType<WorkFailedException>(views.Error);
			Assert.Equal(DBNull.Value, SkuTables.Scalar(DatabaseType.MySQL, "SELECT reorder_point FROM {0}skus WHERE sku_id = 'A-1'"));
		}

		[Fact]
		public void Edited_cells_are_checked_and_change_the_figures()
		{
			var views = NewReport(DatabaseType.MySQL);
			views.Run(v => v.Retrieve());
			views.Run(v => v.Upload());
			views.Run(v => v.Download());
			// Reset so that the IsChanged check at the end reflects only the edits below.
			views.IsChanged = false;

			// Refused: a service level above 1, a negative stock, and a lead time of half a day;
			// the tag error names the refused value, and a service level of 0.99 is accepted.
			Assert.True(views.Validate("A-1", SkuColumnNames.ServiceLevel, 1.5).Cancel);
			Assert.True(views.Validate("A-1", SkuColumnNames.StockOnHand, -1.0).Cancel);
			Assert.True(views.Validate("A-1", SkuColumnNames.LeadTime, TimeSpan.FromHours(12)).Cancel);
			var tags = views.Validate("A-1", SkuColumnNames.Tags, "hand-tools");
			Assert.True(tags.Cancel);
			Assert.Contains("hand-tools", tags.ErrorMessage);
			Assert.False(views.Validate("A-1", SkuColumnNames.ServiceLevel, 0.99).Cancel);

			// Captured before the edit so the test can show that a longer lead time raises it.
			var reorderPoint = (int) views.Row("A-1")[SkuColumnNames.ReorderPoint];
			views.Edit("A-1", SkuColumnNames.LeadTime, TimeSpan.FromDays(60));
			Assert.True((int) views.Row("A-1")[SkuColumnNames.ReorderPoint] > reorderPoint);
			// With no stock on hand there is no stock cover.
			views.Edit("A-1", SkuColumnNames.StockOnHand, DBNull.Value);
			Assert.True(views.Row("A-1").IsNull(SkuColumnNames.StockCover));
			views.Edit("B-2", SkuColumnNames.IsForecasted, false);
			Assert.False((bool) views.Row("B-2")[SkuColumnNames.IsForecasted]);
			Assert.True(views.IsChanged);
			// a SKU left out of the forecasts is no longer sent
			views.Run(v => v.Upload());
			// Only A-1 and C-3 remain as series in LSSC; the expected names are the SKU ids
			// without their hyphen.
			Assert.Equal(new[] {"A1", "C3"}, new ForecastingClient(ApiKey, Endpoint.ToString()).ListTimeSeries("LSSC").Select(t => t.Name).ToArray());
		}

		[Fact]
		public void Events_of_a_sku_are_edited_in_the_events_dialog()
		{
			var views = NewReport(DatabaseType.MySQL);
			views.Run(v => v.Retrieve());

			// the events come from the adapter: managing them says they can't be edited
			views.ManageEvents();
			Assert.Contains(views.Problems, p => p.Path == "Events");

			// Relative to today, so the event always lies in the future whatever day the test
			// runs.
			var starts = DateTime.Today.AddDays(30);
			// The dialog callback adds one event and returns true, as if the user confirmed it.
			views.EventsDialog = c =>
				{
					c.Add(new EventModel(starts, "sale", 1, DateTime.Today, new[] {"sale"}));
					return true;
				};
			EventValue[] edited = null;
			// EditEvents hands the dialog's result to the callback: exactly one event starting on
			// the chosen day, now also shown in A-1's Events cell.
			views.EditEvents("A-1", events => edited = events);

			Assert.Equal(starts, edited.Single().Time);
			Assert.Contains("sale", (string) views.Row("A-1")[SkuColumnNames.Events]);
			Assert.True(views.IsChanged);
		}

		[Fact]
		public void Save_and_open_give_back_the_settings_and_skus()
		{
			var views = NewReport(DatabaseType.MySQL);
			views.Run(v => v.Retrieve());
			views.Run(v => v.Upload());
			views.Run(v => v.Download());
			// Kept to compare column names and rows after reopening.
			var saved = views.Table;
			views.PathToAnswer = Path.Combine(_folder, "report.lssc");
			views.SaveAs();
			Assert.Equal(views.PathToAnswer, views.LastStorePath);
			// The API key must not be in the file, yet Configure after Open shows it again.
			Assert.DoesNotContain(ApiKey, File.ReadAllText(views.PathToAnswer));

			// New with the wizard canceled and no callback leaves an empty report, so Open has to
			// restore everything.
			views.FinishWizard = false;
			views.Wizard = null;
			views.New();
			Assert.Equal(0, views.Table.Rows.Count);
			views.Open();
			Assert.Null(views.OpenError);
			Assert.Equal(saved.Columns.Cast<DataColumn>().Select(c => c.ColumnName), views.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			// Rows are compared as their values joined with '|', the same rendering on both sides.
			Assert.Equal(saved.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)),
				views.Table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
			views.Configure();
			Assert.Equal(ApiKey, views.Connection.Password);
			Assert.Equal(6, views.ReportSettings.FuturePeriods);
			Assert.Equal(SkuTables.Settings(DatabaseType.MySQL).ConnectionString, views.AdapterSettings.ConnectionString);

			// Save writes to the same file; a connection string stored as plain text is read as is
			views.Save();
			var text = File.ReadAllText(views.PathToAnswer);
			var start = text.IndexOf("<connection-string>") + "<connection-string>".Length;
			// Replaces whatever lies between the connection-string tags with a plain value and
			// keeps the rest of the file.
			File.WriteAllText(views.PathToAnswer, text.Substring(0, start) + "Server=plain" + text.Substring(text.IndexOf("</connection-string>")));
			views.Open();
			Assert.Null(views.OpenError);
			views.Configure();
			Assert.Equal("Server=plain", views.AdapterSettings.ConnectionString);

			// a file that is not a report is refused; the open report stays
			views.PathToAnswer = Path.Combine(_folder, "other.xml");
			File.WriteAllText(views.PathToAnswer, "<other/>");
			// A file that isn't a report sets OpenError and leaves the three rows opened before.
			views.Open();
			Assert.NotNull(views.OpenError);
			Assert.Equal(3, views.Table.Rows.Count);
		}

		[Fact]
		public void Reorder_point_and_stock_cover_follow_the_safety_stock_formulas()
		{
			// Six points of 10 units each, seven days apart.
			var weeks = Enumerable.Range(0, 6).Select(i => new TimeValue {Time = new DateTime(2010, 1, 4).AddDays(7 * i), Value = 10}).ToArray();

			// two weeks of lead time: 20 units, plus 1.645 standard deviations of a 20% error over two periods
			Assert.Equal(20 + 0.2 * 20 * 1.6448536 / Math.Sqrt(2), SkuFormulas.GetReorderPoint(weeks, 0.2, TimeSpan.FromDays(14), 0.95), 4);
			// A service level of 0.5 has a normal quantile of 0, so no safety stock is added and
			// only the 20 units of demand remain. A level of 1 has an infinite quantile, hence the
			// infinite reorder point. With no lead time there is no demand to cover.
			Assert.Equal(20.0, SkuFormulas.GetReorderPoint(weeks, 0.2, TimeSpan.FromDays(14), 0.5), 6);
			Assert.Equal(0.0, SkuFormulas.GetReorderPoint(weeks, 0.2, TimeSpan.Zero, 0.95));
			Assert.Equal(double.PositiveInfinity, SkuFormulas.GetReorderPoint(weeks, 0.2, TimeSpan.FromDays(14), 1));

			// 25 units last two and a half weeks; without stock, none
			Assert.Equal(TimeSpan.FromDays(17.5), SkuFormulas.GetStockCover(25, weeks));
			Assert.Equal(TimeSpan.Zero, SkuFormulas.GetStockCover(0, weeks));
		}

		[Fact]
		public void A_work_logging_into_the_report_window_does_not_wait_for_the_window()
		{
			// the log box of the report window, as App.config and ReportForm join it to log4net
			Type appenderType = Type.GetType("Lokad.SafetyStock.Windows.TextBoxAppender, Lokad.SafetyStock.Windows", true);
			var box = new TextBox();
			// Reading Handle creates the box's window on this thread; the assert exists only to
			// force that read.
			Assert.NotEqual(IntPtr.Zero, box.Handle);
			// TextBox is a static property, hence the null target; the finally block resets it so
			// the box does not outlive the test.
			appenderType.GetProperty("TextBox").SetValue(null, box);
			try
			{
				var appender = (AppenderSkeleton) Activator.CreateInstance(appenderType);
				appender.Layout = new PatternLayout("%message");
				// The event is appended from another thread, as a job would log. IsBackground
				// keeps a blocked thread from holding the process open.
				var work = new Thread(() => appender.DoAppend(new LoggingEvent(GetType(), null, "work", Level.Info, "Work completed", null))) { IsBackground = true };
				work.Start();
				// the window's thread is busy and pumps no message meanwhile
				Assert.True(work.Join(TimeSpan.FromSeconds(5)));
				// Only after DoEvents runs the pending work does the box show the text.
				Application.DoEvents();
				Assert.Equal("Work completed", box.Text);
			}
			finally
			{
				appenderType.GetProperty("TextBox").SetValue(null, null);
			}
		}
	}
}
