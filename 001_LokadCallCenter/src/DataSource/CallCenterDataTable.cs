using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

namespace Lokad.CallCenter.DataSource
{
	/// <summary>
	/// Strongly typed base table: rows are created as TDataRow and the row events are re-raised
	/// with the typed row.
	/// </summary>
	[Serializable]
	public abstract class CallCenterDataTable<TDataRow> : DataTable
		where TDataRow : CallCenterDataRow
	{
		readonly IEnumerable<DateTime> _pastDemandPoints;
		readonly IEnumerable<DateTime> _futureDemandPoints;

		/// <summary>
		///   Initializes a new instance of the <see cref = "CallCenterDataTable{TDataRow}" /> class.
		/// </summary>
		public CallCenterDataTable(
			IEnumerable<DateTime> pastDemandPoints,
			IEnumerable<DateTime> futureDemandPoints)
		{
			_pastDemandPoints = pastDemandPoints;
			_futureDemandPoints = futureDemandPoints;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref = "CallCenterDataTable{T}" /> class.
		/// </summary>
		protected CallCenterDataTable(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }

		// Year is useless and may be confusing
		protected string Format(DateTime dt)
		{
			// Invariant culture keeps column captions the same whatever the user's regional
			// settings are.
			return dt.ToString("ddd d MMM", CultureInfo.InvariantCulture);
		}

		protected DataColumn CreateDataColumn(string columnName, Type dataType, string caption)
		{
			return new DataColumn(columnName, dataType, null, MappingType.Element) { Caption = caption };
		}

		/// <summary>
		///   Gets the count.
		/// </summary>
		/// <value> The count. </value>
		public int Count
		{
			get { return Rows.Count; }
		}

		/// <summary>
		///   Indexer accessing rows in the data table by number
		/// </summary>
		public TDataRow this[int index]
		{
			get { return (TDataRow)Rows[index]; }
		}

		/// <summary>
		///   Adds the specified row.
		/// </summary>
		/// <param name = "row">The row.</param>
		public void Add(TDataRow row)
		{
			Rows.Add(row);
		}

		/// <summary>
		///   Removes the specified row.
		/// </summary>
		/// <param name = "row">The row.</param>
		public void Remove(TDataRow row)
		{
			Rows.Remove(row);
		}

		public override DataTable Clone()
		{
			// DataTable's own clone needs a parameterless constructor, which the tables lack: the
			// table is built again over the same time points (Copy and GetChanges clone through here).
			return (CallCenterDataTable<TDataRow>)Activator.CreateInstance(GetType(), _pastDemandPoints, _futureDemandPoints);
		}

		/// <summary>
		///   Creates row of the correct type
		/// </summary>
		public new TDataRow NewRow()
		{
			return (TDataRow)base.NewRow();
		}

		/// <summary>
		///   Finds row in the du by <see cref="CallCenterDataRow.Time" />
		/// </summary>
		/// <param name = "time">The time.</param>
		/// <returns></returns>
		public TDataRow this[DateTime time]
		{
			get
			{
				// Find searches on the primary key, so this works only on tables that define one,
				// like the Time key in AgentLogsDataTable.
				DataRow row = Rows.Find(time);
				if (null == row)
					throw new KeyNotFoundException(
						string.Format(CultureInfo.InvariantCulture,
							"Row with id == {0} not found", time));
				return (TDataRow)row;
			}
		}

		/// <summary> Row changing event. </summary>
		public event EventHandler<CallCenterDataRowChangeEventArgs<TDataRow>>
			DataRowChanging;

		/// <summary> Row changed event. </summary>
		public event EventHandler<CallCenterDataRowChangeEventArgs<TDataRow>>
			DataRowChanged;

		/// <summary> Row deleting event. </summary>
		public event EventHandler<CallCenterDataRowChangeEventArgs<TDataRow>>
			DataRowDeleting;

		/// <summary> Row deleted event. </summary>
		public event EventHandler<CallCenterDataRowChangeEventArgs<TDataRow>>
			DataRowDeleted;

		/// <summary>
		///   Create new row of the strongly typed type
		/// </summary>
		/// <param name = "builder">The builder.</param>
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			// Every row type must expose a constructor taking exactly one DataRowBuilder, or this
			// throws at run time.
			return (TDataRow)Activator.CreateInstance(typeof(TDataRow), new object[] { builder });
		}

		/// <summary>
		///   Returns strongly typed type
		/// </summary>
		/// <returns></returns>
		protected override Type GetRowType()
		{
			return typeof(TDataRow);
		}

		/// <summary>
		///   Raises the <see cref="E:System.Data.DataTable.RowChanged" /> event.
		/// </summary>
		/// <param name = "e">A <see cref="T:System.Data.DataRowChangeEventArgs" /> that contains the event data.</param>
		protected override void OnRowChanged(DataRowChangeEventArgs e)
		{
			// The base event is raised first, then the typed event, so plain DataTable listeners
			// are notified before typed ones.
			base.OnRowChanged(e);
			if (null != DataRowChanged)
				DataRowChanged(this,
					new CallCenterDataRowChangeEventArgs<TDataRow>((TDataRow)e.Row, e.Action));
		}

		/// <summary>
		///   Raises the <see cref="E:System.Data.DataTable.RowChanging" /> event.
		/// </summary>
		/// <param name = "e">A <see cref="T:System.Data.DataRowChangeEventArgs" /> that contains the event data.</param>
		protected override void OnRowChanging(DataRowChangeEventArgs e)
		{
			base.OnRowChanging(e);
			if (null != DataRowChanging)
				DataRowChanging(this,
					new CallCenterDataRowChangeEventArgs<TDataRow>((TDataRow)e.Row, e.Action));
		}

		/// <summary>
		///   Raises the <see cref="E:System.Data.DataTable.RowDeleted" /> event.
		/// </summary>
		/// <param name = "e">A <see cref="T:System.Data.DataRowChangeEventArgs" /> that contains the event data.</param>
		protected override void OnRowDeleted(DataRowChangeEventArgs e)
		{
			base.OnRowDeleted(e);
			if (null != DataRowDeleted)
				DataRowDeleted(this,
					new CallCenterDataRowChangeEventArgs<TDataRow>((TDataRow)e.Row, e.Action));
		}

		/// <summary>
		///   Raises the <see cref="E:System.Data.DataTable.RowDeleting" /> event.
		/// </summary>
		/// <param name = "e">A <see cref="T:System.Data.DataRowChangeEventArgs" /> that contains the event data.</param>
		protected override void OnRowDeleting(DataRowChangeEventArgs e)
		{
			base.OnRowDeleting(e);
			if (null != DataRowDeleting)
				DataRowDeleting(this,
					new CallCenterDataRowChangeEventArgs<TDataRow>((TDataRow)e.Row, e.Action));
		}

		/// <summary>
		///   Return subset that matches specified generic parameter
		/// </summary>
		/// <param name = "enumerable">The enumerable.</param>
		internal static List<T> FindAll<T>(IEnumerable enumerable)
		{
			// Items of other types are skipped silently; an empty or wholly mismatched input gives
			// an empty list, never null.
			List<T> list = new List<T>();
			foreach (object row in enumerable)
			{
				if (row is T)
					list.Add((T)row);
			}
			return list;
		}
	}
}
