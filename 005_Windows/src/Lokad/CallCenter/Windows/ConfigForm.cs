/*
 * Runs a multi-page configuration wizard that edits three things: a service connection (key and
 * endpoint), report settings and call-log adapter settings. Execute points the binding sources at
 * the settings objects and shows the dialog. The designer bindings then copy values between
 * controls and those objects, with FormatValue and ParseValue converting service level and the
 * durations. Moving forward off the report or adapter page runs a validator that steps the
 * requested page index back on failure. Closing raises FinishConfiguration or CancelConfiguration
 * depending on DialogResult, then saves application settings.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Lokad.Api;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.Client;
using Lokad.Client.Async;
using Lokad.Client.Forms;
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.Shared.Forms;
using Lokad.Windows.Forms;

namespace Lokad.CallCenter.Windows
{
	public class ConfigForm : Form, ICalcConfigView
	{
		/// <summary>
		/// Fixed login placed in the hidden user-name box, both at design time and in
		/// BindConnection. The user types only the API key, and GetConnection sends this value as
		/// the user name.
		/// </summary>
		const string AuthWithKeyLogin = "auth-with-key@sollevik.com";
		/// <summary>
		/// Passed to ShowDialog and supplies the Viewspace for the connection-test process view.
		/// The parameterless constructor leaves it null.
		/// </summary>
		readonly ReportForm _owner;

		#region Designer

		private ErrorProvider settingsErrorProvider;
		private IContainer components;

		#endregion

		/// <summary>
		/// Format handler for the queue-setting bindings. It runs when a settings value is pushed
		/// into a NumericUpDown, and the binding's BindingField names the property, which picks the
		/// conversion in FormatValue.
		/// </summary>
		void ValueFormatting(object sender, ConvertEventArgs e)
		{
			var propertyName = ((Binding) sender).BindingMemberInfo.BindingField;
			var unformattedValue = e.Value;
			e.Value = FormatValue(propertyName, unformattedValue);
		}

		/// <summary>
		/// Runs when a control value is written back to the report settings, converting through
		/// ParseValue with the same property name.
		/// </summary>
		void ValueParsing(object sender, ConvertEventArgs e)
		{
			var propertyName = ((Binding) sender).BindingMemberInfo.BindingField;
			var formattedPropertyValue = e.Value;
			e.Value = ParseValue(propertyName, formattedPropertyValue);
		}

		/// <summary>
		/// Converts a stored value to what a NumericUpDown shows, as a decimal because that is the
		/// control's Value type. ServiceLevel is held as a fraction and shown as a percentage
		/// rounded to two places, so 0.8 becomes 80. The three durations are TimeSpans shown as
		/// total seconds, so 1 min 30 s becomes 90. Other properties pass through, and the casts
		/// throw if the value is not a double or TimeSpan.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Int32.Parse(System.String,System.Globalization.NumberStyles,System.IFormatProvider)")]
		public object FormatValue(string propertyName, object unformattedValue)
		{
			switch (propertyName)
			{
				case "ServiceLevel":
					var slevel = (double)unformattedValue;
					return (decimal)Math.Round(slevel * 100.0, 2);
				case "AverageSpeedOfAnswer":
				case "AverageCallDuration":
				case "AverageWrapUpDuration":
					var time = (TimeSpan) unformattedValue;
					return (decimal) time.TotalSeconds;
			}
			return unformattedValue;
		}

		/// <summary>
		/// Inverse of FormatValue. Null or empty input gives 0.0 or a zero TimeSpan instead of an
		/// error. Unparseable text throws ArgumentException with the WrongFormat message, and other
		/// properties pass through unchanged.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Int32.Parse(System.String,System.Globalization.NumberStyles,System.IFormatProvider)")]
		public object ParseValue(string propertyName, object formattedPropertyValue)
		{
			switch(propertyName)
			{
				case "ServiceLevel":
					if (formattedPropertyValue == null || string.IsNullOrEmpty(formattedPropertyValue.ToString()))
					{
						return 0.0;
					}
					double serviceLevel;
					// Parsed with the current culture, so the decimal separator follows that
					// culture.
					if (!double.TryParse(formattedPropertyValue.ToString(),
										 NumberStyles.Number, CultureInfo.CurrentCulture, out serviceLevel))
					{
						throw new ArgumentException(Properties.Resources.WrongFormat);
					}
					// Percent back to fraction: 85 becomes 0.85.
					return serviceLevel / 100.0;
				case "AverageSpeedOfAnswer":
				case "AverageCallDuration":
				case "AverageWrapUpDuration":

					if(formattedPropertyValue == null || string.IsNullOrEmpty(formattedPropertyValue.ToString()))
					{
						return new TimeSpan();
					}
					int secondCount;
					// NumberStyles.Number allows a decimal point and group separators, so "90.00"
					// parses as 90 and "90.5" fails, giving whole seconds only.
					if(!int.TryParse(formattedPropertyValue.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out secondCount))
					{
						throw new ArgumentException(Properties.Resources.WrongFormat);
					}
					return new TimeSpan(0, 0, 0, secondCount);
			}
			return formattedPropertyValue;
		}

		void browseButton_Click(object sender, EventArgs e)
		{
			// Cleared so the dialog opens without the previous selection.
			openFileDialog.FileName = string.Empty;
			if(DialogResult.OK == openFileDialog.ShowDialog(this))
			{
				// Sets both the text box and the settings object, so the chosen path reaches
				// AdapterSettings without waiting for the text box binding to write it back.
				_adapterConnection.Text = openFileDialog.FileName;
				_adapterSettings.ConnectionString = openFileDialog.FileName;
			}
		}

		/// <summary>
		/// Event raised when user click on cancel button
		/// </summary>
		public event EventHandler CancelConfiguration;

		/// <summary>
		/// Event raised when configuration is finished
		/// </summary>
		public event EventHandler FinishConfiguration;

		Lokad.Windows.Forms.Wizard wizard;
		Lokad.Windows.Forms.WizardPage wizardPage0startContainer;
		Lokad.Windows.Forms.WizardPage wizardPage1LokadSettings;
		Lokad.Windows.Forms.WizardPage wizardPage2ReportSettings;
		Lokad.Windows.Forms.WizardPage wizardPage3AdapterType;
		Lokad.Windows.Forms.WizardPage wizardPage4AdapterSettings;
		Lokad.Windows.Forms.WizardPage wizardPage5endContainer;
		Lokad.Windows.Forms.InfoPage startInfoPage;
		Lokad.Windows.Forms.InfoPage endInfoPage;

		Lokad.Windows.Forms.Header header1LokadSettings;
		Lokad.Windows.Forms.Header header2ReportSettings;
		Lokad.Windows.Forms.Header header3adapterType;
		Lokad.Windows.Forms.Header header4AdapterSettings;
		System.Windows.Forms.TextBox _password;
		System.Windows.Forms.TextBox _username;
		System.Windows.Forms.Label passwordLabel;
		System.Windows.Forms.Label UserNameLabel;
		System.Windows.Forms.Label periodStartLabel;
		System.Windows.Forms.Label futurePeriodsLabel;
		System.Windows.Forms.Label pastPeriodsLabel;
		System.Windows.Forms.Label periodLabel;
		System.Windows.Forms.NumericUpDown _pastPeriods;
		System.Windows.Forms.NumericUpDown _futurePeriods;
		System.Windows.Forms.ComboBox _period;
		System.Windows.Forms.BindingSource reportSettingsBindingSource;
		System.Windows.Forms.Label advancedReportSettingsLabel;
		System.Windows.Forms.Label noLokadAccountLabel;
		System.Windows.Forms.Label noLokadAccountBisLabel;
		System.Windows.Forms.LinkLabel signupLinkLabel;
		System.Windows.Forms.Button helpButton;
		System.Windows.Forms.Button _testLokadConnection;
		System.Windows.Forms.Label adapterTypeLabel;
		System.Windows.Forms.ComboBox adapterTypeComboBox;
		System.Windows.Forms.Label adapterDescriptionLabel;

		System.Windows.Forms.LinkLabel adapterRequestLink;
		System.Windows.Forms.Label adapterSupportLabel;
		System.Windows.Forms.Label connectionStringHelp;
		System.Windows.Forms.TextBox _adapterConnection;
		System.Windows.Forms.Label connectionStringLabel;
		System.Windows.Forms.Label connectionOptionHelp;
		System.Windows.Forms.TextBox _adapterOptions;
		System.Windows.Forms.Label connectionOptionLabel;
		System.Windows.Forms.CheckBox displayConfigAtStartupBox;
		System.Windows.Forms.Label testConnectionStringLabel;
		System.Windows.Forms.PictureBox testConnectionStringPictureBox;
		System.Windows.Forms.Button testConnectionStringButton;
		System.Windows.Forms.DateTimePicker _dayStart;
		System.Windows.Forms.DateTimePicker _dayEnd;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.BindingSource adapterSettingsBindingSource;
		System.Windows.Forms.BindingSource configViewBindingSource;
		Lokad.Windows.Forms.WizardPage wizardPageQueueSettings;
		Lokad.Windows.Forms.Header header5queueSettings;
		System.Windows.Forms.NumericUpDown wraoUpDurationUpDown;
		System.Windows.Forms.NumericUpDown speedOfAnswerUpDown;
		System.Windows.Forms.Label wrapUpDurationUpDown;
		System.Windows.Forms.Label speedOfAnswerLabel;
		System.Windows.Forms.NumericUpDown averageCallDurationUpDown;
		System.Windows.Forms.NumericUpDown serviceLevelUpDown;
		System.Windows.Forms.Label averageCallDurationLabel;
		System.Windows.Forms.Label serviceLevelLabel;
		System.Windows.Forms.Button browseButton;
		System.Windows.Forms.OpenFileDialog openFileDialog;
		System.Windows.Forms.ComboBox _server;
		System.Windows.Forms.Label advancedLokadSettingLabel;
		System.Windows.Forms.Label label2;
		System.Windows.Forms.Label label3;
		System.Windows.Forms.Label label4;
		IReportSettings _reportSettings;
		CallLogsAdapterSettings _adapterSettings;
		/// <summary>
		/// Each validator pairs controls with the property they edit and reports rule failures
		/// through settingsErrorProvider. They are built after InitializeComponent because the
		/// controls must exist first.
		/// </summary>
		readonly Validator<ServiceConnection> _settingsValidator;
		readonly Validator<CallLogsAdapterSettings> _adapterValidator;
		readonly Validator<IReportSettings> _reportValidator;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigForm"/> class.
		/// </summary>
		public ConfigForm()
		{
			// Default objects the wizard edits unless the ReportSettings or AdapterSettings
			// properties replace them before Execute.
			_reportSettings = new ReportSettings();
			_adapterSettings = new CallLogsAdapterSettings();
			InitializeComponent();

			// The settings objects must already exist here, because setting the data source or
			// selected item can raise SelectedIndexChanged, whose handler passes AdapterSettings
			// to a factory.
			adapterTypeComboBox.DataSource = CallLogsAdapterFactoryCollection.Default;

			// Requires at least one factory, or Items[0] throws.
			adapterTypeComboBox.SelectedItem = adapterTypeComboBox.Items[0];

			// The designer creates these Value bindings, and indexing DataBindings["Value"] needs
			// them to exist. Attaching the handlers routes every queue box through FormatValue and
			// ParseValue.
			serviceLevelUpDown
				.DataBindings["Value"].Format += ValueFormatting;
			serviceLevelUpDown
				.DataBindings["Value"].Parse += ValueParsing;

			averageCallDurationUpDown
				.DataBindings["Value"].Format += ValueFormatting;
			averageCallDurationUpDown
				.DataBindings["Value"].Parse += ValueParsing;

			speedOfAnswerUpDown
				.DataBindings["Value"].Format += ValueFormatting;
			speedOfAnswerUpDown
				.DataBindings["Value"].Parse += ValueParsing;

			wraoUpDurationUpDown
				.DataBindings["Value"].Format += ValueFormatting;
			wraoUpDurationUpDown
				.DataBindings["Value"].Parse += ValueParsing;

			_settingsValidator = new Validator<ServiceConnection>(_username, settingsErrorProvider).
				Bind(_username, x => x.Username).
				Bind(_password, x => x.Password).
				Bind(_server, x => x.Endpoint);

			_adapterValidator = new Validator<CallLogsAdapterSettings>(_adapterConnection, settingsErrorProvider).
				Bind(_adapterConnection, x => x.ConnectionString).
				Bind(_adapterOptions, x => x.ConnectionOption);

			_reportValidator = new Validator<IReportSettings>(_period, settingsErrorProvider).
				Bind(_period, x => x.Period).
				Bind(_pastPeriods, x => x.PastPeriods).
				Bind(_futurePeriods, x => x.FuturePeriods).
				Bind(_dayStart, x => x.DayStart).
				Bind(_dayEnd, x => x.DayEnd);

			// Server items are UriViewBinding objects added in BindConnection: Name is displayed
			// and Url is the value.
			_server.DisplayMember = "Name";
			_server.ValueMember = "Url";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigForm"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public ConfigForm(ReportForm owner) : this()
		{
			_owner = owner;
		}

		/// <summary>
		/// Access to report settings.
		/// </summary>
		public IReportSettings ReportSettings
		{
			get { return this._reportSettings; }
			set { this._reportSettings = value; }
		}

		/// <summary>
		/// Access to adapter factory.
		/// </summary>
		public ICallLogsAdapterFactory AdapterFactory
		{
			// Null when the selection is not an ICallLogsAdapterFactory.
			get { return adapterTypeComboBox.SelectedItem as ICallLogsAdapterFactory; }
			set
			{
				// A null assignment is ignored, keeping the current selection.
				if (null != value)
					this.adapterTypeComboBox.SelectedItem = value;
			}
		}

		/// <summary>
		/// Access to adapter settings.
		/// </summary>
		public CallLogsAdapterSettings AdapterSettings
		{
			get { return this._adapterSettings; }
			set { this._adapterSettings = value; }
		}

		/// <summary>
		/// Executes this instance.
		/// </summary>
		public void Execute()
		{
			// Offers the hour, half-hour and quarter-hour periods, and the combo's SelectedItem is
			// bound to Period.
			_period.DataSource = new[]
			{
				Api.Period.Hour,
				Api.Period.HalfHour,
				Api.Period.QuarterHour
			};

			// The binding sources get their objects only now, so settings assigned through the
			// properties after construction are the ones the wizard edits. Those assignments must
			// happen before Execute.
			reportSettingsBindingSource.DataSource = _reportSettings;
			adapterSettingsBindingSource.DataSource = this._adapterSettings;

			configViewBindingSource.DataSource = this;

			// Blocks until the wizard closes, and closing raises the result event through
			// FormClosing.
			ShowDialog(_owner);
		}

		void adapterTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Falls back to the first factory when nothing is selected.
			var item = adapterTypeComboBox.SelectedItem
				?? adapterTypeComboBox.Items[0];

			var factory = (ICallLogsAdapterFactory) item;
			var definition = factory.Definition;

			adapterDescriptionLabel.Text = definition.AdapterDescription;
			connectionStringHelp.Text = definition.ConnectionStringHelp;

			// The option label, box and help are shown only for adapters that require an option.
			connectionOptionLabel.Visible = definition.IsConnectionOptionRequired;
			_adapterOptions.Visible = definition.IsConnectionOptionRequired;
			connectionOptionHelp.Visible = definition.IsConnectionOptionRequired;
			connectionOptionHelp.Text = definition.ConnectionOptionHelp ?? String.Empty;

			browseButton.Visible = factory.IsConnectionStringFilePath;
			if (factory.IsConnectionStringFilePath)
			{
				openFileDialog.Filter = factory.FilePathFilter;
			}

			// Builds an adapter from the current settings only to ask whether it supports a
			// connection test, and hides the test button if it does not.
			var isTestConnectionSupported = factory
				.GetCallLogsAdapter(AdapterSettings)
				.IsTestConnectionSupported;

			testConnectionStringButton.Visible = isTestConnectionSupported;
		}

		void ClearLokadSettingsErrorMessages()
		{
			_settingsValidator.ClearErrors();
		}

		void ClearReportSettingsErrorMessages()
		{
			_reportValidator.ClearErrors();
		}

		/// <summary>
		/// Also hides the result of an earlier connection test, so a stale success or failure is
		/// not shown on return.
		/// </summary>
		void ClearAdapterSettingsErrorMessages()
		{
			_adapterValidator.ClearErrors();
			testConnectionStringPictureBox.Visible = false;
			testConnectionStringLabel.Visible = false;
		}

		/// <summary>
		/// Errors are cleared on entry from either direction, so each visit starts without stale
		/// marks.
		/// </summary>
		void wizardPage1LokadSettings_ShowFromBack(object sender, EventArgs e)
		{
			ClearLokadSettingsErrorMessages();
		}

		void wizardPage1LokadSettings_ShowFromNext(object sender, EventArgs e)
		{
			ClearLokadSettingsErrorMessages();
		}

		/// <summary>
		/// Nothing is checked here: account settings are not validated when leaving forward, and
		/// only the Test Connection button contacts the service.
		/// </summary>
		void wizardPage1LokadSettings_CloseFromNext(object sender, PageEventArgs e)
		{
		}

		void wizardPage2ReportSettings_ShowFromBack(object sender, EventArgs e)
		{
			ClearReportSettingsErrorMessages();
		}

		void wizardPage2ReportSettings_ShowFromNext(object sender, EventArgs e)
		{
			ClearReportSettingsErrorMessages();
		}

		void wizardPage2ReportSettings_CloseFromNext(object sender, PageEventArgs e)
		{
			// validate report settings
			var validationResult = _reportValidator.RunRules(ReportSettings, RulesFor.ValidReportSettings);
			// Any level other than Success steps the requested page index back by one instead of
			// advancing.
			if (RuleLevel.Success != validationResult.Level)
				e.PageIndex -= 1;
		}

		void wizardPage4AdapterSettings_ShowFromBack(object sender, EventArgs e)
		{
			ClearAdapterSettingsErrorMessages();
		}

		void wizardPage4AdapterSettings_ShowFromNext(object sender, EventArgs e)
		{
			ClearAdapterSettingsErrorMessages();
		}

		void wizardPage4AdapterSettings_CloseFromNext(object sender, PageEventArgs e)
		{
			var validationAdapterResult = _adapterValidator.RunRules(AdapterSettings, RulesFor.ValidAdapterSettings);
			// Same rule as the report page, applied with the adapter rules.
			if (RuleLevel.Success != validationAdapterResult.Level)
				e.PageIndex -= 1;
		}

		void ConfigForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			RaiseCloseEvent();
		}

		/// <summary>
		/// An OK result counts as finishing. Any other result, including closing from the title
		/// bar, raises CancelConfiguration. Each event is raised only if it has subscribers.
		/// </summary>
		void RaiseCloseEvent()
		{
			if (DialogResult.OK == DialogResult)
			{
				if (null != FinishConfiguration)
					FinishConfiguration(this, EventArgs.Empty);
			}
			else
			{
				if (null != CancelConfiguration)
					CancelConfiguration(this, EventArgs.Empty);
			}
		}

		void regLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			GlobalSetup.Interactions.FollowHyperlink(ClientConstants.RegisterUrl);
		}

		void helpLink_Click(object sender, EventArgs e)
		{
			// new Uri throws if the resource text is not a valid absolute URI.
			var url = new Uri(Properties.Resources.ConfigHelpUrl);
			GlobalSetup.Interactions.FollowHyperlink(url);
		}
		
		void adapterRequestLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			var url = new Uri(Properties.Resources.AdapterSupportUrl);
			GlobalSetup.Interactions.FollowHyperlink(url);
		}
		/// <summary>
		/// The button stays disabled while the disposable from Disable() is held. The check runs in
		/// a process window tied to the owner's Viewspace. The work delegate calls ConnectionTest,
		/// and the completion delegate records the result and lets HandleResult set the status
		/// text.
		/// </summary>
		void testLokadConnectionButton_Click(object sender, EventArgs e)
		{
			var connection = GetConnection();

			using (_testLokadConnection.Disable())
			{
				using (var view = new ProcessView(_owner.Viewspace))
				{
					var executor = new ProcessExecutionService(view);

					var result = Maybe<string>.Empty;

					var process = executor.Do(ctx => ConnectionTest(ctx, connection),
						(ctx, r) =>
						{
							r.HandleCompleted(a => result = a);
							HandleResult(ctx, r);
						});
					// Reset clears the view before the title and description are set, and Show
					// then displays the process.
					process.Update(x =>
						{
							x.Reset();
							x.SetTitle("Connecting to Lokad Services");
							x.SetDescription("Testing connection to Lokad Services.");
						});
					process.Show();
				}
			}
		}

		/// <summary>
		/// Throws at once if the process scope already holds an error. The password text is used as
		/// the API key. Taking FirstOrDefault forces a dataset request, so a bad key or endpoint
		/// surfaces as an exception rather than "ok".
		/// </summary>
		string ConnectionTest(IProcessContext ctx, ServiceConnection connection)
		{
			if (ctx.Scope.IsError())
				throw new InvalidOperationException();

			var api = new ForecastingClient(connection.Password, connection.Endpoint.ToString());
			ctx.Scope.Info("Connecting to {0}", connection.Endpoint);
			api.ListDatasets().FirstOrDefault();
			return "ok";
		}

		/// <summary>
		/// Any exception, whatever its cause, is reported with the same invalid-key status text.
		/// </summary>
		static void HandleResult(IProcessContext ctx, ProcessResult<string> result)
		{
			result
				.HandleCompleted(account =>
					ctx.Update(x => x.SetStatus("Success")))
				.HandleException(ex =>
					ctx.Update(x => x.SetStatus("Failure! Invalid API key")));
		}

		/// <summary>
		/// The adapter test runs synchronously on the UI thread, with the button disabled
		/// meanwhile. No ValueMember is set, so SelectedValue is the factory item itself.
		/// </summary>
		void testConnectionStringButton_Click(object sender, EventArgs e)
		{
			testConnectionStringButton.Enabled = false;

			var factory =(ICallLogsAdapterFactory) adapterTypeComboBox.SelectedValue;
			var adapter = factory.GetCallLogsAdapter(AdapterSettings);

			if(adapter.TestConnection())
			{
				testConnectionStringPictureBox.Image = SystemIcons.Information.ToBitmap();
				testConnectionStringPictureBox.Visible = true;
				// The success text is formatted with the connection string and the adapter's
				// display name.
				testConnectionStringLabel.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.AdapterConnectionSuccess, AdapterSettings.ConnectionString, factory.Definition.DisplayName);
				testConnectionStringLabel.Visible = true;
			}
			else
			{
				testConnectionStringPictureBox.Image = SystemIcons.Exclamation.ToBitmap();
				testConnectionStringPictureBox.Visible = true;
				testConnectionStringLabel.Text = Properties.Resources.AdapterConnectionFailed;
				testConnectionStringLabel.Visible = true;
			}
			testConnectionStringButton.Enabled = true;
		}

		/// <summary>
		/// Saves application settings after closing, including the show-at-startup flag, which its
		/// binding updates on every check change.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Fills the server list from the production and sandbox URLs in settings and selects
		/// production. It then writes the fixed login and the stored key. GetConnection depends on
		/// this selection, because it casts the selected server item.
		/// </summary>
		void ICalcConfigView.BindConnection(ServiceConnection connection)
		{
			// bind servers
			var items = new[]
			{
				new UriViewBinding("Production Service", new Uri(Properties.Settings.Default.ProductionServiceUrl)),
				new UriViewBinding("Sandbox Service", new Uri(Properties.Settings.Default.SandboxServiceUrl)),
			};

			_server.Items.Clear();
			_server.Items.AddRange(items);
			_server.SelectedIndex = 0;

			// bind user name
			_username.Text = AuthWithKeyLogin;

			// bind pass
			_password.Text = connection.Password;
		}

		/// <summary>
		/// Builds the connection from the login box, the key box and the selected server's Url.
		/// </summary>
		public ServiceConnection GetConnection()
		{
			return new ServiceConnection(
				_username.Text,
				_password.Text,
				((UriViewBinding)_server.SelectedItem).Url);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer-created components such as the error provider and binding
			// sources before the base form cleanup.
			if ((disposing) && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
			this.settingsErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.helpButton = new System.Windows.Forms.Button();
			this.displayConfigAtStartupBox = new System.Windows.Forms.CheckBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.wizard = new Lokad.Windows.Forms.Wizard();
			this.wizardPage2ReportSettings = new Lokad.Windows.Forms.WizardPage();
			this._dayEnd = new System.Windows.Forms.DateTimePicker();
			this.reportSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this._dayStart = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.advancedReportSettingsLabel = new System.Windows.Forms.Label();
			this._period = new System.Windows.Forms.ComboBox();
			this._futurePeriods = new System.Windows.Forms.NumericUpDown();
			this._pastPeriods = new System.Windows.Forms.NumericUpDown();
			this.periodStartLabel = new System.Windows.Forms.Label();
			this.futurePeriodsLabel = new System.Windows.Forms.Label();
			this.pastPeriodsLabel = new System.Windows.Forms.Label();
			this.periodLabel = new System.Windows.Forms.Label();
			this.header2ReportSettings = new Lokad.Windows.Forms.Header();
			this.wizardPage3AdapterType = new Lokad.Windows.Forms.WizardPage();
			this.adapterRequestLink = new System.Windows.Forms.LinkLabel();
			this.adapterSupportLabel = new System.Windows.Forms.Label();
			this.adapterDescriptionLabel = new System.Windows.Forms.Label();
			this.adapterTypeComboBox = new System.Windows.Forms.ComboBox();
			this.adapterTypeLabel = new System.Windows.Forms.Label();
			this.header3adapterType = new Lokad.Windows.Forms.Header();
			this.wizardPage4AdapterSettings = new Lokad.Windows.Forms.WizardPage();
			this.browseButton = new System.Windows.Forms.Button();
			this.testConnectionStringLabel = new System.Windows.Forms.Label();
			this.testConnectionStringPictureBox = new System.Windows.Forms.PictureBox();
			this.testConnectionStringButton = new System.Windows.Forms.Button();
			this.connectionOptionHelp = new System.Windows.Forms.Label();
			this._adapterOptions = new System.Windows.Forms.TextBox();
			this.adapterSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.connectionOptionLabel = new System.Windows.Forms.Label();
			this.connectionStringHelp = new System.Windows.Forms.Label();
			this._adapterConnection = new System.Windows.Forms.TextBox();
			this.connectionStringLabel = new System.Windows.Forms.Label();
			this.header4AdapterSettings = new Lokad.Windows.Forms.Header();
			this.wizardPageQueueSettings = new Lokad.Windows.Forms.WizardPage();
			this.label4 = new System.Windows.Forms.Label();
			this.wraoUpDurationUpDown = new System.Windows.Forms.NumericUpDown();
			this.speedOfAnswerUpDown = new System.Windows.Forms.NumericUpDown();
			this.wrapUpDurationUpDown = new System.Windows.Forms.Label();
			this.speedOfAnswerLabel = new System.Windows.Forms.Label();
			this.averageCallDurationUpDown = new System.Windows.Forms.NumericUpDown();
			this.serviceLevelUpDown = new System.Windows.Forms.NumericUpDown();
			this.averageCallDurationLabel = new System.Windows.Forms.Label();
			this.serviceLevelLabel = new System.Windows.Forms.Label();
			this.header5queueSettings = new Lokad.Windows.Forms.Header();
			this.wizardPage5endContainer = new Lokad.Windows.Forms.WizardPage();
			this.endInfoPage = new Lokad.Windows.Forms.InfoPage();
			this.wizardPage1LokadSettings = new Lokad.Windows.Forms.WizardPage();
			this._server = new System.Windows.Forms.ComboBox();
			this.advancedLokadSettingLabel = new System.Windows.Forms.Label();
			this._testLokadConnection = new System.Windows.Forms.Button();
			this.noLokadAccountBisLabel = new System.Windows.Forms.Label();
			this.signupLinkLabel = new System.Windows.Forms.LinkLabel();
			this.noLokadAccountLabel = new System.Windows.Forms.Label();
			this._password = new System.Windows.Forms.TextBox();
			this._username = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.UserNameLabel = new System.Windows.Forms.Label();
			this.header1LokadSettings = new Lokad.Windows.Forms.Header();
			this.wizardPage0startContainer = new Lokad.Windows.Forms.WizardPage();
			this.startInfoPage = new Lokad.Windows.Forms.InfoPage();
			this.configViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
			((ISupportInitialize)(this.settingsErrorProvider)).BeginInit();
			this.wizard.SuspendLayout();
			this.wizardPage2ReportSettings.SuspendLayout();
			((ISupportInitialize)(this.reportSettingsBindingSource)).BeginInit();
			((ISupportInitialize)(this._futurePeriods)).BeginInit();
			((ISupportInitialize)(this._pastPeriods)).BeginInit();
			this.wizardPage3AdapterType.SuspendLayout();
			this.wizardPage4AdapterSettings.SuspendLayout();
			((ISupportInitialize)(this.testConnectionStringPictureBox)).BeginInit();
			((ISupportInitialize)(this.adapterSettingsBindingSource)).BeginInit();
			this.wizardPageQueueSettings.SuspendLayout();
			((ISupportInitialize)(this.wraoUpDurationUpDown)).BeginInit();
			((ISupportInitialize)(this.speedOfAnswerUpDown)).BeginInit();
			((ISupportInitialize)(this.averageCallDurationUpDown)).BeginInit();
			((ISupportInitialize)(this.serviceLevelUpDown)).BeginInit();
			this.wizardPage5endContainer.SuspendLayout();
			this.wizardPage1LokadSettings.SuspendLayout();
			this.wizardPage0startContainer.SuspendLayout();
			((ISupportInitialize)(this.configViewBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// settingsErrorProvider
			// 
			this.settingsErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.settingsErrorProvider.ContainerControl = this;
			// 
			// helpButton
			// 
			this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.helpButton.Location = new System.Drawing.Point(12, 402);
			this.helpButton.Margin = new System.Windows.Forms.Padding(4);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(100, 28);
			this.helpButton.TabIndex = 6;
			this.helpButton.Text = "Help";
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.helpLink_Click);
			// 
			// displayConfigAtStartupBox
			// 
			this.displayConfigAtStartupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.displayConfigAtStartupBox.AutoSize = true;
			this.displayConfigAtStartupBox.Checked = global::Lokad.CallCenter.Windows.Properties.Settings.Default.DisplayConfigFormAtStartup;
			this.displayConfigAtStartupBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.displayConfigAtStartupBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Lokad.CallCenter.Windows.Properties.Settings.Default, "DisplayConfigFormAtStartup", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.displayConfigAtStartupBox.Location = new System.Drawing.Point(125, 406);
			this.displayConfigAtStartupBox.Margin = new System.Windows.Forms.Padding(4);
			this.displayConfigAtStartupBox.Name = "displayConfigAtStartupBox";
			this.displayConfigAtStartupBox.Size = new System.Drawing.Size(202, 21);
			this.displayConfigAtStartupBox.TabIndex = 8;
			this.displayConfigAtStartupBox.Text = "Display this form at startup.";
			this.displayConfigAtStartupBox.UseVisualStyleBackColor = true;
			// 
			// wizard
			// 
			this.wizard.Controls.Add(this.wizardPage1LokadSettings);
			this.wizard.Controls.Add(this.wizardPage2ReportSettings);
			this.wizard.Controls.Add(this.wizardPage3AdapterType);
			this.wizard.Controls.Add(this.wizardPage0startContainer);
			this.wizard.Controls.Add(this.wizardPage5endContainer);
			this.wizard.Controls.Add(this.wizardPageQueueSettings);
			this.wizard.Controls.Add(this.wizardPage4AdapterSettings);
			this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wizard.Location = new System.Drawing.Point(0, 0);
			this.wizard.Margin = new System.Windows.Forms.Padding(4);
			this.wizard.Name = "wizard";
			this.wizard.Pages.AddRange(new[] {
            this.wizardPage0startContainer,
            this.wizardPage1LokadSettings,
            this.wizardPage2ReportSettings,
            this.wizardPage3AdapterType,
            this.wizardPage4AdapterSettings,
            this.wizardPageQueueSettings,
            this.wizardPage5endContainer});
			this.wizard.Size = new System.Drawing.Size(721, 439);
			this.wizard.TabIndex = 0;
			// 
			// wizardPage2ReportSettings
			// 
			this.wizardPage2ReportSettings.Controls.Add(this._dayEnd);
			this.wizardPage2ReportSettings.Controls.Add(this.label1);
			this.wizardPage2ReportSettings.Controls.Add(this._dayStart);
			this.wizardPage2ReportSettings.Controls.Add(this.label3);
			this.wizardPage2ReportSettings.Controls.Add(this.label2);
			this.wizardPage2ReportSettings.Controls.Add(this.advancedReportSettingsLabel);
			this.wizardPage2ReportSettings.Controls.Add(this._period);
			this.wizardPage2ReportSettings.Controls.Add(this._futurePeriods);
			this.wizardPage2ReportSettings.Controls.Add(this._pastPeriods);
			this.wizardPage2ReportSettings.Controls.Add(this.periodStartLabel);
			this.wizardPage2ReportSettings.Controls.Add(this.futurePeriodsLabel);
			this.wizardPage2ReportSettings.Controls.Add(this.pastPeriodsLabel);
			this.wizardPage2ReportSettings.Controls.Add(this.periodLabel);
			this.wizardPage2ReportSettings.Controls.Add(this.header2ReportSettings);
			this.wizardPage2ReportSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPage2ReportSettings.IsFinishPage = false;
			this.wizardPage2ReportSettings.Location = new System.Drawing.Point(0, 0);
			this.wizardPage2ReportSettings.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPage2ReportSettings.Name = "wizardPage2ReportSettings";
			this.wizardPage2ReportSettings.Size = new System.Drawing.Size(721, 380);
			this.wizardPage2ReportSettings.TabIndex = 3;
			this.wizardPage2ReportSettings.CloseFromNext += wizardPage2ReportSettings_CloseFromNext;
			this.wizardPage2ReportSettings.ShowFromBack += wizardPage2ReportSettings_ShowFromBack;
			this.wizardPage2ReportSettings.ShowFromNext += wizardPage2ReportSettings_ShowFromNext;
			// 
			// _dayEnd
			// 
			this._dayEnd.CustomFormat = "HH:mm";
			this._dayEnd.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "DayEnd", true));
			this._dayEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._dayEnd.Location = new System.Drawing.Point(225, 332);
			this._dayEnd.Margin = new System.Windows.Forms.Padding(4);
			this._dayEnd.Name = "_dayEnd";
			this._dayEnd.ShowUpDown = true;
			this._dayEnd.Size = new System.Drawing.Size(177, 24);
			this._dayEnd.TabIndex = 12;
			this._dayEnd.Value = new System.DateTime(2008, 5, 24, 0, 0, 0, 0);
			// 
			// reportSettingsBindingSource
			// 
			this.reportSettingsBindingSource.DataSource = typeof(Lokad.CallCenter.CallCenterReportSettings);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(64, 340);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 17);
			this.label1.TabIndex = 11;
			this.label1.Text = "Day ends:";
			// 
			// _dayStart
			// 
			this._dayStart.CustomFormat = "HH:mm";
			this._dayStart.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "DayStart", true));
			this._dayStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._dayStart.Location = new System.Drawing.Point(225, 299);
			this._dayStart.Margin = new System.Windows.Forms.Padding(4);
			this._dayStart.Name = "_dayStart";
			this._dayStart.ShowUpDown = true;
			this._dayStart.Size = new System.Drawing.Size(177, 24);
			this._dayStart.TabIndex = 10;
			this._dayStart.Value = new System.DateTime(2008, 5, 24, 0, 0, 0, 0);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(28, 201);
			this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(335, 17);
			this.label3.TabIndex = 9;
			this.label3.Text = "View settings (how the report will be displayed)";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(28, 102);
			this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(384, 17);
			this.label2.TabIndex = 9;
			this.label2.Text = "Forecast settings (how the forecasts will be calculated)";
			// 
			// advancedReportSettingsLabel
			// 
			this.advancedReportSettingsLabel.AutoSize = true;
			this.advancedReportSettingsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.advancedReportSettingsLabel.Location = new System.Drawing.Point(28, 274);
			this.advancedReportSettingsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.advancedReportSettingsLabel.Name = "advancedReportSettingsLabel";
			this.advancedReportSettingsLabel.Size = new System.Drawing.Size(293, 17);
			this.advancedReportSettingsLabel.TabIndex = 9;
			this.advancedReportSettingsLabel.Text = "Advanced settings (can be left as default)";
			// 
			// _period
			// 
			this._period.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.reportSettingsBindingSource, "Period", true));
			this._period.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._period.FormattingEnabled = true;
			this._period.Items.AddRange(new object[] {
            "Day"});
			this._period.Location = new System.Drawing.Point(225, 126);
			this._period.Margin = new System.Windows.Forms.Padding(4);
			this._period.Name = "_period";
			this._period.Size = new System.Drawing.Size(177, 25);
			this._period.TabIndex = 0;
			// 
			// _futurePeriods
			// 
			this._futurePeriods.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "FuturePeriods", true));
			this._futurePeriods.Location = new System.Drawing.Point(225, 159);
			this._futurePeriods.Margin = new System.Windows.Forms.Padding(4);
			this._futurePeriods.Maximum = new decimal(new[] {
            6,
            0,
            0,
            0});
			this._futurePeriods.Minimum = new decimal(new[] {
            1,
            0,
            0,
            0});
			this._futurePeriods.Name = "_futurePeriods";
			this._futurePeriods.Size = new System.Drawing.Size(179, 24);
			this._futurePeriods.TabIndex = 2;
			this._futurePeriods.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this._futurePeriods.Value = new decimal(new[] {
            1,
            0,
            0,
            0});
			// 
			// _pastPeriods
			// 
			this._pastPeriods.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "PastPeriods", true));
			this._pastPeriods.Location = new System.Drawing.Point(225, 225);
			this._pastPeriods.Margin = new System.Windows.Forms.Padding(4);
			this._pastPeriods.Maximum = new decimal(new[] {
            6,
            0,
            0,
            0});
			this._pastPeriods.Minimum = new decimal(new[] {
            1,
            0,
            0,
            0});
			this._pastPeriods.Name = "_pastPeriods";
			this._pastPeriods.Size = new System.Drawing.Size(179, 24);
			this._pastPeriods.TabIndex = 1;
			this._pastPeriods.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this._pastPeriods.Value = new decimal(new[] {
            1,
            0,
            0,
            0});
			// 
			// periodStartLabel
			// 
			this.periodStartLabel.AutoSize = true;
			this.periodStartLabel.Location = new System.Drawing.Point(64, 306);
			this.periodStartLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.periodStartLabel.Name = "periodStartLabel";
			this.periodStartLabel.Size = new System.Drawing.Size(76, 17);
			this.periodStartLabel.TabIndex = 8;
			this.periodStartLabel.Text = "Day starts:";
			// 
			// futurePeriodsLabel
			// 
			this.futurePeriodsLabel.AutoSize = true;
			this.futurePeriodsLabel.Location = new System.Drawing.Point(64, 160);
			this.futurePeriodsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.futurePeriodsLabel.Name = "futurePeriodsLabel";
			this.futurePeriodsLabel.Size = new System.Drawing.Size(147, 17);
			this.futurePeriodsLabel.TabIndex = 6;
			this.futurePeriodsLabel.Text = "Forecast future weeks:";
			// 
			// pastPeriodsLabel
			// 
			this.pastPeriodsLabel.AutoSize = true;
			this.pastPeriodsLabel.Location = new System.Drawing.Point(64, 226);
			this.pastPeriodsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.pastPeriodsLabel.Name = "pastPeriodsLabel";
			this.pastPeriodsLabel.Size = new System.Drawing.Size(118, 17);
			this.pastPeriodsLabel.TabIndex = 4;
			this.pastPeriodsLabel.Text = "Show past weeks:";
			// 
			// periodLabel
			// 
			this.periodLabel.AutoSize = true;
			this.periodLabel.Location = new System.Drawing.Point(64, 129);
			this.periodLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.periodLabel.Name = "periodLabel";
			this.periodLabel.Size = new System.Drawing.Size(107, 17);
			this.periodLabel.TabIndex = 2;
			this.periodLabel.Text = "Forecast period:";
			// 
			// header2ReportSettings
			// 
			this.header2ReportSettings.BackColor = System.Drawing.SystemColors.Control;
			this.header2ReportSettings.CausesValidation = false;
			this.header2ReportSettings.Description = "Define the properties of your call center report.";
			this.header2ReportSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.header2ReportSettings.Image = global::Lokad.CallCenter.Windows.Properties.Resources.icon_l3c;
			this.header2ReportSettings.Location = new System.Drawing.Point(0, 0);
			this.header2ReportSettings.Margin = new System.Windows.Forms.Padding(4);
			this.header2ReportSettings.Name = "header2ReportSettings";
			this.header2ReportSettings.Size = new System.Drawing.Size(721, 79);
			this.header2ReportSettings.TabIndex = 1;
			this.header2ReportSettings.Title = "Call Center Report Properties";
			// 
			// wizardPage3AdapterType
			// 
			this.wizardPage3AdapterType.Controls.Add(this.adapterRequestLink);
			this.wizardPage3AdapterType.Controls.Add(this.adapterSupportLabel);
			this.wizardPage3AdapterType.Controls.Add(this.adapterDescriptionLabel);
			this.wizardPage3AdapterType.Controls.Add(this.adapterTypeComboBox);
			this.wizardPage3AdapterType.Controls.Add(this.adapterTypeLabel);
			this.wizardPage3AdapterType.Controls.Add(this.header3adapterType);
			this.wizardPage3AdapterType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPage3AdapterType.IsFinishPage = false;
			this.wizardPage3AdapterType.Location = new System.Drawing.Point(0, 0);
			this.wizardPage3AdapterType.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPage3AdapterType.Name = "wizardPage3AdapterType";
			this.wizardPage3AdapterType.Size = new System.Drawing.Size(721, 380);
			this.wizardPage3AdapterType.TabIndex = 6;
			// 
			// adapterRequestLink
			// 
			this.adapterRequestLink.AutoSize = true;
			this.adapterRequestLink.Location = new System.Drawing.Point(379, 330);
			this.adapterRequestLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.adapterRequestLink.Name = "adapterRequestLink";
			this.adapterRequestLink.Size = new System.Drawing.Size(132, 17);
			this.adapterRequestLink.TabIndex = 1;
			this.adapterRequestLink.TabStop = true;
			this.adapterRequestLink.Text = "support@sollevik.com";
			this.adapterRequestLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.adapterRequestLink_LinkClicked);
			// 
			// adapterSupportLabel
			// 
			this.adapterSupportLabel.AutoSize = true;
			this.adapterSupportLabel.Location = new System.Drawing.Point(59, 314);
			this.adapterSupportLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.adapterSupportLabel.Name = "adapterSupportLabel";
			this.adapterSupportLabel.Size = new System.Drawing.Size(310, 34);
			this.adapterSupportLabel.TabIndex = 6;
			this.adapterSupportLabel.Text = "Can\'t find the right adapter for your application?\r\n      Do not hesitate to make" +
    " a support request to";
			// 
			// adapterDescriptionLabel
			// 
			this.adapterDescriptionLabel.AutoSize = true;
			this.adapterDescriptionLabel.Location = new System.Drawing.Point(63, 153);
			this.adapterDescriptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.adapterDescriptionLabel.Name = "adapterDescriptionLabel";
			this.adapterDescriptionLabel.Size = new System.Drawing.Size(154, 17);
			this.adapterDescriptionLabel.TabIndex = 5;
			this.adapterDescriptionLabel.Text = "adapterDescriptionLabel";
			// 
			// adapterTypeComboBox
			// 
			this.adapterTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.adapterTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.adapterTypeComboBox.FormattingEnabled = true;
			this.adapterTypeComboBox.Location = new System.Drawing.Point(63, 118);
			this.adapterTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
			this.adapterTypeComboBox.Name = "adapterTypeComboBox";
			this.adapterTypeComboBox.Size = new System.Drawing.Size(579, 25);
			this.adapterTypeComboBox.TabIndex = 0;
			this.adapterTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.adapterTypeComboBox_SelectedIndexChanged);
			// 
			// adapterTypeLabel
			// 
			this.adapterTypeLabel.AutoSize = true;
			this.adapterTypeLabel.Location = new System.Drawing.Point(59, 98);
			this.adapterTypeLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.adapterTypeLabel.Name = "adapterTypeLabel";
			this.adapterTypeLabel.Size = new System.Drawing.Size(163, 17);
			this.adapterTypeLabel.TabIndex = 3;
			this.adapterTypeLabel.Text = "Select data adapter type:";
			// 
			// header3adapterType
			// 
			this.header3adapterType.BackColor = System.Drawing.SystemColors.Control;
			this.header3adapterType.CausesValidation = false;
			this.header3adapterType.Description = "Choose the application where the call center data will be retrieved from.";
			this.header3adapterType.Dock = System.Windows.Forms.DockStyle.Top;
			this.header3adapterType.Image = global::Lokad.CallCenter.Windows.Properties.Resources.icon_l3c;
			this.header3adapterType.Location = new System.Drawing.Point(0, 0);
			this.header3adapterType.Margin = new System.Windows.Forms.Padding(4);
			this.header3adapterType.Name = "header3adapterType";
			this.header3adapterType.Size = new System.Drawing.Size(721, 79);
			this.header3adapterType.TabIndex = 2;
			this.header3adapterType.Title = "Data Adapter Type";
			// 
			// wizardPage4AdapterSettings
			// 
			this.wizardPage4AdapterSettings.Controls.Add(this.browseButton);
			this.wizardPage4AdapterSettings.Controls.Add(this.testConnectionStringLabel);
			this.wizardPage4AdapterSettings.Controls.Add(this.testConnectionStringPictureBox);
			this.wizardPage4AdapterSettings.Controls.Add(this.testConnectionStringButton);
			this.wizardPage4AdapterSettings.Controls.Add(this.connectionOptionHelp);
			this.wizardPage4AdapterSettings.Controls.Add(this._adapterOptions);
			this.wizardPage4AdapterSettings.Controls.Add(this.connectionOptionLabel);
			this.wizardPage4AdapterSettings.Controls.Add(this.connectionStringHelp);
			this.wizardPage4AdapterSettings.Controls.Add(this._adapterConnection);
			this.wizardPage4AdapterSettings.Controls.Add(this.connectionStringLabel);
			this.wizardPage4AdapterSettings.Controls.Add(this.header4AdapterSettings);
			this.wizardPage4AdapterSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPage4AdapterSettings.IsFinishPage = false;
			this.wizardPage4AdapterSettings.Location = new System.Drawing.Point(0, 0);
			this.wizardPage4AdapterSettings.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPage4AdapterSettings.Name = "wizardPage4AdapterSettings";
			this.wizardPage4AdapterSettings.Size = new System.Drawing.Size(721, 380);
			this.wizardPage4AdapterSettings.TabIndex = 7;
			this.wizardPage4AdapterSettings.CloseFromNext += wizardPage4AdapterSettings_CloseFromNext;
			this.wizardPage4AdapterSettings.ShowFromBack += wizardPage4AdapterSettings_ShowFromBack;
			this.wizardPage4AdapterSettings.ShowFromNext += wizardPage4AdapterSettings_ShowFromNext;
			// 
			// browseButton
			// 
			this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.browseButton.Location = new System.Drawing.Point(605, 114);
			this.browseButton.Margin = new System.Windows.Forms.Padding(4);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(100, 28);
			this.browseButton.TabIndex = 22;
			this.browseButton.Text = "Browse ...";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// testConnectionStringLabel
			// 
			this.testConnectionStringLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.testConnectionStringLabel.AutoSize = true;
			this.testConnectionStringLabel.Location = new System.Drawing.Point(517, 182);
			this.testConnectionStringLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.testConnectionStringLabel.Name = "testConnectionStringLabel";
			this.testConnectionStringLabel.Size = new System.Drawing.Size(149, 17);
			this.testConnectionStringLabel.TabIndex = 21;
			this.testConnectionStringLabel.Text = "connectionStringResult";
			// 
			// testConnectionStringPictureBox
			// 
			this.testConnectionStringPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.testConnectionStringPictureBox.Location = new System.Drawing.Point(676, 156);
			this.testConnectionStringPictureBox.Margin = new System.Windows.Forms.Padding(4);
			this.testConnectionStringPictureBox.Name = "testConnectionStringPictureBox";
			this.testConnectionStringPictureBox.Size = new System.Drawing.Size(21, 20);
			this.testConnectionStringPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.testConnectionStringPictureBox.TabIndex = 20;
			this.testConnectionStringPictureBox.TabStop = false;
			// 
			// testConnectionStringButton
			// 
			this.testConnectionStringButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.testConnectionStringButton.Location = new System.Drawing.Point(539, 150);
			this.testConnectionStringButton.Margin = new System.Windows.Forms.Padding(4);
			this.testConnectionStringButton.Name = "testConnectionStringButton";
			this.testConnectionStringButton.Size = new System.Drawing.Size(135, 28);
			this.testConnectionStringButton.TabIndex = 19;
			this.testConnectionStringButton.Text = "Test Connection";
			this.testConnectionStringButton.UseVisualStyleBackColor = true;
			this.testConnectionStringButton.Click += new System.EventHandler(this.testConnectionStringButton_Click);
			// 
			// connectionOptionHelp
			// 
			this.connectionOptionHelp.AutoSize = true;
			this.connectionOptionHelp.Location = new System.Drawing.Point(25, 306);
			this.connectionOptionHelp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.connectionOptionHelp.Name = "connectionOptionHelp";
			this.connectionOptionHelp.Size = new System.Drawing.Size(143, 17);
			this.connectionOptionHelp.TabIndex = 9;
			this.connectionOptionHelp.Text = "connectionOptionHelp";
			// 
			// _adapterOptions
			// 
			this._adapterOptions.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this._adapterOptions.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.adapterSettingsBindingSource, "ConnectionOption", true));
			this._adapterOptions.Location = new System.Drawing.Point(21, 272);
			this._adapterOptions.Margin = new System.Windows.Forms.Padding(4);
			this._adapterOptions.Name = "_adapterOptions";
			this._adapterOptions.Size = new System.Drawing.Size(675, 24);
			this._adapterOptions.TabIndex = 1;
			// 
			// adapterSettingsBindingSource
			// 
			this.adapterSettingsBindingSource.DataSource = typeof(Lokad.CallCenter.CallLogsAdapter.CallLogsAdapterSettings);
			// 
			// connectionOptionLabel
			// 
			this.connectionOptionLabel.AutoSize = true;
			this.connectionOptionLabel.Location = new System.Drawing.Point(21, 251);
			this.connectionOptionLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.connectionOptionLabel.Name = "connectionOptionLabel";
			this.connectionOptionLabel.Size = new System.Drawing.Size(126, 17);
			this.connectionOptionLabel.TabIndex = 7;
			this.connectionOptionLabel.Text = "Connection option:";
			// 
			// connectionStringHelp
			// 
			this.connectionStringHelp.AutoSize = true;
			this.connectionStringHelp.Location = new System.Drawing.Point(25, 151);
			this.connectionStringHelp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.connectionStringHelp.Name = "connectionStringHelp";
			this.connectionStringHelp.Size = new System.Drawing.Size(138, 17);
			this.connectionStringHelp.TabIndex = 6;
			this.connectionStringHelp.Text = "connectionStringHelp";
			// 
			// _adapterConnection
			// 
			this._adapterConnection.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this._adapterConnection.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.adapterSettingsBindingSource, "ConnectionString", true));
			this._adapterConnection.Location = new System.Drawing.Point(25, 117);
			this._adapterConnection.Margin = new System.Windows.Forms.Padding(4);
			this._adapterConnection.Name = "_adapterConnection";
			this._adapterConnection.Size = new System.Drawing.Size(571, 24);
			this._adapterConnection.TabIndex = 0;
			// 
			// connectionStringLabel
			// 
			this.connectionStringLabel.AutoSize = true;
			this.connectionStringLabel.Location = new System.Drawing.Point(21, 97);
			this.connectionStringLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.connectionStringLabel.Name = "connectionStringLabel";
			this.connectionStringLabel.Size = new System.Drawing.Size(121, 17);
			this.connectionStringLabel.TabIndex = 4;
			this.connectionStringLabel.Text = "Connection string:";
			// 
			// header4AdapterSettings
			// 
			this.header4AdapterSettings.BackColor = System.Drawing.SystemColors.Control;
			this.header4AdapterSettings.CausesValidation = false;
			this.header4AdapterSettings.Description = "Define the connection settings for the 3rd party application.";
			this.header4AdapterSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.header4AdapterSettings.Image = global::Lokad.CallCenter.Windows.Properties.Resources.icon_l3c;
			this.header4AdapterSettings.Location = new System.Drawing.Point(0, 0);
			this.header4AdapterSettings.Margin = new System.Windows.Forms.Padding(4);
			this.header4AdapterSettings.Name = "header4AdapterSettings";
			this.header4AdapterSettings.Size = new System.Drawing.Size(721, 79);
			this.header4AdapterSettings.TabIndex = 3;
			this.header4AdapterSettings.Title = "Data Adapter Connection Settings";
			// 
			// wizardPageQueueSettings
			// 
			this.wizardPageQueueSettings.Controls.Add(this.label4);
			this.wizardPageQueueSettings.Controls.Add(this.wraoUpDurationUpDown);
			this.wizardPageQueueSettings.Controls.Add(this.speedOfAnswerUpDown);
			this.wizardPageQueueSettings.Controls.Add(this.wrapUpDurationUpDown);
			this.wizardPageQueueSettings.Controls.Add(this.speedOfAnswerLabel);
			this.wizardPageQueueSettings.Controls.Add(this.averageCallDurationUpDown);
			this.wizardPageQueueSettings.Controls.Add(this.serviceLevelUpDown);
			this.wizardPageQueueSettings.Controls.Add(this.averageCallDurationLabel);
			this.wizardPageQueueSettings.Controls.Add(this.serviceLevelLabel);
			this.wizardPageQueueSettings.Controls.Add(this.header5queueSettings);
			this.wizardPageQueueSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPageQueueSettings.IsFinishPage = false;
			this.wizardPageQueueSettings.Location = new System.Drawing.Point(0, 0);
			this.wizardPageQueueSettings.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPageQueueSettings.Name = "wizardPageQueueSettings";
			this.wizardPageQueueSettings.Size = new System.Drawing.Size(721, 380);
			this.wizardPageQueueSettings.TabIndex = 8;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(27, 146);
			this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(188, 17);
			this.label4.TabIndex = 10;
			this.label4.Text = "Default call queue settings";
			// 
			// wraoUpDurationUpDown
			// 
			this.wraoUpDurationUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "AverageWrapUpDuration", true));
			this.wraoUpDurationUpDown.Location = new System.Drawing.Point(328, 265);
			this.wraoUpDurationUpDown.Margin = new System.Windows.Forms.Padding(4);
			this.wraoUpDurationUpDown.Maximum = new decimal(new[] {
            10000,
            0,
            0,
            0});
			this.wraoUpDurationUpDown.Name = "wraoUpDurationUpDown";
			this.wraoUpDurationUpDown.Size = new System.Drawing.Size(179, 24);
			this.wraoUpDurationUpDown.TabIndex = 8;
			this.wraoUpDurationUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// speedOfAnswerUpDown
			// 
			this.speedOfAnswerUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "AverageSpeedOfAnswer", true));
			this.speedOfAnswerUpDown.Location = new System.Drawing.Point(328, 206);
			this.speedOfAnswerUpDown.Margin = new System.Windows.Forms.Padding(4);
			this.speedOfAnswerUpDown.Maximum = new decimal(new[] {
            10000,
            0,
            0,
            0});
			this.speedOfAnswerUpDown.Name = "speedOfAnswerUpDown";
			this.speedOfAnswerUpDown.Size = new System.Drawing.Size(179, 24);
			this.speedOfAnswerUpDown.TabIndex = 6;
			this.speedOfAnswerUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// wrapUpDurationUpDown
			// 
			this.wrapUpDurationUpDown.AutoSize = true;
			this.wrapUpDurationUpDown.Location = new System.Drawing.Point(64, 270);
			this.wrapUpDurationUpDown.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.wrapUpDurationUpDown.Name = "wrapUpDurationUpDown";
			this.wrapUpDurationUpDown.Size = new System.Drawing.Size(237, 17);
			this.wrapUpDurationUpDown.TabIndex = 7;
			this.wrapUpDurationUpDown.Text = "Average wrap-up duration (seconds):";
			// 
			// speedOfAnswerLabel
			// 
			this.speedOfAnswerLabel.AutoSize = true;
			this.speedOfAnswerLabel.Location = new System.Drawing.Point(64, 210);
			this.speedOfAnswerLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.speedOfAnswerLabel.Name = "speedOfAnswerLabel";
			this.speedOfAnswerLabel.Size = new System.Drawing.Size(238, 17);
			this.speedOfAnswerLabel.TabIndex = 5;
			this.speedOfAnswerLabel.Text = "Expected speed of answer (seconds):";
			// 
			// averageCallDurationUpDown
			// 
			this.averageCallDurationUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "AverageCallDuration", true));
			this.averageCallDurationUpDown.Location = new System.Drawing.Point(328, 235);
			this.averageCallDurationUpDown.Margin = new System.Windows.Forms.Padding(4);
			this.averageCallDurationUpDown.Maximum = new decimal(new[] {
            10000,
            0,
            0,
            0});
			this.averageCallDurationUpDown.Name = "averageCallDurationUpDown";
			this.averageCallDurationUpDown.Size = new System.Drawing.Size(179, 24);
			this.averageCallDurationUpDown.TabIndex = 4;
			this.averageCallDurationUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// serviceLevelUpDown
			// 
			this.serviceLevelUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "ServiceLevel", true));
			this.serviceLevelUpDown.Location = new System.Drawing.Point(328, 176);
			this.serviceLevelUpDown.Margin = new System.Windows.Forms.Padding(4);
			this.serviceLevelUpDown.Name = "serviceLevelUpDown";
			this.serviceLevelUpDown.Size = new System.Drawing.Size(179, 24);
			this.serviceLevelUpDown.TabIndex = 2;
			this.serviceLevelUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// averageCallDurationLabel
			// 
			this.averageCallDurationLabel.AutoSize = true;
			this.averageCallDurationLabel.Location = new System.Drawing.Point(64, 240);
			this.averageCallDurationLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.averageCallDurationLabel.Name = "averageCallDurationLabel";
			this.averageCallDurationLabel.Size = new System.Drawing.Size(204, 17);
			this.averageCallDurationLabel.TabIndex = 3;
			this.averageCallDurationLabel.Text = "Average call duration (seconds):";
			// 
			// serviceLevelLabel
			// 
			this.serviceLevelLabel.AutoSize = true;
			this.serviceLevelLabel.Location = new System.Drawing.Point(64, 181);
			this.serviceLevelLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.serviceLevelLabel.Name = "serviceLevelLabel";
			this.serviceLevelLabel.Size = new System.Drawing.Size(115, 17);
			this.serviceLevelLabel.TabIndex = 1;
			this.serviceLevelLabel.Text = "Service level (%):";
			// 
			// header5queueSettings
			// 
			this.header5queueSettings.BackColor = System.Drawing.SystemColors.Control;
			this.header5queueSettings.CausesValidation = false;
			this.header5queueSettings.Description = "Define the default settings for queue.";
			this.header5queueSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.header5queueSettings.Image = global::Lokad.CallCenter.Windows.Properties.Resources.icon_l3c;
			this.header5queueSettings.Location = new System.Drawing.Point(0, 0);
			this.header5queueSettings.Margin = new System.Windows.Forms.Padding(4);
			this.header5queueSettings.Name = "header5queueSettings";
			this.header5queueSettings.Size = new System.Drawing.Size(721, 79);
			this.header5queueSettings.TabIndex = 0;
			this.header5queueSettings.Title = "Default Queue Settings";
			// 
			// wizardPage5endContainer
			// 
			this.wizardPage5endContainer.Controls.Add(this.endInfoPage);
			this.wizardPage5endContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPage5endContainer.IsFinishPage = false;
			this.wizardPage5endContainer.Location = new System.Drawing.Point(0, 0);
			this.wizardPage5endContainer.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPage5endContainer.Name = "wizardPage5endContainer";
			this.wizardPage5endContainer.Size = new System.Drawing.Size(721, 380);
			this.wizardPage5endContainer.TabIndex = 5;
			// 
			// endInfoPage
			// 
			this.endInfoPage.BackColor = System.Drawing.Color.White;
			this.endInfoPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.endInfoPage.Image = global::Lokad.CallCenter.Windows.Properties.Resources.l3cside;
			this.endInfoPage.Location = new System.Drawing.Point(0, 0);
			this.endInfoPage.Margin = new System.Windows.Forms.Padding(4);
			this.endInfoPage.Name = "endInfoPage";
			this.endInfoPage.PageText = "Press Finish to save your settings. After that click on the \"Retrieve Data\" butto" +
    "n to retrieve your data.";
			this.endInfoPage.PageTitle = "Your report is ready";
			this.endInfoPage.Size = new System.Drawing.Size(721, 380);
			this.endInfoPage.TabIndex = 2;
			// 
			// wizardPage1LokadSettings
			// 
			this.wizardPage1LokadSettings.Controls.Add(this._server);
			this.wizardPage1LokadSettings.Controls.Add(this.advancedLokadSettingLabel);
			this.wizardPage1LokadSettings.Controls.Add(this._testLokadConnection);
			this.wizardPage1LokadSettings.Controls.Add(this.noLokadAccountBisLabel);
			this.wizardPage1LokadSettings.Controls.Add(this.signupLinkLabel);
			this.wizardPage1LokadSettings.Controls.Add(this.noLokadAccountLabel);
			this.wizardPage1LokadSettings.Controls.Add(this._password);
			this.wizardPage1LokadSettings.Controls.Add(this._username);
			this.wizardPage1LokadSettings.Controls.Add(this.passwordLabel);
			this.wizardPage1LokadSettings.Controls.Add(this.UserNameLabel);
			this.wizardPage1LokadSettings.Controls.Add(this.header1LokadSettings);
			this.wizardPage1LokadSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPage1LokadSettings.IsFinishPage = false;
			this.wizardPage1LokadSettings.Location = new System.Drawing.Point(0, 0);
			this.wizardPage1LokadSettings.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPage1LokadSettings.Name = "wizardPage1LokadSettings";
			this.wizardPage1LokadSettings.Size = new System.Drawing.Size(721, 380);
			this.wizardPage1LokadSettings.TabIndex = 0;
			this.wizardPage1LokadSettings.CloseFromNext += wizardPage1LokadSettings_CloseFromNext;
			this.wizardPage1LokadSettings.ShowFromBack += wizardPage1LokadSettings_ShowFromBack;
			this.wizardPage1LokadSettings.ShowFromNext += wizardPage1LokadSettings_ShowFromNext;
			// 
			// _server
			// 
			this._server.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this._server.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._server.FormattingEnabled = true;
			this._server.Location = new System.Drawing.Point(32, 304);
			this._server.Margin = new System.Windows.Forms.Padding(4);
			this._server.Name = "_server";
			this._server.Size = new System.Drawing.Size(672, 25);
			this._server.TabIndex = 3;
			// 
			// advancedLokadSettingLabel
			// 
			this.advancedLokadSettingLabel.AutoSize = true;
			this.advancedLokadSettingLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.advancedLokadSettingLabel.Location = new System.Drawing.Point(28, 284);
			this.advancedLokadSettingLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.advancedLokadSettingLabel.Name = "advancedLokadSettingLabel";
			this.advancedLokadSettingLabel.Size = new System.Drawing.Size(311, 17);
			this.advancedLokadSettingLabel.TabIndex = 20;
			this.advancedLokadSettingLabel.Text = "Lokad Forecasting Service (can be left as default):";
			// 
			// _testLokadConnection
			// 
			this._testLokadConnection.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this._testLokadConnection.Location = new System.Drawing.Point(571, 127);
			this._testLokadConnection.Margin = new System.Windows.Forms.Padding(4);
			this._testLokadConnection.Name = "_testLokadConnection";
			this._testLokadConnection.Size = new System.Drawing.Size(135, 28);
			this._testLokadConnection.TabIndex = 2;
			this._testLokadConnection.Text = "Test Connection";
			this._testLokadConnection.UseVisualStyleBackColor = true;
			this._testLokadConnection.Click += new System.EventHandler(this.testLokadConnectionButton_Click);
			// 
			// noLokadAccountBisLabel
			// 
			this.noLokadAccountBisLabel.AutoSize = true;
			this.noLokadAccountBisLabel.Location = new System.Drawing.Point(266, 171);
			this.noLokadAccountBisLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.noLokadAccountBisLabel.Name = "noLokadAccountBisLabel";
			this.noLokadAccountBisLabel.Size = new System.Drawing.Size(42, 17);
			this.noLokadAccountBisLabel.TabIndex = 15;
			this.noLokadAccountBisLabel.Text = " now.";
			// 
			// signupLinkLabel
			// 
			this.signupLinkLabel.AutoSize = true;
			this.signupLinkLabel.Location = new System.Drawing.Point(217, 171);
			this.signupLinkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.signupLinkLabel.Name = "signupLinkLabel";
			this.signupLinkLabel.Size = new System.Drawing.Size(54, 17);
			this.signupLinkLabel.TabIndex = 14;
			this.signupLinkLabel.TabStop = true;
			this.signupLinkLabel.Text = "Sign up";
			this.signupLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.regLink_LinkClicked);
			// 
			// noLokadAccountLabel
			// 
			this.noLokadAccountLabel.AutoSize = true;
			this.noLokadAccountLabel.Location = new System.Drawing.Point(29, 171);
			this.noLokadAccountLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.noLokadAccountLabel.Name = "noLokadAccountLabel";
			this.noLokadAccountLabel.Size = new System.Drawing.Size(193, 17);
			this.noLokadAccountLabel.TabIndex = 13;
			this.noLokadAccountLabel.Text = "Don\'t have a Lokad account? ";
			// 
			// _password
			// 
			this._password.Location = new System.Drawing.Point(152, 130);
			this._password.Margin = new System.Windows.Forms.Padding(4);
			this._password.Name = "_password";
			this._password.Size = new System.Drawing.Size(337, 24);
			this._password.TabIndex = 1;
			// 
			// _username
			// 
			this._username.Location = new System.Drawing.Point(152, 101);
			this._username.Margin = new System.Windows.Forms.Padding(4);
			this._username.Name = "_username";
			this._username.Size = new System.Drawing.Size(177, 24);
			this._username.TabIndex = 0;
			this._username.Text = AuthWithKeyLogin;
			this._username.Visible = false;
			// 
			// passwordLabel
			// 
			this.passwordLabel.AutoSize = true;
			this.passwordLabel.Location = new System.Drawing.Point(29, 134);
			this.passwordLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(59, 17);
			this.passwordLabel.TabIndex = 3;
			this.passwordLabel.Text = "API key:";
			// 
			// UserNameLabel
			// 
			this.UserNameLabel.AutoSize = true;
			this.UserNameLabel.Location = new System.Drawing.Point(29, 106);
			this.UserNameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.UserNameLabel.Name = "UserNameLabel";
			this.UserNameLabel.Size = new System.Drawing.Size(78, 17);
			this.UserNameLabel.TabIndex = 1;
			this.UserNameLabel.Text = "User name:";
			this.UserNameLabel.Visible = false;
			// 
			// header1LokadSettings
			// 
			this.header1LokadSettings.BackColor = System.Drawing.SystemColors.Control;
			this.header1LokadSettings.CausesValidation = false;
			this.header1LokadSettings.Description = "Enter the access codes for your Lokad account";
			this.header1LokadSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.header1LokadSettings.Image = global::Lokad.CallCenter.Windows.Properties.Resources.icon_l3c;
			this.header1LokadSettings.Location = new System.Drawing.Point(0, 0);
			this.header1LokadSettings.Margin = new System.Windows.Forms.Padding(4);
			this.header1LokadSettings.Name = "header1LokadSettings";
			this.header1LokadSettings.Size = new System.Drawing.Size(721, 79);
			this.header1LokadSettings.TabIndex = 0;
			this.header1LokadSettings.Title = "Lokad Account Settings";
			// 
			// wizardPage0startContainer
			// 
			this.wizardPage0startContainer.Controls.Add(this.startInfoPage);
			this.wizardPage0startContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizardPage0startContainer.IsFinishPage = false;
			this.wizardPage0startContainer.Location = new System.Drawing.Point(0, 0);
			this.wizardPage0startContainer.Margin = new System.Windows.Forms.Padding(4);
			this.wizardPage0startContainer.Name = "wizardPage0startContainer";
			this.wizardPage0startContainer.Size = new System.Drawing.Size(721, 380);
			this.wizardPage0startContainer.TabIndex = 4;
			// 
			// startInfoPage
			// 
			this.startInfoPage.BackColor = System.Drawing.Color.White;
			this.startInfoPage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.startInfoPage.Image = global::Lokad.CallCenter.Windows.Properties.Resources.l3cside;
			this.startInfoPage.Location = new System.Drawing.Point(0, 0);
			this.startInfoPage.Margin = new System.Windows.Forms.Padding(4);
			this.startInfoPage.Name = "startInfoPage";
			this.startInfoPage.PageText = "This wizard will help you to configure Lokad Call Center Calculator. You will setu" +
    "p an call center optimization report that extracts data from your current busin" +
    "ess application.";
			this.startInfoPage.PageTitle = "Configuration Wizard of L3C";
			this.startInfoPage.Size = new System.Drawing.Size(721, 380);
			this.startInfoPage.TabIndex = 1;
			// 
			// configViewBindingSource
			// 
			this.configViewBindingSource.DataSource = typeof(Lokad.CallCenter.ICalcConfigView);
			// 
			// ConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(721, 439);
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.displayConfigAtStartupBox);
			this.Controls.Add(this.wizard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuration Wizard of Lokad Call Center Calculator";
			this.FormClosing += new FormClosingEventHandler(this.ConfigForm_FormClosing);
			((ISupportInitialize)(this.settingsErrorProvider)).EndInit();
			this.wizard.ResumeLayout(false);
			this.wizardPage2ReportSettings.ResumeLayout(false);
			this.wizardPage2ReportSettings.PerformLayout();
			((ISupportInitialize)(this.reportSettingsBindingSource)).EndInit();
			((ISupportInitialize)(this._futurePeriods)).EndInit();
			((ISupportInitialize)(this._pastPeriods)).EndInit();
			this.wizardPage3AdapterType.ResumeLayout(false);
			this.wizardPage3AdapterType.PerformLayout();
			this.wizardPage4AdapterSettings.ResumeLayout(false);
			this.wizardPage4AdapterSettings.PerformLayout();
			((ISupportInitialize)(this.testConnectionStringPictureBox)).EndInit();
			((ISupportInitialize)(this.adapterSettingsBindingSource)).EndInit();
			this.wizardPageQueueSettings.ResumeLayout(false);
			this.wizardPageQueueSettings.PerformLayout();
			((ISupportInitialize)(this.wraoUpDurationUpDown)).EndInit();
			((ISupportInitialize)(this.speedOfAnswerUpDown)).EndInit();
			((ISupportInitialize)(this.averageCallDurationUpDown)).EndInit();
			((ISupportInitialize)(this.serviceLevelUpDown)).EndInit();
			this.wizardPage5endContainer.ResumeLayout(false);
			this.wizardPage1LokadSettings.ResumeLayout(false);
			this.wizardPage1LokadSettings.PerformLayout();
			this.wizardPage0startContainer.ResumeLayout(false);
			((ISupportInitialize)(this.configViewBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
