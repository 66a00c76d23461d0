/*
 * Presents call-count logs from an ICallLogsAdapter as a DataTable of queue ID, call time and call
 * count. DataBind refills it from whichever adapter the Adapter property holds at the moment of
 * the call.
 */
using System;
using System.Data;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.Editor.DataSource {
    public class CallLogsTable : DataTable {
        public CallLogsTable(ICallLogsAdapter adapter) {
            this.Adapter = adapter;
            this.Columns.Add(new DataColumn(ColumnNames.QueueId, typeof (string)));
            this.Columns.Add(new DataColumn(ColumnNames.CallTime, typeof (DateTime)));
            this.Columns.Add(new DataColumn(ColumnNames.CallCount, typeof (double)));
        }

        internal static class ColumnNames {
            public static string QueueId = "Queue ID";
            public static string CallTime = "Call time";
            public static string CallCount = "Call count";
        }

        public ICallLogsAdapter Adapter { get; set; }

        public void DataBind(int index, int pageSize, DateTime start, DateTime end) {
            this.Rows.Clear();
            foreach ( QueueCallLog log in this.Adapter.GetQueueCallLogs(index, pageSize, start, end) ) {
                // Values are positional, so this array must keep the order in which the
                // constructor added the columns; reordering either side would put values under the
                // wrong headers.
                this.Rows.Add(new object[] {log.Identifier, log.CallTime, log.CallCount});
            }
        }


        public void DataBind() {
            this.Rows.Clear();
            foreach ( QueueCallLog log in this.Adapter.GetQueueCallLogs() ) {
                this.Rows.Add(new object[] {log.Identifier, log.CallTime, log.CallCount});
            }
        }
    }
}
