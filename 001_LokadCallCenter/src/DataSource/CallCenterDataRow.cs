/*
 * Typed row for a DataTable whose columns are a Time column plus per-date past and future demand
 * columns. Demand columns are found by scanning the table's columns for the right column class and
 * DemandTimePoint. All reads and writes go through helpers that map null to a database null and
 * back to the type's default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Lokad.CallCenter.DataSource
{
    public class CallCenterDataRow : DataRow
    {
        /// <summary>
        /// Rows are made by the owning table through a DataRowBuilder, not constructed directly.
        /// </summary>
        internal CallCenterDataRow(DataRowBuilder rb) : base(rb)
        {
        }

        public DateTime Time
        {
            get { return GetValue<DateTime>(Table.Columns["Time"]); }
            set { SetValue(Table.Columns["Time"], value); }
        }
        
        public double GetPastDemand(DateTime pastDemandDate)
        {
            return GetValue<double>(GetPastDemandColumn<double>(pastDemandDate));
        }

        public void SetPastDemand(DateTime pastDemandDate, double quantity)
        {
            SetValue(GetPastDemandColumn<double>(pastDemandDate), quantity);
        }

        /// <summary>
        /// T must match the column's own type argument. A FutureDemandDataColumn of int is not
        /// found when asking for double, so the lookup throws KeyNotFoundException even though a
        /// column for that date exists.
        /// </summary>
        public T GetFutureDemand<T>(DateTime futureDemandDate)
        {
            return GetValue<T>(GetFutureDemandColumn<T>(futureDemandDate));
        }

        public void SetFutureDemand<T>(DateTime futureDemandDate, T value)
        {
            SetValue(GetFutureDemandColumn<T>(futureDemandDate), value);
        }

        /// <summary>
        /// A null value is stored with SetNull. For value types, the null test is never true, so
        /// the value is always assigned.
        /// </summary>
        void SetValue<T>(DataColumn column, T value)
        {
            if (value == null)
            {
                SetNull(column);
            }
            else
            {
                this[column] = value;
            }
        }

        /// <summary>
        /// A null cell returns default(T); for example, a missing past demand reads as 0.0.
        /// Otherwise the unboxing cast needs the stored type to be exactly T.
        /// </summary>
        T GetValue<T>(DataColumn column)
        {
            if (IsNull(column))
            {
                return default(T);
            }
            else
            {
                return (T)this[column];
            }
        }

        /// <summary>
        /// Every call scans all columns of the table. DateTime equality compares ticks only, so a
        /// Local and an Unspecified time with the same clock value both match.
        /// </summary>
        PastDemandDataColumn<T> GetPastDemandColumn<T>(DateTime pastDemandDate)
        {
            List<PastDemandDataColumn<T>> ccColumns = FindAll<PastDemandDataColumn<T>>(Table.Columns);

            // ReSharper disable AssignNullToNotNullAttribute
            PastDemandDataColumn<T> column = ccColumns.Find(delegate(PastDemandDataColumn<T> item)
                                                                {
                                                                    return item.DemandTimePoint == pastDemandDate;
                                                                });
            // ReSharper restore AssignNullToNotNullAttribute

            if (column == null)
                throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture,
                                                             "Past demand column {0:yyyy-MM-dd HH:mm:ss.fffff zzz} not found.",
                                                             pastDemandDate));

            return column;
        }

        FutureDemandDataColumn<T> GetFutureDemandColumn<T>(DateTime futureDemandDate)
        {
            List<FutureDemandDataColumn<T>> ccColumns = FindAll<FutureDemandDataColumn<T>>(Table.Columns);

            // ReSharper disable AssignNullToNotNullAttribute
            FutureDemandDataColumn<T> column = ccColumns.Find(delegate(FutureDemandDataColumn<T> item)
                                                                  {
                                                                      return item.DemandTimePoint == futureDemandDate;
                                                                  });
            // ReSharper restore AssignNullToNotNullAttribute

            if (column == null)
                throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture,
                                                             "Future demand column {0:yyyy-MM-dd HH:mm:ss.fffff zzz} not found.",
                                                             futureDemandDate));

            return column;
        }

        /// <summary>
        /// Keeps items whose runtime type is T or derives from it, in the order they are
        /// enumerated. Other items, including nulls, are skipped.
        /// </summary>
        internal static List<T> FindAll<T>(IEnumerable enumerable)
        {
            List<T> list = new List<T>();

            foreach (object obj in enumerable)
            {
                if (obj is T)
                {
                    list.Add((T) obj);
                }
            }

            return list;
        }
    }
}
