/*
 * Flattens events obtained from an ICallLogsAdapter into a five-column DataTable, one row per
 * event, pairing each event's identifier with its name, start, duration and known-since time. The
 * constructor builds the columns, and the two DataBind overloads clear the rows and reload them.
 * The first passes paging values and a start and end time to the adapter, and the second requests
 * every event.
 */
using System;
using System.Data;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.Editor.DataSource {
    public sealed class EventsTable : DataTable {
        public EventsTable(ICallLogsAdapter adapter) {
            this.Adapter = adapter;

            this.Columns.Add(new DataColumn(ColumnNames.SkuId, typeof (string)));
            this.Columns.Add(new DataColumn(ColumnNames.Name, typeof (string)));
            this.Columns.Add(new DataColumn(ColumnNames.Starts, typeof (DateTime)));
            this.Columns.Add(new DataColumn(ColumnNames.Duration, typeof (string)));
            this.Columns.Add(new DataColumn(ColumnNames.KnownSince, typeof (DateTime)));
        }

        static class ColumnNames {
            public const string SkuId = "SKU ID";
            public const string Name = "Name";
            public const string KnownSince = "Known Since";
            public const string Duration = "Duration";
            public const string Starts = "Starts";
        }

        public ICallLogsAdapter Adapter { get; set; }


        public void DataBind(int index, int pageSize, DateTime start, DateTime end) {
            this.Rows.Clear();
            foreach ( var qEvent in this.Adapter.GetEvents(index, pageSize, start, end) ) {
                // Row values follow the column order set in the constructor, with Starts before
                // Duration before KnownSince, not the order in which ColumnNames declares them.
                this.Rows.Add(new object[] {qEvent.Identifier, qEvent.Event.Name,
                    qEvent.Event.Starts, qEvent.Event.Duration, qEvent.Event.KnownSince});
            }
        }

        public void DataBind() {
            this.Rows.Clear();
            foreach ( var qEvent in this.Adapter.GetEvents() ) {
                this.Rows.Add(new object[] {qEvent.Identifier, qEvent.Event.Name,
                    qEvent.Event.Starts, qEvent.Event.Duration, qEvent.Event.KnownSince});
            }
        }
    }
}
