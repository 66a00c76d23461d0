// Stands in for the data types of the forecasting service's API v2 client library (Lokad.Api).
using System;

namespace Lokad.Api
{
	[Serializable]
	public enum Period
	{
		None = 0,
		FiveMin,
		QuarterHour,
		HalfHour,
		Hour,
		Day,
		Week,
		Month,
		FifteenMinutes = QuarterHour
	}

	[Serializable]
	public struct TimeValue
	{
		public TimeValue(DateTime time, double value) : this()
		{
			Time = time;
			Value = value;
		}

		public DateTime Time { get; set; }
		public double Value { get; set; }

		public static TimeValue From(DateTime time, double value)
		{
			return new TimeValue(time, value);
		}
	}

	/// <summary>The credentials of one call of the service.</summary>
	public class Identity
	{
		public string Username { get; set; }
		public string Password { get; set; }
	}

	public class AccountInfo
	{
		public string Username { get; set; }
		public long PartnerID { get; set; }
	}

	/// <summary>A feedback report (an issue) sent to the service.</summary>
	public class Report
	{
		public string Subject { get; set; }
		public string Body { get; set; }
	}

	public class SerieInfo
	{
		public Guid SerieID { get; set; }
		public string Name { get; set; }
	}

	public class TaskInfo
	{
		public Guid TaskID { get; set; }
		public Guid SerieID { get; set; }
		public Period Period { get; set; }
		public DateTime PeriodStart { get; set; }
		public int FuturePeriods { get; set; }
	}

	public class Forecast
	{
		public Guid TaskID { get; set; }
		/// <summary>Mean absolute percentage error of the forecasting model over the serie's history.</summary>
		public double Error { get; set; }
		public TimeValue[] Values { get; set; }
	}

	public class SegmentForSerie
	{
		public Guid SerieID { get; set; }
		public TimeValue[] Values { get; set; }
	}

	public class TagsForSerie
	{
		public Guid SerieID { get; set; }
		public string[] Tags { get; set; }
	}

	public class EventsForSerie
	{
		public Guid SerieID { get; set; }
		public TimeValue[] Events { get; set; }
	}

	public class SerieInfoPage
	{
		public SerieInfo[] Series { get; set; }
		public Guid Cursor { get; set; }
		public bool ThereAreMorePages { get; set; }
	}

	public class TaskInfoPage
	{
		public TaskInfo[] Tasks { get; set; }
		public Guid Cursor { get; set; }
		public bool ThereAreMorePages { get; set; }
	}

	/// <summary>Where the next page of segments starts: the index of its first serie in the request.</summary>
	public class SegmentCursor
	{
		public int Position { get; set; }
	}

	public class SerieSegmentPage
	{
		public SegmentForSerie[] Segments { get; set; }
		public SegmentCursor Cursor { get; set; }
		public bool ThereAreMorePages { get; set; }
	}
}
