using System;
using System.Data;

namespace Lokad.SafetyStock.DataSource
{
	/// <summary>
	/// Typed row of <see cref="SkuDataTable"/>; demand cells are found by their time point.
	/// </summary>
	public class SkuDataRow : DataRow
	{
		internal SkuDataRow(DataRowBuilder rb) : base(rb)
		{
		}

		SkuDataTable SkuTable
		{
			get { return (SkuDataTable) Table; }
		}

		public void SetPastDemand(DateTime time, double value)
		{
			var column = SkuTable.pastDemandColumns.Find(c => c.DemandTimePoint == time);
			if (column != null)
				this[column] = value;
		}

		public void SetFutureDemand(DateTime time, double value)
		{
			var column = SkuTable.futureDemandColumns.Find(c => c.DemandTimePoint == time);
			if (column != null)
				this[column] = value;
		}

		/// <summary>
		/// Sets a cell by column name; a null value stores a database null.
		/// </summary>
		public void SetValue(string columnName, object value)
		{
			this[columnName] = value ?? DBNull.Value;
		}
	}

	public class SkuDataRowRowChangeEventArgs : EventArgs
	{
		public SkuDataRowRowChangeEventArgs(SkuDataRow row, DataRowAction action)
		{
			Row = row;
			Action = action;
		}

		public SkuDataRow Row { get; private set; }
		public DataRowAction Action { get; private set; }
	}
}
