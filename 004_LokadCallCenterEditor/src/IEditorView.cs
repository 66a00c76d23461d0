using System;
using System.Data;

namespace Lokad.CallCenter.Editor
{
	/// <summary>
	/// Interface that must be implemented by each view, it is used as 
	/// part of MVP architectural pattern
	/// </summary>
	public interface IEditorView
	{
		/// <summary>
		/// occurs when user requested validation of queue name commands
		/// </summary>
		event EventHandler ValidateSelectQueueNamesCommand;

		/// <summary>
		/// occurs when user requested validation of call logs commands
		/// </summary>
		event EventHandler ValidateSelectCallLogsCommand;

		/// <summary>
		/// occurs when user requested validation of agent logs commands
		/// </summary>
		event EventHandler ValidateSelectAgentLogsCommand;

		/// <summary>
		/// occurs when user requested validation of export queue agent count command
		/// </summary>
		event EventHandler ValidateExportAgentCountsCommand;

		/// <summary>
		/// Sets the queue names data source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="errorMessage">The error message.</param>
		void SetQueueNamesDataSource(DataTable source, string errorMessage);

		/// <summary>
		/// Sets the call logs data source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="errorMessage">The error message.</param>
		void SetCallLogsDataSource(DataTable source, string errorMessage);

		/// <summary>
		/// Sets the agent logs data source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="errorMessage">The error message.</param>
		void SetAgentLogsDataSource(DataTable source, string errorMessage);

		/// <summary>
		/// Sets the agent counts data source.
		/// </summary>
		/// <param name="errorMessage">The error message.</param>
		void SetAgentCountsDataSource(string errorMessage);

		/// <summary>
		/// Occurs when user specifies a file name to open.
		/// </summary>
		event Action<string> OpenModelFromFile;

		/// <summary>
		/// Occurs when user specifies a file name to save to.
		/// </summary>
		event Action<string> SaveModelToFile;

		/// <summary>
		/// Shows the error message.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="caption">The caption.</param>
		void ShowErrorMessage(string text, string caption);

		/// <summary>
		/// occurs when user requested validation of select events command
		/// </summary>
		event EventHandler ValidateSelectEventsCommand;

		/// <summary>
		/// Sets the events data source.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="errorMessage">The error message.</param>
		void SetEventsDataSource(DataTable source, string errorMessage);
	}
}
