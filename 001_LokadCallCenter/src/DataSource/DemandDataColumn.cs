/*
 * Typed DataColumn subclasses that remember the time point they stand for. The column name is
 * PastDemand or FutureDemand followed by that time's ticks, so each kind-and-time pair gets its
 * own name.
 */
using System;
using System.Data;

namespace Lokad.CallCenter.DataSource
{
	public abstract class DemandDataColumn<T> : DataColumn
	{
		readonly DateTime _timePoint;

		protected DemandDataColumn(string columnName, DateTime timePoint)
			: base(columnName, typeof(T))
		{
			_timePoint = timePoint;
		}

		public DateTime DemandTimePoint
		{
			get { return _timePoint; }
		}
	}

	public class PastDemandDataColumn<T> : DemandDataColumn<T>
	{
		/// <summary>
		/// For example, a time with Ticks 100 gives the column name PastDemand100.
		/// </summary>
		public PastDemandDataColumn(DateTime timePoint)
			: base("PastDemand" + timePoint.Ticks, timePoint)
		{
		}
	}

	public class FutureDemandDataColumn<T> : DemandDataColumn<T>
	{
		public FutureDemandDataColumn(DateTime timePoint)
			: base("FutureDemand" + timePoint.Ticks, timePoint)
		{
		}
	}
}
