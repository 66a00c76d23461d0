/*
 * Runs a configuration wizard that collects a forecasting-service API key and endpoint, inventory
 * report settings, and an inventory adapter type with its connection settings. The parameterless
 * constructor creates the settings objects, fills the adapter list and attaches validators.
 * Execute must then be called: it swaps the binding sources from types to those instances and
 * shows the form modally. Each validated page clears its errors when shown and, on Next, runs its
 * rules and keeps the user on the page if any rule fires. When the form closes, its DialogResult
 * decides whether FinishConfiguration or CancelConfiguration is raised, and application settings
 * are saved afterwards.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.SafetyStock.Windows.Properties;
using Lokad.Shared.Attributes;
using Lokad.Shared.Forms;
using Lokad.Windows.Forms.Wizard;
using Lokad.Api.Legacy;
using Lokad.Client.Async;
using Lokad.Client.Forms;
using Lokad.Client;

namespace Lokad.SafetyStock.Windows
{
    /// <summary>
    /// Form used to configure the runtime options.
    /// </summary>
    [UsedImplicitly]
    public partial class ConfigForm : Form, ICalcConfigView
    {
        readonly ReportForm _owner;
        readonly IReportSettings _reportSettings;
        readonly InventoryAdapterSettings _adapterSettings;

        /// <summary>
        /// Login sent with every connection. Only the API key is entered by the user; GetConnection
        /// uses this constant rather than the hidden _username box.
        /// </summary>
        const string AuthWithKeyLogin = "auth-with-key@forecast-vendor.example";

        /// <summary>
        /// Each validator maps properties of its settings type to the controls that show their
        /// errors through settingsErrorProvider.
        /// </summary>
        readonly Validator<InventoryAdapterSettings> _adapterValidator;
        readonly Validator<ServiceConnection> _settingsValidator;
        readonly Validator<IReportSettings> _reportValidator;

        /// <summary>
        /// Chains to the parameterless constructor so settings and controls exist before the owner
        /// is stored. The owner is the parent for ShowDialog and supplies the Viewspace for the
        /// connection-test progress view.
        /// </summary>
        public ConfigForm(ReportForm owner) : this()
        {
            _owner = owner;
        }

        public ConfigForm()
        {
            _reportSettings = new ReportSettings();
            _adapterSettings = new InventoryAdapterSettings();
            InitializeComponent();
            adapterTypeComboBox.DataSource = InventoryAdapterFactoryCollection.Default;
            // Preselects the first adapter factory. Items[0] requires the default factory
            // collection to be non-empty.
            adapterTypeComboBox.SelectedItem = adapterTypeComboBox.Items[0];

            _adapterValidator = new Validator<InventoryAdapterSettings>(_connectionString, settingsErrorProvider)
                .Bind(_connectionString, iad => iad.ConnectionString)
                .Bind(_connectionOption, iad => iad.ConnectionOption);

            _settingsValidator = new Validator<ServiceConnection>(_username, settingsErrorProvider)
                .Bind(_username, ls => ls.Username)
                .Bind(_password, ls => ls.Password)
                .Bind(_server, ls => ls.Endpoint);

            _reportValidator = new Validator<IReportSettings>(_pastPeriods, settingsErrorProvider)
                    .Bind(_pastPeriods, x => x.PastPeriods)
                    .Bind(_futurePeriods, x => x.FuturePeriods);
            // Items are UriViewBinding objects added in BindConnection, so the list shows Name.
            // GetConnection casts SelectedItem directly and does not use SelectedValue.
            _server.ValueMember = "Url";
            _server.DisplayMember = "Name";
        }

        public void Execute()
        {
            // Replaces the single "Day" item set at design time. The SelectedItem binding then
            // maps these Period values to the Period property.
            periodComboBox.DataSource = new[] {Period.Daily, Period.Weekly, Period.BiWeekly, Period.SemiMonthly, Period.Monthly, Period.Yearly};
            // Until now the binding sources held only types. From here the controls edit
            // _reportSettings and _adapterSettings directly, so the public properties reflect the
            // user's edits.
            reportSettingsBindingSource.DataSource = _reportSettings;
            adapterSettingsBindingSource.DataSource = _adapterSettings;
            // Blocks until the wizard closes; the close events fire during this call.
            ShowDialog(_owner);
        }

        /// <summary>
        /// Rebuilds the endpoint list on every call and always selects the first entry
        /// (production). Only the password is taken from the incoming connection; its username and
        /// endpoint are not restored.
        /// </summary>
        void ICalcConfigView.BindConnection(ServiceConnection connection)
        {
            var reg = new[]
                {
                    new UriViewBinding("Production Service",new Uri("https://api.forecast-vendor.example/forecasting3.svc")),
                    new UriViewBinding("Sandbox Service",new Uri("https://sandbox-api.forecast-vendor.example/forecasting3.svc")),
                };
            _server.Items.Clear();
            _server.Items.AddRange(reg);
            _server.SelectedIndex = 0;
            _username.Text = AuthWithKeyLogin;
            _password.Text = connection.Password;
        }

        public ServiceConnection GetConnection()
        {
            // The cast throws if nothing is selected. After BindConnection, index 0 is selected.
            var endpoint = ((UriViewBinding)_server.SelectedItem).Url;
            return new ServiceConnection( AuthWithKeyLogin, _password.Text,endpoint);
        }

        /// <summary>
        /// Explicit accessors store handlers in private event fields so that RaiseCloseEvent can
        /// invoke them.
        /// </summary>
        public event EventHandler CancelConfiguration
        {
            add { _cancelConfiguration += value; }
            remove { _cancelConfiguration -= value; }
        }

        public event EventHandler FinishConfiguration
        {
            add { _finishConfiguration += value; }
            remove { _finishConfiguration -= value; }
        }

        public IInventoryAdapterFactory AdapterFactory
        {
            // Returns null when the selection is not a factory. The setter ignores null, so the
            // current selection is kept.
            get { return adapterTypeComboBox.SelectedItem as IInventoryAdapterFactory; }
            set
            {
                if (value != null)
                {
                    adapterTypeComboBox.SelectedItem = value;
                }
            }
        }

        public IReportSettings ReportSettings
        {
            get { return _reportSettings; }
        }

        public InventoryAdapterSettings AdapterSettings
        {
            get { return _adapterSettings; }
        }

        private event EventHandler _cancelConfiguration;

        private event EventHandler _finishConfiguration;

        #region Handle error providers

        private void ClearLokadSettingsErrorMessages()
        {
            _settingsValidator.ClearErrors();
        }

        private void ClearReportSettingsErrorMessages()
        {
            _reportValidator.ClearErrors();
        }

        /// <summary>
        /// Also hides the previous connection-test icon and message, so a stale result is not shown
        /// when the page reappears.
        /// </summary>
        private void ClearAdapterSettingsErrorMessages()
        {
            _adapterValidator.ClearErrors();
            testConnectionStringPictureBox.Visible = false;
            testConnectionStringLabel.Visible = false;
        }

        #endregion

        #region Wizard handling

        private void wizardPage1LokadSettings_ShowFromBack(object sender, EventArgs e)
        {
            ClearLokadSettingsErrorMessages();
        }

        private void wizardPage1LokadSettings_ShowFromNext(object sender, EventArgs e)
        {
            ClearLokadSettingsErrorMessages();
        }

        private void wizardPage1LokadSettings_CloseFromNext(object sender, PageEventArgs e)
        {
            // Validates the same values that would be saved, built from the fixed login, the
            // entered key and the selected endpoint. Any level other than Nothing blocks
            // navigation: lowering e.PageIndex by one keeps the target on this page instead of the
            // next.
            var connection = ((ICalcConfigView)this).GetConnection();
            var messages = _settingsValidator.RunRules(new ServiceConnection(connection.Username, connection.Password, connection.Endpoint),
                ApiRules.ValidConnection);
            if (messages.Level != RuleLevel.Nothing)
            {
                e.PageIndex -= 1;
                return;
            }

        }

        private void wizardPage2ReportSettings_ShowFromBack(object sender, EventArgs e)
        {
            ClearReportSettingsErrorMessages();
        }

        private void wizardPage2ReportSettings_ShowFromNext(object sender, EventArgs e)
        {
            ClearReportSettingsErrorMessages();
        }

        private void wizardPage2ReportSettings_CloseFromNext(object sender, PageEventArgs e)
        {
            // Checks the bound _reportSettings instance. Its past and future period counts come
            // from controls limited to 0..1000.
            var messages = _reportValidator.RunRules(ReportSettings, ClientRules.ReportSettings);
            if (messages.Level != RuleLevel.Nothing)
            {
                e.PageIndex -= 1;
                return;
            }

        }

        private void wizardPage4AdapterSettings_ShowFromBack(object sender, EventArgs e)
        {
            ClearAdapterSettingsErrorMessages();
        }

        private void wizardPage4AdapterSettings_ShowFromNext(object sender, EventArgs e)
        {
            ClearAdapterSettingsErrorMessages();
        }

        private void wizardPage4AdapterSettings_CloseFromNext(object sender, PageEventArgs e)
        {
            // Uses the same blocking rule as the other pages: any reported message keeps the
            // wizard on the adapter settings page.
            var messages = _adapterValidator.RunRules(AdapterSettings, ClientRules.AdapterSettings);
            if (messages.Level != RuleLevel.Nothing)
            {
                e.PageIndex -= 1;
                return;
            }

        }

        #endregion

        private void ConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            RaiseCloseEvent();
        }

        /// <summary>
        /// OK raises finish; any other result, including closing from the title bar, raises cancel.
        /// The null checks skip the call when there are no subscribers.
        /// </summary>
        private void RaiseCloseEvent()
        {
            if (DialogResult.OK == DialogResult)
            {
                if (_finishConfiguration != null)
                {
                    _finishConfiguration(this, EventArgs.Empty);
                }
            }
            else
            {
                if (_cancelConfiguration != null)
                {
                    _cancelConfiguration(this, EventArgs.Empty);
                }
            }
        }

        private void regLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The URL comes from resources. The Uri constructor throws if the value is not a valid
            // absolute URI.
            var target = new Uri(Resources.RegUrl);
            GlobalSetup.Interactions.FollowHyperlink(target);
        }

        private void helpLink_Click(object sender, EventArgs e)
        {
            var target = new Uri(Resources.ConfigHelpUrl);
            GlobalSetup.Interactions.FollowHyperlink(target);
        }

        private void adapterRequestLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var target = new Uri(Resources.AdapterSupportUrl);
            GlobalSetup.Interactions.FollowHyperlink(target);
        }

        // Event handler for TestLokadConnection button clicked
        private void testLokadConnectionButton_Click(object sender, EventArgs e)
        {
            // The connection is captured before the test starts, so edits made while the test runs
            // do not affect it.
            var connection = ((ICalcConfigView) this).GetConnection();

            // The button is wrapped in the disposable returned by Disable for the whole test,
            // which covers the progress view's lifetime.
            using (_testLokadConnection.Disable())
                
                using(var processView = new ProcessView(_owner.Viewspace))
                    
                {
                    var service = new ProcessExecutionService(processView);
                    Maybe<string> result = Maybe<string>.Empty;
                    // Do receives the work and a completion callback. The context is then given a
                    // title and description and only after that shown.
                    IProcessContext context = service.Do(ctx => ConnectionTest(ctx, connection),
                                       (ctx, r) =>
                                       {
                                           r.HandleCompleted(a => result = a);
                                           HandleResult(ctx, r);
                                       });

                    context.Update(x =>
                        {

                            x.Reset();
                            x.SetTitle("Connecting to Lokad Services");
                           x.SetDescription("Testing connection to Lokad Services.");

                        });
                    context.Show();
                }
            
        }

        string ConnectionTest(IProcessContext ctx, ServiceConnection connection)
        {
            // If the scope already reports an error, the test fails at once, so HandleResult
            // reports failure.
            if(ctx.Scope.IsError())
            {
                throw new InvalidOperationException("");
            }
               // The client takes the API key, stored in the connection's Password, and the
               // endpoint as a string.
               var client = new ForecastingClient(connection.Password, connection.Endpoint.ToString());
            ctx.Scope.Info("Connecting to {0}", connection.Endpoint);


           // force a network call to ensure that the connection is valid
            client.ListDatasets().FirstOrDefault();

            // This value reaches HandleResult's completed branch. Any exception thrown above takes
            // the exception branch instead.
            return "ok";
        }

        static void HandleResult(IProcessContext ctx, ProcessResult<string> result)
        {
            // Every exception, whatever its cause, is shown with the same "Invalid API key"
            // status.
            result.HandleCompleted(
                account => ctx.Update(x => x.SetStatus("Success"))
                ).HandleException(
                    ex => ctx.Update(x => x.SetStatus("Failure! Invalid API key")));
        }

        #region Connection String

        private void testConnectionStringButton_Click(object sender, EventArgs e)
        {
            using (_testConnectionString.Disable())
            {
                // With a DataSource and no ValueMember, SelectedValue is the selected item itself,
                // so this is the chosen factory.
                var factory = (IInventoryAdapterFactory) adapterTypeComboBox.SelectedValue;
                var adapter = factory.GetInventoryAdapter(AdapterSettings);

                // Only a return value of exactly 1 counts as success; any other value shows the
                // failure icon and message.
                if (adapter.SelectOne() == 1)
                {
                    testConnectionStringPictureBox.Image = SystemIcons.Information.ToBitmap();
                    testConnectionStringPictureBox.Visible = true;

                    testConnectionStringLabel.Text = Resources.AdapterConnectionSuccess;
                    testConnectionStringLabel.Visible = true;
                }
                else
                {
                    testConnectionStringPictureBox.Image = SystemIcons.Exclamation.ToBitmap();
                    testConnectionStringPictureBox.Visible = true;

                    testConnectionStringLabel.Text = Resources.AdapterConnectionFailed;
                    testConnectionStringLabel.Visible = true;
                }
            }
        }

        #endregion

        #region InventoryAdapter

        private void adapterTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Falls back to the first item when nothing is selected yet, for example while the
            // data source is being attached.
            var factory = ((IInventoryAdapterFactory)(adapterTypeComboBox.SelectedItem ?? adapterTypeComboBox.Items[0]));
            var definition = factory.Definition;

            adapterDescriptionLabel.Text = definition.AdapterDescription;
            connectionStringHelp.Text = definition.ConnectionStringHelp;

            // The connection option label, box and help text are shown together only when the
            // adapter definition requires them.
            connectionOptionLabel.Visible = definition.IsConnectionOptionRequired;
            _connectionOption.Visible = definition.IsConnectionOptionRequired;
            connectionOptionHelp.Visible = definition.IsConnectionOptionRequired;
            connectionOptionHelp.Text = definition.ConnectionOptionHelp ?? string.Empty;
            
            // The browse button and file filter appear only for adapters whose connection string
            // is a file path.
            browseButton.Visible = factory.IsConnectionStringFilePath;
            if (factory.IsConnectionStringFilePath)
            {
                openFileDialog.Filter = factory.FilePathFilter;
            }

            // The adapter is built here only to read IsSelectOneAvailable, which controls whether
            // the test button is shown.
            var adapter = factory.GetInventoryAdapter(AdapterSettings);
            var selectOneAvailable = adapter.IsSelectOneAvailable;

            _testConnectionString.Visible = selectOneAvailable;

            // Defaults are filled only into empty values. Example: with a path typed for one
            // adapter, switching to another adapter keeps that path and does not apply the new
            // default.
            if (string.IsNullOrEmpty(_adapterSettings.ConnectionString)) 
                _adapterSettings.ConnectionString = definition.DefaultConnectionString;
            if (string.IsNullOrEmpty(_adapterSettings.ConnectionOption)) 
                _adapterSettings.ConnectionOption = definition.DefaultConnectionOption;
        }

        #endregion

        protected override void OnClosed(EventArgs e)
        {
            // Saves application settings after closing, including DisplayConfigFormAtStartup,
            // which the checkbox binding updates on each change.
            base.OnClosed(e);
            Settings.Default.Save();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            // Clears the previous selection so the dialog opens with an empty file name.
            openFileDialog.FileName = "";
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                // Writes both the text box and the settings object, so _adapterSettings holds the
                // chosen path without waiting for the text box binding to push its value.
                _connectionString.Text = openFileDialog.FileName;
                _adapterSettings.ConnectionString = openFileDialog.FileName;
            }
        }
    }
}
