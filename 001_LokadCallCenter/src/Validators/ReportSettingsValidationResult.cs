/*
 * Holds the past-period, future-period and day-end validation results; all three go to the
 * composite base, which gives the combined outcome, and each stays readable on its own through a
 * property.
 */
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	public class ReportSettingsValidationResult : CompositeValidationResult
	{
		private readonly ValidationResultBase pastPeriods;
		private readonly ValidationResultBase futurePeriods;
        private readonly ValidationResultBase dayEnd;

		/// <summary>
		/// The arguments must follow the order that ReportSettingsValidator passes them in.
		/// </summary>
		internal ReportSettingsValidationResult(ValidationResultBase pastPeriods, ValidationResultBase futurePeriods, ValidationResultBase dayEnd)
			: base(pastPeriods, futurePeriods, dayEnd)
		{
			this.pastPeriods = pastPeriods;
			this.futurePeriods = futurePeriods;
		    this.dayEnd = dayEnd;
		}

		public ValidationResultBase PastPeriods
		{
			get { return pastPeriods; }
		}

		public ValidationResultBase FuturePeriods
		{
			get { return futurePeriods; }
		}

	    public ValidationResultBase DayEnd
	    {
            get { return dayEnd; }
	    }
	}
}
