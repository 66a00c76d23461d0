/*
 * String constants naming the call center table's columns, and the property keys used to mark a
 * column as retrieved, past or future demand, weekday or date.
 */
namespace Lokad.CallCenter.DataSource
{
	public static class CallCenterTableColumnNames
	{
		public const string Time = "Time";
		public const string PastDemand = "PastDemand";
		public const string FutureDemand = "FutureDemand";
	}

	public static class CallCenterTableColumnProperties
	{
		public const string IsRetrieved = "IsRetrieved";
		public const string IsPastDemand = "IsPastPoint";
		public const string IsFutureDemand = "IsFutureDemand";

		public const string IsWeekDay = "WeekDay";

        public const string IsDateColumn = "DateColumn";
	}
}
