namespace Lokad.SafetyStock.Windows
{
    partial class ConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.adapterSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.settingsErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.helpButton = new System.Windows.Forms.Button();
            this.displayConfigAtStartupBox = new System.Windows.Forms.CheckBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.reportSettingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.wizard = new Lokad.Windows.Forms.Wizard.Wizard();
            this.wizardPage5endContainer = new Lokad.Windows.Forms.Wizard.WizardPage();
            this.endInfoPage = new Lokad.Windows.Forms.Wizard.InfoPage();
            this.wizardPage4AdapterSettings = new Lokad.Windows.Forms.Wizard.WizardPage();
            this.browseButton = new System.Windows.Forms.Button();
            this.testConnectionStringLabel = new System.Windows.Forms.Label();
            this.testConnectionStringPictureBox = new System.Windows.Forms.PictureBox();
            this._testConnectionString = new System.Windows.Forms.Button();
            this.connectionOptionHelp = new System.Windows.Forms.Label();
            this._connectionOption = new System.Windows.Forms.TextBox();
            this.connectionOptionLabel = new System.Windows.Forms.Label();
            this.connectionStringHelp = new System.Windows.Forms.Label();
            this._connectionString = new System.Windows.Forms.TextBox();
            this.connectionStringLabel = new System.Windows.Forms.Label();
            this.header4AdapterSettings = new Lokad.Windows.Forms.Wizard.Header();
            this.wizardPage3AdapterType = new Lokad.Windows.Forms.Wizard.WizardPage();
            this.adapterRequestLink = new System.Windows.Forms.LinkLabel();
            this.adapterSupportLabel = new System.Windows.Forms.Label();
            this.adapterDescriptionLabel = new System.Windows.Forms.Label();
            this.adapterTypeComboBox = new System.Windows.Forms.ComboBox();
            this.adapterTypeLabel = new System.Windows.Forms.Label();
            this.header3adapterType = new Lokad.Windows.Forms.Wizard.Header();
            this.wizardPage2ReportSettings = new Lokad.Windows.Forms.Wizard.WizardPage();
            this.advancedReportSettingsLabel = new System.Windows.Forms.Label();
            this.periodStartDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.periodComboBox = new System.Windows.Forms.ComboBox();
            this._futurePeriods = new System.Windows.Forms.NumericUpDown();
            this._pastPeriods = new System.Windows.Forms.NumericUpDown();
            this.periodStartLabel = new System.Windows.Forms.Label();
            this.futurePeriodsLabel = new System.Windows.Forms.Label();
            this.pastPeriodsLabel = new System.Windows.Forms.Label();
            this.periodLabel = new System.Windows.Forms.Label();
            this.header2ReportSettings = new Lokad.Windows.Forms.Wizard.Header();
            this.wizardPage1LokadSettings = new Lokad.Windows.Forms.Wizard.WizardPage();
            this._server = new System.Windows.Forms.ComboBox();
            this._testLokadConnection = new System.Windows.Forms.Button();
            this.noLokadAccountBisLabel = new System.Windows.Forms.Label();
            this.signupLinkLabel = new System.Windows.Forms.LinkLabel();
            this.noLokadAccountLabel = new System.Windows.Forms.Label();
            this.advancedLokadSettingLabel = new System.Windows.Forms.Label();
            this._password = new System.Windows.Forms.TextBox();
            this._username = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.UserNameLabel = new System.Windows.Forms.Label();
            this.header1LokadSettings = new Lokad.Windows.Forms.Wizard.Header();
            this.wizardPage0startContainer = new Lokad.Windows.Forms.Wizard.WizardPage();
            this.startInfoPage = new Lokad.Windows.Forms.Wizard.InfoPage();
            ((System.ComponentModel.ISupportInitialize)(this.adapterSettingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportSettingsBindingSource)).BeginInit();
            this.wizard.SuspendLayout();
            this.wizardPage5endContainer.SuspendLayout();
            this.wizardPage4AdapterSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testConnectionStringPictureBox)).BeginInit();
            this.wizardPage3AdapterType.SuspendLayout();
            this.wizardPage2ReportSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._futurePeriods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pastPeriods)).BeginInit();
            this.wizardPage1LokadSettings.SuspendLayout();
            this.wizardPage0startContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // adapterSettingsBindingSource
            // 
            this.adapterSettingsBindingSource.DataSource = typeof(InventoryAdapterSettings);
            // 
            // settingsErrorProvider
            // 
            this.settingsErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.settingsErrorProvider.ContainerControl = this;
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.helpButton.Location = new System.Drawing.Point(13, 326);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(75, 22);
            this.helpButton.TabIndex = 6;
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpLink_Click);
            // 
            // displayConfigAtStartupBox
            // 
            this.displayConfigAtStartupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.displayConfigAtStartupBox.AutoSize = true;
            this.displayConfigAtStartupBox.Checked = global::Lokad.SafetyStock.Windows.Properties.Settings.Default.DisplayConfigFormAtStartup;
            this.displayConfigAtStartupBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.displayConfigAtStartupBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::Lokad.SafetyStock.Windows.Properties.Settings.Default, "DisplayConfigFormAtStartup", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.displayConfigAtStartupBox.Location = new System.Drawing.Point(97, 329);
            this.displayConfigAtStartupBox.Name = "displayConfigAtStartupBox";
            this.displayConfigAtStartupBox.Size = new System.Drawing.Size(152, 17);
            this.displayConfigAtStartupBox.TabIndex = 8;
            this.displayConfigAtStartupBox.Text = "Display this form at startup.";
            this.displayConfigAtStartupBox.UseVisualStyleBackColor = true;
            // 
            // reportSettingsBindingSource
            // 
            this.reportSettingsBindingSource.DataSource = typeof(IReportSettings);
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.wizardPage2ReportSettings);
            this.wizard.Controls.Add(this.wizardPage3AdapterType);
            this.wizard.Controls.Add(this.wizardPage4AdapterSettings);
            this.wizard.Controls.Add(this.wizardPage5endContainer);
            this.wizard.Controls.Add(this.wizardPage1LokadSettings);
            this.wizard.Controls.Add(this.wizardPage0startContainer);
            this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizard.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizard.Location = new System.Drawing.Point(0, 0);
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new Lokad.Windows.Forms.Wizard.WizardPage[] {
            this.wizardPage0startContainer,
            this.wizardPage1LokadSettings,
            this.wizardPage2ReportSettings,
            this.wizardPage3AdapterType,
            this.wizardPage4AdapterSettings,
            this.wizardPage5endContainer});
            this.wizard.Size = new System.Drawing.Size(526, 357);
            this.wizard.TabIndex = 0;
            // 
            // wizardPage5endContainer
            // 
            this.wizardPage5endContainer.Controls.Add(this.endInfoPage);
            this.wizardPage5endContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPage5endContainer.IsFinishPage = false;
            this.wizardPage5endContainer.Location = new System.Drawing.Point(0, 0);
            this.wizardPage5endContainer.Name = "wizardPage5endContainer";
            this.wizardPage5endContainer.Size = new System.Drawing.Size(526, 309);
            this.wizardPage5endContainer.TabIndex = 5;
            // 
            // endInfoPage
            // 
            this.endInfoPage.BackColor = System.Drawing.Color.White;
            this.endInfoPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.endInfoPage.Image = global::Lokad.SafetyStock.Windows.Properties.Resources.Untitled_1;
            this.endInfoPage.Location = new System.Drawing.Point(0, 0);
            this.endInfoPage.Name = "endInfoPage";
            this.endInfoPage.PageText = "Press Finish to save your settings. After that click on the \"Retrieve inventories\" button to retrieve your data.";
            this.endInfoPage.PageTitle = "Your report is ready";
            this.endInfoPage.Size = new System.Drawing.Size(526, 309);
            this.endInfoPage.TabIndex = 2;
            // 
            // wizardPage4AdapterSettings
            // 
            this.wizardPage4AdapterSettings.Controls.Add(this.browseButton);
            this.wizardPage4AdapterSettings.Controls.Add(this.testConnectionStringLabel);
            this.wizardPage4AdapterSettings.Controls.Add(this.testConnectionStringPictureBox);
            this.wizardPage4AdapterSettings.Controls.Add(this._testConnectionString);
            this.wizardPage4AdapterSettings.Controls.Add(this.connectionOptionHelp);
            this.wizardPage4AdapterSettings.Controls.Add(this._connectionOption);
            this.wizardPage4AdapterSettings.Controls.Add(this.connectionOptionLabel);
            this.wizardPage4AdapterSettings.Controls.Add(this.connectionStringHelp);
            this.wizardPage4AdapterSettings.Controls.Add(this._connectionString);
            this.wizardPage4AdapterSettings.Controls.Add(this.connectionStringLabel);
            this.wizardPage4AdapterSettings.Controls.Add(this.header4AdapterSettings);
            this.wizardPage4AdapterSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPage4AdapterSettings.IsFinishPage = false;
            this.wizardPage4AdapterSettings.Location = new System.Drawing.Point(0, 0);
            this.wizardPage4AdapterSettings.Name = "wizardPage4AdapterSettings";
            this.wizardPage4AdapterSettings.Size = new System.Drawing.Size(526, 309);
            this.wizardPage4AdapterSettings.TabIndex = 7;
            this.wizardPage4AdapterSettings.CloseFromNext += new System.EventHandler<Lokad.Windows.Forms.Wizard.PageEventArgs>(this.wizardPage4AdapterSettings_CloseFromNext);
            this.wizardPage4AdapterSettings.ShowFromBack += new System.EventHandler(this.wizardPage4AdapterSettings_ShowFromBack);
            this.wizardPage4AdapterSettings.ShowFromNext += new System.EventHandler(this.wizardPage4AdapterSettings_ShowFromNext);
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.Location = new System.Drawing.Point(439, 93);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(75, 23);
            this.browseButton.TabIndex = 22;
            this.browseButton.Text = "Browse ...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // testConnectionStringLabel
            // 
            this.testConnectionStringLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.testConnectionStringLabel.AutoSize = true;
            this.testConnectionStringLabel.Location = new System.Drawing.Point(385, 148);
            this.testConnectionStringLabel.Name = "testConnectionStringLabel";
            this.testConnectionStringLabel.Size = new System.Drawing.Size(117, 13);
            this.testConnectionStringLabel.TabIndex = 21;
            this.testConnectionStringLabel.Text = "connectionStringResult";
            // 
            // testConnectionStringPictureBox
            // 
            this.testConnectionStringPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.testConnectionStringPictureBox.Location = new System.Drawing.Point(495, 126);
            this.testConnectionStringPictureBox.Name = "testConnectionStringPictureBox";
            this.testConnectionStringPictureBox.Size = new System.Drawing.Size(16, 16);
            this.testConnectionStringPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.testConnectionStringPictureBox.TabIndex = 20;
            this.testConnectionStringPictureBox.TabStop = false;
            // 
            // _testConnectionString
            // 
            this._testConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._testConnectionString.Location = new System.Drawing.Point(388, 122);
            this._testConnectionString.Name = "_testConnectionString";
            this._testConnectionString.Size = new System.Drawing.Size(101, 23);
            this._testConnectionString.TabIndex = 19;
            this._testConnectionString.Text = "Test Connection";
            this._testConnectionString.UseVisualStyleBackColor = true;
            this._testConnectionString.Click += new System.EventHandler(this.testConnectionStringButton_Click);
            // 
            // connectionOptionHelp
            // 
            this.connectionOptionHelp.AutoSize = true;
            this.connectionOptionHelp.Location = new System.Drawing.Point(19, 244);
            this.connectionOptionHelp.Name = "connectionOptionHelp";
            this.connectionOptionHelp.Size = new System.Drawing.Size(112, 13);
            this.connectionOptionHelp.TabIndex = 9;
            this.connectionOptionHelp.Text = "connectionOptionHelp";
            // 
            // _connectionOption
            // 
            this._connectionOption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._connectionOption.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.adapterSettingsBindingSource, "ConnectionOption", true));
            this._connectionOption.Location = new System.Drawing.Point(16, 216);
            this._connectionOption.Name = "_connectionOption";
            this._connectionOption.Size = new System.Drawing.Size(498, 21);
            this._connectionOption.TabIndex = 1;
            // 
            // connectionOptionLabel
            // 
            this.connectionOptionLabel.AutoSize = true;
            this.connectionOptionLabel.Location = new System.Drawing.Point(16, 199);
            this.connectionOptionLabel.Name = "connectionOptionLabel";
            this.connectionOptionLabel.Size = new System.Drawing.Size(98, 13);
            this.connectionOptionLabel.TabIndex = 7;
            this.connectionOptionLabel.Text = "Connection option:";
            // 
            // connectionStringHelp
            // 
            this.connectionStringHelp.AutoSize = true;
            this.connectionStringHelp.Location = new System.Drawing.Point(19, 123);
            this.connectionStringHelp.Name = "connectionStringHelp";
            this.connectionStringHelp.Size = new System.Drawing.Size(108, 13);
            this.connectionStringHelp.TabIndex = 6;
            this.connectionStringHelp.Text = "connectionStringHelp";
            // 
            // _connectionString
            // 
            this._connectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._connectionString.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.adapterSettingsBindingSource, "ConnectionString", true));
            this._connectionString.Location = new System.Drawing.Point(19, 95);
            this._connectionString.Name = "_connectionString";
            this._connectionString.Size = new System.Drawing.Size(414, 21);
            this._connectionString.TabIndex = 0;
            // 
            // connectionStringLabel
            // 
            this.connectionStringLabel.AutoSize = true;
            this.connectionStringLabel.Location = new System.Drawing.Point(16, 79);
            this.connectionStringLabel.Name = "connectionStringLabel";
            this.connectionStringLabel.Size = new System.Drawing.Size(95, 13);
            this.connectionStringLabel.TabIndex = 4;
            this.connectionStringLabel.Text = "Connection string:";
            // 
            // header4AdapterSettings
            // 
            this.header4AdapterSettings.BackColor = System.Drawing.SystemColors.Control;
            this.header4AdapterSettings.CausesValidation = false;
            this.header4AdapterSettings.Description = "Define the connection settings for the 3rd party application.";
            this.header4AdapterSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.header4AdapterSettings.Image = global::Lokad.SafetyStock.Windows.Properties.Resources.icon_lssc64;
            this.header4AdapterSettings.Location = new System.Drawing.Point(0, 0);
            this.header4AdapterSettings.Name = "header4AdapterSettings";
            this.header4AdapterSettings.Size = new System.Drawing.Size(526, 64);
            this.header4AdapterSettings.TabIndex = 3;
            this.header4AdapterSettings.Title = "Inventory Adapter Connection Settings";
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
            this.wizardPage3AdapterType.Name = "wizardPage3AdapterType";
            this.wizardPage3AdapterType.Size = new System.Drawing.Size(526, 309);
            this.wizardPage3AdapterType.TabIndex = 6;
            // 
            // adapterRequestLink
            // 
            this.adapterRequestLink.AutoSize = true;
            this.adapterRequestLink.Location = new System.Drawing.Point(284, 268);
            this.adapterRequestLink.Name = "adapterRequestLink";
            this.adapterRequestLink.Size = new System.Drawing.Size(102, 13);
            this.adapterRequestLink.TabIndex = 1;
            this.adapterRequestLink.TabStop = true;
            this.adapterRequestLink.Text = "support@forecast-vendor.example";
            this.adapterRequestLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.adapterRequestLink_LinkClicked);
            // 
            // adapterSupportLabel
            // 
            this.adapterSupportLabel.AutoSize = true;
            this.adapterSupportLabel.Location = new System.Drawing.Point(44, 255);
            this.adapterSupportLabel.Name = "adapterSupportLabel";
            this.adapterSupportLabel.Size = new System.Drawing.Size(242, 26);
            this.adapterSupportLabel.TabIndex = 6;
            this.adapterSupportLabel.Text = "Can\'t find the right adapter for your application?\r\n      Do not hesitate to make a support request to";
            // 
            // adapterDescriptionLabel
            // 
            this.adapterDescriptionLabel.AutoSize = true;
            this.adapterDescriptionLabel.Location = new System.Drawing.Point(47, 124);
            this.adapterDescriptionLabel.Name = "adapterDescriptionLabel";
            this.adapterDescriptionLabel.Size = new System.Drawing.Size(123, 13);
            this.adapterDescriptionLabel.TabIndex = 5;
            this.adapterDescriptionLabel.Text = "adapterDescriptionLabel";
            // 
            // adapterTypeComboBox
            // 
            this.adapterTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.adapterTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.adapterTypeComboBox.FormattingEnabled = true;
            this.adapterTypeComboBox.Location = new System.Drawing.Point(47, 96);
            this.adapterTypeComboBox.Name = "adapterTypeComboBox";
            this.adapterTypeComboBox.Size = new System.Drawing.Size(431, 21);
            this.adapterTypeComboBox.TabIndex = 0;
            this.adapterTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.adapterTypeComboBox_SelectedIndexChanged);
            // 
            // adapterTypeLabel
            // 
            this.adapterTypeLabel.AutoSize = true;
            this.adapterTypeLabel.Location = new System.Drawing.Point(44, 80);
            this.adapterTypeLabel.Name = "adapterTypeLabel";
            this.adapterTypeLabel.Size = new System.Drawing.Size(155, 13);
            this.adapterTypeLabel.TabIndex = 3;
            this.adapterTypeLabel.Text = "Select inventory adapter type:";
            // 
            // header3adapterType
            // 
            this.header3adapterType.BackColor = System.Drawing.SystemColors.Control;
            this.header3adapterType.CausesValidation = false;
            this.header3adapterType.Description = "Choose the application where the inventory data will be retrieved from.";
            this.header3adapterType.Dock = System.Windows.Forms.DockStyle.Top;
            this.header3adapterType.Image = global::Lokad.SafetyStock.Windows.Properties.Resources.icon_lssc64;
            this.header3adapterType.Location = new System.Drawing.Point(0, 0);
            this.header3adapterType.Name = "header3adapterType";
            this.header3adapterType.Size = new System.Drawing.Size(526, 64);
            this.header3adapterType.TabIndex = 2;
            this.header3adapterType.Title = "Inventory Adapter Type";
            // 
            // wizardPage2ReportSettings
            // 
            this.wizardPage2ReportSettings.Controls.Add(this.advancedReportSettingsLabel);
            this.wizardPage2ReportSettings.Controls.Add(this.periodStartDateTimePicker);
            this.wizardPage2ReportSettings.Controls.Add(this.periodComboBox);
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
            this.wizardPage2ReportSettings.Name = "wizardPage2ReportSettings";
            this.wizardPage2ReportSettings.Size = new System.Drawing.Size(526, 309);
            this.wizardPage2ReportSettings.TabIndex = 3;
            this.wizardPage2ReportSettings.CloseFromNext += new System.EventHandler<Lokad.Windows.Forms.Wizard.PageEventArgs>(this.wizardPage2ReportSettings_CloseFromNext);
            this.wizardPage2ReportSettings.ShowFromBack += new System.EventHandler(this.wizardPage2ReportSettings_ShowFromBack);
            this.wizardPage2ReportSettings.ShowFromNext += new System.EventHandler(this.wizardPage2ReportSettings_ShowFromNext);
            // 
            // advancedReportSettingsLabel
            // 
            this.advancedReportSettingsLabel.AutoSize = true;
            this.advancedReportSettingsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.advancedReportSettingsLabel.Location = new System.Drawing.Point(21, 213);
            this.advancedReportSettingsLabel.Name = "advancedReportSettingsLabel";
            this.advancedReportSettingsLabel.Size = new System.Drawing.Size(282, 13);
            this.advancedReportSettingsLabel.TabIndex = 9;
            this.advancedReportSettingsLabel.Text = "Advanced report settings (can be left as default)";
            this.advancedReportSettingsLabel.Visible = false;
            // 
            // periodStartDateTimePicker
            // 
            this.periodStartDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "PeriodStart", true));
            this.periodStartDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.periodStartDateTimePicker.Location = new System.Drawing.Point(113, 233);
            this.periodStartDateTimePicker.Name = "periodStartDateTimePicker";
            this.periodStartDateTimePicker.Size = new System.Drawing.Size(134, 21);
            this.periodStartDateTimePicker.TabIndex = 3;
            this.periodStartDateTimePicker.Value = new System.DateTime(2001, 1, 1, 0, 0, 0, 0);
            this.periodStartDateTimePicker.Visible = false;
            // 
            // periodComboBox
            // 
            this.periodComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.reportSettingsBindingSource, "Period", true));
            this.periodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.periodComboBox.FormattingEnabled = true;
            this.periodComboBox.Items.AddRange(new object[] {
            "Day"});
            this.periodComboBox.Location = new System.Drawing.Point(113, 105);
            this.periodComboBox.Name = "periodComboBox";
            this.periodComboBox.Size = new System.Drawing.Size(134, 21);
            this.periodComboBox.TabIndex = 0;
            // 
            // _futurePeriods
            // 
            this._futurePeriods.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "FuturePeriods", true));
            this._futurePeriods.Location = new System.Drawing.Point(113, 151);
            this._futurePeriods.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._futurePeriods.Name = "_futurePeriods";
            this._futurePeriods.Size = new System.Drawing.Size(134, 21);
            this._futurePeriods.TabIndex = 2;
            this._futurePeriods.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _pastPeriods
            // 
            this._pastPeriods.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportSettingsBindingSource, "PastPeriods", true));
            this._pastPeriods.Location = new System.Drawing.Point(113, 128);
            this._pastPeriods.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._pastPeriods.Name = "_pastPeriods";
            this._pastPeriods.Size = new System.Drawing.Size(134, 21);
            this._pastPeriods.TabIndex = 1;
            this._pastPeriods.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // periodStartLabel
            // 
            this.periodStartLabel.AutoSize = true;
            this.periodStartLabel.Location = new System.Drawing.Point(21, 237);
            this.periodStartLabel.Name = "periodStartLabel";
            this.periodStartLabel.Size = new System.Drawing.Size(91, 13);
            this.periodStartLabel.TabIndex = 8;
            this.periodStartLabel.Text = "Period reference:";
            this.periodStartLabel.Visible = false;
            // 
            // futurePeriodsLabel
            // 
            this.futurePeriodsLabel.AutoSize = true;
            this.futurePeriodsLabel.Location = new System.Drawing.Point(21, 155);
            this.futurePeriodsLabel.Name = "futurePeriodsLabel";
            this.futurePeriodsLabel.Size = new System.Drawing.Size(81, 13);
            this.futurePeriodsLabel.TabIndex = 6;
            this.futurePeriodsLabel.Text = "Future periods:";
            // 
            // pastPeriodsLabel
            // 
            this.pastPeriodsLabel.AutoSize = true;
            this.pastPeriodsLabel.Location = new System.Drawing.Point(21, 132);
            this.pastPeriodsLabel.Name = "pastPeriodsLabel";
            this.pastPeriodsLabel.Size = new System.Drawing.Size(70, 13);
            this.pastPeriodsLabel.TabIndex = 4;
            this.pastPeriodsLabel.Text = "Past periods:";
            // 
            // periodLabel
            // 
            this.periodLabel.AutoSize = true;
            this.periodLabel.Location = new System.Drawing.Point(21, 109);
            this.periodLabel.Name = "periodLabel";
            this.periodLabel.Size = new System.Drawing.Size(41, 13);
            this.periodLabel.TabIndex = 2;
            this.periodLabel.Text = "Period:";
            // 
            // header2ReportSettings
            // 
            this.header2ReportSettings.BackColor = System.Drawing.SystemColors.Control;
            this.header2ReportSettings.CausesValidation = false;
            this.header2ReportSettings.Description = "Define the properties of your inventory report.";
            this.header2ReportSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.header2ReportSettings.Image = global::Lokad.SafetyStock.Windows.Properties.Resources.icon_lssc64;
            this.header2ReportSettings.Location = new System.Drawing.Point(0, 0);
            this.header2ReportSettings.Name = "header2ReportSettings";
            this.header2ReportSettings.Size = new System.Drawing.Size(526, 64);
            this.header2ReportSettings.TabIndex = 1;
            this.header2ReportSettings.Title = "Inventory Report Properties";
            // 
            // wizardPage1LokadSettings
            // 
            this.wizardPage1LokadSettings.Controls.Add(this._server);
            this.wizardPage1LokadSettings.Controls.Add(this._testLokadConnection);
            this.wizardPage1LokadSettings.Controls.Add(this.noLokadAccountBisLabel);
            this.wizardPage1LokadSettings.Controls.Add(this.signupLinkLabel);
            this.wizardPage1LokadSettings.Controls.Add(this.noLokadAccountLabel);
            this.wizardPage1LokadSettings.Controls.Add(this.advancedLokadSettingLabel);
            this.wizardPage1LokadSettings.Controls.Add(this._password);
            this.wizardPage1LokadSettings.Controls.Add(this._username);
            this.wizardPage1LokadSettings.Controls.Add(this.passwordLabel);
            this.wizardPage1LokadSettings.Controls.Add(this.UserNameLabel);
            this.wizardPage1LokadSettings.Controls.Add(this.header1LokadSettings);
            this.wizardPage1LokadSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPage1LokadSettings.IsFinishPage = false;
            this.wizardPage1LokadSettings.Location = new System.Drawing.Point(0, 0);
            this.wizardPage1LokadSettings.Name = "wizardPage1LokadSettings";
            this.wizardPage1LokadSettings.Size = new System.Drawing.Size(526, 309);
            this.wizardPage1LokadSettings.TabIndex = 0;
            this.wizardPage1LokadSettings.CloseFromNext += new System.EventHandler<Lokad.Windows.Forms.Wizard.PageEventArgs>(this.wizardPage1LokadSettings_CloseFromNext);
            this.wizardPage1LokadSettings.ShowFromBack += new System.EventHandler(this.wizardPage1LokadSettings_ShowFromBack);
            this.wizardPage1LokadSettings.ShowFromNext += new System.EventHandler(this.wizardPage1LokadSettings_ShowFromNext);
            // 
            // _server
            // 
            this._server.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._server.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._server.FormattingEnabled = true;
            this._server.Location = new System.Drawing.Point(24, 226);
            this._server.Name = "_server";
            this._server.Size = new System.Drawing.Size(353, 21);
            this._server.TabIndex = 3;
            // 
            // _testLokadConnection
            // 
            this._testLokadConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._testLokadConnection.Location = new System.Drawing.Point(383, 105);
            this._testLokadConnection.Name = "_testLokadConnection";
            this._testLokadConnection.Size = new System.Drawing.Size(131, 23);
            this._testLokadConnection.TabIndex = 2;
            this._testLokadConnection.Text = "Test Connection";
            this._testLokadConnection.UseVisualStyleBackColor = true;
            this._testLokadConnection.Click += new System.EventHandler(this.testLokadConnectionButton_Click);
            // 
            // noLokadAccountBisLabel
            // 
            this.noLokadAccountBisLabel.AutoSize = true;
            this.noLokadAccountBisLabel.Location = new System.Drawing.Point(200, 141);
            this.noLokadAccountBisLabel.Name = "noLokadAccountBisLabel";
            this.noLokadAccountBisLabel.Size = new System.Drawing.Size(34, 13);
            this.noLokadAccountBisLabel.TabIndex = 15;
            this.noLokadAccountBisLabel.Text = " now.";
            // 
            // signupLinkLabel
            // 
            this.signupLinkLabel.AutoSize = true;
            this.signupLinkLabel.Location = new System.Drawing.Point(163, 141);
            this.signupLinkLabel.Name = "signupLinkLabel";
            this.signupLinkLabel.Size = new System.Drawing.Size(42, 13);
            this.signupLinkLabel.TabIndex = 14;
            this.signupLinkLabel.TabStop = true;
            this.signupLinkLabel.Text = "Sign up";
            this.signupLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.regLink_LinkClicked);
            // 
            // noLokadAccountLabel
            // 
            this.noLokadAccountLabel.AutoSize = true;
            this.noLokadAccountLabel.Location = new System.Drawing.Point(22, 141);
            this.noLokadAccountLabel.Name = "noLokadAccountLabel";
            this.noLokadAccountLabel.Size = new System.Drawing.Size(148, 13);
            this.noLokadAccountLabel.TabIndex = 13;
            this.noLokadAccountLabel.Text = "Don\'t have a Lokad account? ";
            // 
            // advancedLokadSettingLabel
            // 
            this.advancedLokadSettingLabel.AutoSize = true;
            this.advancedLokadSettingLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.advancedLokadSettingLabel.Location = new System.Drawing.Point(21, 210);
            this.advancedLokadSettingLabel.Name = "advancedLokadSettingLabel";
            this.advancedLokadSettingLabel.Size = new System.Drawing.Size(249, 13);
            this.advancedLokadSettingLabel.TabIndex = 11;
            this.advancedLokadSettingLabel.Text = "Lokad Forecasting Service (can be left as default):";
            // 
            // _password
            // 
            this._password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._password.Location = new System.Drawing.Point(113, 106);
            this._password.Name = "_password";
            this._password.Size = new System.Drawing.Size(261, 21);
            this._password.TabIndex = 1;
            // 
            // _username
            // 
            this._username.Location = new System.Drawing.Point(113, 83);
            this._username.Name = "_username";
            this._username.Size = new System.Drawing.Size(134, 21);
            this._username.TabIndex = 0;
            this._username.Text = "auth-with-key@forecast-vendor.example";
            this._username.Visible = false;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(21, 110);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(48, 13);
            this.passwordLabel.TabIndex = 3;
            this.passwordLabel.Text = "API key:";
            // 
            // UserNameLabel
            // 
            this.UserNameLabel.AutoSize = true;
            this.UserNameLabel.Location = new System.Drawing.Point(21, 87);
            this.UserNameLabel.Name = "UserNameLabel";
            this.UserNameLabel.Size = new System.Drawing.Size(62, 13);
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
            this.header1LokadSettings.Image = global::Lokad.SafetyStock.Windows.Properties.Resources.icon_lssc64;
            this.header1LokadSettings.Location = new System.Drawing.Point(0, 0);
            this.header1LokadSettings.Name = "header1LokadSettings";
            this.header1LokadSettings.Size = new System.Drawing.Size(526, 64);
            this.header1LokadSettings.TabIndex = 0;
            this.header1LokadSettings.Title = "Lokad Account Settings";
            // 
            // wizardPage0startContainer
            // 
            this.wizardPage0startContainer.Controls.Add(this.startInfoPage);
            this.wizardPage0startContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPage0startContainer.IsFinishPage = false;
            this.wizardPage0startContainer.Location = new System.Drawing.Point(0, 0);
            this.wizardPage0startContainer.Name = "wizardPage0startContainer";
            this.wizardPage0startContainer.Size = new System.Drawing.Size(526, 309);
            this.wizardPage0startContainer.TabIndex = 4;
            // 
            // startInfoPage
            // 
            this.startInfoPage.BackColor = System.Drawing.Color.White;
            this.startInfoPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startInfoPage.Image = global::Lokad.SafetyStock.Windows.Properties.Resources.Untitled_1;
            this.startInfoPage.Location = new System.Drawing.Point(0, 0);
            this.startInfoPage.Name = "startInfoPage";
            this.startInfoPage.PageText = "This wizard will help you to configure Lokad Safety Stock Calculator. You will setup an inventory optimization report that extracts data from your current business application.";
            this.startInfoPage.PageTitle = "Configuration Wizard of LSSC";
            this.startInfoPage.Size = new System.Drawing.Size(526, 309);
            this.startInfoPage.TabIndex = 1;
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 357);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.displayConfigAtStartupBox);
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuration Wizard of Lokad Safety Stock Calculator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.adapterSettingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.settingsErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reportSettingsBindingSource)).EndInit();
            this.wizard.ResumeLayout(false);
            this.wizardPage5endContainer.ResumeLayout(false);
            this.wizardPage4AdapterSettings.ResumeLayout(false);
            this.wizardPage4AdapterSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.testConnectionStringPictureBox)).EndInit();
            this.wizardPage3AdapterType.ResumeLayout(false);
            this.wizardPage3AdapterType.PerformLayout();
            this.wizardPage2ReportSettings.ResumeLayout(false);
            this.wizardPage2ReportSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._futurePeriods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pastPeriods)).EndInit();
            this.wizardPage1LokadSettings.ResumeLayout(false);
            this.wizardPage1LokadSettings.PerformLayout();
            this.wizardPage0startContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Lokad.Windows.Forms.Wizard.Wizard wizard;
        private Lokad.Windows.Forms.Wizard.InfoPage startInfoPage;
        private Lokad.Windows.Forms.Wizard.WizardPage wizardPage2ReportSettings;
        private Lokad.Windows.Forms.Wizard.Header header2ReportSettings;
        private Lokad.Windows.Forms.Wizard.WizardPage wizardPage1LokadSettings;
        private Lokad.Windows.Forms.Wizard.Header header1LokadSettings;
        private Lokad.Windows.Forms.Wizard.WizardPage wizardPage0startContainer;
        private Lokad.Windows.Forms.Wizard.WizardPage wizardPage5endContainer;
        private Lokad.Windows.Forms.Wizard.InfoPage endInfoPage;
        private System.Windows.Forms.TextBox _password;
        private System.Windows.Forms.TextBox _username;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.Label UserNameLabel;
        private System.Windows.Forms.Label periodStartLabel;
        private System.Windows.Forms.Label futurePeriodsLabel;
        private System.Windows.Forms.Label pastPeriodsLabel;
        private System.Windows.Forms.Label periodLabel;
        private System.Windows.Forms.NumericUpDown _pastPeriods;
        private System.Windows.Forms.NumericUpDown _futurePeriods;
        private System.Windows.Forms.ComboBox periodComboBox;
        private System.Windows.Forms.DateTimePicker periodStartDateTimePicker;
        private System.Windows.Forms.BindingSource reportSettingsBindingSource;
        private System.Windows.Forms.Label advancedLokadSettingLabel;
        private System.Windows.Forms.Label advancedReportSettingsLabel;
        private System.Windows.Forms.ErrorProvider settingsErrorProvider;
        private System.Windows.Forms.Label noLokadAccountLabel;
        private System.Windows.Forms.Label noLokadAccountBisLabel;
        private System.Windows.Forms.LinkLabel signupLinkLabel;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button _testLokadConnection;
        private Lokad.Windows.Forms.Wizard.WizardPage wizardPage3AdapterType;
        private Lokad.Windows.Forms.Wizard.Header header3adapterType;
        private Lokad.Windows.Forms.Wizard.WizardPage wizardPage4AdapterSettings;
        private Lokad.Windows.Forms.Wizard.Header header4AdapterSettings;
        private System.Windows.Forms.ComboBox adapterTypeComboBox;
        private System.Windows.Forms.Label adapterTypeLabel;
        private System.Windows.Forms.Label adapterDescriptionLabel;
        private System.Windows.Forms.BindingSource adapterSettingsBindingSource;
        private System.Windows.Forms.LinkLabel adapterRequestLink;
        private System.Windows.Forms.Label adapterSupportLabel;
        private System.Windows.Forms.Label connectionStringHelp;
        private System.Windows.Forms.TextBox _connectionString;
        private System.Windows.Forms.Label connectionStringLabel;
        private System.Windows.Forms.Label connectionOptionHelp;
        private System.Windows.Forms.TextBox _connectionOption;
        private System.Windows.Forms.Label connectionOptionLabel;
        private System.Windows.Forms.CheckBox displayConfigAtStartupBox;
        private System.Windows.Forms.Label testConnectionStringLabel;
        private System.Windows.Forms.PictureBox testConnectionStringPictureBox;
        private System.Windows.Forms.Button _testConnectionString;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ComboBox _server;
    }
}
