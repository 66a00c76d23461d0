/*
 * Collects the account credentials and business-application connection details, restores them from
 * application settings and saves them back, then checks both connections before closing. The
 * constructor fills the application list and then loads the saved values into the controls.
 * Pressing Go saves the values, disables the inputs, checks the account and then the application
 * connection, and shows one status label for the outcome. Every failure re-enables the inputs and
 * leaves the form open; only when both checks pass does the form close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Lokad.Configuration;
using Lokad.Data;

namespace Lokad.Windows.SalesForecasting
{
	public partial class GetStartedForm : Form
	{

		public GetStartedForm()
		{
			InitializeComponent();
			// Items must be added before the saved settings are loaded, because loading selects an
			// item by index, and that selection fires the handler that fills the sample labels.
			salesProviderNameBox.Items.AddRange(SalesProviderFactory.GetSalesProviderNames());
			UpdateFormWithLocalSettings();
		}

		void UpdateFormWithLocalSettings()
		{
			usernameBox.Text = SalesForecasting.Properties.Settings.Default.LokadUserName;
			passwordBox.Text = SalesForecasting.Properties.Settings.Default.LokadPassword;
			// The saved name is matched against GetSalesProviders, while the list shows
			// GetSalesProviderNames, so both arrays must list providers in the same order; if
			// nothing matches, the current selection is left as it was.
			var salesProviders = SalesProviderFactory.GetSalesProviders();
			for (int i = 0; i < salesProviders.Length; i++)
			{
				if (SalesForecasting.Properties.Settings.Default.SalesProviderName == salesProviders[i])
				{
					salesProviderNameBox.SelectedIndex = i;
					break;
				}
			}
			salesProviderConnectionStringBox.Text = SalesForecasting.Properties.Settings.Default.SalesProviderConnectionString;
			salesProviderOptionBox.Text = SalesForecasting.Properties.Settings.Default.SalesProviderOption;
		}

		void SaveUserSettings()
		{
			SalesForecasting.Properties.Settings.Default.LokadUserName = usernameBox.Text;
			SalesForecasting.Properties.Settings.Default.LokadPassword = passwordBox.Text;
			// With no selection an empty name is stored; otherwise the provider at the same index
			// as the selected item is stored.
			SalesForecasting.Properties.Settings.Default.SalesProviderName = salesProviderNameBox.SelectedIndex < 0 ? "" : SalesProviderFactory.GetSalesProviders()[salesProviderNameBox.SelectedIndex];
			SalesForecasting.Properties.Settings.Default.SalesProviderConnectionString = salesProviderConnectionStringBox.Text;
			SalesForecasting.Properties.Settings.Default.SalesProviderOption = salesProviderOptionBox.Text;
			SalesForecasting.Properties.Settings.Default.ShowGetStarted = showWindowNextTimeBox.Checked;
			SalesForecasting.Properties.Settings.Default.Save();
			// Reloading after Save makes the controls show the values as they were stored.
			UpdateFormWithLocalSettings();
		}

		private void showWindowNextTimeBox_CheckedChanged(object sender, EventArgs e)
		{
			// The choice is saved at once, so it holds even if Go is never pressed.
			SalesForecasting.Properties.Settings.Default.ShowGetStarted = showWindowNextTimeBox.Checked;
			SalesForecasting.Properties.Settings.Default.Save();
		}

		private void salesProviderNameBox_SelectedValueChanged(object sender, EventArgs e)
		{
			string sampleProviderCs;
			string sampleProviderOption;
			// The sample labels show the chosen provider's example values, and the option box is
			// enabled only when that provider has a non-empty sample option.
			SalesProviderFactory.GetProviderAttributes(SalesProviderFactory.GetSalesProviders()[salesProviderNameBox.SelectedIndex], out sampleProviderCs, out sampleProviderOption);
			sampleConnectionStringLabel.Text = sampleProviderCs;
			sampleProviderOptionLabel.Text = sampleProviderOption;
			salesProviderOptionBox.Enabled = !string.IsNullOrEmpty(sampleProviderOption);
		}

		private void createLokadAccountButton_Click(object sender, EventArgs e)
		{
			// Opens the page in the default browser.
			System.Diagnostics.Process.Start("http://app.vendor.example/CreateAccount.aspx");
		}

		private void connectionStringHelpButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.vendor.example/DesktopSetupGuide.ashx");
		}

		private void goButton_Click(object sender, EventArgs e)
		{
			// Settings are saved before any check runs, so they persist even when a check fails.
			SaveUserSettings();
			// Status labels from a previous attempt are hidden before the new checks run.
			lokadConnectionFailed.Visible = false;
			lokadConnectionSucceeded.Visible = false;
			internetConnectionFailed.Visible = false;
			commerceConnectionFailed.Visible = false;
			EnableControls(false);

			Settings localSettings = SalesForecasting.SettingsHelper.GetLocalSettings();

			var timeSeries = localSettings.GetNewTimeSeries();
			try
			{
				if (timeSeries.IsAuthenticated() == false)
				{
					lokadConnectionFailed.Visible = true;
					EnableControls(true);
					return;
				}
			}
			catch (System.Net.WebException)
			{
				// A WebException during the account check is reported as a network failure rather
				// than as bad credentials.
				internetConnectionFailed.Visible = true;
				EnableControls(true);
				return;
			}
			lokadConnectionSucceeded.Visible = true;

			try
			{
				// Any exception while building or checking the provider is reported the same way
				// as a rejected connection string.
				SalesProviderBase salesProvider = SalesProviderFactory.GetSalesProvider(localSettings);
				if (salesProvider.IsAuthenticated() == false)
				{
					commerceConnectionFailed.Visible = true;
					EnableControls(true);
					return;
				}
			}
			catch (Exception)
			{
				commerceConnectionFailed.Visible = true;
				EnableControls(true);
				return;
			}

			// Reached only when both the account check and the application check succeed.
			this.Close();
		}

		private void EnableControls(bool enabled)
		{
			usernameBox.Enabled = enabled;
			passwordBox.Enabled = enabled;
			salesProviderNameBox.Enabled = enabled;
			salesProviderConnectionStringBox.Enabled = enabled;
			salesProviderOptionBox.Enabled = enabled;
			showWindowNextTimeBox.Enabled = enabled;
			createLokadAccountButton.Enabled = enabled;
			connectionStringHelpButton.Enabled = enabled;
			goButton.Enabled = enabled;
		}
	}
}
