/*
 * Holds report settings: period layout, displayed days and day hours, and service-level targets,
 * with defaults set in the public constructor. Clone builds an independent copy through a private
 * copy constructor. DayStart and DayEnd are always read back with Unspecified kind.
 */
using System;
using Lokad.Api;

namespace Lokad.CallCenter
{
	[Serializable]
	public class ReportSettings : IReportSettings, ICloneable
	{
	    /// <summary>
	    /// The default day runs from 08:00 to 20:00 on the date the object is created, taken from
	    /// DateTime.Today with Local kind.
	    /// </summary>
	    private DateTime _dayStart = DateTime.Today.AddHours(8);
	    private DateTime _dayEnd = DateTime.Today.AddHours(20);

	    /// <summary>
	    /// Defaults are a 0.7 service level, 10 s wrap-up, 120 s calls, 60 s speed of answer, and
	    /// one past and one future hourly period.
	    /// </summary>
	    public ReportSettings()
	    {
            PeriodStart = new DateTime(2001, 1, 1);
            AverageWrapUpDuration = new TimeSpan(0, 0, 0, 10);
            AverageCallDuration = new TimeSpan(0, 0, 0, 120);
            AverageSpeedOfAnswer = new TimeSpan(0, 0, 0, 60);
            ServiceLevel = 0.7;

            PastPeriods = 1;
            FuturePeriods = 1;
            Period = Period.Hour;
	    }

        /// <summary>
        /// The day-of-week array is copied so a clone never shares it, and a null array stays null.
        /// The day start and end fields are copied raw, keeping their original kind.
        /// </summary>
        ReportSettings(ReportSettings settings)
		{
            PastPeriods = settings.PastPeriods;
            FuturePeriods = settings.FuturePeriods;
            Period = settings.Period;

            PeriodStart = settings.PeriodStart;

            if (settings.IsDayOfTheWeekDisplayed != null)
            {
                IsDayOfTheWeekDisplayed = new bool[settings.IsDayOfTheWeekDisplayed.Length];
                settings.IsDayOfTheWeekDisplayed.CopyTo(IsDayOfTheWeekDisplayed, 0);
            }

            _dayStart = settings._dayStart;
            _dayEnd = settings._dayEnd;

            ServiceLevel = settings.ServiceLevel;
            AverageSpeedOfAnswer = settings.AverageSpeedOfAnswer;
            AverageCallDuration = settings.AverageCallDuration;
            AverageWrapUpDuration = settings.AverageWrapUpDuration;
		}

		public object Clone()
		{
			return new ReportSettings(this);
		}
		
        public int PastPeriods { get; set; }		
        public int FuturePeriods { get; set; }		

	    public Period Period { get; set; }

        public DateTime PeriodStart { get; set; }

		public bool[] IsDayOfTheWeekDisplayed { get; set; }

        public DateTime DayStart
        {
            get { return EnforceUnspecified(_dayStart); }
            set { _dayStart = value; }
        }

        public DateTime DayEnd
        {
            get { return EnforceUnspecified(_dayEnd); }
            set { _dayEnd = value; }
        }

        /// <summary>
        /// Keeps the ticks and drops only the kind, with no time-zone conversion. For example,
        /// 08:00 Local becomes 08:00 Unspecified.
        /// </summary>
        static DateTime EnforceUnspecified(DateTime time)
        {
            if (time.Kind == DateTimeKind.Unspecified)
                return time;

            return new DateTime(time.Ticks, DateTimeKind.Unspecified);
        }
		
        public double ServiceLevel { get; set; }
		public TimeSpan AverageSpeedOfAnswer { get; set; }
		public TimeSpan AverageCallDuration { get; set; }
		public TimeSpan AverageWrapUpDuration { get; set; }
	}
}
