/*
 * Copies SKU orders from the inventory adapter into a DataTable of SKU ID, order date and
 * quantity. One DataBind overload asks the adapter for a page of orders within a date range, and
 * the other asks for all orders. Both clear the rows before refilling them.
 */
using System;
using System.Data;
using Lokad.Rules;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetOrders()"/>.
	/// </summary>
	public class OrdersTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string OrderDate = "Order date";
            public static string OrderQuantity = "Quantity";
		}

		IInventoryAdapter adapter ;
		public OrdersTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.OrderDate, typeof(DateTime)));
			Columns.Add(new DataColumn(ColumnNames.OrderQuantity, typeof(double)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind(int index, int pageSize, DateTime startDate, DateTime endDate)
		{
			Rows.Clear();

			// A new TrackScope is made for each bind and handed to the adapter, so no tracking
			// object is shared between binds.
			var tracker = new TrackScope();

			foreach (SkuOrder o in adapter.GetOrders(index, pageSize, startDate, endDate, tracker))
			{
				Rows.Add(o.SkuId, o.OrderDate, o.Quantity);
			}
		}
		public void DataBind()
		{
			Rows.Clear();

			var tracker = new TrackScope();
			foreach (SkuOrder o in adapter.GetOrders(tracker))
			{
				Rows.Add(o.SkuId, o.OrderDate, o.Quantity);
			}
		}
	}
}
