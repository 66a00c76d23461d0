/*
 * Main window that builds its whole layout in code and hands itself to the presenter created in
 * its constructor. Menu items and toolbar buttons only raise events. The presenter calls back
 * through the view methods to fill grids, lists and the status bar. Calls that can arrive from a
 * worker go through Ui, which waits for the UI thread; getters capture their value in a closure
 * and return it afterwards. Edits in the queue grid leave as ValueValidating and ValueChanged and
 * then re-raise QueueChanged. Edits in the agent grid leave as a TimeValue of planned agents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lokad.Api;
using Lokad.CallCenter.DataSource;
using Lokad.CallCenter.Windows.Properties;
using Lokad.Client;
using Lokad.Client.Events;
using Lokad.Client.Update;
using Lokad.Rules;
using Lokad.Shared.Forms;

namespace Lokad.CallCenter.Windows
{
	/// <summary>
	/// Main window of the calculator: the file commands, the report commands, the queue list with
	/// its settings, the call volume and agent grids, the events and problems of the report. It is
	/// the view of <see cref="CalculatorPresenter"/>; model events come on a worker thread and are
	/// carried over to the UI thread here.
	/// </summary>
	public class ReportForm : Form, ICalculatorView, ICalcModelStoreView, IReportProblemsView, IUpdateView
	{
		/// <summary>
		/// Pairs of description and pattern separated by bars; the first pair, the report files, is
		/// the default in both file dialogs.
		/// </summary>
		const string FileFilter = "Call center reports (*.l3c)|*.l3c|XML files (*.xml)|*.xml|All files (*.*)|*.*";

		readonly IViewspace _viewspace = new FormsViewspace();
		readonly DataGridView _queues = new DataGridView();
		readonly DataGridView _volumes = new DataGridView();
		readonly DataGridView _agents = new DataGridView();
		readonly TabControl _tabs = new TabControl();
		readonly ListBox _events = new ListBox();
		readonly Button _editEvents = new Button();
		readonly ListBox _problems = new ListBox();
		readonly ToolStripProgressBar _progress = new ToolStripProgressBar();
		readonly ToolStripStatusLabel _status = new ToolStripStatusLabel();
		readonly ToolStripStatusLabel _lastRefresh = new ToolStripStatusLabel();
		readonly ToolStripMenuItem _updateItem = new ToolStripMenuItem("Check for updates");

		/// <summary>
		/// Drives the asterisk after the file name in the title.
		/// </summary>
		bool _isChanged;
		/// <summary>
		/// True while SetQueuesList rebinds the queue grid. Rebinding fires SelectionChanged and
		/// CellValueChanged, and this flag keeps those from being sent on as QueueChanged or
		/// ValueChanged.
		/// </summary>
		bool _bindingQueues;
		/// <summary>
		/// File chosen in the last open or save dialog; a cancelled dialog leaves it unchanged.
		/// </summary>
		string _lastAskedPath;

		/// <summary>
		/// Every event starts with an empty delegate, so raising it needs no null check even with
		/// no subscriber.
		/// </summary>
		public event EventHandler NewModelClick = delegate { };
		public event EventHandler OpenModelClick = delegate { };
		public event EventHandler SaveModelClick = delegate { };
		public event EventHandler SaveAsModelClick = delegate { };

		public event EventHandler RetrieveClick = delegate { };
		public event EventHandler UploadClick = delegate { };
		public event EventHandler DownloadClick = delegate { };
		public event EventHandler FullRefreshClick = delegate { };
		public event EventHandler CancelOperationClick = delegate { };
		public event EventHandler ClearAccountClick = delegate { };
		public event EventHandler ClearReportClick = delegate { };
		public event EventHandler ExportClick = delegate { };
		public event EventHandler ConfigureClick = delegate { };
		public event EventHandler<CalcViewCellValueChangedEventArgs> ValueChanged = delegate { };
		public event Action<CalcViewCellValueValidatingEventArgs> ValueValidating = delegate { };
		public event Action<ICallQueueSettings> QueueChanged = delegate { };
		public event Action<CallQueueViewModes> QueueVisibleListChanged = delegate { };
		public event QueueEditingHandler<EventModel[]> EventsEditing = delegate { };
		public event Action<Action<Maybe<ServiceConnection>>> SubmitFeedback = delegate { };
		public event Action UpdateClicked = delegate { };

		public ReportForm()
		{
			Text = Resources.Caption;
			Icon = Resources.l3c;
			ClientSize = new Size(1000, 640);
			StartPosition = FormStartPosition.CenterScreen;

			BuildLayout();

			// The presenter is not kept in a field; the form fills three of its four view
			// arguments.
			new CalculatorPresenter(this, this, new ManageEventsController(_viewspace), this);

			// the update check runs in the background and offers the update in the Help menu
			IStartable update = new UpdateController(new UpdateManager(GlobalSetup.Update), this, GlobalSetup.Interactions, GlobalSetup.Update);
			// Starting on Load means the window handle exists before DisplayUpdateStatusAsync
			// calls BeginInvoke, which needs one.
			Load += (s, e) => update.StartUp();
			FormClosed += (s, e) => ((IDisposable) update).Dispose();
			_updateItem.Enabled = false;
			_updateItem.Click += (s, e) => UpdateClicked();
		}

		public void DisplayUpdateStatusAsync(Maybe<Version> newVersion)
		{
			// BeginInvoke does not wait, so the background check goes on at once. With no version,
			// the item reads "No update available" and stays disabled.
			BeginInvoke(new Action(() =>
				{
					_updateItem.Enabled = newVersion.HasValue;
					_updateItem.Text = newVersion.HasValue ? "Update to version " + newVersion.Value : "No update available";
				}));
		}

		public IViewspace Viewspace
		{
			get { return _viewspace; }
		}

		void BuildLayout()
		{
			var menu = new MenuStrip();
			// Menu and toolbar handlers raise their event with the form as sender, not the clicked
			// item.
			menu.Items.Add(Menu("&File",
				Item("&New report", (s, e) => NewModelClick(this, e)),
				Item("&Open...", (s, e) => OpenModelClick(this, e)),
				Item("&Save", (s, e) => SaveModelClick(this, e)),
				Item("Save &as...", (s, e) => SaveAsModelClick(this, e)),
				Item("E&xit", (s, e) => Close())));
			menu.Items.Add(Menu("&Report",
				Item("&Configure...", (s, e) => ConfigureClick(this, e)),
				Item("&Retrieve data", (s, e) => RetrieveClick(this, e)),
				Item("&Upload to Lokad", (s, e) => UploadClick(this, e)),
				Item("&Download forecasts", (s, e) => DownloadClick(this, e)),
				Item("&Full refresh", (s, e) => FullRefreshClick(this, e)),
				Item("&Export planned agents", (s, e) => ExportClick(this, e)),
				Item("Ca&ncel", (s, e) => CancelOperationClick(this, e)),
				Item("Clear &local data", (s, e) => ClearReportClick(this, e)),
				Item("Clear Lokad &account", (s, e) => ClearAccountClick(this, e))));
			// SubmitFeedback is raised with SendFeedback as the callback, which builds the
			// feedback report from whatever connection the handler passes back.
			menu.Items.Add(Menu("&Help",
				Item("&User guide", (s, e) => GlobalSetup.Interactions.FollowHyperlink(new Uri(Resources.UserGuideUri))),
				Item("Send &feedback...", (s, e) => SubmitFeedback(SendFeedback)),
				_updateItem));

			var tools = new ToolStrip();
			tools.Items.Add(Button("New", (s, e) => NewModelClick(this, e)));
			tools.Items.Add(Button("Open", (s, e) => OpenModelClick(this, e)));
			tools.Items.Add(Button("Save", (s, e) => SaveModelClick(this, e)));
			tools.Items.Add(new ToolStripSeparator());
			tools.Items.Add(Button("Configure", (s, e) => ConfigureClick(this, e)));
			tools.Items.Add(Button("Retrieve", (s, e) => RetrieveClick(this, e)));
			tools.Items.Add(Button("Upload", (s, e) => UploadClick(this, e)));
			tools.Items.Add(Button("Download", (s, e) => DownloadClick(this, e)));
			tools.Items.Add(Button("Full refresh", (s, e) => FullRefreshClick(this, e)));
			tools.Items.Add(Button("Export", (s, e) => ExportClick(this, e)));
			tools.Items.Add(Button("Cancel", (s, e) => CancelOperationClick(this, e)));

			var statusStrip = new StatusStrip();
			_status.Spring = true;
			_status.TextAlign = ContentAlignment.MiddleLeft;
			statusStrip.Items.AddRange(new ToolStripItem[] {_progress, _status, _lastRefresh});

			SetupGrid(_queues);
			_queues.AutoGenerateColumns = false;
			_queues.ReadOnly = false;
			_queues.Columns.Add(Column("Name", "Queue", true));
			_queues.Columns.Add(new DataGridViewCheckBoxColumn {DataPropertyName = "IsForecasted", HeaderText = "Forecasted", Width = 70});
			_queues.Columns.Add(Column("ServiceLevel", "Service level", false));
			_queues.Columns.Add(Column("AverageSpeedOfAnswer", "Speed of answer", false));
			_queues.Columns.Add(Column("AverageCallDuration", "Call duration", false));
			_queues.Columns.Add(Column("AverageWrapUpDuration", "Wrap-up", false));
			// Name and MAPE are read-only; only the settings columns can be edited and validated.
			_queues.Columns.Add(Column("Mape", "MAPE", true));
			_queues.SelectionChanged += (s, e) => RaiseQueueChanged();
			_queues.CellValidating += QueuesCellValidating;
			_queues.CellValueChanged += QueuesCellValueChanged;
			// A checkbox click otherwise stays a pending edit until the cell loses focus.
			// Committing at once makes the Forecasted change raise CellValueChanged immediately.
			_queues.CurrentCellDirtyStateChanged += (s, e) =>
				{
					if (_queues.CurrentCell is DataGridViewCheckBoxCell)
						_queues.CommitEdit(DataGridViewDataErrorContexts.Commit);
				};

			SetupGrid(_volumes);
			SetupGrid(_agents);
			_agents.ReadOnly = false;
			_agents.CellValueChanged += AgentsCellValueChanged;
			_tabs.TabPages.Add(Page("Call volumes", _volumes));
			_tabs.TabPages.Add(Page("Agents", _agents));
			_tabs.Dock = DockStyle.Fill;
			// Switching tabs tells the presenter which grid is visible; tab index 1 is the agents
			// grid.
			_tabs.SelectedIndexChanged += (s, e) => Guarded(() => QueueVisibleListChanged(GetQueueVisibleList()));

			_editEvents.Text = "Events...";
			_editEvents.Dock = DockStyle.Bottom;
			_editEvents.Click += (s, e) => RaiseEventsEditing();
			_events.Dock = DockStyle.Fill;
			_problems.Dock = DockStyle.Fill;
			_problems.HorizontalScrollbar = true;

			var eventsBox = new GroupBox {Text = "Events of the queue", Dock = DockStyle.Fill};
			eventsBox.Controls.Add(_events);
			eventsBox.Controls.Add(_editEvents);
			var problemsBox = new GroupBox {Text = "Problems", Dock = DockStyle.Fill};
			problemsBox.Controls.Add(_problems);

			var lower = new SplitContainer {Dock = DockStyle.Fill};
			lower.Panel1.Controls.Add(eventsBox);
			lower.Panel2.Controls.Add(problemsBox);

			var right = new SplitContainer {Dock = DockStyle.Fill, Orientation = Orientation.Horizontal};
			right.Panel1.Controls.Add(_tabs);
			right.Panel2.Controls.Add(lower);

			var main = new SplitContainer {Dock = DockStyle.Fill};
			main.Panel1.Controls.Add(_queues);
			main.Panel2.Controls.Add(right);

			// Splitter distances are set on Load, once the form has its real size. The tabs get
			// two thirds of the right-hand height.
			Load += (s, e) =>
				{
					main.SplitterDistance = 430;
					right.SplitterDistance = right.Height * 2 / 3;
				};
			// Docking handles the last-added controls first. The Fill container is added first, so
			// it takes the space the status strip, menu and toolbar leave, and the menu, added
			// after the toolbar, sits above it.
			Controls.Add(main);
			Controls.Add(tools);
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

		static ToolStripButton Button(string text, EventHandler click)
		{
			return new ToolStripButton(text, null, click) {DisplayStyle = ToolStripItemDisplayStyle.Text};
		}

		static DataGridViewTextBoxColumn Column(string property, string header, bool readOnly)
		{
			return new DataGridViewTextBoxColumn {DataPropertyName = property, HeaderText = header, ReadOnly = readOnly, Width = 80};
		}

		static TabPage Page(string text, Control content)
		{
			var page = new TabPage(text);
			page.Controls.Add(content);
			return page;
		}

		/// <summary>
		/// Grids start read-only with single-cell selection and no user-added or deleted rows; the
		/// queue and agent grids turn editing back on.
		/// </summary>
		static void SetupGrid(DataGridView grid)
		{
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			grid.MultiSelect = false;
			// Only a DataTable source is restyled, so the list-bound queue grid keeps its own
			// columns. Headers come from each column's Caption, read-only columns get the control
			// colour, and the first column is shown as a time of day and frozen while scrolling.
			grid.DataBindingComplete += (s, e) =>
				{
					var table = grid.DataSource as DataTable;
					if (table == null)
						return;
					foreach (DataGridViewColumn column in grid.Columns)
					{
						var dataColumn = table.Columns[column.DataPropertyName];
						column.HeaderText = dataColumn.Caption;
						column.SortMode = DataGridViewColumnSortMode.NotSortable;
						column.Width = 75;
						if (dataColumn.ReadOnly)
							column.DefaultCellStyle.BackColor = SystemColors.Control;
					}
					grid.Columns[0].DefaultCellStyle.Format = "HH:mm";
					grid.Columns[0].Width = 50;
					grid.Columns[0].Frozen = true;
				};
		}

		/// <summary>
		/// Runs on the UI thread, waiting for it when called from a worker.
		/// </summary>
		void Ui(Action action)
		{
			// Invoke blocks the calling worker until the action has run, so a closure's captured
			// value is set by the time the getter returns it.
			if (InvokeRequired)
				Invoke(action);
			else
				action();
		}

		/// <summary>
		/// The model refuses to build tables while a work runs; the user then sees it is busy.
		/// </summary>
		void Guarded(Action action)
		{
			// Only CalculatorBusyException is caught; any other exception still reaches the
			// caller.
			try
			{
				action();
			}
			catch (CalculatorBusyException)
			{
				_status.Text = "A work is running; the display is updated when it ends.";
			}
		}

		void RaiseQueueChanged()
		{
			// Selection changes caused by rebinding the list are not reported.
			if (_bindingQueues)
				return;
			Guarded(() => QueueChanged(GetSelectedQueue()));
		}

		void RaiseEventsEditing()
		{
			// Nothing happens with no queue selected; the callback puts the count of events it
			// receives into the status bar.
			var queue = GetSelectedQueue();
			if (queue != null)
				EventsEditing(queue.Identifier, events => _status.Text = events.Length + " event(s) in " + queue.Name);
		}

		void SendFeedback(Maybe<ServiceConnection> connection)
		{
			GlobalSetup.FeedbackBuilder(connection).ReportFeedback();
		}

		void QueuesCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			var queue = _queues.Rows[e.RowIndex].DataBoundItem as ICallQueueSettings;
			// Rows with no bound settings and read-only columns are not validated.
			if (queue == null || _queues.Columns[e.ColumnIndex].ReadOnly)
				return;
			// FormattedValue is the text as typed, before conversion, so handlers see raw input
			// such as "0.8x".
			var args = new CalcViewCellValueValidatingEventArgs(queue.Identifier, _queues.Columns[e.ColumnIndex].DataPropertyName, e.FormattedValue);
			ValueValidating(args);
			// A cancelled check keeps the cell in edit mode and shows the handler's message in the
			// status bar.
			if (args.Cancel)
			{
				e.Cancel = true;
				_status.Text = args.ErrorMessage;
			}
		}

		void QueuesCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Row index -1 is the header row.
			if (_bindingQueues || e.RowIndex < 0)
				return;
			var queue = _queues.Rows[e.RowIndex].DataBoundItem as ICallQueueSettings;
			if (queue == null)
				return;
			var property = _queues.Columns[e.ColumnIndex].DataPropertyName;
			// The value is read back from the bound object by reflection, already converted to the
			// property's type. Each editable column's DataPropertyName must therefore name a
			// property of ICallQueueSettings.
			ValueChanged(this, new CalcViewCellValueChangedEventArgs(queue.Identifier, property,
				typeof(ICallQueueSettings).GetProperty(property).GetValue(queue, null)));
			// the needed agents depend on the queue settings
			RaiseQueueChanged();
		}

		void AgentsCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			var queue = GetSelectedQueue();
			var table = _agents.DataSource as AgentLogsDataTable;
			if (queue == null || table == null || e.RowIndex < 0)
				return;
			// Only FutureDemandDataColumn<string> columns carry a demand date; edits in other
			// columns are ignored.
			var column = table.Columns[_agents.Columns[e.ColumnIndex].DataPropertyName] as FutureDemandDataColumn<string>;
			if (column == null)
				return;
			// the cell reads "needed|planned"; the user types the planned count, alone or after the bar
			var text = Convert.ToString(_agents.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, CultureInfo.CurrentCulture);
			double planned;
			// Only the part after the last bar is parsed: "12|15" and "15" both give 15 planned
			// agents. Text that does not parse puts a message in the status bar and raises
			// nothing.
			if (!double.TryParse(text.Split(AgentLogsDataTable.ValueSeparator).Last(), NumberStyles.Number, CultureInfo.CurrentCulture, out planned))
			{
				_status.Text = Resources.WrongFormat;
				return;
			}
			var rowTime = (DateTime) table.Rows[e.RowIndex]["Time"];
			// The row gives only hour and minute, added to the column's DemandTimePoint. A 14:30
			// row in a column dated at midnight gives that day at 14:30.
			var time = column.DemandTimePoint.AddHours(rowTime.Hour).AddMinutes(rowTime.Minute);
			ValueChanged(this, new CalcViewCellValueChangedEventArgs(queue.Identifier, column.ColumnName, TimeValue.From(time, planned)));
			// Deferred, so the grids are not rebound while the agent grid is still raising its own
			// cell event.
			BeginInvoke(new Action(RaiseQueueChanged));
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Raised in OnShown, so the main window is already on screen behind the configuration
			// form.
			if (Settings.Default.DisplayConfigFormAtStartup)
				ConfigureClick(this, EventArgs.Empty);
		}

		#region ICalcModelStoreView

		public bool IsChanged
		{
			get { return _isChanged; }
			set
			{
				_isChanged = value;
				// The presenter may set this from a worker, so the title is updated through Ui.
				Ui(UpdateTitle);
			}
		}

		public string LastStorePath
		{
			get { return Settings.Default.LastStorePath; }
			set
			{
				Settings.Default.LastStorePath = value;
				// The path is saved to user settings at once, so it is still there at the next
				// start.
				Settings.Default.Save();
				Ui(UpdateTitle);
			}
		}

		void UpdateTitle()
		{
			// Gives for example "report.l3c* - " followed by the caption when the report has
			// unsaved changes.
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
			// The dialog opens on the last file name, or on an empty name when there is no path.
			using (var dialog = new SaveFileDialog {Filter = FileFilter, FileName = Path.GetFileName(LastStorePath ?? "")})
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
			MessageBox.Show(this, Resources.ModelOpenFailed + Environment.NewLine + message, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public void ReportSaveError(string message)
		{
			MessageBox.Show(this, Resources.ModelSaveFailed + Environment.NewLine + message, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#endregion

		#region ICalculatorView

		public void SetProgress(int progressPercentage)
		{
			Ui(() =>
				{
					// ProgressBar.Value throws outside 0 to 100, so the value is clamped: 130
					// shows as 100 and -5 as 0.
					_progress.Value = Math.Max(0, Math.Min(100, progressPercentage));
				});
		}

		public void SetProgressDescription(string text)
		{
			Ui(() =>
				{
					_status.ForeColor = SystemColors.ControlText;
					_status.Text = text;
				});
		}

		public void SetProgressError(Exception ex)
		{
			Ui(() =>
				{
					_status.ForeColor = Color.Red;
					_status.Text = "Error: " + ex.Message;
					// The message box is queued, so Ui returns and a worker waiting in Invoke is
					// released while the box is open.
					BeginInvoke(new Action(() => MessageBox.Show(this, ex.Message, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error)));
				});
		}

		public ICalcConfigView CreateConfigurator()
		{
			return new ConfigForm(this);
		}

		public CallQueueViewModes GetQueueVisibleList()
		{
			var mode = CallQueueViewModes.Volumes;
			// Tab 1 means agents; any other index, including -1, means volumes.
			Ui(() => mode = _tabs.SelectedIndex == 1 ? CallQueueViewModes.Agents : CallQueueViewModes.Volumes);
			return mode;
		}

		public ICallQueueSettings GetSelectedQueue()
		{
			ICallQueueSettings queue = null;
			Ui(() =>
				{
					if (_queues.CurrentRow != null)
						queue = _queues.CurrentRow.DataBoundItem as ICallQueueSettings;
				});
			return queue;
		}

		public void SetQueuesList(IList<ICallQueueSettings> queues)
		{
			Ui(() =>
				{
					// The selection is remembered before rebinding and restored by matching
					// Identifier, by exact case-sensitive string equality, because the new list
					// may hold new objects.
					var selected = _queues.CurrentRow == null ? null : _queues.CurrentRow.DataBoundItem as ICallQueueSettings;
					_bindingQueues = true;
					try
					{
						// Setting DataSource resets the current row and fires SelectionChanged,
						// which the flag holds back.
						_queues.DataSource = queues;
						if (selected != null)
						{
							foreach (DataGridViewRow row in _queues.Rows)
							{
								if (((ICallQueueSettings) row.DataBoundItem).Identifier == selected.Identifier)
									_queues.CurrentCell = row.Cells[0];
							}
						}
					}
					finally
					{
						// Reset in finally, so a binding failure does not leave queue events
						// muted.
						_bindingQueues = false;
					}
					// An empty queue list also clears both grids and the events list.
					if (queues.Count == 0)
					{
						_volumes.DataSource = null;
						_agents.DataSource = null;
						_events.Items.Clear();
					}
				});
		}

		public DataTable GetCallLogsDataSource()
		{
			DataTable table = null;
			Ui(() => table = _volumes.DataSource as DataTable);
			return table;
		}

		public void SetCallLogsDataSource(DataTable table)
		{
			Ui(() => _volumes.DataSource = table);
		}

		public DataTable GetAgentLogsDataSource()
		{
			DataTable table = null;
			Ui(() => table = _agents.DataSource as DataTable);
			return table;
		}

		public void SetAgentLogsDataSource(DataTable table)
		{
			Ui(() => _agents.DataSource = table);
		}

		public void DisplayEvents(ICollection<EventModel> events, bool canEditEvents)
		{
			Ui(() =>
				{
					_events.Items.Clear();
					// A null collection shows no lines and disables the button. Each event reads
					// as short date, name and length in days, such as "…  Holiday  (2 d)".
					foreach (var item in events ?? new EventModel[0])
					{
						_events.Items.Add(string.Format(CultureInfo.CurrentCulture, "{0:d}  {1}  ({2} d)",
							item.Starts, item.Name, item.Duration.TotalDays));
					}
					_editEvents.Enabled = events != null;
					_editEvents.Text = canEditEvents ? "Edit events..." : "View events...";
				});
		}

		public void SetLastFullRefresh(DateTime lastFullRefresh)
		{
			// default(DateTime) stands for a full refresh that never ran.
			Ui(() => _lastRefresh.Text = "Last full refresh: " +
				(lastFullRefresh == default(DateTime) ? "never" : lastFullRefresh.ToString("g", CultureInfo.CurrentCulture)));
		}

		#endregion

		public void SetReportedProblems(params RuleMessage[] problems)
		{
			Ui(() =>
				{
					_problems.Items.Clear();
					foreach (var problem in problems)
						_problems.Items.Add(problem.Level + ": " + problem.Path + " - " + problem.Message.Replace(Environment.NewLine, "; "));
				});
		}
	}
}
