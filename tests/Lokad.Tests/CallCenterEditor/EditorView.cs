using System;
using System.Data;
using Lokad.CallCenter.Editor;

namespace Lokad.Tests.CallCenterEditor
{
	/// <summary>
	/// Plays the editor window's part for EditorPresenter: raises its buttons' and menus' events and keeps what the
	/// presenter shows.
	/// </summary>
	sealed class EditorView : IEditorView
	{
		/// <summary>
		/// Each event starts with an empty delegate, so raising it before the presenter has
		/// subscribed does nothing instead of throwing.
		/// </summary>
		public event EventHandler ValidateSelectQueueNamesCommand = delegate { };
		public event EventHandler ValidateSelectCallLogsCommand = delegate { };
		public event EventHandler ValidateSelectAgentLogsCommand = delegate { };
		public event EventHandler ValidateExportAgentCountsCommand = delegate { };
		public event EventHandler ValidateSelectEventsCommand = delegate { };
		public event Action<string> OpenModelFromFile = delegate { };
		public event Action<string> SaveModelToFile = delegate { };

		public DataTable Table;
		public string Message;
		public string Error;

		public void ValidateQueueNames() { ValidateSelectQueueNamesCommand(this, EventArgs.Empty); }
		public void ValidateCallLogs() { ValidateSelectCallLogsCommand(this, EventArgs.Empty); }
		public void ValidateAgentLogs() { ValidateSelectAgentLogsCommand(this, EventArgs.Empty); }
		public void ValidateExport() { ValidateExportAgentCountsCommand(this, EventArgs.Empty); }
		public void ValidateEvents() { ValidateSelectEventsCommand(this, EventArgs.Empty); }
		public void Open(string path) { OpenModelFromFile(path); }
		public void Save(string path) { SaveModelToFile(path); }

		public void SetQueueNamesDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetCallLogsDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetAgentLogsDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetEventsDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetAgentCountsDataSource(string errorMessage) { Message = errorMessage; }
		/// <summary>
		/// The caption comes first, so a test can match on its start, e.g. caption "X" and text "Y"
		/// give "X: Y".
		/// </summary>
		public void ShowErrorMessage(string text, string caption) { Error = caption + ": " + text; }
	}
}
