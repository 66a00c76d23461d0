/*
 * Fills a DataTable of SKU ID and tags from the inventory adapter, either for one page or for all
 * SKUs. Each DataBind clears the rows first, and the two overloads differ only in which adapter
 * call supplies the data.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetTags()"/>.
	/// </summary>
	public class TagsTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string Tags = "Tags";
		}

	    IInventoryAdapter adapter;
		public TagsTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.Tags, typeof(string)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind(int index, int pageSize)
		{
			Rows.Clear();

			foreach (var tag in adapter.GetTags(index, pageSize))
			{
				// The SKU's tags are joined into one space-separated string to fit the single
				// string column.
				Rows.Add(tag.SkuId, string.Join(" ", tag.Tag));
			}
		}
		public void DataBind()
		{
			Rows.Clear();

			foreach (var tag in adapter.GetTags())
			{
				Rows.Add(tag.SkuId, string.Join(" ", tag.Tag));
			}
		}
	}
}
