/*
 * Dialog that creates or edits the =ForecastSales(...) formula in Excel's active cell.
 * ShowSalesReport reads that cell, asks before replacing other content, and runs the form modally
 * inside a theming scope. On Load the form fills its lists, then its fields: from the add-in
 * settings when it starts with no formula, else by parsing the existing formula. Save validates
 * the fields and writes twelve arguments back to the active cell. The provider box is matched
 * against the GetSalesProviders() array by index, so the names shown must line up with that array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Lokad.Excel.SalesForecasting;
using Lokad.Excel.SalesForecasting.Properties;
using Lokad.Configuration;
using Lokad.Web.Services;
using Settings = Lokad.Excel.SalesForecasting.Properties.Settings;

namespace Lokad.Excel.SalesForecasting {
	public partial class SalesReportForm : Form {
		#region Private fields

		/// <summary>
		/// The active cell's ForecastSales formula, or empty when there is none or the user agreed
		/// to overwrite other content; on Load it decides between settings and parsing.
		/// </summary>
		readonly string forecastFormula = string.Empty;
		/// <summary>
		/// Set in InitializeControls before any field is filled, because
		/// salesProviderNameBox_SelectedValueChanged reads it once a provider gets selected.
		/// </summary>
		Adapter sfAdapter;
		object excelApplication;

		#endregion

		#region Public methods and constructors

		public SalesReportForm(object application, string formula) {
			excelApplication = application;
			forecastFormula = formula;
			InitializeComponent();
		}

		/// <summary>
		/// Returns true only when the dialog closed with OK, that is after Save wrote a formula;
		/// edit only chooses the wording of the overwrite question.
		/// </summary>
		public static bool ShowSalesReport(object application, bool edit) {
			var ret = DialogResult.Cancel;
			var formula = ExcelOMHelper.GetFormulaFromActiveCell(application);
			// The cell holds something other than a ForecastSales formula: any answer but No goes
			// on with an empty formula, so the form starts from settings and Save replaces that
			// content.
			if (!Utilities.IsStringEmpty(formula) && !ExcelOMHelper.IsForecastSalesFunction(formula)) {
				ret = Utilities.DisplayQuestion(edit ? Resources.QuestionWhenEditNonEmptyCell : Resources.QuestionWhenNewNonEmptyCell);
				if (DialogResult.No == ret) {
					return false;
				}
				formula = string.Empty;
			}
			// The scope spans the whole modal loop, so the dialog's controls are created while the
			// themed activation context is active.
			using (new EnableThemingInScope(true)) {
				using (var reportForm = new SalesReportForm(application, formula)) {
					reportForm.CenterToScreen();
					ret = reportForm.ShowDialog();
				}
			}
			return DialogResult.OK == ret;
		}

		private void cancelButton_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void SalesReportForm_Load(object sender, EventArgs e) {
			InitializeControls();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Lists come before values, because both initializers select a provider by its index in
		/// the filled box.
		/// </summary>
		private void InitializeControls() {
			sfAdapter = new Adapter(excelApplication);
			periodStartBox.Mask = GetMask(AddinSettings.GetInstance().ToLokadSettings().DateFormat);
			periodBox.Items.AddRange(AddinSettings.GetInstance().GetSalesPeriods());
			var providers = AddinSettings.GetInstance().GetSalesProviders();
			salesProviderNameBox.Items.AddRange(sfAdapter.GetSalesProviderNames(providers));
			if (Utilities.IsStringEmpty(forecastFormula)) {
				InitializeFromSettings();
			}
			else {
				InitializeFromFormula(forecastFormula);
			}
		}

		/// <summary>
		/// The argument positions must match those InitializeFromFormula reads back (0 user name to
		/// 11 option). An empty option becomes null, which PutFormulaToActiveCell writes as an
		/// empty last argument, e.g. ...,"conn",).
		/// </summary>
		private void saveButton_Click(object sender, EventArgs e) {
			if (ValidateArguments()) {
				object[] argumentList = {
					userNameEdit.Text,
					passwordBox.Text,
					wsUrlBox.Text,
					prefixBox.Text,
					(int)AddinSettings.GetInstance().ToLokadPeriod(periodBox.SelectedItem.ToString()),
					pastPeriodsBox.Value,
					futurePeriodsBox.Value,
					maxForecastingTasksBox.Value,
					periodStartBox.Text,
					AddinSettings.GetInstance().GetSalesProviders()[salesProviderNameBox.SelectedIndex],
					salesProviderConnectionStringBox.Text,
					salesProviderOptionBox.Text.Length > 0 ? salesProviderOptionBox.Text : null
				};
				ExcelOMHelper.PutFormulaToActiveCell(excelApplication, argumentList);
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Checks run in a fixed order and stop at the first failure, each showing its own message.
		/// Password, the period counts and the option are not checked.
		/// </summary>
		private bool ValidateArguments() {
			if (!ValidateTextBox(userNameEdit, Properties.Resources.UserName_mandatory_err)) return false;
			if (!ValidateTextBox(prefixBox, Properties.Resources.Prefix_mandatory_err)) return false;
			if (!ValidateTextBox(wsUrlBox, Properties.Resources.WSURL_mandatory_err)) return false;
			if (!ValidateComboBox(salesProviderNameBox, Properties.Resources.ProviderName_mandatory_err)) return false;
			if (!ValidateTextBox(salesProviderConnectionStringBox, Properties.Resources.ProviderConnectionString_mandatory_err)) return false;
			if (!ValidateComboBox(periodBox, Properties.Resources.Period_mandatory_err)) return false;
			if (!ValidatePeriodStart(periodStartBox.Text)) return false;
			return true;
		}

		private bool ValidateTextBox(TextBox ctrl, string message) {
			if (Utilities.IsStringEmpty(ctrl.Text)) {
				Utilities.DisplayError(message);
				return false;
			}
			return true;
		}

		private bool ValidateComboBox(ComboBox ctrl, string message) {
			if (ctrl.SelectedIndex < 0) {
				Utilities.DisplayError(message);
				return false;
			}
			return true;
		}

		private bool ValidatePeriodStart(string value) {
			if (Utilities.IsStringEmpty(value)) {
				Utilities.DisplayError(Properties.Resources.PeriodStart_mandatory_err);
				return false;
			}
			try {
				// Only whether the text parses matters. With DateFormat dd/MM/yyyy, "05/03/2008"
				// passes and "5/3/08" fails. The parsed date is discarded.
				DateTime.ParseExact(value, AddinSettings.GetInstance().ToLokadSettings().DateFormat, CultureInfo.CurrentCulture);
			}
			catch {
				Utilities.DisplayError(Properties.Resources.PeriodStart_incorrect_err);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Turns a date format into a MaskedTextBox mask: each letter becomes 0 (a required digit)
		/// and every other character is copied, so dd/MM/yyyy gives 00/00/0000.
		/// </summary>
		private string GetMask(string mask) {
			var ret = string.Empty;
			for (int i = 0; i < mask.Length; i++) {
				if (Char.IsLetter(mask[i])) {
					ret += "0";
				}
				else {
					ret += mask[i];
				}
			}
			return ret;
		}

		/// <summary>
		/// The provider comes from Settings.Default.SalesProviderName. A name missing from the list
		/// leaves the box unselected.
		/// </summary>
		private void InitializeFromSettings() {
			var settings = AddinSettings.GetInstance().ToLokadSettings();
			pastPeriodsBox.Value = settings.PastPeriods;
			futurePeriodsBox.Value = settings.FuturePeriods;
			maxForecastingTasksBox.Value = settings.MaxForecastingTasks;
			periodStartBox.Text = settings.PeriodStart.ToString(settings.DateFormat);
			userNameEdit.Text = settings.UserName;
			passwordBox.Text = settings.Password;
			wsUrlBox.Text = settings.WsUrl;
			prefixBox.Text = settings.SerieNamePrefix;
			periodBox.Text = AddinSettings.GetInstance().LokadPeriodToString(settings.Period);
			SelectSalesProvider(AddinSettings.GetInstance().GetSalesProviders(), Settings.Default.SalesProviderName);
		}

		/// <summary>
		/// ParseLokadFormula's list is read by position. Index 4 is the period as an integer, and
		/// index 11 may be null when the formula's option was empty.
		/// </summary>
		private void InitializeFromFormula(string formula) {
			var argumentList = AddinSettings.GetInstance().ParseLokadFormula(formula);
			userNameEdit.Text = argumentList[0].ToString();
			passwordBox.Text = argumentList[1].ToString();
			wsUrlBox.Text = argumentList[2].ToString();
			prefixBox.Text = argumentList[3].ToString();
			periodBox.Text = AddinSettings.GetInstance().LokadPeriodToString((Period)Convert.ToInt32(argumentList[4]));
			pastPeriodsBox.Value = Convert.ToInt32(argumentList[5]);
			futurePeriodsBox.Value = Convert.ToInt32(argumentList[6]);
			maxForecastingTasksBox.Value = Convert.ToInt32(argumentList[7]);
			periodStartBox.Text = argumentList[8].ToString();
			SelectSalesProvider(AddinSettings.GetInstance().GetSalesProviders(), argumentList[9].ToString());
			salesProviderConnectionStringBox.Text = argumentList[10].ToString();
			salesProviderOptionBox.Text = argumentList[11] != null ? argumentList[11].ToString() : "";
		}

		/// <summary>
		/// Matching is an exact string comparison. With no match the selection is left as it was,
		/// and on a fresh box that makes Save stop at the provider check.
		/// </summary>
		private void SelectSalesProvider(string[] salesProviders, string salesProviderName) {
			for (int i=0; i < salesProviders.Length; i++) {
				if(salesProviderName == salesProviders[i]) {
					salesProviderNameBox.SelectedIndex = i;
					return;
				}
			}
		}

		private void salesProviderNameBox_SelectedValueChanged(object sender, EventArgs e) {
			var connectionString = string.Empty;
			var applicationOption = string.Empty;
			var found = sfAdapter.GetProviderAttributes(AddinSettings.GetInstance().GetSalesProviders()[salesProviderNameBox.SelectedIndex], ref connectionString, ref applicationOption);
			// When the provider has no sample attributes, both labels show the
			// MissingMetaDataAttributeInfo text.
			if(!found) {
				connectionString = applicationOption = Resources.MissingMetaDataAttributeInfo;
			}
			sampleConnectionStringLabel.Text = connectionString;
			sampleApplicationOptionLabel.Text = applicationOption;
		}

		#endregion
	}
}
