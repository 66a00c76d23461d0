/*
 * Drives the Excel add-in through ExcelDriver as a user would. It loads the add-in into an Excel
 * application object, clicks toolbar buttons and answers dialogs through timer-driven steps, then
 * checks cells, statuses, messages and settings. xUnit creates a new instance per test, so the
 * constructor rebuilds the shop schema before each one, and the class fixture supplies the
 * forecasting service URL. Several tests change process-wide state, such as add-in settings, the
 * PATH variable and the default web proxy. Some of them restore that state in finally blocks.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lokad.Excel.SalesForecasting;
using Lokad.Tests.ExcelAddin;
using Lokad.Web.Services;
using Microsoft.Office.Core;
using Xunit;
using static Lokad.Tests.ExcelAddin.ExcelDriver;
using AddinSettings = Lokad.Excel.SalesForecasting.Properties.Settings;
using Resources = Lokad.Excel.SalesForecasting.Properties.Resources;

namespace Lokad.Tests
{
	/// <summary>The Excel add-in loaded by the stand-in Excel, its buttons clicked and its dialogs worked as a user would.</summary>
	public class ExcelAddinTests : IClassFixture<ForecastingServiceFixture>
	{
		/// <summary>
		/// The first two header cells written one row below a formula.
		/// </summary>
		static readonly string[] Table = { "A2 Product name", "B2 Sku" };

		public ExcelAddinTests()
		{
			// Recreates the schema and its data, so every test starts from the same shop.
			CreateShop();
		}

		[Fact]
		public void Connecting_builds_the_toolbar_of_six_buttons_in_three_groups()
		{
			AddinImpl addin;
			var excel = Load(out addin);
			Assert.True(excel.CommandBars["Lokad"].Visible);
			// A leading | marks a button that begins a group: the first button alone, then three
			// data buttons, then the two formula buttons.
			Assert.Equal(new[] { "Lokad", "|Retrieve", "Upload", "Download", "|New UDF", "Edit UDF" },
				Buttons(excel).Select(b => (b.BeginGroup ? "|" : "") + b.Caption).ToArray());
			Assert.Equal(MsoButtonStyle.msoButtonIconAndCaption, Buttons(excel)[0].Style);
			// With these empty arguments the worksheet function returns its own name as text.
			Assert.Equal("ForecastSales()", addin.ForecastSales("", "", "", "", 1, 3, 2, 10, "", "", "", null));
		}

		[Fact]
		public void New_UDF_refuses_a_missing_field_then_writes_the_formula_that_Edit_UDF_reads_back()
		{
			AddinImpl addin;
			var excel = Load(out addin);
			// The new formula goes into the selected cell, which is then read back as the active
			// cell.
			excel.Worksheets[1].Range("B2").Select();
			// the login and the service come from the settings
			AddinSettings.Default["UserName"] = "demo@example.com";
			AddinSettings.Default["Password"] = "demo";
			AddinSettings.Default["WsUrl"] = ForecastingServiceFixture.Url;
			string refused = null;
			// Three steps run in order. First, pick the provider and save with the connection
			// string still empty. Second, acknowledge the refusal box. Third, fill period, past
			// periods, connection string and option, and save. The first step returns true only
			// once the provider's index is above zero.
			Click(excel, "New UDF",
				f => f is SalesReportForm && (Find<ComboBox>(f, "salesProviderNameBox").SelectedIndex =
					AddinSettings.Default.SalesProviders.Split(',').ToList().IndexOf("OpenBravoPostgreSqlProvider")) > 0 && Press(f, "saveButton"),
				f => (refused = MessageText(f)) != null && Press(f, "OK"),
				f =>
				{
					Find<ComboBox>(f, "periodBox").SelectedItem = "day";
					Find<NumericUpDown>(f, "pastPeriodsBox").Value = 3;
					Find<TextBox>(f, "salesProviderConnectionStringBox").Text = Pg;
					Find<TextBox>(f, "salesProviderOptionBox").Text = "ACME";
					return Press(f, "saveButton");
				});
			Assert.Equal(Resources.ProviderConnectionString_mandatory_err, refused);
			// The arguments not set in the dialog take the dialog's own defaults, including the
			// Excel- prefix.
			Assert.Equal("=ForecastSales(\"demo@example.com\",\"demo\",\"" + ForecastingServiceFixture.Url + "\",\"Excel-\",1,3,4,100,\"2001-01-01\",\"OpenBravoPostgreSqlProvider\",\""
				+ Pg + "\",\"ACME\")", excel.ActiveCell.Formula);

			string[] read = null;
			Click(excel, "Edit UDF", f =>
			{
				// Reads each field's displayed text, so the provider shows its display name rather
				// than its class name.
				read = new[] { "userNameEdit", "passwordBox", "wsUrlBox", "periodBox", "pastPeriodsBox", "salesProviderNameBox", "salesProviderConnectionStringBox", "salesProviderOptionBox" }
					.Select(n => f.Controls.Find(n, true)[0].Text).ToArray();
				return Press(f, "cancelButton");
			});
			Assert.Equal(new[] { "demo@example.com", "demo", ForecastingServiceFixture.Url, "day", "3", "OpenBravo under PostgreSQL", Pg, "ACME" }, read);
		}

		[Fact]
		public void Tasks_read_a_password_with_a_comma_and_a_quote_and_the_start_in_the_date_format_set()
		{
			string format = AddinSettings.Default.DateFormat;
			AddinSettings.Default["DateFormat"] = "dd/MM/yyyy";
			try
			{
				// The password holds a comma and a quote, so arguments must be split only outside
				// quotes. The start is rewritten in the set format, which must be read day first.
				var settings = Lokad.Excel.SalesForecasting.AddinSettings.GetInstance().ToLokadSettings(Formula("de,\"mo").Replace("2001-01-01", "05/01/2001"));
				Assert.Equal("de,\"mo", settings.Password);
				Assert.Equal(3, settings.PastPeriods);
				Assert.Equal(new DateTime(2001, 1, 5), settings.PeriodStart);
			}
			finally
			{
				AddinSettings.Default["DateFormat"] = format;
			}
		}

		[Fact]
		public void A_button_whose_action_failed_answers_the_next_click()
		{
			// no browser on the PATH: opening the web site fails, at each click
			string path = Environment.GetEnvironmentVariable("PATH");
			// PATH points at a folder with no browser, so opening the site fails.
			Environment.SetEnvironmentVariable("PATH", Path.Combine(Path.GetTempPath(), "ExcelAddinTests-no-browser"));
			try
			{
				AddinImpl addin;
				var excel = Load(out addin);
				// A second click must fail as well, which shows the button still runs its action
				// after a failed one.
				Assert.NotNull(Record.Exception(() => Click(excel, "Lokad")));
				Assert.NotNull(Record.Exception(() => Click(excel, "Lokad")));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void Retrieve_writes_the_sales_history_below_each_formula_of_each_sheet_in_yellow()
		{
			AddinImpl addin;
			var excel = Load(out addin);
			string warning = null;
			// With no formula in the workbook, Retrieve only shows a warning box.
			Click(excel, "Retrieve", f => (warning = MessageText(f)) != null && Press(f, "OK"));
			Assert.Equal(Resources.WorkbookHasnoLokadFunctions, warning);

			excel.Worksheets[1].Range("A1").Formula = Formula("any");
			excel.Worksheets[2].Range("C5").Formula = Formula("any");
			// A formula of another function gets no task; only the two function cells get a
			// status.
			excel.Worksheets[2].Range("A1").Formula = "=SUM(B1:B3)";
			string[] statuses = null;
			Click(excel, "Retrieve", AtEnd(w => statuses = Statuses(w)));
			// Sorted, because the order of the tasks is not asserted here.
			Assert.Equal(new[] { "Sheet1!$A$1 Done", "Sheet2!$C$5 Done" }, statuses.OrderBy(s => s).ToArray());

			// the last three days: Alpha sold two days ago, Beta one and three days ago; no forecast asked
			string[] cells = Cells(excel.Worksheets[1]);
			// The header starts one row below the formula; the three cells after its first two are
			// skipped before the product rows.
			Assert.Equal(Table, cells.Skip(1).Take(2));
			// Each product row holds name, sku and the three daily totals, each coloured yellow.
			Assert.Equal(new[] { "A3 Alpha", "B3 A-1", "C3 0 {Yellow}", "D3 3 {Yellow}", "E3 0 {Yellow}", "A4 Beta", "B4 B-2", "C4 3 {Yellow}", "D4 0 {Yellow}", "E4 3 {Yellow}" },
				cells.Skip(6).ToArray());
			// On the second sheet the header starts one row below C5, at C6.
			Assert.Equal("C6 Product name", Cells(excel.Worksheets[2])[2]);
		}

		[Fact]
		public void Upload_sends_the_series_and_reports_a_wrong_password_and_a_failing_source_as_errors()
		{
			AddinImpl addin;
			var excel = Load(out addin);
			excel.Worksheets[1].Range("A1").Formula = Formula("demo");
			// Three formulas: a good one, one with a wrong password, and one naming an unknown
			// provider.
			excel.Worksheets[1].Range("A20").Formula = Formula("wrong");
			excel.Worksheets[1].Range("A30").Formula = Formula("demo", "NoSuchProvider");
			string[] statuses = null, errors = null;
			Click(excel, "Upload", AtEnd(w =>
			{
				statuses = Statuses(w);
				errors = Find<ListView>(w, "errorsListCtrl").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
			}));
			// The order is asserted exactly, with both errors listed before the completed task.
			Assert.Equal(new[] { "Sheet1!$A$20 Error", "Sheet1!$A$30 Error", "Sheet1!$A$1 Done" }, statuses);
			Assert.Equal("Sheet1!$A$20 " + Resources.Lokad_Authentication_Failed_Msg, errors[0]);
			Assert.Contains("authentication failed", errors[0]);
			Assert.Contains("Unknown sales provider: NoSuchProvider", errors[1]);

			// Queries the service directly to check that both series uploaded under the formula's
			// prefix exist among all its series.
			var service = new TimeSeries { Url = ForecastingServiceFixture.Url, AuthHeaderValue = new AuthHeader { UserName = "demo@example.com", Password = "demo" } };
			Assert.Subset(service.GetAllSerieNames().ToHashSet(), new[] { "ExcelAddinTests-1", "ExcelAddinTests-2" }.ToHashSet());
		}

		[Fact]
		public void Download_writes_the_history_in_yellow_and_the_forecasts_in_orange()
		{
			AddinImpl addin;
			var excel = Load(out addin);
			excel.Worksheets[1].Range("B3").Formula = Formula("demo");
			// Uploads first, so the service holds the series to forecast.
			Click(excel, "Upload", AtEnd(w => { }));
			string[] statuses = null;
			Click(excel, "Download", AtEnd(w => statuses = Statuses(w)));
			Assert.Equal(new[] { "Sheet1!$B$3 Done" }, statuses);

			string[] cells = Cells(excel.Worksheets[1]);
			// One formula cell, seven header cells, and two product rows of seven cells each
			// (name, sku, three history values, two forecasts): 1 + 7 + 14 = 22.
			Assert.Equal(1 + 7 + 2 * 7, cells.Length);
			Assert.Equal(new[] { "B5 Alpha", "C5 A-1", "D5 0 {Yellow}", "E5 3 {Yellow}", "F5 0 {Yellow}" }, cells.Skip(8).Take(5).ToArray());
			// The two cells after Alpha's history, in columns G and H, are numbers coloured
			// orange.
			Assert.All(cells.Skip(13).Take(2), c => Assert.Matches(@"^[GH]5 [0-9.]+ \{Orange\}$", c));
		}

		[Fact]
		public void The_task_window_shows_details_copies_the_errors_and_cancels_the_tasks_left()
		{
			AddinImpl addin;
			var excel = Load(out addin);
			// Three formulas with a wrong password, ten rows apart.
			for (int row = 1; row <= 3; row++)
				excel.Worksheets[1].Range("A" + row * 10).Formula = Formula("wrong");
			string[] details = null;
			// The first step opens the details while the tasks run. The last step waits for the
			// end, reads the button caption and tab visibility, switches to the errors tab and
			// copies them.
			Click(excel, "Upload",
				f => f is TaskProgressForm && Press(f, "showDetailsBtn"),
				AtEnd(w =>
				{
					details = new[] { Find<Button>(w, "showDetailsBtn").Text, Find<TabControl>(w, "detailsTabCtrl").Visible.ToString() };
					Find<TabControl>(w, "detailsTabCtrl").SelectedIndex = 1;
					Find<Button>(w, "copyErrorsBtn").PerformClick();
				}));
			Assert.Equal(new[] { Resources.DetailsShowCaption, "True" }, details);
			string copied = Clipboard.GetText();
			Assert.Contains("Formula in cell: Sheet1!$A$20\r\n" + Resources.Lokad_Authentication_Failed_Msg, copied);
			// The copied text split on ===== and halved must give three, one per failed formula.
			Assert.Equal(3, copied.Split(new[] { "=====" }, StringSplitOptions.None).Length / 2);

			for (int row = 1; row <= 3; row++)
				excel.Worksheets[1].Range("A" + row * 10).Formula = Formula("demo");
			string[] statuses = null;
			// Cancel is pressed as soon as the window appears, so the last task is stopped and
			// nothing is written below A30.
			Click(excel, "Download", f => f is TaskProgressForm && Press(f, "btnCancel"), AtEnd(w => statuses = Statuses(w)));
			Assert.Equal("Sheet1!$A$30 Stopped", statuses.Last());
			Assert.DoesNotContain(Cells(excel.Worksheets[1]), c => c.StartsWith("A31"));
		}

		[Fact]
		public void The_Lokad_button_opens_the_web_site()
		{
			// this machine's browser for the site: a program found on the PATH under the URL's own name
			string folder = Path.Combine(Path.GetTempPath(), "ExcelAddinTests-browser");
			// The URL itself becomes a relative path under the folder, with // collapsed so it
			// forms nested folders. The script writes the path it was started under to opened.txt.
			string browser = Path.Combine(folder, Resources.LokadMainUrl.Replace("//", "/"));
			string opened = Path.Combine(folder, "opened.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(browser));
			File.WriteAllText(browser, "#!/bin/sh\necho \"$0\" > " + opened + "\n");
			File.Delete(opened);
			System.Diagnostics.Process.Start("chmod", "+x \"" + browser + "\"").WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			// A colon-separated PATH puts the fake browser ahead of everything else.
			Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
			try
			{
				AddinImpl addin;
				Click(Load(out addin), "Lokad");
				// Polls for up to five seconds for the script to have run.
				for (int i = 0; i < 50 && !File.Exists(opened); i++)
					Thread.Sleep(100);
				Assert.Equal(Path.Combine(folder, Resources.LokadMainUrl), File.ReadAllText(opened).Trim());
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void Startup_checks_the_PAD_file_and_tells_of_a_newer_version_only()
		{
			// A version newer than the add-in must be announced, and an older one must not.
			foreach (string latest in new[] { "9.0.0.0", "0.9" })
			{
				var listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				IWebProxy proxy = WebRequest.DefaultWebProxy;
				// Web requests go through a proxy at a free local port, where ServePad answers the
				// first request with a PAD file.
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port);
				var served = new Thread(() => ServePad(listener, latest)) { IsBackground = true };
				served.Start();
				try
				{
					// Backdates the last check past the interval, so startup checks again.
					AddinSettings.Default.LastVersionCheck = DateTime.Now.AddDays(-AddinSettings.Default.DaysBetweenVersionCheck - 1);
					DateTime started = DateTime.Now.AddSeconds(-1);
					AddinImpl addin;
					Load(out addin);
					Array custom = new object[0];
					addin.OnStartupComplete(ref custom);
					string told = null;
					// Loops until the check stamps LastVersionCheck or ten seconds pass, closing
					// any message box on the way and keeping its text.
					for (int i = 0; i < 100 && AddinSettings.Default.LastVersionCheck < started; i++)
					{
						Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => MessageText(f) != null);
						if (box != null)
						{
							told = MessageText(box);
							Press(box, "OK");
						}
						Thread.Sleep(100);
					}
					Assert.True(AddinSettings.Default.LastVersionCheck >= started);
					// The message names the current version and the newer one.
					Assert.Equal(latest == "9.0.0.0" ? string.Format(Resources.NewVersionMessage, "1.0.0.0", latest) : null, told);
				}
				finally
				{
					WebRequest.DefaultWebProxy = proxy;
					listener.Stop();
				}
			}
		}

		static void ServePad(TcpListener listener, string version)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			using (NetworkStream stream = client.GetStream())
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				// Reads the request headers up to the blank line, then sends one HTTP/1.0 answer
				// and closes the connection.
				while (reader.ReadLine() != "") { }
				string pad = "<XML_DIZ_INFO><Program_Info><Program_Version>" + version + "</Program_Version></Program_Info></XML_DIZ_INFO>";
				// Content-Length uses the character count, which equals the byte count because
				// ASCII encodes one byte per character.
				byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + pad.Length + "\r\n\r\n" + pad);
				stream.Write(answer, 0, answer.Length);
			}
		}

		[Fact]
		public void The_installer_adds_the_add_in_to_Excel_under_its_ProgId_and_installs_it()
		{
			// The ProgId names the Excel application type, and the add-in is then expected among
			// Excel's add-ins under the class's full name, marked installed.
			AddinSettings.Default["ExcelProgId"] = "Excel.Application, Excel";
			new AutomationAddinInstaller().Install(new Hashtable());
			global::Excel.AddIn added = new global::Excel.Application().AddIns["Lokad.Excel.SalesForecasting.AddinImpl"];
			Assert.NotNull(added);
			Assert.True(added.Installed);
		}
	}
}
