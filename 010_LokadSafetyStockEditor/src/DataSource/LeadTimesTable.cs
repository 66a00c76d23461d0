/*
 * Fills a two-column DataTable with each SKU's lead time in days, pulled from the inventory
 * adapter. DataBind clears the rows first, so binding again replaces the rows instead of appending
 * to them.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="IInventoryAdapter.GetLeadTimes()"/>.
	/// </summary>
	public class LeadTimesTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string LeadTime = "Lead time (days)";
		}
	    IInventoryAdapter adapter;

		public LeadTimesTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.LeadTime, typeof(double)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind()
		{
			Rows.Clear();

			foreach(var leadTime in adapter.GetLeadTimes())
			{
				// TotalDays keeps the fractional part, so a lead time of 36 hours is stored as
				// 1.5.
				Rows.Add(leadTime.SkuId, leadTime.LeadTime.TotalDays);
			}
		}
	}
}
