using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lokad.Client.Events;
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.SafetyStock.DataSource;
using Lokad.SafetyStock.Windows.Properties;
using Lokad.Shared.Forms;

namespace Lokad.SafetyStock.Windows
{
	/// <summary>
	/// Main window: the file and report commands, the SKU grid, the problems and the log. It is the
	/// view of <see cref="CalculatorPresenter"/>; model events come on a worker thread and are
	/// carried over to the UI thread here.
	/// </summary>
	public class ReportForm : Form, ICalculatorView, ICalcModelStoreView, IReportProblemsView
	{
		const string FileFilter = "Safety stock reports (*.lssc)|*.lssc|XML files (*.xml)|*.xml|All files (*.*)|*.*";

		static readonly string[] EditableColumns =
			{
				SkuColumnNames.SkuName, SkuColumnNames.ProductName, SkuColumnNames.Tags, SkuColumnNames.Supplier,
				SkuColumnNames.StockOnHand, SkuColumnNames.ServiceLevel, SkuColumnNames.LeadTime, SkuColumnNames.IsForecasted
			};

		readonly IViewspace _viewspace = new FormsViewspace();
		readonly ICalculatorFormatter _formatter = new CalculatorFormatter();
		readonly DataGridView _grid = new DataGridView();
		readonly ListBox _problems = new ListBox();
		readonly TextBox _log = new TextBox();
		readonly ToolStripProgressBar _progress = new ToolStripProgressBar();
		readonly ToolStripStatusLabel _status = new ToolStripStatusLabel();
		readonly ToolStripStatusLabel _lastRefresh = new ToolStripStatusLabel();
		ToolStripMenuItem _export;

		bool _isChanged;
		string _lastAskedPath;

		public event EventHandler NewModelClick = delegate { };
		public event EventHandler OpenModelClick = delegate { };
		public event EventHandler SaveModelClick = delegate { };
		public event EventHandler SaveAsModelClick = delegate { };

		public event EventHandler RetrieveInventoryClick = delegate { };
		public event EventHandler UploadDemandClick = delegate { };
		public event EventHandler DownloadDemandClick = delegate { };
		public event EventHandler FullRefreshClick = delegate { };
		public event EventHandler CancelOperationClick = delegate { };
		public event EventHandler ClearAccountClick = delegate { };
		public event EventHandler ClearReportClick = delegate { };
		public event EventHandler ExportInventoryClick = delegate { };
		public event EventHandler ConfigureClick = delegate { };
		public event SkuEditingHandler<EventValue[]> EventsEditing = delegate { };
		public event Action ManageEventsClick = delegate { };
		public event EventHandler<CalcViewCellValueChangedEventArgs> CellValueChanged = delegate { };
		public event EventHandler<CalcViewCellValidatingEventArgs> CellValidating = delegate { };

		public ReportForm()
		{
			Icon = Resources.lssc;
			ClientSize = new Size(1000, 640);
			StartPosition = FormStartPosition.CenterScreen;
			BuildLayout();
			UpdateTitle();
			TextBoxAppender.TextBox = _log;

			new CalculatorPresenter(this, this, new ManageEventsController(_viewspace), this);
		}

		public IViewspace Viewspace
		{
			get { return _viewspace; }
		}

