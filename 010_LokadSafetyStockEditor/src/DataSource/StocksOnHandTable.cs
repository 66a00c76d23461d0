/*
 * Fills a DataTable of SKU ID and on-hand quantity from the inventory adapter. Each DataBind
 * clears the old rows, so the table holds only the adapter's latest answer.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetStocksOnHand()"/>.
	/// </summary>
	public class StocksOnHandTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string Quantity = "Quantity";
		}

		IInventoryAdapter adapter;
		public StocksOnHandTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			// Quantity is a double column, so fractional stock counts are kept.
			Columns.Add(new DataColumn(ColumnNames.Quantity, typeof(double)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind()
		{
			Rows.Clear();

			foreach (var stockOnHand in adapter.GetStocksOnHand())
			{
				Rows.Add(stockOnHand.SkuId, stockOnHand.Quantity);
			}
		}
	}
}
