/*
 * Fills a DataTable that pairs each SKU ID with its supplier, as reported by the inventory
 * adapter. Rows are cleared at the start of DataBind, so binding twice does not duplicate entries.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetSuppliers()"/>.
	/// </summary>
	public class SuppliersTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string Supplier = "Supplier";
		}
		IInventoryAdapter adapter;
		public SuppliersTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.Supplier, typeof(string)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind()
		{
			Rows.Clear();
			foreach (var supplier in adapter.GetSuppliers())
			{
				// Values go in column order, SKU ID first and then supplier.
				Rows.Add(supplier.SkuId,supplier.Supplier);
			}
		}
	}
}
