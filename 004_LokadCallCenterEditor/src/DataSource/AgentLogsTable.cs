/*
 * Presents agent-count logs from an ICallLogsAdapter as a three-column DataTable of queue ID, call
 * time and agent count. The constructor fixes the column layout, and each DataBind overload then
 * empties the rows and refills them from the adapter, either for a requested page within a start
 * and end time or for everything the adapter returns.
 */
using System;
using System.Data;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.Editor.DataSource {
    public class AgentLogsTable : DataTable {
        public AgentLogsTable(ICallLogsAdapter adapter) {
            this.Adapter = adapter;
            this.Columns.Add(new DataColumn(ColumnNames.QueueId, typeof (string)));
            this.Columns.Add(new DataColumn(ColumnNames.CallTime, typeof (DateTime)));
            this.Columns.Add(new DataColumn(ColumnNames.AgentCount, typeof (double)));
        }

        internal static class ColumnNames {
            public static string QueueId = "Queue ID";
            public static string CallTime = "Call time";
            public static string AgentCount = "Agent count";
        }

        public ICallLogsAdapter Adapter { get; set; }

        public void DataBind(int index, int pageSize, DateTime start, DateTime end) {
            // Clearing first makes each bind replace the previous contents rather than add to
            // them.
            this.Rows.Clear();
            foreach ( QueueAgentLog log in this.Adapter.GetQueueAgentLogs(index, pageSize, start, end) ) {
                this.Rows.Add(new object[] {log.Identifier, log.CallTime, log.AgentCount});
            }
        }

        public void DataBind() {
            this.Rows.Clear();
            foreach ( QueueAgentLog log in this.Adapter.GetQueueAgentLogs() ) {
                this.Rows.Add(new object[] {log.Identifier, log.CallTime, log.AgentCount});
            }
        }
    }
}
