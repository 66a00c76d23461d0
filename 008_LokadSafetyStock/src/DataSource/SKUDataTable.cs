/*
 * Defines a typed DataTable of inventory items, one row per SKU, with fixed descriptive and stock
 * columns followed by one column per past demand date and one per future demand date. The public
 * constructor builds the schema inside BeginInit/EndInit, while the serialization constructor only
 * rebinds the cached column fields by name to the columns already restored. A primary key on the
 * SKU id lets rows be fetched by id, and the four row events are re-raised as typed events
 * carrying SkuDataRow. Row creation is routed to SkuDataRow, so the casts from Rows to SkuDataRow
 * hold.
 */
namespace Lokad.SafetyStock.DataSource {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    [Serializable()]
    public class SkuDataTable : DataTable {
        /// <summary>
        /// The column fields are cached references into Columns; InitClass sets them on
        /// construction and InitVars after deserialization, and the names used in both places must
        /// agree.
        /// </summary>
        internal DataColumn skuIdColumn;
        
        internal DataColumn skuNameColumn;
        
        internal DataColumn productNameColumn;
        
        internal DataColumn tagsColumn;
        
        internal DataColumn isForecastedColumn;
        
        internal DataColumn mapeColumn;
        
        internal DataColumn stockOnHandColumn;
        
        internal DataColumn stockCoverColumn;
        
        internal DataColumn supplierColumn;
        
        internal DataColumn serviceLevelColumn;
        
        internal DataColumn leadTimeColumn;
        
        internal DataColumn reorderPointColumn;

        internal DataColumn eventsColumn;

        /// <summary>
        /// The demand column lists keep the order in which the date columns sit in Columns, which
        /// is the order of the date sequences given to the constructor.
        /// </summary>
        internal List<PastDemandDataColumn> pastDemandColumns;

        internal List<FutureDemandDataColumn> futureDemandColumns;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SkuDataTable (IEnumerable<DateTime> pastDemandPoints, IEnumerable<DateTime> futureDemandPoints) : base() {

            this.TableName = "SkuDataTable";
            this.BeginInit();
            this.InitClass(pastDemandPoints, futureDemandPoints);
            this.EndInit();
        }

        protected SkuDataTable (SerializationInfo info, StreamingContext context) : base(info, context) {
            // The columns come back from the serialized data, so only the cached fields need to be
            // found again.
            this.InitVars();
        }

