/*
 * Fills a two-column DataTable that pairs each SKU ID with its name from the inventory adapter.
 * DataBind clears the rows first, and an empty adapter result leaves the table empty but with its
 * columns intact.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetSkuNames()"/>.
	/// </summary>
	public class SkuNamesTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string SkuName = "SKU Name";
		}

		IInventoryAdapter adapter;
		public SkuNamesTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.SkuName, typeof(string)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind()
		{
			Rows.Clear();

			foreach (var skuName in adapter.GetSkuNames())
			{
				// Values are placed by position, SKU ID then name.
				Rows.Add(skuName.SkuId, skuName.Name);
			}
		}
	}
}
