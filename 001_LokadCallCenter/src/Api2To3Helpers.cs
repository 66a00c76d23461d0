using System;
using Lokad.Api;

namespace Lokad.CallCenter
{
	/// <summary>
	/// This is a part of API 3 migration, helper to migrate the call center
	/// from 2 to 3
	/// </summary>
	public static class Api2To3Helpers
	{
		public static string ToPeriodAsApi3(this Period period)
		{
			switch (period)
			{
				case Period.Day:
					return "day";
				case Period.Hour:
					return "hour";
				case Period.HalfHour:
					return "halfhour";
				case Period.QuarterHour:
					return "quarterhour";
				default:
					throw new NotSupportedException("Period is no more supported.");
			}
		}
	}
}
