using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lokad.SafetyStock.Editor.Properties;

namespace Lokad.SafetyStock.Editor
{
	partial class EditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the window: the File menu, the General tab (definition fields, database type,
		/// connection string and option) and one tab per query.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.editorModelBindingSource = new BindingSource(this.components);
			this.editorModelBindingSource.DataSource = typeof(EditorModel);
			this.openFileDialog = new OpenFileDialog();
			this.saveFileDialog = new SaveFileDialog();
			this.openFileDialog.Filter = this.saveFileDialog.Filter = "Adapter definition (*.xml)|*.xml|All files (*.*)|*.*";
			this.saveFileDialog.DefaultExt = "xml";

			// menu
			this.menuStrip = new MenuStrip();
			this.fileMenuItem = new ToolStripMenuItem("&File");
			this.openMenuItem = new ToolStripMenuItem("&Open...", null, this.openMenuItem_Click, Keys.Control | Keys.O);
			this.saveMenuItem = new ToolStripMenuItem("&Save", null, this.saveMenuItem_Click, Keys.Control | Keys.S);
			this.saveAsMenuItem = new ToolStripMenuItem("Save &As...", null, this.saveAsMenuItem_Click, Keys.Control | Keys.Shift | Keys.S);
			this.exitMenuItem = new ToolStripMenuItem("E&xit", null, this.exitMenuItem_Click);
			this.fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] {this.openMenuItem, this.saveMenuItem, this.saveAsMenuItem, new ToolStripSeparator(), this.exitMenuItem});
			this.menuStrip.Items.Add(this.fileMenuItem);

			this.tabControl = new TabControl();
			this.tabControl.Dock = DockStyle.Fill;

			// general tab
			var general = new TableLayoutPanel {Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(6)};
			general.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
			general.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			this.adapterDisplayNameBox = AddField(general, "Display name:", new TextBox(), "Text", this.editorModelBindingSource, "DisplayName");
			this.adapterDescriptionBox = AddField(general, "Adapter description:", Multiline(70), "Text", this.editorModelBindingSource, "AdapterDescription");
			this.connectionStringHelpBox = AddField(general, "Connection string help:", Multiline(70), "Text", this.editorModelBindingSource, "ConnectionStringHelp");
			this.connectionOptionHelpBox = AddField(general, "Connection option help:", Multiline(50), "Text", this.editorModelBindingSource, "ConnectionOptionHelp");
			this.partnerIdBox = AddField(general, "Partner ID (optional):", new TextBox(), "Text", this.editorModelBindingSource, "PartnerId");
			this.dbTypeBox = AddField(general, "Database type:", new ComboBox {DropDownStyle = ComboBoxStyle.DropDownList}, "SelectedItem", this.editorModelBindingSource, "DatabaseType");
			this.connectionStringBox = AddField(general, "Connection string (not saved in the definition):", new TextBox(), "Text", Settings.Default, "ConnectionString");
			this.connectionOptionBox = AddField(general, "Connection option (not saved in the definition):", new TextBox(), "Text", Settings.Default, "ConnectionOption");
			AddTab("General", general);

			// query tabs
			this.selectSkuNamesGridView = AddQueryTab("SKU names", "Required. Columns: SKU ID, SKU name.", "SelectSkuNamesCommand", out this.selectSkuNamesButton, out this.selectSkuNamesErrorBox);
			this.selectProductNamesGridView = AddQueryTab("Product names", "Optional, query can be left empty. Columns: SKU ID, product name.", "SelectProductNamesCommand", out this.selectProductNamesButton, out this.selectProductNamesErrorBox);
			this.selectTagsGridView = AddQueryTab("Tags", "Optional, query can be left empty. Columns: SKU ID, tags separated by spaces.", "SelectTagsCommand", out this.selectTagsButton, out this.selectTagsErrorBox,
				Paging("IsTagsPagingNotSupported", "SelectTagsIndexParam", "SelectTagsIndexValue", "SelectTagsPageSizeParam", "SelectTagsPageSizeValue", null, null, null, null));
			this.selectEventsGridView = AddQueryTab("Events", "Optional, query can be left empty. Columns: SKU ID, event name, start, duration, known since.", "SelectEventsCommand", out this.selectEventsButton, out this.selectEventsErrorBox,
				Paging("IsEventsPagingNotSupported", "SelectEventsIndexParam", "SelectEventsIndexValue", "SelectEventsPageSizeParam", "SelectEventsPageSizeValue", null, null, null, null));
			this.selectOrdersGridView = AddQueryTab("Orders", "Required. Columns: SKU ID, order date, quantity.", "SelectOrdersCommand", out this.selectOrdersButton, out this.selectOrdersErrorBox,
				Paging("IsOrdersPagingNotSupported", "SelectOrdersIndexParam", "SelectOrdersIndexValue", "SelectOrdersPageSizeParam", "SelectOrdersPageSizeValue",
					"SelectOrdersStartDateParam", "SelectOrdersStartDate", "SelectOrdersEndDateParam", "SelectOrdersEndDate"));
			this.selectStocksOnHandGridView = AddQueryTab("Stocks on hand", "Optional, query can be left empty. Columns: SKU ID, quantity.", "SelectStocksOnHandCommand", out this.selectStocksOnHandButton, out this.selectStocksOnHandErrorBox);
			this.selectSuppliersGridView = AddQueryTab("Suppliers", "Optional, query can be left empty. Columns: SKU ID, supplier.", "SelectSuppliersCommand", out this.selectSuppliersButton, out this.selectSuppliersErrorBox);
			this.selectLeadTimesGridView = AddQueryTab("Lead times", "Optional, query can be left empty. Columns: SKU ID, lead time in days.", "SelectLeadTimesCommand", out this.selectLeadTimesButton, out this.selectLeadTimesErrorBox);
			this.selectServiceLevelsGridView = AddQueryTab("Service levels", "Optional, query can be left empty. Columns: SKU ID, service level (0 to 1).", "SelectServiceLevelsCommand", out this.selectServiceLevelsButton, out this.selectServiceLevelsErrorBox);
			var reorderPointsParameters = new FlowLayoutPanel {Dock = DockStyle.Top, AutoSize = true};
			AddParameter(reorderPointsParameters, "SKU parameter:", new TextBox {Width = 110}, "Text", this.editorModelBindingSource, "UpdateReorderPointsSkuParam");
			AddParameter(reorderPointsParameters, "Sample SKU:", new TextBox {Width = 110}, "Text", Settings.Default, "UpdateReorderPointsSkuValue");
			AddParameter(reorderPointsParameters, "Quantity parameter:", new TextBox {Width = 110}, "Text", this.editorModelBindingSource, "UpdateReorderPointsQuantityParam");
			AddParameter(reorderPointsParameters, "Sample quantity:", new NumericUpDown {Maximum = 1000000000, DecimalPlaces = 2}, "Value", Settings.Default, "UpdateReorderPointsQuantityValue");
			var none = AddQueryTab("Reorder points", "Optional, query can be left empty. Writes the sample quantity as the reorder point of the sample SKU.", "UpdateReorderPointsCommand", out this.updateReorderPointsButton, out this.updateReorderPointsErrorBox, reorderPointsParameters);
			none.Visible = false;

			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(900, 640);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.menuStrip);
			this.MainMenuStrip = this.menuStrip;
			this.Name = "EditorForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "LSSC Editor";
			this.FormClosed += this.EditorForm_FormClosed;
		}

		static TextBox Multiline(int height)
		{
			return new TextBox {Multiline = true, Height = height, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true};
		}

		static T AddField<T>(TableLayoutPanel panel, string label, T control, string property, object source, string member) where T : Control
		{
			panel.Controls.Add(new Label {Text = label, AutoSize = true, Margin = new Padding(3, 6, 3, 3)});
			control.Dock = DockStyle.Fill;
			control.DataBindings.Add(new Binding(property, source, member, true, DataSourceUpdateMode.OnPropertyChanged));
			panel.Controls.Add(control);
			return control;
		}

		static T AddParameter<T>(FlowLayoutPanel panel, string label, T control, string property, object source, string member) where T : Control
		{
			panel.Controls.Add(new Label {Text = label, AutoSize = true, Margin = new Padding(6, 6, 0, 0)});
			control.DataBindings.Add(new Binding(property, source, member, true, DataSourceUpdateMode.OnPropertyChanged));
			panel.Controls.Add(control);
			return control;
		}

		void AddTab(string title, Control content)
		{
			var page = new TabPage(title);
			page.Controls.Add(content);
			this.tabControl.TabPages.Add(page);
		}

		/// <summary>
		/// Paging box, parameter names and sample values; the names and values are disabled while
		/// paging is not supported.
		/// </summary>
		Control Paging(string pagingMember, string indexParam, string indexValue, string pageSizeParam, string pageSizeValue,
			string startDateParam, string startDateValue, string endDateParam, string endDateValue)
		{
			var panel = new FlowLayoutPanel {Dock = DockStyle.Top, AutoSize = true};
			var pagingBox = AddParameter(panel, "", new CheckBox {Text = "Paging not supported", AutoSize = true}, "Checked", this.editorModelBindingSource, pagingMember);
			var paged = new Control[]
				{
					AddParameter(panel, "Index parameter:", new TextBox {Width = 90}, "Text", this.editorModelBindingSource, indexParam),
					AddParameter(panel, "Sample index:", new NumericUpDown {Maximum = 1000000000, Width = 70}, "Value", Settings.Default, indexValue),
					AddParameter(panel, "Page size parameter:", new TextBox {Width = 90}, "Text", this.editorModelBindingSource, pageSizeParam),
					AddParameter(panel, "Sample page size:", new NumericUpDown {Maximum = 1000000000, Width = 70}, "Value", Settings.Default, pageSizeValue),
				};
			if (startDateParam != null)
			{
				panel.SetFlowBreak(paged[3], true);
				paged = new[]
					{
						paged[0], paged[1], paged[2], paged[3],
						AddParameter(panel, "Start date parameter:", new TextBox {Width = 90}, "Text", this.editorModelBindingSource, startDateParam),
						AddParameter(panel, "Sample start date:", new DateTimePicker {Width = 110, Format = DateTimePickerFormat.Short}, "Value", Settings.Default, startDateValue),
						AddParameter(panel, "End date parameter:", new TextBox {Width = 90}, "Text", this.editorModelBindingSource, endDateParam),
						AddParameter(panel, "Sample end date:", new DateTimePicker {Width = 110, Format = DateTimePickerFormat.Short}, "Value", Settings.Default, endDateValue),
					};
			}
			pagingBox.CheckedChanged += (s, e) => Array.ForEach(paged, c => c.Enabled = !pagingBox.Checked);
			return panel;
		}

		/// <summary>
		/// One query tab: its SQL box, its parameters, the Validate button, the grid of the rows read
		/// and the message box.
		/// </summary>
		DataGridView AddQueryTab(string title, string help, string commandMember, out Button validateButton, out TextBox errorBox, Control parameters = null)
		{
			var page = new Panel {Dock = DockStyle.Fill, Padding = new Padding(4)};
			var grid = new DataGridView {Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill};
			errorBox = new TextBox {Dock = DockStyle.Bottom, Height = 90, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical};
			var buttons = new FlowLayoutPanel {Dock = DockStyle.Top, AutoSize = true};
			validateButton = new Button {Text = "Validate query", AutoSize = true};
			buttons.Controls.Add(validateButton);
			buttons.Controls.Add(new Label {Text = help, AutoSize = true, Margin = new Padding(6, 8, 0, 0)});
			var sqlBox = Multiline(120);
			sqlBox.Dock = DockStyle.Top;
			sqlBox.Font = new Font(FontFamily.GenericMonospace, 9);
			sqlBox.DataBindings.Add(new Binding("Text", this.editorModelBindingSource, commandMember, true, DataSourceUpdateMode.OnPropertyChanged));

			page.Controls.Add(grid);
			page.Controls.Add(errorBox);
			page.Controls.Add(buttons);
			if (parameters != null)
				page.Controls.Add(parameters);
			page.Controls.Add(sqlBox);
			AddTab(title, page);
			return grid;
		}

		private BindingSource editorModelBindingSource;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private MenuStrip menuStrip;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem openMenuItem;
		private ToolStripMenuItem saveMenuItem;
		private ToolStripMenuItem saveAsMenuItem;
		private ToolStripMenuItem exitMenuItem;
		private TabControl tabControl;
		private TextBox adapterDisplayNameBox;
		private TextBox adapterDescriptionBox;
		private TextBox connectionStringHelpBox;
		private TextBox connectionOptionHelpBox;
		private TextBox partnerIdBox;
		private ComboBox dbTypeBox;
		private TextBox connectionStringBox;
		private TextBox connectionOptionBox;
		private DataGridView selectSkuNamesGridView;
		private DataGridView selectProductNamesGridView;
		private DataGridView selectTagsGridView;
		private DataGridView selectEventsGridView;
		private DataGridView selectOrdersGridView;
		private DataGridView selectStocksOnHandGridView;
		private DataGridView selectSuppliersGridView;
		private DataGridView selectLeadTimesGridView;
		private DataGridView selectServiceLevelsGridView;
		private Button selectSkuNamesButton;
		private Button selectProductNamesButton;
		private Button selectTagsButton;
		private Button selectEventsButton;
		private Button selectOrdersButton;
		private Button selectStocksOnHandButton;
		private Button selectSuppliersButton;
		private Button selectLeadTimesButton;
		private Button selectServiceLevelsButton;
		private Button updateReorderPointsButton;
		private TextBox selectSkuNamesErrorBox;
		private TextBox selectProductNamesErrorBox;
		private TextBox selectTagsErrorBox;
		private TextBox selectEventsErrorBox;
		private TextBox selectOrdersErrorBox;
		private TextBox selectStocksOnHandErrorBox;
		private TextBox selectSuppliersErrorBox;
		private TextBox selectLeadTimesErrorBox;
		private TextBox selectServiceLevelsErrorBox;
		private TextBox updateReorderPointsErrorBox;
	}
}
