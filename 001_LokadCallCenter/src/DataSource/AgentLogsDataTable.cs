/*
 * Data table with one row per time, keyed by a read-only Time column that the primary-key
 * constraint requires to be unique. Each past demand point adds a read-only column of doubles, and
 * each future demand point adds an editable column of strings. Every point column is captioned
 * with its short date and tagged in its extended properties with its kind, weekday and date.
 * Columns are built between BeginInit and EndInit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Lokad.Api;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.DataSource
{
	[Serializable]
	public class AgentLogsDataTable : CallCenterDataTable<AgentLogsDataRow>
	{
		/// <summary>
		///   On which char we separate the whole composite value when saving.
		/// </summary>
		public const char ValueSeparator = '|';

		public AgentLogsDataTable(
			IEnumerable<DateTime> pastDemandPoints,
			IEnumerable<DateTime> futureDemandPoints) :
				base(pastDemandPoints, futureDemandPoints)
		{
			TableName = "AgentLogsDataTable";
			BeginInit();
			InitClass(pastDemandPoints, futureDemandPoints);
			EndInit();
		}

		private void InitClass(
			IEnumerable<DateTime> pastDemandPoints,
			IEnumerable<DateTime> futureDemandPoints)
		{
			// primary key ID is a datetime point in a past.
			// all other points are considered equal in this respect
			DataColumn colTime = CreateDataColumn("Time", typeof(DateTime), "Time");
			colTime.AllowDBNull = false;
			colTime.ReadOnly = true;
			Columns.Add(colTime);

			foreach (DateTime entry in pastDemandPoints)
			{
				var column = new PastDemandDataColumn<double>(entry)
				{
					Caption = Format(entry),
				};
				// Past columns are flagged under IsPastPoint and future columns under
				// IsFutureDemand, so a check for either kind must look for the matching key.
				column.ExtendedProperties.Add("IsPastPoint", true);
				column.ExtendedProperties.Add("WeekDay", entry.DayOfWeek);
				column.ExtendedProperties.Add("DateColumn", entry);
				// Past values cannot be edited; only the future cells can.
				column.ReadOnly = true;
				Columns.Add(column);
			}

			foreach (DateTime entry in futureDemandPoints)
			{
				var column = new FutureDemandDataColumn<string>(entry)
				{
                    Caption = Format(entry),
				};
				column.ExtendedProperties.Add("IsFutureDemand", true);
                column.ExtendedProperties.Add("WeekDay", entry.DayOfWeek);
                column.ExtendedProperties.Add("DateColumn", entry);
				Columns.Add(column);
			}

			// primary key constraint

			Constraints.Add("Primary Key", colTime, true);
		}
	}
}
