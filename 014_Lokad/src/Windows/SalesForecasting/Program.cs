/*
 * Exits with a message when no .config file sits beside the executable; otherwise shows an
 * optional get-started form, then the sales report form.
 */
using System;
using System.Windows.Forms;
using Lokad.Windows.SalesForecasting.Properties;

namespace Lokad.Windows.SalesForecasting {
	static class Program {
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			if ( !System.IO.File.Exists (System.Windows.Forms.Application.ExecutablePath + ".config")) {
				MessageBox.Show("Configuration file is missing. Lokad.Windows.SalesForecasting will not be started.", Application.ProductName + " Error", MessageBoxButtons.OK);
				return;
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Application.Run blocks until the get-started form closes, so the report form opens
			// only after it.
			if (Settings.Default.ShowGetStarted)
				Application.Run(new GetStartedForm());
			
			Application.Run(new SalesReportForm());
		}
	}
}
