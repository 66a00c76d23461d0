/*
 * Keeps a log history, newest entry first, in a form that hides instead of closing, so the history
 * survives. AppendLog only updates a buffer and sets a flag, and the timer copies the buffer into
 * the text box when that flag is set.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Lokad.Windows.SalesForecasting
{
	public partial class LogsForm : Form
	{
		StringBuilder logsBuilder;
		bool isLogsChanged;

		public LogsForm()
		{
			InitializeComponent();
			logsBuilder = new StringBuilder();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancelling the close and hiding keeps this instance and its text for later display.
			e.Cancel = true;
			base.OnClosing(e);
			this.Hide();
		}

		public void AppendLog(string log)
		{
			// Inserting at position 0 puts each new entry, with a header holding the current time,
			// above older ones.
			logsBuilder.Insert(0, "===== Date: {0} =====".Replace("{0}", DateTime.Now.ToString()) + Environment.NewLine + log + Environment.NewLine);
			isLogsChanged = true;
		}

		private void refreshTime_Tick(object sender, EventArgs e)
		{
			// Several appends between ticks cost a single text box update.
			if (isLogsChanged)
			{
				logsBox.Text = logsBuilder.ToString();
				isLogsChanged = false;
			}
		}
	}
}
