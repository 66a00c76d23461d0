/*
 * Lists queue identifiers alongside their names in a two-column DataTable filled from an
 * ICallLogsAdapter.
 */
using System.Data;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.Editor.DataSource {
    public class QueueNamesTable : DataTable {
        public QueueNamesTable(ICallLogsAdapter adapter) {
            this.Adapter = adapter;
            this.Columns.Add(new DataColumn(ColumnNames.QueueId, typeof (string)));
            this.Columns.Add(new DataColumn(ColumnNames.QueueName, typeof (string)));
        }

        internal static class ColumnNames {
            public static string QueueId = "Queue ID";
            public static string QueueName = "Queue Name";
        }

        public ICallLogsAdapter Adapter { get; set; }


        public void DataBind() {
            // Only a full reload exists here, with no paging or time range; each call discards
            // earlier rows before adding one row per queue name the adapter yields.
            this.Rows.Clear();
            foreach ( QueueName name in this.Adapter.GetQueueNames() ) {
                this.Rows.Add(new[] {name.Identifier, name.Name});
            }
        }
    }
}
