using System;
using System.Data;

namespace Lokad.SafetyStock.Editor
{
	/// <summary>
	/// Interface that must be implemented by each view, it is used as 
	/// part of MVP architectural pattern
	/// </summary>
	public interface IEditorView
	{
		/// <summary>
		/// occur when user requested validation of the matching command
		/// </summary>
		event EventHandler ValidateSelectSkuNamesCommand;
		event EventHandler ValidateSelectProductNamesCommand;
		event EventHandler ValidateSelectTagsCommand;
		event EventHandler ValidateSelectEventsCommand;
		event EventHandler ValidateSelectOrdersCommand;
		event EventHandler ValidateSelectStocksOnHandCommand;
		event EventHandler ValidateSelectSuppliersCommand;
		event EventHandler ValidateSelectLeadTimesCommand;
		event EventHandler ValidateSelectServiceLevelsCommand;
		event EventHandler ValidateUpdateReorderPointsCommand;

		/// <summary>
		/// Occurs when user specifies a file name to open.
		/// </summary>
		event EventHandler<FileOperationEventArgs> OpenModelFromFile;

		/// <summary>
		/// Occurs when user specifies a file name to save to.
		/// </summary>
		event EventHandler<FileOperationEventArgs> SaveModelToFile;

		/// <summary>
		/// Sets the result of a validated query: the rows read (null when the query is optional
		/// and left empty) and the error message.
		/// </summary>
		void SetSkuNamesDataSource(DataTable source, string errorMessage);
		void SetProductNamesDataSource(DataTable source, string errorMessage);
		void SetTagsDataSource(DataTable source, string errorMessage);
		void SetEventsDataSource(DataTable source, string errorMessage);
		void SetOrdersDataSource(DataTable source, string errorMessage);
		void SetStocksOnHandDataSource(DataTable source, string errorMessage);
		void SetSuppliersDataSource(DataTable source, string errorMessage);
		void SetLeadTimesDataSource(DataTable source, string errorMessage);
		void SetServiceLevelsDataSource(DataTable source, string errorMessage);

		/// <summary>
		/// The update is a write with no result grid, so only the error text is shown.
		/// </summary>
		void SetReorderPointsDataSource(string errorMessage);

		/// <summary>
		/// Shows the error message.
		/// </summary>
		void ShowErrorMessage(string text, string caption);
	}
}
