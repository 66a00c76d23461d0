/*
 * Builds the call-log table schema. It has a read-only, non-null Time column that serves as
 * primary key, followed by one read-only double column per past demand time and one per future
 * demand time. Each demand column is tagged in ExtendedProperties with its kind, weekday and date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.DataSource
{
	[Serializable]
	public class CallLogsDataTable : CallCenterDataTable<CallLogsDataRow>
	{
		public CallLogsDataTable(IEnumerable<DateTime> pastDemandPoints, 
			IEnumerable<DateTime> futureDemandPoints) : base(pastDemandPoints, futureDemandPoints)
		{
			TableName = "CallLogsDataTable";

			// Columns are added between BeginInit and EndInit.
			BeginInit();
			InitClass(pastDemandPoints, futureDemandPoints);
			EndInit();
		}

		private void InitClass(IEnumerable<DateTime> pastDemandPoints, IEnumerable<DateTime> futureDemandPoints)
		{
			DataColumn col = CreateDataColumn("Time", typeof(DateTime), "Time");
			col.AllowDBNull = false;
			col.ReadOnly = true;
			Columns.Add(col);

			// Column names are built from the time's ticks, so a repeated time point in either
			// sequence gives a duplicate name, and Columns.Add throws.
			foreach (var timePoint in pastDemandPoints)
			{
				var pastDemandCol = new PastDemandDataColumn<Double>(timePoint)
				{
					Caption = Format(timePoint),
					ReadOnly = true
				};

				// Past columns are marked with the key IsPastPoint and future columns with
				// IsFutureDemand; the other two keys are shared.
				pastDemandCol.ExtendedProperties.Add("IsPastPoint", true);
				pastDemandCol.ExtendedProperties.Add("WeekDay", timePoint.DayOfWeek);
				pastDemandCol.ExtendedProperties.Add("DateColumn", timePoint);

				Columns.Add(pastDemandCol);
			}

			foreach (DateTime timePoint in futureDemandPoints)
			{
				var futureDemandCol = new FutureDemandDataColumn<Double>(timePoint)
				{
					Caption = Format(timePoint),
					ReadOnly = true
				};

				futureDemandCol.ExtendedProperties.Add("IsFutureDemand", true);
				futureDemandCol.ExtendedProperties.Add("WeekDay", timePoint.DayOfWeek);
				futureDemandCol.ExtendedProperties.Add("DateColumn", timePoint);

				Columns.Add(futureDemandCol);
			}            

			// Passing true makes this unique constraint the primary key, so no two rows may have
			// the same Time.
			Constraints.Add("Primary Key", col, true);
		}
	}
}