        internal void InitVars() {
            // A lookup by a name that is not in Columns yields null rather than throwing.
            this.skuIdColumn = base.Columns["SkuId"];
            this.skuNameColumn = base.Columns["SkuName"];
            this.productNameColumn = base.Columns["ProductName"];
            this.tagsColumn = base.Columns["Tags"];
            this.isForecastedColumn = base.Columns["IsForecasted"];
            this.mapeColumn = base.Columns["Mape"];
            this.stockOnHandColumn = base.Columns["StockOnHand"];
            this.stockCoverColumn = base.Columns["StockCover"];
            this.supplierColumn = base.Columns["Supplier"];
            this.serviceLevelColumn = base.Columns["ServiceLevel"];
            this.leadTimeColumn = base.Columns["LeadTime"];
            this.reorderPointColumn = base.Columns["ReorderPoint"];

            // Demand columns are found by their runtime type rather than by name, because their
            // number depends on the dates given at construction.
            this.pastDemandColumns = FindAll<PastDemandDataColumn>(base.Columns);
            this.futureDemandColumns = FindAll<FutureDemandDataColumn>(base.Columns);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303")]
        private void InitClass(IEnumerable<DateTime> pastDemandPoints, IEnumerable<DateTime> futureDemandPoints) {
            this.skuIdColumn = CreateDataColumn("SkuId", typeof(string), "Sku ID");
            // The SKU id may not be null; together with the primary key added at the end of
            // InitClass, this makes each row addressable by its id.
            skuIdColumn.AllowDBNull = false;
            base.Columns.Add(skuIdColumn);

            this.skuNameColumn = CreateDataColumn("SkuName", typeof(string), "SKU Name");
            base.Columns.Add(skuNameColumn);

            this.productNameColumn = CreateDataColumn("ProductName", typeof(string), "Product Name");
            base.Columns.Add(productNameColumn);

            this.tagsColumn = CreateDataColumn("Tags", typeof(string), "Tags");
            base.Columns.Add(tagsColumn);

            this.eventsColumn = CreateDataColumn("Events", typeof(string), "Events");
            base.Columns.Add(eventsColumn);

            this.supplierColumn = CreateDataColumn("Supplier", typeof(string), "Supplier");
            base.Columns.Add(this.supplierColumn);

            this.stockOnHandColumn = CreateDataColumn("StockOnHand", typeof(double), "On hand");
            this.Columns.Add(this.stockOnHandColumn);

            this.reorderPointColumn = CreateDataColumn("ReorderPoint", typeof(int), "Reorder Point");
            this.Columns.Add(this.reorderPointColumn);

            this.serviceLevelColumn = CreateDataColumn("ServiceLevel", typeof(double), "Service level");
            this.Columns.Add(this.serviceLevelColumn);

            this.leadTimeColumn = CreateDataColumn("LeadTime", typeof(TimeSpan), "Lead Time");
            this.Columns.Add(this.leadTimeColumn);

            this.stockCoverColumn = CreateDataColumn("StockCover", typeof(TimeSpan), "Stock Cover");
            this.Columns.Add(stockCoverColumn);

            this.isForecastedColumn = CreateDataColumn("IsForecasted", typeof(bool), "F");
            this.Columns.Add(this.isForecastedColumn);

            this.mapeColumn = CreateDataColumn("Mape", typeof(double), "MAPE");
            this.Columns.Add(mapeColumn);

            // Each past date adds one column captioned with that date; FindAll then collects these
            // columns after the loop, in the order they were added.
            foreach(var i in pastDemandPoints) {
                var column = new PastDemandDataColumn(i)
                    {
                        Caption = Format(i)
                    };
                column.ExtendedProperties.Add("IsPastPoint", true);
                Columns.Add(column);
            }

            pastDemandColumns = FindAll<PastDemandDataColumn>(Columns);

            foreach(var i in futureDemandPoints) {
                var column = new FutureDemandDataColumn(i)
                {
                    Caption = Format(i)
                };
                column.ExtendedProperties.Add("IsFutureDemand", true);
                Columns.Add(column);
            }

            futureDemandColumns = FindAll<FutureDemandDataColumn>(Columns);

            // Adding a unique constraint with the primary-key flag set makes SkuId the table's
            // primary key, which Rows.Find in the string indexer needs; adding a second row with
            // an existing id then throws.
            this.Constraints.Add("Primary Key", this.skuIdColumn, true);
        }

        /// <summary>
        /// Renders the value as a four-digit year, two-digit month and two-digit day joined by
        /// hyphens. The invariant culture keeps the caption the same whatever the user's locale,
        /// and any time of day is dropped.
        /// </summary>
        private static string Format(IFormattable dt) {
            return dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static DataColumn CreateDataColumn(string columnName, Type dataType, string caption) {
            // MappingType.Element makes the column serialize as a child element in XML; the null
            // expression means values are stored, not computed.
            return new DataColumn(columnName, dataType, null, MappingType.Element) {Caption = caption};
        }

        public int Count {
            get {
                return this.Rows.Count;
            }
        }
        /// <summary>
        /// The cast holds because NewRowFromBuilder creates every row as a SkuDataRow.
        /// </summary>
        public SkuDataRow this[int index] {
            get {
                return ((SkuDataRow)(this.Rows[index]));
            }
        }

        public void Add(SkuDataRow row) {
            this.Rows.Add(row);
        }

        public void Remove(SkuDataRow row) {
            this.Rows.Remove(row);
        }

        /// <summary>
        /// Hides DataTable.NewRow so callers get a typed row; the row stays detached until it is
        /// passed to Add.
        /// </summary>
        public new SkuDataRow NewRow() {
            return ((SkuDataRow)(base.NewRow()));
        }

        public SkuDataRow this[string skuIdentifier] {
            get {
                // Find searches on the primary key set up in InitClass. A missing id throws
                // instead of returning null, and a null id is shown as (null) in the message.
                var row = this.Rows.Find(skuIdentifier);
                if(row == null) {
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture,
                        "Sku row with id == {0} not found",
                        skuIdentifier ?? "(null)"));
                }
                return (SkuDataRow)row;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811")] // symbol is used
        public event EventHandler<SkuDataRowRowChangeEventArgs> SkuDataRowChanging;

        [SuppressMessage("Microsoft.Performance", "CA1811")]
        public event EventHandler<SkuDataRowRowChangeEventArgs> SkuDataRowChanged;

        [SuppressMessage("Microsoft.Performance", "CA1811")] 
        public event EventHandler<SkuDataRowRowChangeEventArgs> SkuDataRowDeleting;

        [SuppressMessage("Microsoft.Performance", "CA1811")] 
        public event EventHandler<SkuDataRowRowChangeEventArgs> SkuDataRowDeleted;

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new SkuDataRow(builder);
        }

        protected override Type GetRowType() {
            return typeof(SkuDataRow);
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e) {
            // The base call comes first, so handlers of the standard RowChanged event run before
            // the typed SkuDataRowChanged handlers; the three other overrides keep the same order.
            base.OnRowChanged(e);
            if ((this.SkuDataRowChanged != null)) {
                this.SkuDataRowChanged(this, new SkuDataRowRowChangeEventArgs(((SkuDataRow)(e.Row)), e.Action));
            }
        }

        protected override void OnRowChanging(DataRowChangeEventArgs e) {
            base.OnRowChanging(e);
            if ((this.SkuDataRowChanging != null)) {
                this.SkuDataRowChanging(this, new SkuDataRowRowChangeEventArgs(((SkuDataRow)(e.Row)), e.Action));
            }
        }

        protected override void OnRowDeleted(DataRowChangeEventArgs e) {
            base.OnRowDeleted(e);
            if ((this.SkuDataRowDeleted != null)) {
                this.SkuDataRowDeleted(this, new SkuDataRowRowChangeEventArgs(((SkuDataRow)(e.Row)), e.Action));
            }
        }

        protected override void OnRowDeleting(DataRowChangeEventArgs e) {
            base.OnRowDeleting(e);
            if ((this.SkuDataRowDeleting != null)) {
                this.SkuDataRowDeleting(this, new SkuDataRowRowChangeEventArgs(((SkuDataRow)(e.Row)), e.Action));
            }
        }

        /// <summary>
        /// Collects the items of any sequence that are of type T, keeping their order, and returns
        /// an empty list when none match.
        /// </summary>
        internal static List<T> FindAll<T>(IEnumerable enumerable) {
            var list = new List<T>();
            foreach(object col in enumerable) {
                if(col is T) {
                    list.Add((T)col);
                }
            }
            return list;
        }
    }
}
