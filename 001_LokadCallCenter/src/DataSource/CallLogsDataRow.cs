/*
 * Typed row for call-log tables, adding nothing to its base row.
 */
using System.Data;

namespace Lokad.CallCenter.DataSource
{
	public class CallLogsDataRow : CallCenterDataRow
	{
		public CallLogsDataRow(DataRowBuilder rb) : base(rb)
		{
		}
	}
}
