/*
 * Row type for agent log tables, adding nothing to CallCenterDataRow.
 */
using System.Data;

namespace Lokad.CallCenter.DataSource
{
	public class AgentLogsDataRow : CallCenterDataRow
	{
		public AgentLogsDataRow(DataRowBuilder rb) : base(rb)
		{
		}
	}
}
