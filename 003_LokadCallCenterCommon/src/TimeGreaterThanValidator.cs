/*
 * Checks that a time span reaches a lower threshold, either at or above it or strictly above it
 * depending on the inclusive flag. The error message comes from a resource format string filled
 * with the threshold, not with the rejected value.
 */
using System;
using System.Globalization;
using Lokad.CallCenter.Common.Properties;

namespace Lokad.CallCenter.Common
{
	public class TimeGreaterThanValidator : SimpleValidator<TimeSpan>
	{
		readonly TimeSpan threshold;
		bool inclusive = true;

		public TimeGreaterThanValidator(bool isWarning, TimeSpan threshold, bool inclusive) : base(isWarning)
		{
			this.threshold = threshold;
			// Overwrites the true initializer, so the caller's flag always decides.
			this.inclusive = inclusive;
		}

		protected override bool IsValid(TimeSpan item)
		{
			if (inclusive) {
				// With a 5-minute threshold, exactly 5 minutes passes here but fails the strict
				// check below.
				return threshold <= item;
			}
			else {
				return threshold < item;
			}
		}

		protected override Exception CreateValidationError(TimeSpan item)
		{
			string msg = string.Format(CultureInfo.InvariantCulture,
				inclusive
					? Resources.NumberShouldBeGreaterThanInclusive
					: Resources.NumberShouldBeGreaterThanExclusive,
				threshold.ToString());

			return new ValidationException(msg);
		}
	}
}
