/*
 * Fills a DataTable of SKU ID and service level from the inventory adapter's service levels. Every
 * DataBind clears the existing rows, so repeated binds replace the contents.
 */
using System.Data;

namespace Lokad.SafetyStock.Editor.DataSource
{
	/// <summary>
	/// Serialization view of the <see cref="SkuServiceLevel"/> 
	/// </summary>
	public class ServiceLevelsTable : DataTable
	{
		internal static class ColumnNames
		{
		    public static string SkuId = "SKU ID";
            public static string ServiceLevels = "Service levels (between 0 and 1)";
		}
		 IInventoryAdapter adapter;
		public ServiceLevelsTable(IInventoryAdapter adapter)
		{
		    this.adapter = adapter;
			Columns.Add(new DataColumn(ColumnNames.SkuId, typeof(string)));
			Columns.Add(new DataColumn(ColumnNames.ServiceLevels, typeof(double)));
		}
		public IInventoryAdapter Adapter
		{
			get { return adapter; }
			set { adapter = value; }
		}

		public void DataBind()
		{
			Rows.Clear();

			foreach (var serviceLevels in adapter.GetServiceLevels())
			{
				// The level is copied as the adapter returns it; the 0-to-1 range appears only in
				// the column header.
				Rows.Add(serviceLevels.SkuId, serviceLevels.ServiceLevel);
			}
		}
	}
}
