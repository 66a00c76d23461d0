/*
 * Hosts the editor window and serves as the view its presenter drives. The Validate buttons and
 * the File menu are exposed as view events, and results come back through the Set...DataSource
 * methods into each tab's grid and message box. Definition fields are bound to the presenter's
 * model. Connection settings, sample values and the current file path are bound to user settings
 * instead; the path feeds the title and Save, and all settings are saved when the window closes.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Lokad.SafetyStock.Editor.Properties;

namespace Lokad.SafetyStock.Editor
{
	/// <summary>
	/// Main window of the inventory adapter definition editor (the view of <see cref="EditorPresenter"/>).
	/// </summary>
	public partial class EditorForm : Form, IEditorView
	{
		/// <summary>
		/// Number of trailing characters of the current path kept in the title.
		/// </summary>
		private const int MaxFilePathLength = 70;
		private readonly EditorPresenter presenter;

		public EditorForm()
		{
			InitializeComponent();

			// Created after InitializeComponent because the Validate events' add accessors attach
			// to the buttons, which are still null before it runs.
			presenter = new EditorPresenter(this, new EditorModel());

			// File.Exists returns false for a null, empty or missing path, so a stale path from
			// the settings is cleared rather than reopened.
			if (File.Exists(Settings.Default.CurrentFilePath))
			{
				OpenModelFromFile(this, new FileOperationEventArgs(Settings.Default.CurrentFilePath));
			}
			else
			{
				Settings.Default.CurrentFilePath = null;
			}

			// Fills the combo box with every DatabaseType value; its SelectedItem is bound to the
			// model's DatabaseType.
			dbTypeBox.DataSource = Enum.GetValues(typeof (DatabaseType));
			// Until here the binding source knows only the EditorModel type. Giving it the
			// presenter's model instance makes the fields show and edit that object.
			editorModelBindingSource.DataSource = presenter.Model;
			// Title raises no change notification. The open and save handlers call
			// OnBindingContextChanged after changing the path, which re-attaches the bindings so
			// the caption is read again.
			DataBindings.Add("Text", this, "Title");
		}

		public string Title
		{
			get
			{
				var filename = Settings.Default.CurrentFilePath ?? "[untitled]";

				if (filename.Length > MaxFilePathLength)
				{
					// Keeps the end of the path. For example, a 100-character path gives
					// Substring(30, 70), which is characters 30 through 99.
					filename = filename.Substring(filename.Length - MaxFilePathLength, MaxFilePathLength);
				}

				return "LSSC Editor - " + filename;
			}
		}

		/// <summary>
		/// Add and remove are forwarded to the button's Click, so a handler receives the button as
		/// sender.
		/// </summary>
		public event EventHandler ValidateSelectSkuNamesCommand
		{
			add => selectSkuNamesButton.Click += value;
			remove => selectSkuNamesButton.Click -= value;
		}

		public event EventHandler ValidateSelectProductNamesCommand
		{
			add => selectProductNamesButton.Click += value;
			remove => selectProductNamesButton.Click -= value;
		}

		public event EventHandler ValidateSelectTagsCommand
		{
			add => selectTagsButton.Click += value;
			remove => selectTagsButton.Click -= value;
		}

		public event EventHandler ValidateSelectEventsCommand
		{
			add => selectEventsButton.Click += value;
			remove => selectEventsButton.Click -= value;
		}

		public event EventHandler ValidateSelectOrdersCommand
		{
			add => selectOrdersButton.Click += value;
			remove => selectOrdersButton.Click -= value;
		}

		public event EventHandler ValidateSelectStocksOnHandCommand
		{
			add => selectStocksOnHandButton.Click += value;
			remove => selectStocksOnHandButton.Click -= value;
		}

		public event EventHandler ValidateSelectSuppliersCommand
		{
			add => selectSuppliersButton.Click += value;
			remove => selectSuppliersButton.Click -= value;
		}

		public event EventHandler ValidateSelectLeadTimesCommand
		{
			add => selectLeadTimesButton.Click += value;
			remove => selectLeadTimesButton.Click -= value;
		}

		public event EventHandler ValidateSelectServiceLevelsCommand
		{
			add => selectServiceLevelsButton.Click += value;
			remove => selectServiceLevelsButton.Click -= value;
		}

		public event EventHandler ValidateUpdateReorderPointsCommand
		{
			add => updateReorderPointsButton.Click += value;
			remove => updateReorderPointsButton.Click -= value;
		}

		/// <summary>
		/// The empty handler lets the form raise these events without a null check when nothing has
		/// subscribed.
		/// </summary>
		public event EventHandler<FileOperationEventArgs> OpenModelFromFile = (s, e) => { };
		public event EventHandler<FileOperationEventArgs> SaveModelToFile = (s, e) => { };

		/// <summary>
		/// A null source empties the grid, and a null message clears the box.
		/// </summary>
		public void SetSkuNamesDataSource(DataTable source, string errorMessage)
		{
			selectSkuNamesGridView.DataSource = source;
			selectSkuNamesErrorBox.Text = errorMessage;
		}

		public void SetProductNamesDataSource(DataTable source, string errorMessage)
		{
			selectProductNamesGridView.DataSource = source;
			selectProductNamesErrorBox.Text = errorMessage;
		}

		public void SetTagsDataSource(DataTable source, string errorMessage)
		{
			selectTagsGridView.DataSource = source;
			selectTagsErrorBox.Text = errorMessage;
		}

		public void SetEventsDataSource(DataTable source, string errorMessage)
		{
			selectEventsGridView.DataSource = source;
			selectEventsErrorBox.Text = errorMessage;
		}

		public void SetOrdersDataSource(DataTable source, string errorMessage)
		{
			selectOrdersGridView.DataSource = source;
			selectOrdersErrorBox.Text = errorMessage;
		}

		public void SetStocksOnHandDataSource(DataTable source, string errorMessage)
		{
			selectStocksOnHandGridView.DataSource = source;
			selectStocksOnHandErrorBox.Text = errorMessage;
		}

		public void SetSuppliersDataSource(DataTable source, string errorMessage)
		{
			selectSuppliersGridView.DataSource = source;
			selectSuppliersErrorBox.Text = errorMessage;
		}

		public void SetLeadTimesDataSource(DataTable source, string errorMessage)
		{
			selectLeadTimesGridView.DataSource = source;
			selectLeadTimesErrorBox.Text = errorMessage;
		}

		public void SetServiceLevelsDataSource(DataTable source, string errorMessage)
		{
			selectServiceLevelsGridView.DataSource = source;
			selectServiceLevelsErrorBox.Text = errorMessage;
		}

		/// <summary>
		/// Has no grid: the update returns no rows, so only the message is shown.
		/// </summary>
		public void SetReorderPointsDataSource(string errorMessage)
		{
			updateReorderPointsErrorBox.Text = errorMessage;
		}

		public void ShowErrorMessage(string text, string caption)
		{
			MessageBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void openMenuItem_Click(object sender, EventArgs e)
		{
			var result = openFileDialog.ShowDialog(this);
			if (DialogResult.OK == result)
			{
				// The event is raised before the path is stored, so if a handler throws, the
				// settings still name the previous file.
				OpenModelFromFile(this, new FileOperationEventArgs(openFileDialog.FileName));
				Settings.Default.CurrentFilePath = openFileDialog.FileName;
				// Makes every bound field re-read the freshly loaded model; false means the
				// model's property list did not change.
				editorModelBindingSource.ResetBindings(false);
				OnBindingContextChanged(EventArgs.Empty);
			}
		}

		private void saveMenuItem_Click(object sender, EventArgs e)
		{
			// Validates the focused control before the save event, so an edit still in progress is
			// committed.
			Validate();

			// If the file has been removed since it was opened, this falls back to Save As.
			if (File.Exists(Settings.Default.CurrentFilePath))
			{
				SaveModelToFile(this, new FileOperationEventArgs(Settings.Default.CurrentFilePath));
			}
			else
			{
				// Passes the same arguments on, so Save As validates again and then asks for a
				// file name.
				saveAsMenuItem_Click(sender, e);
			}
		}

		private void saveAsMenuItem_Click(object sender, EventArgs e)
		{
			Validate();

			var result = saveFileDialog.ShowDialog(this);
			if (DialogResult.OK == result)
			{
				SaveModelToFile(this, new FileOperationEventArgs(saveFileDialog.FileName));
				Settings.Default.CurrentFilePath = saveFileDialog.FileName;
				// No ResetBindings here: the model is unchanged, and only the path shown in the
				// title moved.
				OnBindingContextChanged(EventArgs.Empty);
			}
		}

		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void EditorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Connection string, option and sample values are bound to these settings and are not
			// written to the XML, so they persist only here. Mono writes a setting still at its default
			// as an empty value (which reads back as 0 or DateTime.MinValue), so each is set first.
			foreach (SettingsProperty property in Settings.Default.Properties)
				Settings.Default[property.Name] = Settings.Default[property.Name];
			// Every setting in Settings is user scoped, so this writes all of them, including the
			// current file path read on the next start.
			Settings.Default.Save();
		}
	}
}
