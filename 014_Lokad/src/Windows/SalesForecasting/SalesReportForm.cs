using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Lokad.Data;

namespace Lokad.Windows.SalesForecasting
{
	/// <summary>
	/// Main window: the sales history read from the business application, a page of products at a time,
	/// with the forecasts of the web service beside it once asked for. Every work is written to the logs.
	/// </summary>
	public partial class SalesReportForm : Form
	{
		const int PageSize = 50;

		// The data source keeps what it read from the application: the next pages come from memory.
		SalesDataSource dataSource;
		LogsForm logsForm = new LogsForm();
		int startRowIndex;
		int productCount;
		bool includeForecasts;
		bool insufficientSubscriptionPlan;

		public SalesReportForm()
		{
			InitializeComponent();
		}

		private void SalesReportForm_Load(object sender, EventArgs e)
		{
			ShowSales(0, false);
		}

		void ShowSales(int start, bool forecasts)
		{
			startRowIndex = start;
			includeForecasts = forecasts;
			RunWork(false, forecasts ? "Loading sales and forecasts" : "Loading sales");
		}

		void RunWork(bool upload, string description)
		{
			EnableControls(false);
			statusLabel.Text = description + "...";
			logsForm.AppendLog(statusLabel.Text);
			worker.RunWorkerAsync(upload);
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			if (dataSource == null)
				dataSource = new SalesDataSource(SettingsHelper.GetLocalSettings());
			if ((bool)e.Argument)
				dataSource.UploadDailySales(worker);
			else
				e.Result = dataSource.Select(includeForecasts, PageSize, startRowIndex, out insufficientSubscriptionPlan, worker);
		}

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			progressBar.Value = 0;
			if (e.Error != null)
			{
				productCount = 0;
				EnableControls(true);
				statusLabel.Text = "Failed: " + e.Error.Message;
				logsForm.AppendLog(e.Error.ToString());
				return;
			}
			if (e.Result == null)
			{
				EnableControls(true);
				statusLabel.Text = "Daily sales uploaded.";
				logsForm.AppendLog(statusLabel.Text);
				return;
			}

			DataTable table = (DataTable)e.Result;
			salesGrid.DataSource = table;
			// Product name, Sku and the past periods come first; the forecasts follow them.
			for (int i = 2 + Properties.Settings.Default.LokadPastPeriods; i < salesGrid.Columns.Count; i++)
				salesGrid.Columns[i].DefaultCellStyle.BackColor = Color.Moccasin;

			productCount = dataSource.SelectCount(includeForecasts);
			EnableControls(true);
			statusLabel.Text = string.Format("Products {0}-{1} of {2}", Math.Min(startRowIndex + 1, productCount), startRowIndex + table.Rows.Count, productCount);
			if (insufficientSubscriptionPlan)
				statusLabel.Text += ". Forecasts are not included in your subscription plan.";
			logsForm.AppendLog(statusLabel.Text);
		}

		private void previousButton_Click(object sender, EventArgs e)
		{
			ShowSales(Math.Max(0, startRowIndex - PageSize), includeForecasts);
		}

		private void nextButton_Click(object sender, EventArgs e)
		{
			ShowSales(startRowIndex + PageSize, includeForecasts);
		}

		private void forecastsButton_Click(object sender, EventArgs e)
		{
			ShowSales(startRowIndex, true);
		}

		private void uploadButton_Click(object sender, EventArgs e)
		{
			RunWork(true, "Uploading daily sales");
		}

		private void logsButton_Click(object sender, EventArgs e)
		{
			logsForm.Show();
			logsForm.Activate();
		}

		private void getStartedButton_Click(object sender, EventArgs e)
		{
			using (GetStartedForm form = new GetStartedForm())
				form.ShowDialog(this);
			// The connection may have changed: read the application again.
			dataSource = null;
			ShowSales(0, false);
		}

		void EnableControls(bool enabled)
		{
			previousButton.Enabled = enabled && startRowIndex > 0;
			nextButton.Enabled = enabled && startRowIndex + PageSize < productCount;
			forecastsButton.Enabled = enabled;
			uploadButton.Enabled = enabled;
			getStartedButton.Enabled = enabled;
		}
	}
}
