/*
 * Validates report settings against limits taken from the TimeSeries web service client: the past
 * and future period counts are range-checked against its minimum and maximum values, and the day
 * end is compared with the day start.
 */
using Lokad.CallCenter.Common;
using Lokad.Web.Services;

namespace Lokad.CallCenter.Validators
{
	internal class ReportSettingsValidator : IValidator<IReportSettings, ReportSettingsValidationResult>
	{
		private readonly TimeSeries timeSeries ;

		public ReportSettingsValidator(TimeSeries timeSeries)
		{
			this.timeSeries = timeSeries;
		}

		public ReportSettingsValidationResult Validate(IReportSettings reportSettings)
		{
			return new ReportSettingsValidationResult
				(new Int32RangeValidator(false,timeSeries.MinPastPeriods,timeSeries.MaxPastPeriods)
				.Validate(reportSettings.PastPeriods),

				new Int32RangeValidator(false,timeSeries.MinFuturePeriods,timeSeries.MaxFuturePeriods)
				.Validate(reportSettings.FuturePeriods),

				new TimeGreaterThanValidator(false,reportSettings.DayStart.TimeOfDay,false)
				.Validate(reportSettings.DayEnd.TimeOfDay)
				);
		}
	}
}
