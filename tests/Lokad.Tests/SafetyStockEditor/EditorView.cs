/*
 * Tests drive EditorPresenter through this class: Validate, Open and Save raise the events the
 * presenter subscribes to. The Set…DataSource and ShowErrorMessage calls the presenter makes back
 * are kept in the public Table, Message and Error fields for assertions. Those three fields are
 * the only state.
 */
using System;
using System.Data;
using Lokad.SafetyStock.Editor;

namespace Lokad.Tests.SafetyStockEditor
{
	/// <summary>
	/// Plays the editor window's part for EditorPresenter: raises its buttons' and menus' events and keeps what the
	/// presenter shows.
	/// </summary>
	sealed class EditorView : IEditorView
	{
		/// <summary>
		/// Each event starts with an empty handler, so raising it needs no null check and does
		/// nothing until the presenter subscribes.
		/// </summary>
		public event EventHandler ValidateSelectSkuNamesCommand = delegate { };
		public event EventHandler ValidateSelectProductNamesCommand = delegate { };
		public event EventHandler ValidateSelectTagsCommand = delegate { };
		public event EventHandler ValidateSelectEventsCommand = delegate { };
		public event EventHandler ValidateSelectOrdersCommand = delegate { };
		public event EventHandler ValidateSelectStocksOnHandCommand = delegate { };
		public event EventHandler ValidateSelectSuppliersCommand = delegate { };
		public event EventHandler ValidateSelectLeadTimesCommand = delegate { };
		public event EventHandler ValidateSelectServiceLevelsCommand = delegate { };
		public event EventHandler ValidateUpdateReorderPointsCommand = delegate { };
		public event EventHandler<FileOperationEventArgs> OpenModelFromFile = delegate { };
		public event EventHandler<FileOperationEventArgs> SaveModelToFile = delegate { };

		public DataTable Table;
		public string Message;
		public string Error;

		/// <summary>
		/// Clicks the Validate button of the tab named as the presenter's event (e.g. "SelectOrders", "UpdateReorderPoints").
		/// </summary>
		public void Validate(string tab)
		{
			// Cleared first, so a validation that shows nothing leaves null, as the optional-query
			// checks expect of Table.
			Table = null;
			Message = null;
			// A field-like event is stored in a private instance field of the same name, so
			// reading that field yields the subscribed delegates, invoked here as the button's
			// click would. A tab name without a matching event leaves field null, and the next
			// line throws.
			var field = GetType().GetField("Validate" + tab + "Command", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			((EventHandler) field.GetValue(this))(this, EventArgs.Empty);
		}

		public void Open(string path) { OpenModelFromFile(this, new FileOperationEventArgs(path)); }
		public void Save(string path) { SaveModelToFile(this, new FileOperationEventArgs(path)); }

		public void SetSkuNamesDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetProductNamesDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetTagsDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetEventsDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetOrdersDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetStocksOnHandDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetSuppliersDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetLeadTimesDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		public void SetServiceLevelsDataSource(DataTable source, string errorMessage) { Table = source; Message = errorMessage; }
		/// <summary>
		/// The update query has no table to show, so Table stays as Validate cleared it.
		/// </summary>
		public void SetReorderPointsDataSource(string errorMessage) { Message = errorMessage; }
		/// <summary>
		/// The caption comes first, so tests can check it with StartsWith.
		/// </summary>
		public void ShowErrorMessage(string text, string caption) { Error = caption + ": " + text; }
	}
}
