/*
 * Copies the inventory adapter's events into a DataTable of SKU ID, start time and known-since
 * time, either in full or one page at a time. Each DataBind call clears the rows and refills them
 * from whichever adapter the settable field holds at that moment.
 */
using System.Data;
using Lokad.Rules;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetEvents()"/> 
	/// </summary>
	public sealed class EventsTable : DataTable
	{
		internal static class ColumnNames
		{
			public const string SkuId = "SKU ID";
			public const string KnownSince = "Known Since";
			public const string Starts = "Starts";
		}
		IInventoryAdapter _adapter;
		public EventsTable(IInventoryAdapter adapter)
		{
			_adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof (string)));
			// Column order here fixes the order of values in Rows.Add, so Starts must stay before
			// KnownSince for Event.Time to land in the right column.
			Columns.Add(new DataColumn(ColumnNames.Starts, typeof (System.DateTime)));
			Columns.Add(new DataColumn(ColumnNames.KnownSince, typeof(System.DateTime)));
		}
		public IInventoryAdapter Adapter
		{
			get { return _adapter; }
			set { _adapter = value; }
		}

		public void DataBind(int index, int pageSize)
		{
			Rows.Clear();

			foreach(var e in _adapter.GetEvents(index,pageSize))
			{
				Rows.Add(e.SkuId, e.Event.Time, e.Event.KnownSince);
			}
		}
		public void DataBind()
		{
			Rows.Clear();

			foreach (var e in _adapter.GetEvents())
			{
				Rows.Add(e.SkuId, e.Event.Time, e.Event.KnownSince);
			}
		}
	}
}
