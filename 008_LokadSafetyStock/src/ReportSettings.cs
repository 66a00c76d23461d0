/*
 * Holds the report settings: how many past and future periods a report covers, the length of a
 * period and a start date. The defaults are 12 past and 6 future monthly periods.
 */
namespace Lokad.SafetyStock
{
    using System;
    using Lokad.Api.Legacy;
    using Lokad.SafetyStock;

    [Serializable]
    public class ReportSettings : IReportSettings
    {
        /// <summary>
        /// The setters accept any value and check no range, so zero or negative counts pass
        /// through.
        /// </summary>
        private int pastPeriods = 12;
        private int futurePeriods = 6;
        private Period period = Period.Month;
        private DateTime periodStart = new DateTime(2001, 1, 1);
        
        public int PastPeriods
        {
            get { return pastPeriods; }
            set { pastPeriods = value; }
        }

        public int FuturePeriods
        {
            get { return futurePeriods; }
            set { futurePeriods = value; }
        }

        public Period Period
        {
            get { return period; }
            set { period = value; }
        }

        public DateTime PeriodStart
        {
            get { return periodStart; }
            set { periodStart = value; }
        }
    }
}