		void BuildLayout()
		{
			var menu = new MenuStrip();
			menu.Items.Add(Menu("&File",
				Item("&New report", (s, e) => NewModelClick(this, e)),
				Item("&Open...", (s, e) => OpenModelClick(this, e)),
				Item("&Save", (s, e) => SaveModelClick(this, e)),
				Item("Save &as...", (s, e) => SaveAsModelClick(this, e)),
				Item("E&xit", (s, e) => Close())));
			_export = Item("&Export reorder points", (s, e) => ExportInventoryClick(this, e));
			menu.Items.Add(Menu("&Report",
				Item("&Configure...", (s, e) => ConfigureClick(this, e)),
				Item("&Retrieve inventory", (s, e) => RetrieveInventoryClick(this, e)),
				Item("&Upload demand", (s, e) => UploadDemandClick(this, e)),
				Item("&Download forecasts", (s, e) => DownloadDemandClick(this, e)),
				Item("&Full refresh", (s, e) => FullRefreshClick(this, e)),
				_export,
				Item("Ca&ncel", (s, e) => CancelOperationClick(this, e)),
				Item("Clear &report", (s, e) => ClearReportClick(this, e)),
				Item("Clear &account", (s, e) => ClearAccountClick(this, e))));
			menu.Items.Add(Menu("&SKU",
				Item("&Events of the SKU...", (s, e) => RaiseEventsEditing())));

			var statusStrip = new StatusStrip();
			_status.Spring = true;
			_status.TextAlign = ContentAlignment.MiddleLeft;
			statusStrip.Items.AddRange(new ToolStripItem[] {_progress, _status, _lastRefresh});

			_grid.Dock = DockStyle.Fill;
			_grid.AllowUserToAddRows = false;
			_grid.AllowUserToDeleteRows = false;
			_grid.RowHeadersVisible = false;
			_grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			_grid.MultiSelect = false;
			_grid.DataBindingComplete += (s, e) => SetupColumns();
			_grid.CellFormatting += GridCellFormatting;
			_grid.CellParsing += GridCellParsing;
			_grid.CellValidating += GridCellValidating;
			_grid.CellValueChanged += GridCellValueChanged;
			_grid.CellDoubleClick += (s, e) =>
				{
					if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && ColumnName(e.ColumnIndex) == SkuColumnNames.Events)
						RaiseEventsEditing();
				};
			_grid.CurrentCellDirtyStateChanged += (s, e) =>
				{
					if (_grid.CurrentCell is DataGridViewCheckBoxCell)
						_grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
				};
			_grid.DataError += (s, e) => { _status.Text = e.Context + ": " + e.Exception.Message; };

			_problems.Dock = DockStyle.Fill;
			_problems.HorizontalScrollbar = true;
			_log.Dock = DockStyle.Fill;
			_log.Multiline = true;
			_log.ReadOnly = true;
			_log.ScrollBars = ScrollBars.Both;

			var tabs = new TabControl {Dock = DockStyle.Fill};
			tabs.TabPages.Add(Page("Problems", _problems));
			tabs.TabPages.Add(Page("Log", _log));

			var main = new SplitContainer {Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 420};
			main.Panel1.Controls.Add(_grid);
			main.Panel2.Controls.Add(tabs);

			Controls.Add(main);
			Controls.Add(menu);
			Controls.Add(statusStrip);
			MainMenuStrip = menu;
		}

		static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
		{
			var menu = new ToolStripMenuItem(text);
			menu.DropDownItems.AddRange(items);
			return menu;
		}

		static ToolStripMenuItem Item(string text, EventHandler click)
		{
			return new ToolStripMenuItem(text, null, click);
		}

		static TabPage Page(string text, Control content)
		{
			var page = new TabPage(text);
			page.Controls.Add(content);
			return page;
		}

		void SetupColumns()
		{
			var table = _grid.DataSource as DataTable;
			if (table == null)
				return;
			foreach (DataGridViewColumn column in _grid.Columns)
			{
				column.HeaderText = table.Columns[column.DataPropertyName].Caption;
				column.ReadOnly = !EditableColumns.Contains(column.DataPropertyName);
				column.Width = 80;
				if (column.ReadOnly)
					column.DefaultCellStyle.BackColor = SystemColors.Control;
			}
		}

		string ColumnName(int columnIndex)
		{
			return _grid.Columns[columnIndex].DataPropertyName;
		}

		string SkuId(int rowIndex)
		{
			return Convert.ToString(_grid.Rows[rowIndex].Cells[SkuColumnNames.SkuId].Value, CultureInfo.InvariantCulture);
		}

