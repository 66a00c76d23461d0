using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lokad.CallCenter.Editor.Properties;

namespace Lokad.CallCenter.Editor
{
	partial class EditorForm
	{
		private IContainer components;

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
			this.components = new Container();
			this.editorMenu = new MenuStrip();
			this.fileMenuItem = new ToolStripMenuItem();
			this.openMenuItem = new ToolStripMenuItem();
			this.saveMenuItem = new ToolStripMenuItem();
			this.saveAsMenuItem = new ToolStripMenuItem();
			this.fileSeparator1 = new ToolStripSeparator();
			this.exitMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this.onlineDocumentationMenuItem = new ToolStripMenuItem();
			this.helpSeparator1 = new ToolStripSeparator();
			this.aboutMenuItem = new ToolStripMenuItem();
			this.connectionOptionLabel = new Label();
			this.connectionStringWarningLabel = new Label();
			this.connectionStringLabel = new Label();
			this.dbTypeLabel = new Label();
			this.dbTypeBox = new ComboBox();
			this.editorModelBindingSource = new BindingSource(this.components);
			this.tabControl = new TabControl();
			this.generalTabPage = new TabPage();
			this.partnerIdBox = new TextBox();
			this.partnerIdLabel = new Label();
			this.connectionOptionHelpBox = new TextBox();
			this.connectionOptionHelpLabel = new Label();
			this.connectionStringHelpBox = new TextBox();
			this.connectionStringHelpLabel = new Label();
			this.adapterDescriptionBox = new TextBox();
			this.adapterDescriptionLabel = new Label();
			this.adapterDisplayNameBox = new TextBox();
			this.adapterDisplayNameLabel = new Label();
			this.queuesTabPage = new TabPage();
			this.selectQueueNamesLabel = new Label();
			this.selectProductNamesErrorLabel = new Label();
			this.selectQueueNamesErrorBox = new TextBox();
			this.selectProductNamesOutputLabel = new Label();
			this.selectQueueNamesGridView = new DataGridView();
			this.selectProductNamesLabel = new Label();
			this.selectQueueNamesButton = new Button();
			this.selectQueueNamesBox = new TextBox();
			this.callLogsTabPage = new TabPage();
			this.callLogsPagingNotSupportedBox = new CheckBox();
			this.selectCallLogsEndDateNameBox = new TextBox();
			this.selectOrdersEndDateLabel = new Label();
			this.selectCallLogsStartDateNameBox = new TextBox();
			this.selectOrdersStartDateLabel = new Label();
			this.selectCallLogsPageSizeNameBox = new TextBox();
			this.selectCallLogsPageSizeLabel = new Label();
			this.selectCallLogsIndexNameBox = new TextBox();
			this.selectCallLogsParamValueHeaderLabel = new Label();
			this.selectCallLogsParamNameHeaderLabel = new Label();
			this.selectCallLogsIndexLabel = new Label();
			this.selectCallLogsErrorLabel = new Label();
			this.selectCallLogsErrorBox = new TextBox();
			this.selectCallLogsOutputLabel = new Label();
			this.selectCallLogsGridView = new DataGridView();
			this.selectCallLogsLabel = new Label();
			this.selectCallLogsButton = new Button();
			this.selectCallLogsBox = new TextBox();
			this.selectCallLogsEndDateValuePicker = new DateTimePicker();
			this.selectCallLogsStartDateValuePicker = new DateTimePicker();
			this.selectCallLogsPageSizeValueUpDown = new NumericUpDown();
			this.selectCallLogsIndexValueUpDown = new NumericUpDown();
			this.staffLogsPage = new TabPage();
			this.agentLogsPagingNotSupportedBox = new CheckBox();
			this.selectAgentLogsEndDateNameBox = new TextBox();
			this.selectStaffLogsEndDateLabel = new Label();
			this.selectAgentLogsStartDateNameBox = new TextBox();
			this.selectStaffLogsStartDateLabel = new Label();
			this.selectAgentLogsPageSizeNameBox = new TextBox();
			this.selectStaffLogsPageSizeLabel = new Label();
			this.selectAgentLogsIndexNameBox = new TextBox();
			this.selectAgentLogsParamValueHeader = new Label();
			this.selectAgentLogsParamNameHeader = new Label();
			this.selectStaffLogsIndexLabel = new Label();
			this.selectAgentLogsErrorLabel = new Label();
			this.selectAgentLogsErrorBox = new TextBox();
			this.selectAgentLogsOutputLabel = new Label();
			this.selectAgentLogsGridView = new DataGridView();
			this.selectAgentLogsLabel = new Label();
			this.selectAgentLogsButton = new Button();
			this.selectAgentLogsBox = new TextBox();
			this.selectAgentLogsEndDateValuePicker = new DateTimePicker();
			this.selectAgentLogsStartDateValuePicker = new DateTimePicker();
			this.selectAgentLogsPageSizeValueUpDown = new NumericUpDown();
			this.selectAgentLogsIndexValueUpDown = new NumericUpDown();
			this.exportTabPage = new TabPage();
			this.exportAgentCountNameBox = new TextBox();
			this.exportAgentCountLabel = new Label();
			this.exportAgentCountsTimeNameBox = new TextBox();
			this.exportAgentCountsTimeLabel = new Label();
			this.exportAgentCountsQueueNameBox = new TextBox();
			this.exportAgentCountsValueHeaderLabel = new Label();
			this.exportAgentCountsParamHeaderLabel = new Label();
			this.exportAgentCountsQueueLabel = new Label();
			this.exportStaffLevelsErrorLabel = new Label();
			this.exportAgentCountsErrorBox = new TextBox();
			this.exportAgentCountsOutputLabel = new Label();
			this.exportAgentCountsLabel = new Label();
			this.exportStaffLevelsButton = new Button();
			this.exportAgentCountsBox = new TextBox();
			this.exportAgentCountsTimeValueBox = new DateTimePicker();
			this.exportAgentCountsQueueValueBox = new TextBox();
			this.exportAgentCountValueUpDown = new NumericUpDown();
			this.eventsTabPage = new TabPage();
			this.eventsPagingNotSupportedBox = new CheckBox();
			this.selectEventsEndDateValuePicker = new DateTimePicker();
			this.selectEventsStartDateValuePicker = new DateTimePicker();
			this.selectEventsEndDateNameBox = new TextBox();
			this.selectEventsEndDateLabel = new Label();
			this.selectEventsStartDateNameBox = new TextBox();
			this.selectEventsStartDateLabel = new Label();
			this.selectEventsPageSizeNameBox = new TextBox();
			this.selectEventsPageSizeLabel = new Label();
			this.selectEventsIndexNameBox = new TextBox();
			this.selectEventsParamValueHeader = new Label();
			this.selectEventsParamNameHeader = new Label();
			this.selectEventsIndexLabel = new Label();
			this.selectEventsErrorLabel = new Label();
			this.selectEventsErrorBox = new TextBox();
			this.selectEventsOutputLabel = new Label();
			this.selectEventsGridView = new DataGridView();
			this.selectEventsLabel = new Label();
			this.selectEventsButton = new Button();
			this.selectEventsLogBox = new TextBox();
			this.selectEventsPageSizeValueUpDown = new NumericUpDown();
			this.selectEventsIndexValueUpDown = new NumericUpDown();
			this.openFileDialog = new OpenFileDialog();
			this.saveFileDialog = new SaveFileDialog();
			this.connectionOptionBox = new TextBox();
			this.connectionStringBox = new TextBox();
			this.editorMenu.SuspendLayout();
			((ISupportInitialize)(this.editorModelBindingSource)).BeginInit();
			this.tabControl.SuspendLayout();
			this.generalTabPage.SuspendLayout();
			this.queuesTabPage.SuspendLayout();
			((ISupportInitialize)(this.selectQueueNamesGridView)).BeginInit();
			this.callLogsTabPage.SuspendLayout();
			((ISupportInitialize)(this.selectCallLogsGridView)).BeginInit();
			((ISupportInitialize)(this.selectCallLogsPageSizeValueUpDown)).BeginInit();
			((ISupportInitialize)(this.selectCallLogsIndexValueUpDown)).BeginInit();
			this.staffLogsPage.SuspendLayout();
			((ISupportInitialize)(this.selectAgentLogsGridView)).BeginInit();
			((ISupportInitialize)(this.selectAgentLogsPageSizeValueUpDown)).BeginInit();
			((ISupportInitialize)(this.selectAgentLogsIndexValueUpDown)).BeginInit();
			this.exportTabPage.SuspendLayout();
			((ISupportInitialize)(this.exportAgentCountValueUpDown)).BeginInit();
			this.eventsTabPage.SuspendLayout();
			((ISupportInitialize)(this.selectEventsGridView)).BeginInit();
			((ISupportInitialize)(this.selectEventsPageSizeValueUpDown)).BeginInit();
			((ISupportInitialize)(this.selectEventsIndexValueUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// editorMenu
			// 
			this.editorMenu.Items.AddRange(new ToolStripItem[] {
				this.fileMenuItem,
				this.helpToolStripMenuItem});
			this.editorMenu.Location = new Point(0, 0);
			this.editorMenu.Name = "editorMenu";
			this.editorMenu.Padding = new Padding(8, 2, 0, 2);
			this.editorMenu.Size = new Size(1045, 28);
			this.editorMenu.TabIndex = 0;
			this.editorMenu.Text = "menuStrip1";
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.openMenuItem,
				this.saveMenuItem,
				this.saveAsMenuItem,
				this.fileSeparator1,
				this.exitMenuItem});
			this.fileMenuItem.Name = "fileMenuItem";
			this.fileMenuItem.Size = new Size(44, 24);
			this.fileMenuItem.Text = "File";
			// 
			// openMenuItem
			// 
			this.openMenuItem.Name = "openMenuItem";
			this.openMenuItem.ShortcutKeys = Keys.Control | Keys.O;
			this.openMenuItem.Size = new Size(217, 24);
			this.openMenuItem.Text = "Open";
			this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
			// 
			// saveMenuItem
			// 
			this.saveMenuItem.Name = "saveMenuItem";
			this.saveMenuItem.ShortcutKeys = Keys.Control | Keys.S;
			this.saveMenuItem.Size = new Size(217, 24);
			this.saveMenuItem.Text = "Save";
			this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
			// 
			// saveAsMenuItem
			// 
			this.saveAsMenuItem.Name = "saveAsMenuItem";
			this.saveAsMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
			this.saveAsMenuItem.Size = new Size(217, 24);
			this.saveAsMenuItem.Text = "Save as";
			this.saveAsMenuItem.Click += new System.EventHandler(this.saveAsMenuItem_Click);
			// 
			// fileSeparator1
			// 
			this.fileSeparator1.Name = "fileSeparator1";
			this.fileSeparator1.Size = new Size(214, 6);
			// 
			// exitMenuItem
			// 
			this.exitMenuItem.Name = "exitMenuItem";
			this.exitMenuItem.Size = new Size(217, 24);
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.onlineDocumentationMenuItem,
				this.helpSeparator1,
				this.aboutMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new Size(53, 24);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// onlineDocumentationMenuItem
			// 
			this.onlineDocumentationMenuItem.Name = "onlineDocumentationMenuItem";
			this.onlineDocumentationMenuItem.Size = new Size(226, 24);
			this.onlineDocumentationMenuItem.Text = "Online documentation";
			this.onlineDocumentationMenuItem.Click += new System.EventHandler(this.onlineDocumentationMenuItem_Click);
			// 
			// helpSeparator1
			// 
			this.helpSeparator1.Name = "helpSeparator1";
			this.helpSeparator1.Size = new Size(223, 6);
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Name = "aboutMenuItem";
			this.aboutMenuItem.Size = new Size(226, 24);
			this.aboutMenuItem.Text = "About";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// connectionOptionLabel
			// 
			this.connectionOptionLabel.AutoSize = true;
			this.connectionOptionLabel.Location = new Point(256, 79);
			this.connectionOptionLabel.Margin = new Padding(4, 0, 4, 0);
			this.connectionOptionLabel.Name = "connectionOptionLabel";
			this.connectionOptionLabel.Size = new Size(126, 17);
			this.connectionOptionLabel.TabIndex = 15;
			this.connectionOptionLabel.Text = "Connection option:";
			// 
			// connectionStringWarningLabel
			// 
			this.connectionStringWarningLabel.AutoSize = true;
			this.connectionStringWarningLabel.Location = new Point(383, 103);
			this.connectionStringWarningLabel.Margin = new Padding(4, 0, 4, 0);
			this.connectionStringWarningLabel.Name = "connectionStringWarningLabel";
			this.connectionStringWarningLabel.Size = new Size(350, 17);
			this.connectionStringWarningLabel.TabIndex = 13;
			this.connectionStringWarningLabel.Text = "Those two strings will  NOT be saved into the XML file.";
			// 
			// connectionStringLabel
			// 
			this.connectionStringLabel.AutoSize = true;
			this.connectionStringLabel.Location = new Point(255, 43);
			this.connectionStringLabel.Margin = new Padding(4, 0, 4, 0);
			this.connectionStringLabel.Name = "connectionStringLabel";
			this.connectionStringLabel.Size = new Size(122, 17);
			this.connectionStringLabel.TabIndex = 11;
			this.connectionStringLabel.Text = "Connection string:";
			// 
			// dbTypeLabel
			// 
			this.dbTypeLabel.AutoSize = true;
			this.dbTypeLabel.Location = new Point(11, 43);
			this.dbTypeLabel.Margin = new Padding(4, 0, 4, 0);
			this.dbTypeLabel.Name = "dbTypeLabel";
			this.dbTypeLabel.Size = new Size(67, 17);
			this.dbTypeLabel.TabIndex = 10;
			this.dbTypeLabel.Text = "DB Type:";
			// 
			// dbTypeBox
			// 
			this.dbTypeBox.DataBindings.Add(new Binding("SelectedItem", this.editorModelBindingSource, "DatabaseType", true));
			this.dbTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.dbTypeBox.FormattingEnabled = true;
			this.dbTypeBox.Location = new Point(84, 39);
			this.dbTypeBox.Margin = new Padding(4);
			this.dbTypeBox.Name = "dbTypeBox";
			this.dbTypeBox.Size = new Size(160, 24);
			this.dbTypeBox.TabIndex = 9;
			// 
			// editorModelBindingSource
			// 
			this.editorModelBindingSource.DataSource = typeof(EditorModel);
			// 
			// tabControl
			// 
			this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl.Controls.Add(this.generalTabPage);
			this.tabControl.Controls.Add(this.queuesTabPage);
			this.tabControl.Controls.Add(this.callLogsTabPage);
			this.tabControl.Controls.Add(this.staffLogsPage);
			this.tabControl.Controls.Add(this.exportTabPage);
			this.tabControl.Controls.Add(this.eventsTabPage);
			this.tabControl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.tabControl.Location = new Point(11, 139);
			this.tabControl.Margin = new Padding(4);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new Size(1012, 540);
			this.tabControl.TabIndex = 4;
			// 
			// generalTabPage
			// 
			this.generalTabPage.Controls.Add(this.partnerIdBox);
			this.generalTabPage.Controls.Add(this.partnerIdLabel);
			this.generalTabPage.Controls.Add(this.connectionOptionHelpBox);
			this.generalTabPage.Controls.Add(this.connectionOptionHelpLabel);
			this.generalTabPage.Controls.Add(this.connectionStringHelpBox);
			this.generalTabPage.Controls.Add(this.connectionStringHelpLabel);
			this.generalTabPage.Controls.Add(this.adapterDescriptionBox);
			this.generalTabPage.Controls.Add(this.adapterDescriptionLabel);
			this.generalTabPage.Controls.Add(this.adapterDisplayNameBox);
			this.generalTabPage.Controls.Add(this.adapterDisplayNameLabel);
			this.generalTabPage.Location = new Point(4, 26);
			this.generalTabPage.Margin = new Padding(4);
			this.generalTabPage.Name = "generalTabPage";
			this.generalTabPage.Padding = new Padding(4);
			this.generalTabPage.Size = new Size(1004, 510);
			this.generalTabPage.TabIndex = 0;
			this.generalTabPage.Text = "General";
			this.generalTabPage.UseVisualStyleBackColor = true;
			// 
			// partnerIdBox
			// 
			this.partnerIdBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "PartnerId", true));
			this.partnerIdBox.Location = new Point(167, 449);
			this.partnerIdBox.Margin = new Padding(4);
			this.partnerIdBox.Name = "partnerIdBox";
			this.partnerIdBox.Size = new Size(132, 23);
			this.partnerIdBox.TabIndex = 9;
			// 
			// partnerIdLabel
			// 
			this.partnerIdLabel.AutoSize = true;
			this.partnerIdLabel.Location = new Point(9, 453);
			this.partnerIdLabel.Margin = new Padding(4, 0, 4, 0);
			this.partnerIdLabel.Name = "partnerIdLabel";
			this.partnerIdLabel.Size = new Size(140, 17);
			this.partnerIdLabel.TabIndex = 8;
			this.partnerIdLabel.Text = "Partner ID (optional):";
			// 
			// connectionOptionHelpBox
			// 
			this.connectionOptionHelpBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.connectionOptionHelpBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "ConnectionOptionHelp", true));
			this.connectionOptionHelpBox.Location = new Point(167, 313);
			this.connectionOptionHelpBox.Margin = new Padding(4);
			this.connectionOptionHelpBox.Multiline = true;
			this.connectionOptionHelpBox.Name = "connectionOptionHelpBox";
			this.connectionOptionHelpBox.Size = new Size(825, 127);
			this.connectionOptionHelpBox.TabIndex = 7;
			// 
			// connectionOptionHelpLabel
			// 
			this.connectionOptionHelpLabel.Location = new Point(0, 316);
			this.connectionOptionHelpLabel.Margin = new Padding(4, 0, 4, 0);
			this.connectionOptionHelpLabel.Name = "connectionOptionHelpLabel";
			this.connectionOptionHelpLabel.Size = new Size(163, 38);
			this.connectionOptionHelpLabel.TabIndex = 6;
			this.connectionOptionHelpLabel.Text = "Connection option help: (optional)";
			// 
			// connectionStringHelpBox
			// 
			this.connectionStringHelpBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.connectionStringHelpBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "ConnectionStringHelp", true));
			this.connectionStringHelpBox.Location = new Point(167, 177);
			this.connectionStringHelpBox.Margin = new Padding(4);
			this.connectionStringHelpBox.Multiline = true;
			this.connectionStringHelpBox.Name = "connectionStringHelpBox";
			this.connectionStringHelpBox.Size = new Size(825, 127);
			this.connectionStringHelpBox.TabIndex = 5;
			// 
			// connectionStringHelpLabel
			// 
			this.connectionStringHelpLabel.AutoSize = true;
			this.connectionStringHelpLabel.Location = new Point(9, 181);
			this.connectionStringHelpLabel.Margin = new Padding(4, 0, 4, 0);
			this.connectionStringHelpLabel.Name = "connectionStringHelpLabel";
			this.connectionStringHelpLabel.Size = new Size(153, 17);
			this.connectionStringHelpLabel.TabIndex = 4;
			this.connectionStringHelpLabel.Text = "Connection string help:";
			// 
			// adapterDescriptionBox
			// 
			this.adapterDescriptionBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.adapterDescriptionBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "AdapterDescription", true));
			this.adapterDescriptionBox.Location = new Point(167, 42);
			this.adapterDescriptionBox.Margin = new Padding(4);
			this.adapterDescriptionBox.Multiline = true;
			this.adapterDescriptionBox.Name = "adapterDescriptionBox";
			this.adapterDescriptionBox.Size = new Size(825, 127);
			this.adapterDescriptionBox.TabIndex = 3;
			// 
			// adapterDescriptionLabel
			// 
			this.adapterDescriptionLabel.AutoSize = true;
			this.adapterDescriptionLabel.Location = new Point(9, 46);
			this.adapterDescriptionLabel.Margin = new Padding(4, 0, 4, 0);
			this.adapterDescriptionLabel.Name = "adapterDescriptionLabel";
			this.adapterDescriptionLabel.Size = new Size(135, 17);
			this.adapterDescriptionLabel.TabIndex = 2;
			this.adapterDescriptionLabel.Text = "Adapter description:";
			// 
			// adapterDisplayNameBox
			// 
			this.adapterDisplayNameBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.adapterDisplayNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "DisplayName", true));
			this.adapterDisplayNameBox.Location = new Point(167, 9);
			this.adapterDisplayNameBox.Margin = new Padding(4);
			this.adapterDisplayNameBox.Name = "adapterDisplayNameBox";
			this.adapterDisplayNameBox.Size = new Size(825, 23);
			this.adapterDisplayNameBox.TabIndex = 1;
			// 
			// adapterDisplayNameLabel
			// 
			this.adapterDisplayNameLabel.AutoSize = true;
			this.adapterDisplayNameLabel.Location = new Point(9, 9);
			this.adapterDisplayNameLabel.Margin = new Padding(4, 0, 4, 0);
			this.adapterDisplayNameLabel.Name = "adapterDisplayNameLabel";
			this.adapterDisplayNameLabel.Size = new Size(149, 17);
			this.adapterDisplayNameLabel.TabIndex = 0;
			this.adapterDisplayNameLabel.Text = "Adapter display name:";
			// 
			// queuesTabPage
			// 
			this.queuesTabPage.Controls.Add(this.selectQueueNamesLabel);
			this.queuesTabPage.Controls.Add(this.selectProductNamesErrorLabel);
			this.queuesTabPage.Controls.Add(this.selectQueueNamesErrorBox);
			this.queuesTabPage.Controls.Add(this.selectProductNamesOutputLabel);
			this.queuesTabPage.Controls.Add(this.selectQueueNamesGridView);
			this.queuesTabPage.Controls.Add(this.selectProductNamesLabel);
			this.queuesTabPage.Controls.Add(this.selectQueueNamesButton);
			this.queuesTabPage.Controls.Add(this.selectQueueNamesBox);
			this.queuesTabPage.Location = new Point(4, 26);
			this.queuesTabPage.Margin = new Padding(4);
			this.queuesTabPage.Name = "queuesTabPage";
			this.queuesTabPage.Padding = new Padding(4);
			this.queuesTabPage.Size = new Size(1004, 510);
			this.queuesTabPage.TabIndex = 2;
			this.queuesTabPage.Text = "Queue Names";
			this.queuesTabPage.UseVisualStyleBackColor = true;
			// 
			// selectQueueNamesLabel
			// 
			this.selectQueueNamesLabel.AutoSize = true;
			this.selectQueueNamesLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.selectQueueNamesLabel.Location = new Point(20, 9);
			this.selectQueueNamesLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectQueueNamesLabel.Name = "selectQueueNamesLabel";
			this.selectQueueNamesLabel.Size = new Size(272, 17);
			this.selectQueueNamesLabel.TabIndex = 16;
			this.selectQueueNamesLabel.Text = "SQL: select queue names (required)";
			// 
			// selectProductNamesErrorLabel
			// 
			this.selectProductNamesErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectProductNamesErrorLabel.AutoSize = true;
			this.selectProductNamesErrorLabel.Location = new Point(475, 297);
			this.selectProductNamesErrorLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectProductNamesErrorLabel.Name = "selectProductNamesErrorLabel";
			this.selectProductNamesErrorLabel.Size = new Size(0, 17);
			this.selectProductNamesErrorLabel.TabIndex = 15;
			// 
			// selectQueueNamesErrorBox
			// 
			this.selectQueueNamesErrorBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.selectQueueNamesErrorBox.Location = new Point(475, 316);
			this.selectQueueNamesErrorBox.Margin = new Padding(4);
			this.selectQueueNamesErrorBox.Multiline = true;
			this.selectQueueNamesErrorBox.Name = "selectQueueNamesErrorBox";
			this.selectQueueNamesErrorBox.ReadOnly = true;
			this.selectQueueNamesErrorBox.Size = new Size(516, 148);
			this.selectQueueNamesErrorBox.TabIndex = 14;
			// 
			// selectProductNamesOutputLabel
			// 
			this.selectProductNamesOutputLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectProductNamesOutputLabel.AutoSize = true;
			this.selectProductNamesOutputLabel.Location = new Point(471, 9);
			this.selectProductNamesOutputLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectProductNamesOutputLabel.Name = "selectProductNamesOutputLabel";
			this.selectProductNamesOutputLabel.Size = new Size(0, 17);
			this.selectProductNamesOutputLabel.TabIndex = 13;
			// 
			// selectQueueNamesGridView
			// 
			this.selectQueueNamesGridView.AllowUserToAddRows = false;
			this.selectQueueNamesGridView.AllowUserToDeleteRows = false;
			this.selectQueueNamesGridView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectQueueNamesGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.selectQueueNamesGridView.Location = new Point(475, 30);
			this.selectQueueNamesGridView.Margin = new Padding(4);
			this.selectQueueNamesGridView.Name = "selectQueueNamesGridView";
			this.selectQueueNamesGridView.ReadOnly = true;
			this.selectQueueNamesGridView.RowTemplate.Height = 24;
			this.selectQueueNamesGridView.Size = new Size(517, 240);
			this.selectQueueNamesGridView.TabIndex = 12;
			// 
			// selectProductNamesLabel
			// 
			this.selectProductNamesLabel.AutoSize = true;
			this.selectProductNamesLabel.Location = new Point(12, 9);
			this.selectProductNamesLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectProductNamesLabel.Name = "selectProductNamesLabel";
			this.selectProductNamesLabel.Size = new Size(0, 17);
			this.selectProductNamesLabel.TabIndex = 11;
			// 
			// selectQueueNamesButton
			// 
			this.selectQueueNamesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectQueueNamesButton.Location = new Point(8, 471);
			this.selectQueueNamesButton.Margin = new Padding(4);
			this.selectQueueNamesButton.Name = "selectQueueNamesButton";
			this.selectQueueNamesButton.Size = new Size(125, 28);
			this.selectQueueNamesButton.TabIndex = 10;
			this.selectQueueNamesButton.Text = "Validate query";
			this.selectQueueNamesButton.UseVisualStyleBackColor = true;
			// 
			// selectQueueNamesBox
			// 
			this.selectQueueNamesBox.AcceptsReturn = true;
			this.selectQueueNamesBox.AcceptsTab = true;
			this.selectQueueNamesBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.selectQueueNamesBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectQueueNameCommand", true));
			this.selectQueueNamesBox.Location = new Point(8, 28);
			this.selectQueueNamesBox.Margin = new Padding(4);
			this.selectQueueNamesBox.Multiline = true;
			this.selectQueueNamesBox.Name = "selectQueueNamesBox";
			this.selectQueueNamesBox.ScrollBars = ScrollBars.Both;
			this.selectQueueNamesBox.Size = new Size(457, 435);
			this.selectQueueNamesBox.TabIndex = 9;
			this.selectQueueNamesBox.WordWrap = false;
			// 
			// callLogsTabPage
			// 
			this.callLogsTabPage.Controls.Add(this.callLogsPagingNotSupportedBox);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsEndDateNameBox);
			this.callLogsTabPage.Controls.Add(this.selectOrdersEndDateLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsStartDateNameBox);
			this.callLogsTabPage.Controls.Add(this.selectOrdersStartDateLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsPageSizeNameBox);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsPageSizeLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsIndexNameBox);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsParamValueHeaderLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsParamNameHeaderLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsIndexLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsErrorLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsErrorBox);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsOutputLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsGridView);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsLabel);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsButton);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsBox);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsEndDateValuePicker);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsStartDateValuePicker);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsPageSizeValueUpDown);
			this.callLogsTabPage.Controls.Add(this.selectCallLogsIndexValueUpDown);
			this.callLogsTabPage.Location = new Point(4, 26);
			this.callLogsTabPage.Margin = new Padding(4);
			this.callLogsTabPage.Name = "callLogsTabPage";
			this.callLogsTabPage.Padding = new Padding(4);
			this.callLogsTabPage.Size = new Size(1004, 510);
			this.callLogsTabPage.TabIndex = 3;
			this.callLogsTabPage.Text = "Call Logs";
			this.callLogsTabPage.UseVisualStyleBackColor = true;
			// 
			// callLogsPagingNotSupportedBox
			// 
			this.callLogsPagingNotSupportedBox.AutoSize = true;
			this.callLogsPagingNotSupportedBox.DataBindings.Add(new Binding("Checked", this.editorModelBindingSource, "SelectCallLogsPagingNotSupported", true));
			this.callLogsPagingNotSupportedBox.Location = new Point(226, 471);
			this.callLogsPagingNotSupportedBox.Margin = new Padding(4);
			this.callLogsPagingNotSupportedBox.Name = "callLogsPagingNotSupportedBox";
			this.callLogsPagingNotSupportedBox.Size = new Size(166, 21);
			this.callLogsPagingNotSupportedBox.TabIndex = 37;
			this.callLogsPagingNotSupportedBox.Text = "Paging not supported";
			this.callLogsPagingNotSupportedBox.UseVisualStyleBackColor = true;
			this.callLogsPagingNotSupportedBox.CheckedChanged += new System.EventHandler(this.callLogsPagingNotSupportedBox_CheckedChanged);
			// 
			// selectCallLogsEndDateNameBox
			// 
			this.selectCallLogsEndDateNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsEndDateNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectCallLogsEndDateParam", true));
			this.selectCallLogsEndDateNameBox.Location = new Point(82, 431);
			this.selectCallLogsEndDateNameBox.Margin = new Padding(4);
			this.selectCallLogsEndDateNameBox.Name = "selectCallLogsEndDateNameBox";
			this.selectCallLogsEndDateNameBox.Size = new Size(132, 23);
			this.selectCallLogsEndDateNameBox.TabIndex = 34;
			// 
			// selectOrdersEndDateLabel
			// 
			this.selectOrdersEndDateLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectOrdersEndDateLabel.AutoSize = true;
			this.selectOrdersEndDateLabel.Location = new Point(9, 434);
			this.selectOrdersEndDateLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectOrdersEndDateLabel.Name = "selectOrdersEndDateLabel";
			this.selectOrdersEndDateLabel.Size = new Size(69, 17);
			this.selectOrdersEndDateLabel.TabIndex = 33;
			this.selectOrdersEndDateLabel.Text = "End date:";
			// 
			// selectCallLogsStartDateNameBox
			// 
			this.selectCallLogsStartDateNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsStartDateNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectCallLogsStartDateParam", true));
			this.selectCallLogsStartDateNameBox.Location = new Point(82, 399);
			this.selectCallLogsStartDateNameBox.Margin = new Padding(4);
			this.selectCallLogsStartDateNameBox.Name = "selectCallLogsStartDateNameBox";
			this.selectCallLogsStartDateNameBox.Size = new Size(132, 23);
			this.selectCallLogsStartDateNameBox.TabIndex = 32;
			// 
			// selectOrdersStartDateLabel
			// 
			this.selectOrdersStartDateLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectOrdersStartDateLabel.AutoSize = true;
			this.selectOrdersStartDateLabel.Location = new Point(9, 402);
			this.selectOrdersStartDateLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectOrdersStartDateLabel.Name = "selectOrdersStartDateLabel";
			this.selectOrdersStartDateLabel.Size = new Size(74, 17);
			this.selectOrdersStartDateLabel.TabIndex = 31;
			this.selectOrdersStartDateLabel.Text = "Start date:";
			// 
			// selectCallLogsPageSizeNameBox
			// 
			this.selectCallLogsPageSizeNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsPageSizeNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectCallLogsPageSizeParam", true));
			this.selectCallLogsPageSizeNameBox.Location = new Point(82, 367);
			this.selectCallLogsPageSizeNameBox.Margin = new Padding(4);
			this.selectCallLogsPageSizeNameBox.Name = "selectCallLogsPageSizeNameBox";
			this.selectCallLogsPageSizeNameBox.Size = new Size(132, 23);
			this.selectCallLogsPageSizeNameBox.TabIndex = 29;
			// 
			// selectCallLogsPageSizeLabel
			// 
			this.selectCallLogsPageSizeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsPageSizeLabel.AutoSize = true;
			this.selectCallLogsPageSizeLabel.Location = new Point(9, 370);
			this.selectCallLogsPageSizeLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsPageSizeLabel.Name = "selectCallLogsPageSizeLabel";
			this.selectCallLogsPageSizeLabel.Size = new Size(74, 17);
			this.selectCallLogsPageSizeLabel.TabIndex = 28;
			this.selectCallLogsPageSizeLabel.Text = "Page size:";
			// 
			// selectCallLogsIndexNameBox
			// 
			this.selectCallLogsIndexNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsIndexNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectCallLogsIndexParam", true));
			this.selectCallLogsIndexNameBox.Location = new Point(82, 335);
			this.selectCallLogsIndexNameBox.Margin = new Padding(4);
			this.selectCallLogsIndexNameBox.Name = "selectCallLogsIndexNameBox";
			this.selectCallLogsIndexNameBox.Size = new Size(132, 23);
			this.selectCallLogsIndexNameBox.TabIndex = 26;
			// 
			// selectCallLogsParamValueHeaderLabel
			// 
			this.selectCallLogsParamValueHeaderLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsParamValueHeaderLabel.AutoSize = true;
			this.selectCallLogsParamValueHeaderLabel.Location = new Point(210, 310);
			this.selectCallLogsParamValueHeaderLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsParamValueHeaderLabel.Name = "selectCallLogsParamValueHeaderLabel";
			this.selectCallLogsParamValueHeaderLabel.Size = new Size(235, 17);
			this.selectCallLogsParamValueHeaderLabel.TabIndex = 25;
			this.selectCallLogsParamValueHeaderLabel.Text = "Parameter value (not saved in XML)";
			// 
			// selectCallLogsParamNameHeaderLabel
			// 
			this.selectCallLogsParamNameHeaderLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsParamNameHeaderLabel.AutoSize = true;
			this.selectCallLogsParamNameHeaderLabel.Location = new Point(78, 310);
			this.selectCallLogsParamNameHeaderLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsParamNameHeaderLabel.Name = "selectCallLogsParamNameHeaderLabel";
			this.selectCallLogsParamNameHeaderLabel.Size = new Size(113, 17);
			this.selectCallLogsParamNameHeaderLabel.TabIndex = 24;
			this.selectCallLogsParamNameHeaderLabel.Text = "Parameter name";
			// 
			// selectCallLogsIndexLabel
			// 
			this.selectCallLogsIndexLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsIndexLabel.AutoSize = true;
			this.selectCallLogsIndexLabel.Location = new Point(9, 338);
			this.selectCallLogsIndexLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsIndexLabel.Name = "selectCallLogsIndexLabel";
			this.selectCallLogsIndexLabel.Size = new Size(45, 17);
			this.selectCallLogsIndexLabel.TabIndex = 23;
			this.selectCallLogsIndexLabel.Text = "Index:";
			// 
			// selectCallLogsErrorLabel
			// 
			this.selectCallLogsErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectCallLogsErrorLabel.AutoSize = true;
			this.selectCallLogsErrorLabel.Location = new Point(476, 297);
			this.selectCallLogsErrorLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsErrorLabel.Name = "selectCallLogsErrorLabel";
			this.selectCallLogsErrorLabel.Size = new Size(122, 17);
			this.selectCallLogsErrorLabel.TabIndex = 22;
			this.selectCallLogsErrorLabel.Text = "SQL query errors:";
			// 
			// selectCallLogsErrorBox
			// 
			this.selectCallLogsErrorBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.selectCallLogsErrorBox.Location = new Point(476, 316);
			this.selectCallLogsErrorBox.Margin = new Padding(4);
			this.selectCallLogsErrorBox.Multiline = true;
			this.selectCallLogsErrorBox.Name = "selectCallLogsErrorBox";
			this.selectCallLogsErrorBox.ReadOnly = true;
			this.selectCallLogsErrorBox.Size = new Size(516, 148);
			this.selectCallLogsErrorBox.TabIndex = 21;
			// 
			// selectCallLogsOutputLabel
			// 
			this.selectCallLogsOutputLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectCallLogsOutputLabel.AutoSize = true;
			this.selectCallLogsOutputLabel.Location = new Point(472, 9);
			this.selectCallLogsOutputLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsOutputLabel.Name = "selectCallLogsOutputLabel";
			this.selectCallLogsOutputLabel.Size = new Size(124, 17);
			this.selectCallLogsOutputLabel.TabIndex = 20;
			this.selectCallLogsOutputLabel.Text = "SQL query output:";
			// 
			// selectCallLogsGridView
			// 
			this.selectCallLogsGridView.AllowUserToAddRows = false;
			this.selectCallLogsGridView.AllowUserToDeleteRows = false;
			this.selectCallLogsGridView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectCallLogsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.selectCallLogsGridView.Location = new Point(476, 30);
			this.selectCallLogsGridView.Margin = new Padding(4);
			this.selectCallLogsGridView.Name = "selectCallLogsGridView";
			this.selectCallLogsGridView.ReadOnly = true;
			this.selectCallLogsGridView.RowTemplate.Height = 24;
			this.selectCallLogsGridView.Size = new Size(517, 240);
			this.selectCallLogsGridView.TabIndex = 19;
			// 
			// selectCallLogsLabel
			// 
			this.selectCallLogsLabel.AutoSize = true;
			this.selectCallLogsLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.selectCallLogsLabel.Location = new Point(13, 9);
			this.selectCallLogsLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectCallLogsLabel.Name = "selectCallLogsLabel";
			this.selectCallLogsLabel.Size = new Size(235, 17);
			this.selectCallLogsLabel.TabIndex = 18;
			this.selectCallLogsLabel.Text = "SQL: select call logs (required)";
			// 
			// selectCallLogsButton
			// 
			this.selectCallLogsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsButton.Location = new Point(9, 471);
			this.selectCallLogsButton.Margin = new Padding(4);
			this.selectCallLogsButton.Name = "selectCallLogsButton";
			this.selectCallLogsButton.Size = new Size(125, 28);
			this.selectCallLogsButton.TabIndex = 17;
			this.selectCallLogsButton.Text = "Validate query";
			this.selectCallLogsButton.UseVisualStyleBackColor = true;
			// 
			// selectCallLogsBox
			// 
			this.selectCallLogsBox.AcceptsReturn = true;
			this.selectCallLogsBox.AcceptsTab = true;
			this.selectCallLogsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.selectCallLogsBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectCallLogsCommand", true));
			this.selectCallLogsBox.Location = new Point(9, 28);
			this.selectCallLogsBox.Margin = new Padding(4);
			this.selectCallLogsBox.Multiline = true;
			this.selectCallLogsBox.Name = "selectCallLogsBox";
			this.selectCallLogsBox.ScrollBars = ScrollBars.Both;
			this.selectCallLogsBox.Size = new Size(443, 277);
			this.selectCallLogsBox.TabIndex = 16;
			this.selectCallLogsBox.WordWrap = false;
			// 
			// selectCallLogsEndDateValuePicker
			// 
			this.selectCallLogsEndDateValuePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsEndDateValuePicker.DataBindings.Add(new Binding("Value", Settings.Default, "SelectEndDate", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectCallLogsEndDateValuePicker.Format = DateTimePickerFormat.Short;
			this.selectCallLogsEndDateValuePicker.Location = new Point(236, 431);
			this.selectCallLogsEndDateValuePicker.Margin = new Padding(4);
			this.selectCallLogsEndDateValuePicker.Name = "selectCallLogsEndDateValuePicker";
			this.selectCallLogsEndDateValuePicker.Size = new Size(159, 23);
			this.selectCallLogsEndDateValuePicker.TabIndex = 36;
			this.selectCallLogsEndDateValuePicker.Value = Settings.Default.SelectEndDate;
			// 
			// selectCallLogsStartDateValuePicker
			// 
			this.selectCallLogsStartDateValuePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsStartDateValuePicker.DataBindings.Add(new Binding("Value", Settings.Default, "SelectStartDate", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectCallLogsStartDateValuePicker.Format = DateTimePickerFormat.Short;
			this.selectCallLogsStartDateValuePicker.Location = new Point(236, 398);
			this.selectCallLogsStartDateValuePicker.Margin = new Padding(4);
			this.selectCallLogsStartDateValuePicker.Name = "selectCallLogsStartDateValuePicker";
			this.selectCallLogsStartDateValuePicker.Size = new Size(159, 23);
			this.selectCallLogsStartDateValuePicker.TabIndex = 35;
			this.selectCallLogsStartDateValuePicker.Value = Settings.Default.SelectStartDate;
			// 
			// selectCallLogsPageSizeValueUpDown
			// 
			this.selectCallLogsPageSizeValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsPageSizeValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "SelectPageSizeValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectCallLogsPageSizeValueUpDown.Location = new Point(236, 367);
			this.selectCallLogsPageSizeValueUpDown.Margin = new Padding(4);
			this.selectCallLogsPageSizeValueUpDown.Name = "selectCallLogsPageSizeValueUpDown";
			this.selectCallLogsPageSizeValueUpDown.Size = new Size(160, 23);
			this.selectCallLogsPageSizeValueUpDown.TabIndex = 30;
			this.selectCallLogsPageSizeValueUpDown.Value = Settings.Default.SelectPageSizeValue;
			// 
			// selectCallLogsIndexValueUpDown
			// 
			this.selectCallLogsIndexValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectCallLogsIndexValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "SelectIndexValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectCallLogsIndexValueUpDown.Location = new Point(236, 335);
			this.selectCallLogsIndexValueUpDown.Margin = new Padding(4);
			this.selectCallLogsIndexValueUpDown.Name = "selectCallLogsIndexValueUpDown";
			this.selectCallLogsIndexValueUpDown.Size = new Size(160, 23);
			this.selectCallLogsIndexValueUpDown.TabIndex = 27;
			this.selectCallLogsIndexValueUpDown.Value = Settings.Default.SelectIndexValue;
			// 
			// staffLogsPage
			// 
			this.staffLogsPage.Controls.Add(this.agentLogsPagingNotSupportedBox);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsEndDateNameBox);
			this.staffLogsPage.Controls.Add(this.selectStaffLogsEndDateLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsStartDateNameBox);
			this.staffLogsPage.Controls.Add(this.selectStaffLogsStartDateLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsPageSizeNameBox);
			this.staffLogsPage.Controls.Add(this.selectStaffLogsPageSizeLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsIndexNameBox);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsParamValueHeader);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsParamNameHeader);
			this.staffLogsPage.Controls.Add(this.selectStaffLogsIndexLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsErrorLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsErrorBox);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsOutputLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsGridView);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsLabel);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsButton);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsBox);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsEndDateValuePicker);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsStartDateValuePicker);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsPageSizeValueUpDown);
			this.staffLogsPage.Controls.Add(this.selectAgentLogsIndexValueUpDown);
			this.staffLogsPage.Location = new Point(4, 26);
			this.staffLogsPage.Margin = new Padding(4);
			this.staffLogsPage.Name = "staffLogsPage";
			this.staffLogsPage.Padding = new Padding(4);
			this.staffLogsPage.Size = new Size(1004, 510);
			this.staffLogsPage.TabIndex = 9;
			this.staffLogsPage.Text = "Staff logs";
			this.staffLogsPage.UseVisualStyleBackColor = true;
			// 
			// agentLogsPagingNotSupportedBox
			// 
			this.agentLogsPagingNotSupportedBox.AutoSize = true;
			this.agentLogsPagingNotSupportedBox.DataBindings.Add(new Binding("Checked", this.editorModelBindingSource, "SelectAgentLogsPagingNotSupported", true));
			this.agentLogsPagingNotSupportedBox.Location = new Point(225, 471);
			this.agentLogsPagingNotSupportedBox.Margin = new Padding(4);
			this.agentLogsPagingNotSupportedBox.Name = "agentLogsPagingNotSupportedBox";
			this.agentLogsPagingNotSupportedBox.Size = new Size(166, 21);
			this.agentLogsPagingNotSupportedBox.TabIndex = 59;
			this.agentLogsPagingNotSupportedBox.Text = "Paging not supported";
			this.agentLogsPagingNotSupportedBox.UseVisualStyleBackColor = true;
			this.agentLogsPagingNotSupportedBox.CheckedChanged += new System.EventHandler(this.agentLogsPagingNotSupportedBox_CheckedChanged);
			// 
			// selectAgentLogsEndDateNameBox
			// 
			this.selectAgentLogsEndDateNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsEndDateNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectAgentLogsEndDateParam", true));
			this.selectAgentLogsEndDateNameBox.Location = new Point(81, 431);
			this.selectAgentLogsEndDateNameBox.Margin = new Padding(4);
			this.selectAgentLogsEndDateNameBox.Name = "selectAgentLogsEndDateNameBox";
			this.selectAgentLogsEndDateNameBox.Size = new Size(132, 23);
			this.selectAgentLogsEndDateNameBox.TabIndex = 56;
			// 
			// selectStaffLogsEndDateLabel
			// 
			this.selectStaffLogsEndDateLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectStaffLogsEndDateLabel.AutoSize = true;
			this.selectStaffLogsEndDateLabel.Location = new Point(8, 434);
			this.selectStaffLogsEndDateLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectStaffLogsEndDateLabel.Name = "selectStaffLogsEndDateLabel";
			this.selectStaffLogsEndDateLabel.Size = new Size(69, 17);
			this.selectStaffLogsEndDateLabel.TabIndex = 55;
			this.selectStaffLogsEndDateLabel.Text = "End date:";
			// 
			// selectAgentLogsStartDateNameBox
			// 
			this.selectAgentLogsStartDateNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsStartDateNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectAgentLogsStartDateParam", true));
			this.selectAgentLogsStartDateNameBox.Location = new Point(81, 399);
			this.selectAgentLogsStartDateNameBox.Margin = new Padding(4);
			this.selectAgentLogsStartDateNameBox.Name = "selectAgentLogsStartDateNameBox";
			this.selectAgentLogsStartDateNameBox.Size = new Size(132, 23);
			this.selectAgentLogsStartDateNameBox.TabIndex = 54;
			// 
			// selectStaffLogsStartDateLabel
			// 
			this.selectStaffLogsStartDateLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectStaffLogsStartDateLabel.AutoSize = true;
			this.selectStaffLogsStartDateLabel.Location = new Point(8, 402);
			this.selectStaffLogsStartDateLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectStaffLogsStartDateLabel.Name = "selectStaffLogsStartDateLabel";
			this.selectStaffLogsStartDateLabel.Size = new Size(74, 17);
			this.selectStaffLogsStartDateLabel.TabIndex = 53;
			this.selectStaffLogsStartDateLabel.Text = "Start date:";
			// 
			// selectAgentLogsPageSizeNameBox
			// 
			this.selectAgentLogsPageSizeNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsPageSizeNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectAgentLogsPageSizeParam", true));
			this.selectAgentLogsPageSizeNameBox.Location = new Point(81, 367);
			this.selectAgentLogsPageSizeNameBox.Margin = new Padding(4);
			this.selectAgentLogsPageSizeNameBox.Name = "selectAgentLogsPageSizeNameBox";
			this.selectAgentLogsPageSizeNameBox.Size = new Size(132, 23);
			this.selectAgentLogsPageSizeNameBox.TabIndex = 51;
			// 
			// selectStaffLogsPageSizeLabel
			// 
			this.selectStaffLogsPageSizeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectStaffLogsPageSizeLabel.AutoSize = true;
			this.selectStaffLogsPageSizeLabel.Location = new Point(8, 370);
			this.selectStaffLogsPageSizeLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectStaffLogsPageSizeLabel.Name = "selectStaffLogsPageSizeLabel";
			this.selectStaffLogsPageSizeLabel.Size = new Size(74, 17);
			this.selectStaffLogsPageSizeLabel.TabIndex = 50;
			this.selectStaffLogsPageSizeLabel.Text = "Page size:";
			// 
			// selectAgentLogsIndexNameBox
			// 
			this.selectAgentLogsIndexNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsIndexNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectAgentLogsIndexParam", true));
			this.selectAgentLogsIndexNameBox.Location = new Point(81, 335);
			this.selectAgentLogsIndexNameBox.Margin = new Padding(4);
			this.selectAgentLogsIndexNameBox.Name = "selectAgentLogsIndexNameBox";
			this.selectAgentLogsIndexNameBox.Size = new Size(132, 23);
			this.selectAgentLogsIndexNameBox.TabIndex = 48;
			// 
			// selectAgentLogsParamValueHeader
			// 
			this.selectAgentLogsParamValueHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsParamValueHeader.AutoSize = true;
			this.selectAgentLogsParamValueHeader.Location = new Point(209, 310);
			this.selectAgentLogsParamValueHeader.Margin = new Padding(4, 0, 4, 0);
			this.selectAgentLogsParamValueHeader.Name = "selectAgentLogsParamValueHeader";
			this.selectAgentLogsParamValueHeader.Size = new Size(235, 17);
			this.selectAgentLogsParamValueHeader.TabIndex = 47;
			this.selectAgentLogsParamValueHeader.Text = "Parameter value (not saved in XML)";
			// 
			// selectAgentLogsParamNameHeader
			// 
			this.selectAgentLogsParamNameHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsParamNameHeader.AutoSize = true;
			this.selectAgentLogsParamNameHeader.Location = new Point(77, 310);
			this.selectAgentLogsParamNameHeader.Margin = new Padding(4, 0, 4, 0);
			this.selectAgentLogsParamNameHeader.Name = "selectAgentLogsParamNameHeader";
			this.selectAgentLogsParamNameHeader.Size = new Size(113, 17);
			this.selectAgentLogsParamNameHeader.TabIndex = 46;
			this.selectAgentLogsParamNameHeader.Text = "Parameter name";
			// 
			// selectStaffLogsIndexLabel
			// 
			this.selectStaffLogsIndexLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectStaffLogsIndexLabel.AutoSize = true;
			this.selectStaffLogsIndexLabel.Location = new Point(8, 338);
			this.selectStaffLogsIndexLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectStaffLogsIndexLabel.Name = "selectStaffLogsIndexLabel";
			this.selectStaffLogsIndexLabel.Size = new Size(45, 17);
			this.selectStaffLogsIndexLabel.TabIndex = 45;
			this.selectStaffLogsIndexLabel.Text = "Index:";
			// 
			// selectAgentLogsErrorLabel
			// 
			this.selectAgentLogsErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectAgentLogsErrorLabel.AutoSize = true;
			this.selectAgentLogsErrorLabel.Location = new Point(475, 297);
			this.selectAgentLogsErrorLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectAgentLogsErrorLabel.Name = "selectAgentLogsErrorLabel";
			this.selectAgentLogsErrorLabel.Size = new Size(122, 17);
			this.selectAgentLogsErrorLabel.TabIndex = 44;
			this.selectAgentLogsErrorLabel.Text = "SQL query errors:";
			// 
			// selectAgentLogsErrorBox
			// 
			this.selectAgentLogsErrorBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.selectAgentLogsErrorBox.Location = new Point(475, 316);
			this.selectAgentLogsErrorBox.Margin = new Padding(4);
			this.selectAgentLogsErrorBox.Multiline = true;
			this.selectAgentLogsErrorBox.Name = "selectAgentLogsErrorBox";
			this.selectAgentLogsErrorBox.ReadOnly = true;
			this.selectAgentLogsErrorBox.Size = new Size(516, 148);
			this.selectAgentLogsErrorBox.TabIndex = 43;
			// 
			// selectAgentLogsOutputLabel
			// 
			this.selectAgentLogsOutputLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectAgentLogsOutputLabel.AutoSize = true;
			this.selectAgentLogsOutputLabel.Location = new Point(471, 9);
			this.selectAgentLogsOutputLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectAgentLogsOutputLabel.Name = "selectAgentLogsOutputLabel";
			this.selectAgentLogsOutputLabel.Size = new Size(124, 17);
			this.selectAgentLogsOutputLabel.TabIndex = 42;
			this.selectAgentLogsOutputLabel.Text = "SQL query output:";
			// 
			// selectAgentLogsGridView
			// 
			this.selectAgentLogsGridView.AllowUserToAddRows = false;
			this.selectAgentLogsGridView.AllowUserToDeleteRows = false;
			this.selectAgentLogsGridView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectAgentLogsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.selectAgentLogsGridView.Location = new Point(475, 30);
			this.selectAgentLogsGridView.Margin = new Padding(4);
			this.selectAgentLogsGridView.Name = "selectAgentLogsGridView";
			this.selectAgentLogsGridView.ReadOnly = true;
			this.selectAgentLogsGridView.RowTemplate.Height = 24;
			this.selectAgentLogsGridView.Size = new Size(517, 240);
			this.selectAgentLogsGridView.TabIndex = 41;
			// 
			// selectAgentLogsLabel
			// 
			this.selectAgentLogsLabel.AutoSize = true;
			this.selectAgentLogsLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.selectAgentLogsLabel.Location = new Point(12, 9);
			this.selectAgentLogsLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectAgentLogsLabel.Name = "selectAgentLogsLabel";
			this.selectAgentLogsLabel.Size = new Size(362, 17);
			this.selectAgentLogsLabel.TabIndex = 40;
			this.selectAgentLogsLabel.Text = "SQL: select staff logs (optional, query can be left empty)";
			// 
			// selectAgentLogsButton
			// 
			this.selectAgentLogsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsButton.Location = new Point(8, 471);
			this.selectAgentLogsButton.Margin = new Padding(4);
			this.selectAgentLogsButton.Name = "selectAgentLogsButton";
			this.selectAgentLogsButton.Size = new Size(125, 28);
			this.selectAgentLogsButton.TabIndex = 39;
			this.selectAgentLogsButton.Text = "Validate query";
			this.selectAgentLogsButton.UseVisualStyleBackColor = true;
			// 
			// selectAgentLogsBox
			// 
			this.selectAgentLogsBox.AcceptsReturn = true;
			this.selectAgentLogsBox.AcceptsTab = true;
			this.selectAgentLogsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.selectAgentLogsBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectAgentLogsCommand", true));
			this.selectAgentLogsBox.Location = new Point(8, 28);
			this.selectAgentLogsBox.Margin = new Padding(4);
			this.selectAgentLogsBox.Multiline = true;
			this.selectAgentLogsBox.Name = "selectAgentLogsBox";
			this.selectAgentLogsBox.ScrollBars = ScrollBars.Both;
			this.selectAgentLogsBox.Size = new Size(443, 277);
			this.selectAgentLogsBox.TabIndex = 38;
			this.selectAgentLogsBox.WordWrap = false;
			// 
			// selectAgentLogsEndDateValuePicker
			// 
			this.selectAgentLogsEndDateValuePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsEndDateValuePicker.DataBindings.Add(new Binding("Value", Settings.Default, "SelectEndDate", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectAgentLogsEndDateValuePicker.Format = DateTimePickerFormat.Short;
			this.selectAgentLogsEndDateValuePicker.Location = new Point(235, 431);
			this.selectAgentLogsEndDateValuePicker.Margin = new Padding(4);
			this.selectAgentLogsEndDateValuePicker.Name = "selectAgentLogsEndDateValuePicker";
			this.selectAgentLogsEndDateValuePicker.Size = new Size(159, 23);
			this.selectAgentLogsEndDateValuePicker.TabIndex = 58;
			this.selectAgentLogsEndDateValuePicker.Value = Settings.Default.SelectEndDate;
			// 
			// selectAgentLogsStartDateValuePicker
			// 
			this.selectAgentLogsStartDateValuePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsStartDateValuePicker.DataBindings.Add(new Binding("Value", Settings.Default, "SelectStartDate", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectAgentLogsStartDateValuePicker.Format = DateTimePickerFormat.Short;
			this.selectAgentLogsStartDateValuePicker.Location = new Point(235, 398);
			this.selectAgentLogsStartDateValuePicker.Margin = new Padding(4);
			this.selectAgentLogsStartDateValuePicker.Name = "selectAgentLogsStartDateValuePicker";
			this.selectAgentLogsStartDateValuePicker.Size = new Size(159, 23);
			this.selectAgentLogsStartDateValuePicker.TabIndex = 57;
			this.selectAgentLogsStartDateValuePicker.Value = Settings.Default.SelectStartDate;
			// 
			// selectAgentLogsPageSizeValueUpDown
			// 
			this.selectAgentLogsPageSizeValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsPageSizeValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "SelectPageSizeValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectAgentLogsPageSizeValueUpDown.Location = new Point(235, 367);
			this.selectAgentLogsPageSizeValueUpDown.Margin = new Padding(4);
			this.selectAgentLogsPageSizeValueUpDown.Name = "selectAgentLogsPageSizeValueUpDown";
			this.selectAgentLogsPageSizeValueUpDown.Size = new Size(160, 23);
			this.selectAgentLogsPageSizeValueUpDown.TabIndex = 52;
			this.selectAgentLogsPageSizeValueUpDown.Value = Settings.Default.SelectPageSizeValue;
			// 
			// selectAgentLogsIndexValueUpDown
			// 
			this.selectAgentLogsIndexValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectAgentLogsIndexValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "SelectIndexValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectAgentLogsIndexValueUpDown.Location = new Point(235, 335);
			this.selectAgentLogsIndexValueUpDown.Margin = new Padding(4);
			this.selectAgentLogsIndexValueUpDown.Name = "selectAgentLogsIndexValueUpDown";
			this.selectAgentLogsIndexValueUpDown.Size = new Size(160, 23);
			this.selectAgentLogsIndexValueUpDown.TabIndex = 49;
			this.selectAgentLogsIndexValueUpDown.Value = Settings.Default.SelectIndexValue;
			// 
			// exportTabPage
			// 
			this.exportTabPage.Controls.Add(this.exportAgentCountNameBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountLabel);
			this.exportTabPage.Controls.Add(this.exportAgentCountsTimeNameBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountsTimeLabel);
			this.exportTabPage.Controls.Add(this.exportAgentCountsQueueNameBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountsValueHeaderLabel);
			this.exportTabPage.Controls.Add(this.exportAgentCountsParamHeaderLabel);
			this.exportTabPage.Controls.Add(this.exportAgentCountsQueueLabel);
			this.exportTabPage.Controls.Add(this.exportStaffLevelsErrorLabel);
			this.exportTabPage.Controls.Add(this.exportAgentCountsErrorBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountsOutputLabel);
			this.exportTabPage.Controls.Add(this.exportAgentCountsLabel);
			this.exportTabPage.Controls.Add(this.exportStaffLevelsButton);
			this.exportTabPage.Controls.Add(this.exportAgentCountsBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountsTimeValueBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountsQueueValueBox);
			this.exportTabPage.Controls.Add(this.exportAgentCountValueUpDown);
			this.exportTabPage.Location = new Point(4, 26);
			this.exportTabPage.Margin = new Padding(4);
			this.exportTabPage.Name = "exportTabPage";
			this.exportTabPage.Padding = new Padding(4);
			this.exportTabPage.Size = new Size(1004, 510);
			this.exportTabPage.TabIndex = 8;
			this.exportTabPage.Text = "Export staff levels";
			this.exportTabPage.UseVisualStyleBackColor = true;
			// 
			// exportAgentCountNameBox
			// 
			this.exportAgentCountNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "ExportQueueAgentsCountParam", true));
			this.exportAgentCountNameBox.Location = new Point(87, 437);
			this.exportAgentCountNameBox.Margin = new Padding(4);
			this.exportAgentCountNameBox.Name = "exportAgentCountNameBox";
			this.exportAgentCountNameBox.Size = new Size(132, 23);
			this.exportAgentCountNameBox.TabIndex = 42;
			// 
			// exportAgentCountLabel
			// 
			this.exportAgentCountLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountLabel.AutoSize = true;
			this.exportAgentCountLabel.Location = new Point(13, 439);
			this.exportAgentCountLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountLabel.Name = "exportAgentCountLabel";
			this.exportAgentCountLabel.Size = new Size(56, 17);
			this.exportAgentCountLabel.TabIndex = 41;
			this.exportAgentCountLabel.Text = "Agents:";
			// 
			// exportAgentCountsTimeNameBox
			// 
			this.exportAgentCountsTimeNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsTimeNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "ExportQueueAgentsTimeParam", true));
			this.exportAgentCountsTimeNameBox.Location = new Point(87, 405);
			this.exportAgentCountsTimeNameBox.Margin = new Padding(4);
			this.exportAgentCountsTimeNameBox.Name = "exportAgentCountsTimeNameBox";
			this.exportAgentCountsTimeNameBox.Size = new Size(132, 23);
			this.exportAgentCountsTimeNameBox.TabIndex = 37;
			// 
			// exportAgentCountsTimeLabel
			// 
			this.exportAgentCountsTimeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsTimeLabel.AutoSize = true;
			this.exportAgentCountsTimeLabel.Location = new Point(13, 409);
			this.exportAgentCountsTimeLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountsTimeLabel.Name = "exportAgentCountsTimeLabel";
			this.exportAgentCountsTimeLabel.Size = new Size(43, 17);
			this.exportAgentCountsTimeLabel.TabIndex = 36;
			this.exportAgentCountsTimeLabel.Text = "Time:";
			// 
			// exportAgentCountsQueueNameBox
			// 
			this.exportAgentCountsQueueNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsQueueNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "ExportQueueAgentsQueueParam", true));
			this.exportAgentCountsQueueNameBox.Location = new Point(87, 373);
			this.exportAgentCountsQueueNameBox.Margin = new Padding(4);
			this.exportAgentCountsQueueNameBox.Name = "exportAgentCountsQueueNameBox";
			this.exportAgentCountsQueueNameBox.Size = new Size(132, 23);
			this.exportAgentCountsQueueNameBox.TabIndex = 34;
			// 
			// exportAgentCountsValueHeaderLabel
			// 
			this.exportAgentCountsValueHeaderLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsValueHeaderLabel.AutoSize = true;
			this.exportAgentCountsValueHeaderLabel.Location = new Point(215, 348);
			this.exportAgentCountsValueHeaderLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountsValueHeaderLabel.Name = "exportAgentCountsValueHeaderLabel";
			this.exportAgentCountsValueHeaderLabel.Size = new Size(235, 17);
			this.exportAgentCountsValueHeaderLabel.TabIndex = 33;
			this.exportAgentCountsValueHeaderLabel.Text = "Parameter value (not saved in XML)";
			// 
			// exportAgentCountsParamHeaderLabel
			// 
			this.exportAgentCountsParamHeaderLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsParamHeaderLabel.AutoSize = true;
			this.exportAgentCountsParamHeaderLabel.Location = new Point(83, 348);
			this.exportAgentCountsParamHeaderLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountsParamHeaderLabel.Name = "exportAgentCountsParamHeaderLabel";
			this.exportAgentCountsParamHeaderLabel.Size = new Size(113, 17);
			this.exportAgentCountsParamHeaderLabel.TabIndex = 32;
			this.exportAgentCountsParamHeaderLabel.Text = "Parameter name";
			// 
			// exportAgentCountsQueueLabel
			// 
			this.exportAgentCountsQueueLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsQueueLabel.AutoSize = true;
			this.exportAgentCountsQueueLabel.Location = new Point(13, 377);
			this.exportAgentCountsQueueLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountsQueueLabel.Name = "exportAgentCountsQueueLabel";
			this.exportAgentCountsQueueLabel.Size = new Size(55, 17);
			this.exportAgentCountsQueueLabel.TabIndex = 31;
			this.exportAgentCountsQueueLabel.Text = "Queue:";
			// 
			// exportStaffLevelsErrorLabel
			// 
			this.exportStaffLevelsErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.exportStaffLevelsErrorLabel.AutoSize = true;
			this.exportStaffLevelsErrorLabel.Location = new Point(475, 297);
			this.exportStaffLevelsErrorLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportStaffLevelsErrorLabel.Name = "exportStaffLevelsErrorLabel";
			this.exportStaffLevelsErrorLabel.Size = new Size(122, 17);
			this.exportStaffLevelsErrorLabel.TabIndex = 21;
			this.exportStaffLevelsErrorLabel.Text = "SQL query errors:";
			// 
			// exportAgentCountsErrorBox
			// 
			this.exportAgentCountsErrorBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.exportAgentCountsErrorBox.Location = new Point(475, 316);
			this.exportAgentCountsErrorBox.Margin = new Padding(4);
			this.exportAgentCountsErrorBox.Multiline = true;
			this.exportAgentCountsErrorBox.Name = "exportAgentCountsErrorBox";
			this.exportAgentCountsErrorBox.ReadOnly = true;
			this.exportAgentCountsErrorBox.Size = new Size(516, 148);
			this.exportAgentCountsErrorBox.TabIndex = 20;
			// 
			// exportAgentCountsOutputLabel
			// 
			this.exportAgentCountsOutputLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.exportAgentCountsOutputLabel.AutoSize = true;
			this.exportAgentCountsOutputLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.exportAgentCountsOutputLabel.Location = new Point(493, 28);
			this.exportAgentCountsOutputLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountsOutputLabel.Name = "exportAgentCountsOutputLabel";
			this.exportAgentCountsOutputLabel.Size = new Size(373, 68);
			this.exportAgentCountsOutputLabel.TabIndex = 19;
			this.exportAgentCountsOutputLabel.Text = "No SQL output (write operation).\r\n\r\nYou much check that the data is correctly updated\r\nin the target application.";
			// 
			// exportAgentCountsLabel
			// 
			this.exportAgentCountsLabel.AutoSize = true;
			this.exportAgentCountsLabel.Location = new Point(12, 9);
			this.exportAgentCountsLabel.Margin = new Padding(4, 0, 4, 0);
			this.exportAgentCountsLabel.Name = "exportAgentCountsLabel";
			this.exportAgentCountsLabel.Size = new Size(331, 17);
			this.exportAgentCountsLabel.TabIndex = 18;
			this.exportAgentCountsLabel.Text = "SQL: export staff level  (optional, can be left empty)";
			// 
			// exportStaffLevelsButton
			// 
			this.exportStaffLevelsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportStaffLevelsButton.Location = new Point(8, 471);
			this.exportStaffLevelsButton.Margin = new Padding(4);
			this.exportStaffLevelsButton.Name = "exportStaffLevelsButton";
			this.exportStaffLevelsButton.Size = new Size(125, 28);
			this.exportStaffLevelsButton.TabIndex = 17;
			this.exportStaffLevelsButton.Text = "Validate query";
			this.exportStaffLevelsButton.UseVisualStyleBackColor = true;
			// 
			// exportAgentCountsBox
			// 
			this.exportAgentCountsBox.AcceptsReturn = true;
			this.exportAgentCountsBox.AcceptsTab = true;
			this.exportAgentCountsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.exportAgentCountsBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "ExportQueueAgentsCommand", true));
			this.exportAgentCountsBox.Location = new Point(8, 28);
			this.exportAgentCountsBox.Margin = new Padding(4);
			this.exportAgentCountsBox.Multiline = true;
			this.exportAgentCountsBox.Name = "exportAgentCountsBox";
			this.exportAgentCountsBox.ScrollBars = ScrollBars.Both;
			this.exportAgentCountsBox.Size = new Size(443, 315);
			this.exportAgentCountsBox.TabIndex = 16;
			this.exportAgentCountsBox.WordWrap = false;
			// 
			// exportAgentCountsTimeValueBox
			// 
			this.exportAgentCountsTimeValueBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsTimeValueBox.DataBindings.Add(new Binding("Value", Settings.Default, "ExportAgentCountTimeValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.exportAgentCountsTimeValueBox.Format = DateTimePickerFormat.Short;
			this.exportAgentCountsTimeValueBox.Location = new Point(240, 405);
			this.exportAgentCountsTimeValueBox.Margin = new Padding(4);
			this.exportAgentCountsTimeValueBox.Name = "exportAgentCountsTimeValueBox";
			this.exportAgentCountsTimeValueBox.Size = new Size(159, 23);
			this.exportAgentCountsTimeValueBox.TabIndex = 40;
			this.exportAgentCountsTimeValueBox.Value = Settings.Default.ExportAgentCountTimeValue;
			// 
			// exportAgentCountsQueueValueBox
			// 
			this.exportAgentCountsQueueValueBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountsQueueValueBox.DataBindings.Add(new Binding("Text", Settings.Default, "ExportAgentCountQueueValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.exportAgentCountsQueueValueBox.Location = new Point(240, 373);
			this.exportAgentCountsQueueValueBox.Margin = new Padding(4);
			this.exportAgentCountsQueueValueBox.Name = "exportAgentCountsQueueValueBox";
			this.exportAgentCountsQueueValueBox.Size = new Size(159, 23);
			this.exportAgentCountsQueueValueBox.TabIndex = 39;
			this.exportAgentCountsQueueValueBox.Text = Settings.Default.ExportAgentCountQueueValue;
			// 
			// exportAgentCountValueUpDown
			// 
			this.exportAgentCountValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.exportAgentCountValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "ExportAgentCountValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.exportAgentCountValueUpDown.Location = new Point(240, 437);
			this.exportAgentCountValueUpDown.Margin = new Padding(4);
			this.exportAgentCountValueUpDown.Name = "exportAgentCountValueUpDown";
			this.exportAgentCountValueUpDown.Size = new Size(160, 23);
			this.exportAgentCountValueUpDown.TabIndex = 38;
			this.exportAgentCountValueUpDown.Value = Settings.Default.ExportAgentCountValue;
			// 
			// eventsTabPage
			// 
			this.eventsTabPage.Controls.Add(this.eventsPagingNotSupportedBox);
			this.eventsTabPage.Controls.Add(this.selectEventsEndDateValuePicker);
			this.eventsTabPage.Controls.Add(this.selectEventsStartDateValuePicker);
			this.eventsTabPage.Controls.Add(this.selectEventsEndDateNameBox);
			this.eventsTabPage.Controls.Add(this.selectEventsEndDateLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsStartDateNameBox);
			this.eventsTabPage.Controls.Add(this.selectEventsStartDateLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsPageSizeNameBox);
			this.eventsTabPage.Controls.Add(this.selectEventsPageSizeLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsIndexNameBox);
			this.eventsTabPage.Controls.Add(this.selectEventsParamValueHeader);
			this.eventsTabPage.Controls.Add(this.selectEventsParamNameHeader);
			this.eventsTabPage.Controls.Add(this.selectEventsIndexLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsErrorLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsErrorBox);
			this.eventsTabPage.Controls.Add(this.selectEventsOutputLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsGridView);
			this.eventsTabPage.Controls.Add(this.selectEventsLabel);
			this.eventsTabPage.Controls.Add(this.selectEventsButton);
			this.eventsTabPage.Controls.Add(this.selectEventsLogBox);
			this.eventsTabPage.Controls.Add(this.selectEventsPageSizeValueUpDown);
			this.eventsTabPage.Controls.Add(this.selectEventsIndexValueUpDown);
			this.eventsTabPage.Location = new Point(4, 26);
			this.eventsTabPage.Name = "eventsTabPage";
			this.eventsTabPage.Padding = new Padding(3);
			this.eventsTabPage.Size = new Size(1004, 510);
			this.eventsTabPage.TabIndex = 10;
			this.eventsTabPage.Text = "Events";
			this.eventsTabPage.UseVisualStyleBackColor = true;
			// 
			// eventsPagingNotSupportedBox
			// 
			this.eventsPagingNotSupportedBox.AutoSize = true;
			this.eventsPagingNotSupportedBox.DataBindings.Add(new Binding("Checked", this.editorModelBindingSource, "SelectEventsPagingNotSupported", true));
			this.eventsPagingNotSupportedBox.Location = new Point(225, 471);
			this.eventsPagingNotSupportedBox.Margin = new Padding(4);
			this.eventsPagingNotSupportedBox.Name = "eventsPagingNotSupportedBox";
			this.eventsPagingNotSupportedBox.Size = new Size(166, 21);
			this.eventsPagingNotSupportedBox.TabIndex = 59;
			this.eventsPagingNotSupportedBox.Text = "Paging not supported";
			this.eventsPagingNotSupportedBox.UseVisualStyleBackColor = true;
			this.eventsPagingNotSupportedBox.CheckedChanged += new System.EventHandler(this.eventsPagingNotSupportedBox_CheckedChanged);
			// 
			// selectEventsEndDateValuePicker
			// 
			this.selectEventsEndDateValuePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsEndDateValuePicker.DataBindings.Add(new Binding("Value", Settings.Default, "SelectEventsEndDate", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectEventsEndDateValuePicker.Format = DateTimePickerFormat.Short;
			this.selectEventsEndDateValuePicker.Location = new Point(235, 431);
			this.selectEventsEndDateValuePicker.Margin = new Padding(4);
			this.selectEventsEndDateValuePicker.Name = "selectEventsEndDateValuePicker";
			this.selectEventsEndDateValuePicker.Size = new Size(159, 23);
			this.selectEventsEndDateValuePicker.TabIndex = 58;
			this.selectEventsEndDateValuePicker.Value = Settings.Default.SelectEventsEndDate;
			// 
			// selectEventsStartDateValuePicker
			// 
			this.selectEventsStartDateValuePicker.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsStartDateValuePicker.DataBindings.Add(new Binding("Value", Settings.Default, "SelectEventsStartDate", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectEventsStartDateValuePicker.Format = DateTimePickerFormat.Short;
			this.selectEventsStartDateValuePicker.Location = new Point(235, 398);
			this.selectEventsStartDateValuePicker.Margin = new Padding(4);
			this.selectEventsStartDateValuePicker.Name = "selectEventsStartDateValuePicker";
			this.selectEventsStartDateValuePicker.Size = new Size(159, 23);
			this.selectEventsStartDateValuePicker.TabIndex = 57;
			this.selectEventsStartDateValuePicker.Value = Settings.Default.SelectEventsStartDate;
			// 
			// selectEventsEndDateNameBox
			// 
			this.selectEventsEndDateNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsEndDateNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectEventsEndDateParam", true));
			this.selectEventsEndDateNameBox.Location = new Point(81, 431);
			this.selectEventsEndDateNameBox.Margin = new Padding(4);
			this.selectEventsEndDateNameBox.Name = "selectEventsEndDateNameBox";
			this.selectEventsEndDateNameBox.Size = new Size(132, 23);
			this.selectEventsEndDateNameBox.TabIndex = 56;
			// 
			// selectEventsEndDateLabel
			// 
			this.selectEventsEndDateLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsEndDateLabel.AutoSize = true;
			this.selectEventsEndDateLabel.Location = new Point(8, 434);
			this.selectEventsEndDateLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsEndDateLabel.Name = "selectEventsEndDateLabel";
			this.selectEventsEndDateLabel.Size = new Size(69, 17);
			this.selectEventsEndDateLabel.TabIndex = 55;
			this.selectEventsEndDateLabel.Text = "End date:";
			// 
			// selectEventsStartDateNameBox
			// 
			this.selectEventsStartDateNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsStartDateNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectEventsStartDateParam", true));
			this.selectEventsStartDateNameBox.Location = new Point(81, 399);
			this.selectEventsStartDateNameBox.Margin = new Padding(4);
			this.selectEventsStartDateNameBox.Name = "selectEventsStartDateNameBox";
			this.selectEventsStartDateNameBox.Size = new Size(132, 23);
			this.selectEventsStartDateNameBox.TabIndex = 54;
			// 
			// selectEventsStartDateLabel
			// 
			this.selectEventsStartDateLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsStartDateLabel.AutoSize = true;
			this.selectEventsStartDateLabel.Location = new Point(8, 402);
			this.selectEventsStartDateLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsStartDateLabel.Name = "selectEventsStartDateLabel";
			this.selectEventsStartDateLabel.Size = new Size(74, 17);
			this.selectEventsStartDateLabel.TabIndex = 53;
			this.selectEventsStartDateLabel.Text = "Start date:";
			// 
			// selectEventsPageSizeNameBox
			// 
			this.selectEventsPageSizeNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsPageSizeNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectEventsPageSizeParam", true));
			this.selectEventsPageSizeNameBox.Location = new Point(81, 367);
			this.selectEventsPageSizeNameBox.Margin = new Padding(4);
			this.selectEventsPageSizeNameBox.Name = "selectEventsPageSizeNameBox";
			this.selectEventsPageSizeNameBox.Size = new Size(132, 23);
			this.selectEventsPageSizeNameBox.TabIndex = 51;
			// 
			// selectEventsPageSizeLabel
			// 
			this.selectEventsPageSizeLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsPageSizeLabel.AutoSize = true;
			this.selectEventsPageSizeLabel.Location = new Point(8, 370);
			this.selectEventsPageSizeLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsPageSizeLabel.Name = "selectEventsPageSizeLabel";
			this.selectEventsPageSizeLabel.Size = new Size(74, 17);
			this.selectEventsPageSizeLabel.TabIndex = 50;
			this.selectEventsPageSizeLabel.Text = "Page size:";
			// 
			// selectEventsIndexNameBox
			// 
			this.selectEventsIndexNameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsIndexNameBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelectEventsIndexParam", true));
			this.selectEventsIndexNameBox.Location = new Point(81, 335);
			this.selectEventsIndexNameBox.Margin = new Padding(4);
			this.selectEventsIndexNameBox.Name = "selectEventsIndexNameBox";
			this.selectEventsIndexNameBox.Size = new Size(132, 23);
			this.selectEventsIndexNameBox.TabIndex = 48;
			// 
			// selectEventsParamValueHeader
			// 
			this.selectEventsParamValueHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsParamValueHeader.AutoSize = true;
			this.selectEventsParamValueHeader.Location = new Point(209, 310);
			this.selectEventsParamValueHeader.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsParamValueHeader.Name = "selectEventsParamValueHeader";
			this.selectEventsParamValueHeader.Size = new Size(235, 17);
			this.selectEventsParamValueHeader.TabIndex = 47;
			this.selectEventsParamValueHeader.Text = "Parameter value (not saved in XML)";
			// 
			// selectEventsParamNameHeader
			// 
			this.selectEventsParamNameHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsParamNameHeader.AutoSize = true;
			this.selectEventsParamNameHeader.Location = new Point(77, 310);
			this.selectEventsParamNameHeader.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsParamNameHeader.Name = "selectEventsParamNameHeader";
			this.selectEventsParamNameHeader.Size = new Size(113, 17);
			this.selectEventsParamNameHeader.TabIndex = 46;
			this.selectEventsParamNameHeader.Text = "Parameter name";
			// 
			// selectEventsIndexLabel
			// 
			this.selectEventsIndexLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsIndexLabel.AutoSize = true;
			this.selectEventsIndexLabel.Location = new Point(8, 338);
			this.selectEventsIndexLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsIndexLabel.Name = "selectEventsIndexLabel";
			this.selectEventsIndexLabel.Size = new Size(45, 17);
			this.selectEventsIndexLabel.TabIndex = 45;
			this.selectEventsIndexLabel.Text = "Index:";
			// 
			// selectEventsErrorLabel
			// 
			this.selectEventsErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectEventsErrorLabel.AutoSize = true;
			this.selectEventsErrorLabel.Location = new Point(475, 297);
			this.selectEventsErrorLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsErrorLabel.Name = "selectEventsErrorLabel";
			this.selectEventsErrorLabel.Size = new Size(122, 17);
			this.selectEventsErrorLabel.TabIndex = 44;
			this.selectEventsErrorLabel.Text = "SQL query errors:";
			// 
			// selectEventsErrorBox
			// 
			this.selectEventsErrorBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			this.selectEventsErrorBox.Location = new Point(475, 316);
			this.selectEventsErrorBox.Margin = new Padding(4);
			this.selectEventsErrorBox.Multiline = true;
			this.selectEventsErrorBox.Name = "selectEventsErrorBox";
			this.selectEventsErrorBox.ReadOnly = true;
			this.selectEventsErrorBox.Size = new Size(516, 148);
			this.selectEventsErrorBox.TabIndex = 43;
			// 
			// selectEventsOutputLabel
			// 
			this.selectEventsOutputLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectEventsOutputLabel.AutoSize = true;
			this.selectEventsOutputLabel.Location = new Point(471, 9);
			this.selectEventsOutputLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsOutputLabel.Name = "selectEventsOutputLabel";
			this.selectEventsOutputLabel.Size = new Size(124, 17);
			this.selectEventsOutputLabel.TabIndex = 42;
			this.selectEventsOutputLabel.Text = "SQL query output:";
			// 
			// selectEventsGridView
			// 
			this.selectEventsGridView.AllowUserToAddRows = false;
			this.selectEventsGridView.AllowUserToDeleteRows = false;
			this.selectEventsGridView.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.selectEventsGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.selectEventsGridView.Location = new Point(475, 30);
			this.selectEventsGridView.Margin = new Padding(4);
			this.selectEventsGridView.Name = "selectEventsGridView";
			this.selectEventsGridView.ReadOnly = true;
			this.selectEventsGridView.RowTemplate.Height = 24;
			this.selectEventsGridView.Size = new Size(517, 240);
			this.selectEventsGridView.TabIndex = 41;
			// 
			// selectEventsLabel
			// 
			this.selectEventsLabel.AutoSize = true;
			this.selectEventsLabel.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.selectEventsLabel.Location = new Point(12, 9);
			this.selectEventsLabel.Margin = new Padding(4, 0, 4, 0);
			this.selectEventsLabel.Name = "selectEventsLabel";
			this.selectEventsLabel.Size = new Size(347, 17);
			this.selectEventsLabel.TabIndex = 40;
			this.selectEventsLabel.Text = "SQL: select events (optional, query can be left empty)";
			// 
			// selectEventsButton
			// 
			this.selectEventsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsButton.Location = new Point(8, 471);
			this.selectEventsButton.Margin = new Padding(4);
			this.selectEventsButton.Name = "selectEventsButton";
			this.selectEventsButton.Size = new Size(125, 28);
			this.selectEventsButton.TabIndex = 39;
			this.selectEventsButton.Text = "Validate query";
			this.selectEventsButton.UseVisualStyleBackColor = true;
			// 
			// selectEventsLogBox
			// 
			this.selectEventsLogBox.AcceptsReturn = true;
			this.selectEventsLogBox.AcceptsTab = true;
			this.selectEventsLogBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.selectEventsLogBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, "SelecEventsCommand", true));
			this.selectEventsLogBox.Location = new Point(8, 28);
			this.selectEventsLogBox.Margin = new Padding(4);
			this.selectEventsLogBox.Multiline = true;
			this.selectEventsLogBox.Name = "selectEventsLogBox";
			this.selectEventsLogBox.ScrollBars = ScrollBars.Both;
			this.selectEventsLogBox.Size = new Size(443, 277);
			this.selectEventsLogBox.TabIndex = 38;
			this.selectEventsLogBox.WordWrap = false;
			// 
			// selectEventsPageSizeValueUpDown
			// 
			this.selectEventsPageSizeValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsPageSizeValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "SelectEventPageSizeValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectEventsPageSizeValueUpDown.Location = new Point(235, 367);
			this.selectEventsPageSizeValueUpDown.Margin = new Padding(4);
			this.selectEventsPageSizeValueUpDown.Name = "selectEventsPageSizeValueUpDown";
			this.selectEventsPageSizeValueUpDown.Size = new Size(160, 23);
			this.selectEventsPageSizeValueUpDown.TabIndex = 52;
			this.selectEventsPageSizeValueUpDown.Value = Settings.Default.SelectEventPageSizeValue;
			// 
			// selectEventsIndexValueUpDown
			// 
			this.selectEventsIndexValueUpDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.selectEventsIndexValueUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "SelectEventIndexValue", true, DataSourceUpdateMode.OnPropertyChanged));
			this.selectEventsIndexValueUpDown.Location = new Point(235, 335);
			this.selectEventsIndexValueUpDown.Margin = new Padding(4);
			this.selectEventsIndexValueUpDown.Name = "selectEventsIndexValueUpDown";
			this.selectEventsIndexValueUpDown.Size = new Size(160, 23);
			this.selectEventsIndexValueUpDown.TabIndex = 49;
			this.selectEventsIndexValueUpDown.Value = Settings.Default.SelectEventIndexValue;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			// 
			// connectionOptionBox
			// 
			this.connectionOptionBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.connectionOptionBox.DataBindings.Add(new Binding("Text", Settings.Default, "ConnectionOption", true, DataSourceUpdateMode.OnPropertyChanged));
			this.connectionOptionBox.Location = new Point(387, 75);
			this.connectionOptionBox.Margin = new Padding(4);
			this.connectionOptionBox.Name = "connectionOptionBox";
			this.connectionOptionBox.Size = new Size(635, 22);
			this.connectionOptionBox.TabIndex = 14;
			this.connectionOptionBox.Text = Settings.Default.ConnectionOption;
			// 
			// connectionStringBox
			// 
			this.connectionStringBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.connectionStringBox.DataBindings.Add(new Binding("Text", Settings.Default, "ConnectionString", true, DataSourceUpdateMode.OnPropertyChanged));
			this.connectionStringBox.Location = new Point(387, 43);
			this.connectionStringBox.Margin = new Padding(4);
			this.connectionStringBox.Name = "connectionStringBox";
			this.connectionStringBox.Size = new Size(635, 22);
			this.connectionStringBox.TabIndex = 12;
			this.connectionStringBox.Text = Settings.Default.ConnectionString;
			// 
			// EditorForm
			// 
			this.AutoScaleDimensions = new SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1045, 694);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.connectionOptionLabel);
			this.Controls.Add(this.connectionOptionBox);
			this.Controls.Add(this.connectionStringWarningLabel);
			this.Controls.Add(this.connectionStringBox);
			this.Controls.Add(this.connectionStringLabel);
			this.Controls.Add(this.dbTypeLabel);
			this.Controls.Add(this.dbTypeBox);
			this.Controls.Add(this.editorMenu);
			this.MainMenuStrip = this.editorMenu;
			this.Margin = new Padding(4);
			this.Name = "EditorForm";
			this.Text = "L3C adapter editor";
			this.FormClosed += new FormClosedEventHandler(this.EditorForm_FormClosed);
			this.editorMenu.ResumeLayout(false);
			this.editorMenu.PerformLayout();
			((ISupportInitialize)(this.editorModelBindingSource)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.generalTabPage.ResumeLayout(false);
			this.generalTabPage.PerformLayout();
			this.queuesTabPage.ResumeLayout(false);
			this.queuesTabPage.PerformLayout();
			((ISupportInitialize)(this.selectQueueNamesGridView)).EndInit();
			this.callLogsTabPage.ResumeLayout(false);
			this.callLogsTabPage.PerformLayout();
			((ISupportInitialize)(this.selectCallLogsGridView)).EndInit();
			((ISupportInitialize)(this.selectCallLogsPageSizeValueUpDown)).EndInit();
			((ISupportInitialize)(this.selectCallLogsIndexValueUpDown)).EndInit();
			this.staffLogsPage.ResumeLayout(false);
			this.staffLogsPage.PerformLayout();
			((ISupportInitialize)(this.selectAgentLogsGridView)).EndInit();
			((ISupportInitialize)(this.selectAgentLogsPageSizeValueUpDown)).EndInit();
			((ISupportInitialize)(this.selectAgentLogsIndexValueUpDown)).EndInit();
			this.exportTabPage.ResumeLayout(false);
			this.exportTabPage.PerformLayout();
			((ISupportInitialize)(this.exportAgentCountValueUpDown)).EndInit();
			this.eventsTabPage.ResumeLayout(false);
			this.eventsTabPage.PerformLayout();
			((ISupportInitialize)(this.selectEventsGridView)).EndInit();
			((ISupportInitialize)(this.selectEventsPageSizeValueUpDown)).EndInit();
			((ISupportInitialize)(this.selectEventsIndexValueUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private MenuStrip editorMenu;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem openMenuItem;
		private ToolStripMenuItem saveMenuItem;
		private ToolStripMenuItem saveAsMenuItem;
		private ToolStripMenuItem exitMenuItem;
		private ToolStripSeparator fileSeparator1;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem onlineDocumentationMenuItem;
		private ToolStripSeparator helpSeparator1;
		private ToolStripMenuItem aboutMenuItem;
		private Label connectionOptionLabel;
		private TextBox connectionOptionBox;
		private Label connectionStringWarningLabel;
		private TextBox connectionStringBox;
		private Label connectionStringLabel;
		private Label dbTypeLabel;
		private ComboBox dbTypeBox;
		private TabControl tabControl;
		private TabPage generalTabPage;
		private TextBox connectionOptionHelpBox;
		private Label connectionOptionHelpLabel;
		private TextBox connectionStringHelpBox;
		private Label connectionStringHelpLabel;
		private TextBox adapterDescriptionBox;
		private Label adapterDescriptionLabel;
		private TextBox adapterDisplayNameBox;
		private Label adapterDisplayNameLabel;
		private TabPage callLogsTabPage;
		private CheckBox callLogsPagingNotSupportedBox;
		private DateTimePicker selectCallLogsEndDateValuePicker;
		private DateTimePicker selectCallLogsStartDateValuePicker;
		private TextBox selectCallLogsEndDateNameBox;
		private Label selectOrdersEndDateLabel;
		private TextBox selectCallLogsStartDateNameBox;
		private Label selectOrdersStartDateLabel;
		private TextBox selectCallLogsPageSizeNameBox;
		private Label selectCallLogsPageSizeLabel;
		private TextBox selectCallLogsIndexNameBox;
		private Label selectCallLogsParamValueHeaderLabel;
		private Label selectCallLogsParamNameHeaderLabel;
		private Label selectCallLogsIndexLabel;
		private Label selectCallLogsErrorLabel;
		private TextBox selectCallLogsErrorBox;
		private Label selectCallLogsOutputLabel;
		private DataGridView selectCallLogsGridView;
		private Label selectCallLogsLabel;
		private Button selectCallLogsButton;
		private TextBox selectCallLogsBox;
		private NumericUpDown selectCallLogsPageSizeValueUpDown;
		private NumericUpDown selectCallLogsIndexValueUpDown;
		private TabPage exportTabPage;
		private TextBox exportAgentCountsQueueValueBox;
		private NumericUpDown exportAgentCountValueUpDown;
		private TextBox exportAgentCountsTimeNameBox;
		private Label exportAgentCountsTimeLabel;
		private TextBox exportAgentCountsQueueNameBox;
		private Label exportAgentCountsValueHeaderLabel;
		private Label exportAgentCountsParamHeaderLabel;
		private Label exportAgentCountsQueueLabel;
		private Label exportStaffLevelsErrorLabel;
		private TextBox exportAgentCountsErrorBox;
		private Label exportAgentCountsOutputLabel;
		private Label exportAgentCountsLabel;
		private Button exportStaffLevelsButton;
		private TextBox exportAgentCountsBox;
		private TabPage queuesTabPage;
		private Label selectQueueNamesLabel;
		private Label selectProductNamesErrorLabel;
		private TextBox selectQueueNamesErrorBox;
		private Label selectProductNamesOutputLabel;
		private DataGridView selectQueueNamesGridView;
		private Label selectProductNamesLabel;
		private Button selectQueueNamesButton;
		private TextBox selectQueueNamesBox;
		private TextBox exportAgentCountNameBox;
		private Label exportAgentCountLabel;
		private DateTimePicker exportAgentCountsTimeValueBox;
		private TabPage staffLogsPage;
		private CheckBox agentLogsPagingNotSupportedBox;
		private DateTimePicker selectAgentLogsEndDateValuePicker;
		private DateTimePicker selectAgentLogsStartDateValuePicker;
		private TextBox selectAgentLogsEndDateNameBox;
		private Label selectStaffLogsEndDateLabel;
		private TextBox selectAgentLogsStartDateNameBox;
		private Label selectStaffLogsStartDateLabel;
		private TextBox selectAgentLogsPageSizeNameBox;
		private Label selectStaffLogsPageSizeLabel;
		private TextBox selectAgentLogsIndexNameBox;
		private Label selectAgentLogsParamValueHeader;
		private Label selectAgentLogsParamNameHeader;
		private Label selectStaffLogsIndexLabel;
		private Label selectAgentLogsErrorLabel;
		private TextBox selectAgentLogsErrorBox;
		private Label selectAgentLogsOutputLabel;
		private DataGridView selectAgentLogsGridView;
		private Label selectAgentLogsLabel;
		private Button selectAgentLogsButton;
		private TextBox selectAgentLogsBox;
		private NumericUpDown selectAgentLogsPageSizeValueUpDown;
		private NumericUpDown selectAgentLogsIndexValueUpDown;
		private BindingSource editorModelBindingSource;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private TextBox partnerIdBox;
		private Label partnerIdLabel;
		private TabPage eventsTabPage;
		private CheckBox eventsPagingNotSupportedBox;
		private DateTimePicker selectEventsEndDateValuePicker;
		private DateTimePicker selectEventsStartDateValuePicker;
		private TextBox selectEventsEndDateNameBox;
		private Label selectEventsEndDateLabel;
		private TextBox selectEventsStartDateNameBox;
		private Label selectEventsStartDateLabel;
		private TextBox selectEventsPageSizeNameBox;
		private Label selectEventsPageSizeLabel;
		private TextBox selectEventsIndexNameBox;
		private Label selectEventsParamValueHeader;
		private Label selectEventsParamNameHeader;
		private Label selectEventsIndexLabel;
		private Label selectEventsErrorLabel;
		private TextBox selectEventsErrorBox;
		private Label selectEventsOutputLabel;
		private DataGridView selectEventsGridView;
		private Label selectEventsLabel;
		private Button selectEventsButton;
		private TextBox selectEventsLogBox;
		private NumericUpDown selectEventsPageSizeValueUpDown;
		private NumericUpDown selectEventsIndexValueUpDown;
	}
}
