/*
 * DataColumn types that hold double demand values, each tagged with the time point it covers. The
 * column name is a prefix plus the time point's tick count. Future and past columns for one
 * instant therefore get different names.
 */
#pragma warning disable 1591
using System;
using System.Data;

namespace Lokad.SafetyStock.DataSource
{
	public abstract class DemandDataColumn : DataColumn
	{
		readonly DateTime timePoint;

		protected DemandDataColumn(string columnName, DateTime timePoint)
			: base(columnName, typeof(double))
		{
			this.timePoint = timePoint;
		}

		public DateTime DemandTimePoint
		{
			get { return timePoint; }
		}
	}

	public class FutureDemandDataColumn : DemandDataColumn
	{
		public FutureDemandDataColumn(DateTime timePoint)
			: base("fd" + timePoint.Ticks, timePoint)
		{
		}
	}

	public class PastDemandDataColumn : DemandDataColumn
	{
		public PastDemandDataColumn(DateTime timePoint)
			: base("pd" + timePoint.Ticks, timePoint)
		{
		}
	}
}
#pragma warning restore 1591
