/*
 * The form is the view for an editor presenter. The constructor creates the presenter around a new
 * model, optionally raises the open event for the last used file, and then binds the controls to
 * the presenter's model. Validation buttons are exposed as events, and the presenter's results
 * come back through the Set methods. Settings.Default holds the current file path that open, save
 * and Title share, plus the connection and parameter values bound in the designer. It is written
 * to disk when the form closes.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using static Lokad.CallCenter.Editor.GlobalSetup;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Editor.Properties;

namespace Lokad.CallCenter.Editor
{
	public partial class EditorForm : Form, IEditorView
	{
		/// <summary>
		/// Each event starts with an empty handler, so raising it is safe even if nothing has
		/// subscribed.
		/// </summary>
		private event Action<string> OnOpenModelFromFile = e => { };
		private event Action<string> OnSaveModelToFile = e => { };

		private const int MaxFilePathLength = 70;
		private readonly EditorPresenter presenter;

		public EditorForm()
		{
			InitializeComponent();

			// The presenter is built before the open event is raised below, so any handler it
			// attaches in its constructor receives the stored path.
			presenter = new EditorPresenter(this, new EditorModel());

			if (File.Exists(Settings.Default.CurrentFilePath))
			{
				OnOpenModelFromFile(Settings.Default.CurrentFilePath);
			}
			else
			{
				// Clearing a path whose file no longer exists makes Title show "[untitled]" and
				// makes Save fall back to Save as.
				Settings.Default.CurrentFilePath = null;
			}

			dbTypeBox.DataSource = Enum.GetValues(typeof (DatabaseType));
			// The binding source is attached after any file load, so the controls show the loaded
			// model's values.
			editorModelBindingSource.DataSource = presenter.Model;
			// The window caption is bound to Title, which is computed from the current file path.
			DataBindings.Add("Text", this, "Title");
		}

		public string Title
		{
			get
			{
				var filename = Settings.Default.CurrentFilePath ?? "[untitled]";

				if (filename.Length > MaxFilePathLength)
				{
					// Only the last 70 characters are kept. For example, a 100-character path
					// gives Substring(30, 70), which drops the leading folders and keeps the file
					// name.
					filename = filename.Substring(filename.Length - MaxFilePathLength, MaxFilePathLength);
				}

				return "L3C Editor - " + filename;
			}
		}

		public event EventHandler ValidateSelectQueueNamesCommand
		{
			// The handler is attached directly to the button's Click, so the sender is the button
			// rather than the form.
			add => selectQueueNamesButton.Click += value;
			remove => selectQueueNamesButton.Click -= value;
		}

		public event EventHandler ValidateSelectCallLogsCommand
		{
			add => selectCallLogsButton.Click += value;
			remove => selectCallLogsButton.Click -= value;
		}

		public event EventHandler ValidateSelectAgentLogsCommand
		{
			add => selectAgentLogsButton.Click += value;
			remove => selectAgentLogsButton.Click -= value;
		}

		public event EventHandler ValidateExportAgentCountsCommand
		{
			add => exportStaffLevelsButton.Click += value;
			remove => exportStaffLevelsButton.Click -= value;
		}

		public event EventHandler ValidateSelectEventsCommand
		{
			add => selectEventsButton.Click += value;
			remove => selectEventsButton.Click -= value;
		}

		public void SetQueueNamesDataSource(DataTable source, string errorMessage)
		{
			selectQueueNamesGridView.DataSource = source;
			selectQueueNamesErrorBox.Text = errorMessage;
		}

		public void SetCallLogsDataSource(DataTable source, string errorMessage)
		{
			selectCallLogsGridView.DataSource = source;
			selectCallLogsErrorBox.Text = errorMessage;
		}

		public void SetAgentLogsDataSource(DataTable source, string errorMessage)
		{
			selectAgentLogsGridView.DataSource = source;
			selectAgentLogsErrorBox.Text = errorMessage;
		}

		public void SetEventsDataSource(DataTable source, string errorMessage)
		{
			selectEventsGridView.DataSource = source;
			selectEventsErrorBox.Text = errorMessage;
		}

		/// <summary>
		/// The export query is a write, so there is no grid to fill and only the error text is
		/// shown.
		/// </summary>
		public void SetAgentCountsDataSource(string errorMessage)
		{
			exportAgentCountsErrorBox.Text = errorMessage;
		}

		public void ShowErrorMessage(string text, string caption)
		{
			MessageBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public event Action<string> OpenModelFromFile
		{
			add => OnOpenModelFromFile += value;
			remove => OnOpenModelFromFile -= value;
		}

		public event Action<string> SaveModelToFile
		{
			add => OnSaveModelToFile += value;
			remove => OnSaveModelToFile -= value;
		}

		private void openMenuItem_Click(object sender, EventArgs e)
		{
			var result = openFileDialog.ShowDialog(this);
			if (DialogResult.OK == result)
			{
				OnOpenModelFromFile(openFileDialog.FileName);
				Settings.Default.CurrentFilePath = openFileDialog.FileName;
				// The model's values changed underneath the bound controls, so the bindings are
				// reset to re-read every property.
				editorModelBindingSource.ResetBindings(false);
				// This is raised so the form's own bindings, including the Title-bound caption,
				// pick up the new path.
				OnBindingContextChanged(EventArgs.Empty);
			}
		}

		private void saveMenuItem_Click(object sender, EventArgs e)
		{
			// Edits in the focused box may not have been written to the model yet, so focus is
			// moved away first.
			FixFocus();

			if (File.Exists(Settings.Default.CurrentFilePath))
			{
				OnSaveModelToFile(Settings.Default.CurrentFilePath);
				Settings.Default.CurrentFilePath = Settings.Default.CurrentFilePath;
			}
			else
			{
				// When there is no existing file to overwrite, the user is asked for a path
				// instead.
				saveAsMenuItem_Click(sender, e);
			}
		}

		private void saveAsMenuItem_Click(object sender, EventArgs e)
		{
			FixFocus();

			var result = saveFileDialog.ShowDialog(this);
			if (DialogResult.OK == result)
			{
				OnSaveModelToFile(saveFileDialog.FileName);
				Settings.Default.CurrentFilePath = saveFileDialog.FileName;
				OnBindingContextChanged(EventArgs.Empty);
			}
		}

		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void onlineDocumentationMenuItem_Click(object sender, EventArgs e)
		{
			var url = new Uri(Resources.OnlineDocumentationUrl);
			Interactions.FollowHyperlink(url);
		}

		private void aboutMenuItem_Click(object sender, EventArgs e)
		{
			var about = new AboutBox();
			about.ShowDialog(this);
		}

		private void EditorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// This persists the current path, connection strings and parameter values bound to
			// Settings.Default.
			Settings.Default.Save();
		}

		/// <summary>
		/// Focus moves to the form's first control, or to the second if the first already has it.
		/// Messages are pumped, and then focus returns to the control the user was in.
		/// </summary>
		private void FixFocus()
		{
			if (ActiveControl != null)
			{
				Control oldActive = ActiveControl;

				if (Controls.Count > 0)
				{
					if (oldActive != Controls[0])
					{
						// This 'SetFocus' will force binding controls to update value as soon
						// as they loose the focus
						Controls[0].Focus();
					}
					else if (Controls.Count > 1)
					{
						Controls[1].Focus();
					}
				}

				// This processes the pending focus messages so the binding update runs before
				// focus is restored.
				Application.DoEvents();
				oldActive.Focus();
			}
		}

		/// <summary>
		/// A checked box disables both the parameter names and the test values. The call log and
		/// staff log pickers are bound to the same Settings values, so editing one tab's value also
		/// changes the other's.
		/// </summary>
		private void callLogsPagingNotSupportedBox_CheckedChanged(object sender, EventArgs e)
		{
			var enabled = !callLogsPagingNotSupportedBox.Checked;

			selectCallLogsIndexNameBox.Enabled = enabled;
			selectCallLogsPageSizeNameBox.Enabled = enabled;
			selectCallLogsStartDateNameBox.Enabled = enabled;
			selectCallLogsEndDateNameBox.Enabled = enabled;

			selectCallLogsIndexValueUpDown.Enabled = enabled;
			selectCallLogsPageSizeValueUpDown.Enabled = enabled;
			selectCallLogsStartDateValuePicker.Enabled = enabled;
			selectCallLogsEndDateValuePicker.Enabled = enabled;
		}

		private void agentLogsPagingNotSupportedBox_CheckedChanged(object sender, EventArgs e)
		{
			var enabled = !agentLogsPagingNotSupportedBox.Checked;

			selectAgentLogsIndexNameBox.Enabled = enabled;
			selectAgentLogsPageSizeNameBox.Enabled = enabled;
			selectAgentLogsStartDateNameBox.Enabled = enabled;
			selectAgentLogsEndDateNameBox.Enabled = enabled;

			selectAgentLogsIndexValueUpDown.Enabled = enabled;
			selectAgentLogsPageSizeValueUpDown.Enabled = enabled;
			selectAgentLogsStartDateValuePicker.Enabled = enabled;
			selectAgentLogsEndDateValuePicker.Enabled = enabled;
		}

		private void eventsPagingNotSupportedBox_CheckedChanged(object sender, EventArgs e)
		{
			var enabled = !eventsPagingNotSupportedBox.Checked;

			selectEventsIndexNameBox.Enabled = enabled;
			selectEventsPageSizeNameBox.Enabled = enabled;
			selectEventsStartDateNameBox.Enabled = enabled;
			selectEventsEndDateNameBox.Enabled = enabled;

			selectEventsIndexValueUpDown.Enabled = enabled;
			selectEventsPageSizeValueUpDown.Enabled = enabled;
			selectEventsStartDateValuePicker.Enabled = enabled;
			selectEventsEndDateValuePicker.Enabled = enabled;
		}
	}
}
