using System;
using System.Data;
using Lokad.Quality;

namespace Lokad.CallCenter.DataSource
{
	/// <summary>
	///   Event argument for changed <see cref="CallCenterDataRow" />
	/// </summary>
	public class CallCenterDataRowChangeEventArgs<TDataRow> : EventArgs
	{
		private readonly TDataRow eventRow;
		private readonly DataRowAction eventAction;

		/// <summary>
		///   Initializes a new instance of the
		///   <see
		///     cref = "CallCenterDataRowChangeEventArgs{TDataRow}" />
		///   class.
		/// </summary>
		/// <param name = "row">The row.</param>
		/// <param name = "action">The action.</param>
		public CallCenterDataRowChangeEventArgs(
			[NotNull] TDataRow row, DataRowAction action)
		{
			// The row is stored as given; the NotNull marks tell callers not to pass null.
			eventRow = row;
			eventAction = action;
		}

		/// <summary>
		///   Gets the row.
		/// </summary>
		/// <value> The row. </value>
		[NotNull]
		public TDataRow Row
		{
			get { return eventRow; }
		}

		/// <summary>
		///   Gets the action.
		/// </summary>
		/// <value> The action. </value>
		public DataRowAction Action
		{
			get { return eventAction; }
		}
	}
}
