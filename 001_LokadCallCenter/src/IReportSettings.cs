/*
 * Cloneable report settings: how many past and future periods of which granularity to show, which
 * weekdays and daily hours to display, and service targets.
 */
using System;
using Lokad.Api;

namespace Lokad.CallCenter
{
	public interface IReportSettings : ICloneable
	{
		int PastPeriods { get; set; }
		int FuturePeriods { get; set; }
		Period Period { get; set; }

		DateTime PeriodStart { get; set; }
		bool[] IsDayOfTheWeekDisplayed { get; set; }

		DateTime DayStart { get; set; }
		DateTime DayEnd { get; set; }


		//Settings
		double ServiceLevel { get; set; }
		TimeSpan AverageSpeedOfAnswer { get; set; }
		TimeSpan AverageCallDuration { get; set; }
		TimeSpan AverageWrapUpDuration { get; set; }
	}
}