		void GridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.Value == null || e.Value == DBNull.Value)
				return;
			var formatted = _formatter.FormatValue(ColumnName(e.ColumnIndex), e.Value);
			if (!ReferenceEquals(formatted, e.Value))
			{
				e.Value = formatted;
				e.FormattingApplied = true;
			}
		}

		void GridCellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			try
			{
				e.Value = _formatter.ParseValue(ColumnName(e.ColumnIndex), e.Value) ?? DBNull.Value;
				e.ParsingApplied = true;
			}
			catch (FormatException)
			{
			}
		}

		void GridCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (!_grid.IsCurrentCellInEditMode || _grid.Columns[e.ColumnIndex].ReadOnly)
				return;
			var column = ColumnName(e.ColumnIndex);
			object value;
			try
			{
				value = _formatter.ParseValue(column, e.FormattedValue);
			}
			catch (FormatException ex)
			{
				e.Cancel = true;
				ShowCellError(e.RowIndex, "Not a number: " + e.FormattedValue);
				return;
			}
			var args = new CalcViewCellValidatingEventArgs(SkuId(e.RowIndex), column, value);
			CellValidating(this, args);
			e.Cancel = args.Cancel;
			ShowCellError(e.RowIndex, args.Cancel ? args.ErrorMessage : "");
		}

		void ShowCellError(int rowIndex, string message)
		{
			_grid.Rows[rowIndex].ErrorText = message;
			_status.Text = message;
		}

		void GridCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || _grid.Columns[e.ColumnIndex].ReadOnly)
				return;
			var id = SkuId(e.RowIndex);
			CellValueChanged(this, new CalcViewCellValueChangedEventArgs(id, ColumnName(e.ColumnIndex),
				_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, id));
		}

		void RaiseEventsEditing()
		{
			ManageEventsClick();
			if (_grid.CurrentCell == null)
				return;
			var id = SkuId(_grid.CurrentCell.RowIndex);
			EventsEditing(id, events => _status.Text = events.Length + " event(s) for SKU " + id);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			if (Settings.Default.DisplayConfigFormAtStartup)
				ConfigureClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs on the UI thread; from a worker it is queued there.
		/// </summary>
		void Ui(Action action)
		{
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		#region ICalculatorView

		/// <summary>
		/// Queued on the UI thread even from there: the grid is not rebound inside its own events.
		/// </summary>
		public void SetDataSource(DataTable table)
		{
			if (IsHandleCreated)
				BeginInvoke(new Action(() => Bind(table)));
			else
				Bind(table);
		}

		/// <summary>
		/// Scrolled back to the first column first: a table may have fewer columns than the last.
		/// </summary>
		void Bind(DataTable table)
		{
			_grid.HorizontalScrollingOffset = 0;
			_grid.DataSource = table;
		}

		public DataTable GetDataSource()
		{
			return _grid.DataSource as DataTable;
		}

		public void SetProgress(int progressPercentage)
		{
			Ui(() => _progress.Value = Math.Max(0, Math.Min(100, progressPercentage)));
		}

		public void SetProgressDescription(string text)
		{
			Ui(() => _status.Text = text);
		}

		public void SetProgressError(Exception ex)
		{
			Ui(() => _status.Text = "Failed: " + ex.Message);
		}

		public void SetLastFullRefresh(DateTime? lastFullRefresh)
		{
			Ui(() => _lastRefresh.Text = lastFullRefresh.HasValue ? "Last full refresh: " + lastFullRefresh.Value.ToString("g", CultureInfo.CurrentCulture) : "");
		}

		public ICalcConfigView CreateConfigurator()
		{
			return new ConfigForm(this);
		}

		public void SetReorderPointsAvailability(bool reorderPointsAreExportable)
		{
			Ui(() => _export.Enabled = reorderPointsAreExportable);
		}

		#endregion

		#region ICalcModelStoreView

		public bool IsChanged
		{
			get { return _isChanged; }
			set
			{
				_isChanged = value;
				Ui(UpdateTitle);
			}
		}

		public string LastStorePath
		{
			get { return Settings.Default.LastStorePath; }
			set
			{
				Settings.Default.LastStorePath = value;
				Settings.Default.Save();
				Ui(UpdateTitle);
			}
		}

		void UpdateTitle()
		{
			var name = string.IsNullOrEmpty(LastStorePath) ? Resources.Untitled : Path.GetFileName(LastStorePath);
			Text = name + (_isChanged ? "*" : "") + " - " + Resources.Caption;
		}

		public bool GetPathForOpen()
		{
			using (var dialog = new OpenFileDialog {Filter = FileFilter})
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return false;
				_lastAskedPath = dialog.FileName;
				return true;
			}
		}

		public bool GetPathForSave()
		{
			using (var dialog = new SaveFileDialog {Filter = FileFilter, FileName = LastStorePath})
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return false;
				_lastAskedPath = dialog.FileName;
				return true;
			}
		}

		public string LastAskedPath
		{
			get { return _lastAskedPath; }
		}

		public void ReportOpenError(string message)
		{
			GlobalSetup.Interactions.ShowWarning("Failed to open the report: " + message);
		}

		public void ReportSaveError(string message)
		{
			GlobalSetup.Interactions.ShowWarning("Failed to save the report: " + message);
		}

		#endregion

		public void SetReportedProblems(params RuleMessage[] problems)
		{
			Ui(() =>
				{
					_problems.Items.Clear();
					foreach (var problem in problems)
						_problems.Items.Add(problem.Level + " " + problem.Path + ": " + problem.Message);
				});
		}
	}
}
