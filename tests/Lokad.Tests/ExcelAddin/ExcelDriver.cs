using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using Lokad.Excel.SalesForecasting;
using Microsoft.Office.Core;
using Npgsql;
using Xunit;

namespace Lokad.Tests.ExcelAddin
{
	/// <summary>Plays Excel for the add-in: loads it into the stand-in Excel, clicks its buttons and works its dialogs.</summary>
	static class ExcelDriver
	{
		public const string Pg = "Host=127.0.0.1;Port=5432;Username=lokad;Password=lokad;Database=lokad;Search Path=exceladdin";

		/// <summary>An OpenBravo shop (needing its client as the option): Alpha sold 3 on even days ago, Beta 3 on odd ones, over 90 days.</summary>
		public static void CreateShop()
		{
			using (var connection = new NpgsqlConnection(Pg.Replace("Search Path=exceladdin", "")))
			{
				connection.Open();
				new NpgsqlCommand(@"DROP SCHEMA IF EXISTS exceladdin CASCADE; CREATE SCHEMA exceladdin; SET search_path TO exceladdin;
CREATE TABLE ad_client (ad_client_id INT, value VARCHAR(40));
CREATE TABLE m_product (m_product_id INT, ad_client_id INT, value VARCHAR(40), sku VARCHAR(40), name VARCHAR(60));
CREATE TABLE c_doctype (c_doctype_id INT, ad_client_id INT, docbasetype CHAR(3), name VARCHAR(60));
CREATE TABLE c_order (c_order_id INT, ad_client_id INT, c_doctype_id INT, isactive CHAR(1), issotrx CHAR(1), docstatus CHAR(2));
CREATE TABLE c_orderline (c_order_id INT, ad_client_id INT, m_product_id INT, isactive CHAR(1), qtyordered NUMERIC, datepromised TIMESTAMP);
INSERT INTO ad_client VALUES (1,'ACME');
INSERT INTO m_product VALUES (11,1,'1','A-1','Alpha'),(12,1,'2','B-2','Beta');
INSERT INTO c_doctype VALUES (1,1,'SOO','Standard Order');
INSERT INTO c_order SELECT d, 1, 1, 'Y', 'Y', 'CO' FROM generate_series(1, 90) d;
INSERT INTO c_orderline SELECT d, 1, 11 + d % 2, 'Y', 3, CURRENT_DATE - d + INTERVAL '10 hours' FROM generate_series(1, 90) d;", connection).ExecuteNonQuery();
			}
		}

		public static string Formula(string password, string provider = "OpenBravoPostgreSqlProvider")
		{
			return "=ForecastSales(\"demo@example.com\",\"" + password + "\",\"" + ForecastingServiceFixture.Url + "\",\"ExcelAddinTests-\",1,3,2,10,\"2001-01-01\",\""
				+ provider + "\",\"" + Pg + "\",\"ACME\")";
		}

		public static global::Excel.Application Load(out AddinImpl addin)
		{
			var excel = new global::Excel.Application();
			addin = new AddinImpl();
			Array custom = new object[0];
			addin.OnConnection(excel, ext_ConnectMode.ext_cm_Startup, addin, ref custom);
			return excel;
		}

		public static CommandBarButton[] Buttons(global::Excel.Application excel)
		{
			CommandBar bar = excel.CommandBars["Lokad"];
			return Enumerable.Range(1, bar.Controls.Count).Select(i => (CommandBarButton) bar.Controls[i]).ToArray();
		}

		/// <summary>
		/// Clicks a toolbar button; while it runs, each timer tick hands the form open last to the next step,
		/// which returns true once it has done its part.
		/// </summary>
		public static void Click(global::Excel.Application excel, string caption, params Func<Form, bool>[] steps)
		{
			int next = 0;
			var watch = Stopwatch.StartNew();
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += (s, e) =>
				{
					Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
					if (top != null && next < steps.Length && steps[next](top))
						next++;
					else if (top != null && watch.Elapsed.TotalSeconds > 60)
					{
						// a step that never comes: end the run (Cancel All, then Close) so the test fails instead of hanging
						Button cancel = top.Controls.Find("btnCancel", true).OfType<Button>().SingleOrDefault();
						top.BeginInvoke((Action) (() => { if (cancel != null) { cancel.PerformClick(); cancel.PerformClick(); } top.Close(); }));
					}
				};
				timer.Start();
				Buttons(excel).Single(b => b.Caption == caption).Execute();
			}
			Assert.Equal(steps.Length, next);
		}

		public static T Find<T>(Form form, string name) where T : Control
		{
			return (T) form.Controls.Find(name, true).Single();
		}

		/// <summary>Clicks the button of that name (or text) once the tick is over.</summary>
		public static bool Press(Form form, string name)
		{
			Button button = form.Controls.Find(name, true).OfType<Button>().SingleOrDefault()
				?? form.Controls.OfType<Button>().Single(b => b.Text == name);
			form.BeginInvoke((Action) button.PerformClick);
			return true;
		}

		/// <summary>The text of a message box (Mono's MessageBoxForm), null for any other form.</summary>
		public static string MessageText(Form form)
		{
			FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return text == null ? null : (string) text.GetValue(form);
		}

		/// <summary>Waits for the task progress window to reach its end state (button Close), runs the check and closes it.</summary>
		public static Func<Form, bool> AtEnd(Action<TaskProgressForm> check)
		{
			return f =>
			{
				var window = f as TaskProgressForm;
				if (window == null || Find<Button>(f, "btnCancel").Text != "Close")
					return false;
				check(window);
				return Press(f, "btnCancel");
			};
		}

		public static string[] Statuses(Form window)
		{
			return Find<ListView>(window, "detailsListCtrl").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
		}

		/// <summary>The cells in use as "A2 text" with {Yellow} or {Orange} after a coloured one.</summary>
		public static string[] Cells(global::Excel.Worksheet sheet)
		{
			return sheet.CellsInUse().Select(c => c.Address.Replace("$", "") + " " + c.Formula
				+ (Equals(c.Interior.Color, ExcelOMHelper.YellowColor) ? " {Yellow}" : Equals(c.Interior.Color, ExcelOMHelper.OrangeColor) ? " {Orange}" : "")).ToArray();
		}
	}
}
