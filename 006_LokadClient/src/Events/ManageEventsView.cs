/*
 * Dialog that shows and edits a controller's list of events. ShowEvents stores the controller,
 * enables the editors only when editing is allowed, binds the grid to the controller's rows and
 * shows the control modally through the viewspace. Add, Update and Remove change the controller's
 * list, then rebind the grid from it. Selecting a row copies that event into the editors. The
 * dialog reports acceptance only when OK was clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lokad.Shared.Forms;

namespace Lokad.Client.Events
{
	/// <summary>
	/// Events dialog: a grid of the events and an editor of the selected one (start, name,
	/// duration in days, known since, tags)
	/// </summary>
	[Guidelines.View]
	public sealed class ManageEventsView : UserControl, IManageEventsView
	{
		readonly IViewspace _viewspace;
		readonly DataGridView _grid = new DataGridView();
		readonly DateTimePicker _starts = new DateTimePicker();
		readonly TextBox _name = new TextBox();
		readonly NumericUpDown _duration = new NumericUpDown();
		readonly DateTimePicker _knownSince = new DateTimePicker();
		readonly TextBox _tags = new TextBox();
		readonly Button _add = new Button();
		readonly Button _update = new Button();
		readonly Button _remove = new Button();
		readonly Button _ok = new Button();
		readonly Button _cancel = new Button();
		ManageEventsController _controller;
		bool _accepted;

		public ManageEventsView(IViewspace viewspace)
		{
			_viewspace = viewspace;
			InitializeComponent();
			// With no current row, Selected is empty and the editors keep their values.
			_grid.SelectionChanged += delegate { Selected.Apply(ShowEvent); };
			_add.Click += delegate { _controller.Add(ReadEvent()); Bind(); };
			// The grid is rebound even when no row is selected and nothing was replaced.
			_update.Click += delegate { Selected.Apply(e => _controller.Replace(e, ReadEvent())); Bind(); };
			_remove.Click += delegate { Selected.Apply(_controller.Remove); Bind(); };
			// OK closes the dialog through its DialogResult. This handler only records the
			// acceptance, so Cancel or closing the window leaves it false.
			_ok.Click += delegate { _accepted = true; };
		}

		bool IManageEventsView.ShowEvents(ManageEventsController controller, string title, bool canEdit)
		{
			_controller = controller;
			// Reset on each call so an earlier OK does not carry over to this showing.
			_accepted = false;
			Text = "Events of " + title;
			// In read-only mode the editors and Add, Update and Remove are disabled, but the grid,
			// OK and Cancel stay usable.
			foreach (var control in new Control[] { _starts, _name, _duration, _knownSince, _tags, _add, _update, _remove })
				control.Enabled = canEdit;
			Bind();
			_viewspace.ShowDialog(this, form =>
				{
					form.StartPosition = FormStartPosition.CenterParent;
					form.CancelButton = _cancel;
				});
			return _accepted;
		}

		void Bind()
		{
			_grid.DataSource = _controller.Rows;
		}

		Maybe<EventModel> Selected
		{
			get
			{
				var row = _grid.CurrentRow;
				if (row == null || row.DataBoundItem == null)
					return Maybe<EventModel>.Empty;
				return ((EventViewBinding) row.DataBoundItem).Model;
			}
		}

		void ShowEvent(EventModel model)
		{
			_starts.Value = Clip(model.Starts);
			_name.Text = model.Name;
			// Durations are capped at the spinner's maximum of 3650. An event of 5000 days shows
			// as 3650, and saving it then shortens it.
			_duration.Value = (decimal) Math.Min((double) _duration.Maximum, model.Duration.TotalDays);
			_knownSince.Value = Clip(model.KnownSince);
			_tags.Text = string.Join(" ", model.Tags);
		}

		/// <summary>
		/// A DateTimePicker throws when its Value is outside MinDate to MaxDate, so dates are
		/// clamped first. The start picker's range is also used for the known-since picker.
		/// </summary>
		DateTime Clip(DateTime time)
		{
			return time < _starts.MinDate ? _starts.MinDate : time > _starts.MaxDate ? _starts.MaxDate : time;
		}

		EventModel ReadEvent()
		{
			// Spaces, commas and semicolons all separate tags, and empty pieces are dropped, so
			// "a, b;;c" gives a, b and c.
			var tags = _tags.Text.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			return new EventModel(_starts.Value, _name.Text, (double) _duration.Value, _knownSince.Value, tags);
		}

		void InitializeComponent()
		{
			SuspendLayout();
			Size = new Size(600, 400);
			_grid.SetBounds(8, 8, 584, 230);
			_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_grid.ReadOnly = true;
			_grid.AllowUserToAddRows = false;
			_grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			_grid.MultiSelect = false;
			var bottom = AnchorStyles.Bottom | AnchorStyles.Left;
			var y = 248;
			AddField("Starts:", _starts, 8, y, 160);
			AddField("Name:", _name, 300, y, 180);
			AddField("Duration (days):", _duration, 8, y + 30, 80);
			AddField("Known since:", _knownSince, 300, y + 30, 160);
			AddField("Tags:", _tags, 8, y + 60, 480);
			_starts.Format = _knownSince.Format = DateTimePickerFormat.Short;
			_duration.DecimalPlaces = 2;
			_duration.Maximum = 3650;
			_duration.Value = 1;
			_add.Text = "Add";
			_update.Text = "Update";
			_remove.Text = "Remove";
			_ok.Text = "OK";
			_ok.DialogResult = DialogResult.OK;
			_cancel.Text = "Cancel";
			_cancel.DialogResult = DialogResult.Cancel;
			var x = 8;
			foreach (var button in new[] { _add, _update, _remove })
			{
				button.SetBounds(x, 368, 75, 25);
				button.Anchor = bottom;
				Controls.Add(button);
				x += 81;
			}
			_ok.SetBounds(436, 368, 75, 25);
			_cancel.SetBounds(517, 368, 75, 25);
			_ok.Anchor = _cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { _grid, _ok, _cancel });
			ResumeLayout(false);
		}

		/// <summary>
		/// Places the label at x and the input 100 pixels to its right. The label sits 3 pixels
		/// lower, and both are anchored to the bottom-left.
		/// </summary>
		void AddField(string caption, Control input, int x, int y, int width)
		{
			var label = new Label { Text = caption, AutoSize = true, Location = new Point(x, y + 3), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
			input.SetBounds(x + 100, y, width, 20);
			input.Anchor = label.Anchor;
			Controls.Add(label);
			Controls.Add(input);
		}
	}
}
