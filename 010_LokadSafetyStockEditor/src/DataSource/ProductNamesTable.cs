/*
 * Fills a two-column DataTable that pairs each SKU ID with its product name, as returned by the
 * inventory adapter. DataBind empties the table before refilling it, and uses whichever adapter
 * the settable Adapter property holds at call time.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetProductNames()"/>.
	/// </summary>
	public class ProductNamesTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string ProductName = "Product Name";
		}
		 IInventoryAdapter adapter;
		public ProductNamesTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.ProductName, typeof(string)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind()
		{
			Rows.Clear();

			foreach (var productName in adapter.GetProductNames())
			{
				// Argument order must match the column order set in the constructor.
				Rows.Add(productName.SkuId, productName.ProductName);
			}
		}
	}
}
