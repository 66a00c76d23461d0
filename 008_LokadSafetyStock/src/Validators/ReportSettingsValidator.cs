using Lokad.SafetyStock.Common;
using Lokad.Web.Services;

namespace Lokad.SafetyStock.Validators {
	/// <summary>
	/// Checks whether all attributes of <see cref="IReportSettings"/> match the limits for TMW Forecasting and Optimization.
	/// </summary>
	internal class ReportSettingsValidator : IValidator<IReportSettings, ReportSettingsValidationResult> {
		/// <summary>
		/// Object to communicate with TMW.
		/// </summary>
		private readonly TimeSeries timeSeries;

		/// <summary>
		/// Creates new instance of the <see cref="ReportSettingsValidator"/>
		/// class.
		/// </summary>
		/// <param name="timeSeries">Object to communicate with TMW.</param>
		public ReportSettingsValidator(TimeSeries timeSeries) {
			this.timeSeries = timeSeries;
		}

		/// <summary>
		/// Returns true if past periods and future periods are in the allowed range.
		/// </summary>
		/// <param name="reportSettings">Report settings to check validness for.</param>
		/// <returns><see cref="ReportSettingsValidationResult"/></returns>
		public ReportSettingsValidationResult Validate(IReportSettings reportSettings) {
			return new ReportSettingsValidationResult(
				new Int32RangeValidator(false, timeSeries.MinPastPeriods, timeSeries.MaxPastPeriods)
					.Validate(reportSettings.PastPeriods),
				new Int32RangeValidator(false, timeSeries.MinFuturePeriods, timeSeries.MaxFuturePeriods)
					.Validate(reportSettings.FuturePeriods)
				);
		}
	}

	/// <summary>
	/// Result of validation of <see cref="ReportSettingsValidator"/>.
	/// </summary>
	public class ReportSettingsValidationResult : CompositeValidationResult {
		/// <summary>
		/// Past periods.
		/// </summary>
		private readonly ValidationResultBase pastPeriods;
		/// <summary>
		/// Future periods.
		/// </summary>
		private readonly ValidationResultBase futurePeriods;

		/// <summary>
		/// Creates new instance of the <see cref="ReportSettingsValidationResult"/>
		/// class.
		/// </summary>
		/// <param name="pastPeriods">Past periods.</param>
		/// <param name="futurePeriods">Future periods.</param>
		internal ReportSettingsValidationResult(ValidationResultBase pastPeriods, ValidationResultBase futurePeriods)
			: base(new[] {
				       pastPeriods,
				       futurePeriods
			       }
			) {
			this.pastPeriods = pastPeriods;
			this.futurePeriods = futurePeriods;
		}

		/// <summary>
		/// Gets validation result for past periods.
		/// </summary>
		/// <value>Validation result for past periods.</value>
		public ValidationResultBase PastPeriods {
			get { return pastPeriods; }
		}

		/// <summary>
		/// Gets validation result for future periods.
		/// </summary>
		/// <value>Validation result for future periods.</value>
		public ValidationResultBase FuturePeriods {
			get { return futurePeriods; }
		}
	}
}
