/*
 * Concrete SimpleValidator subclasses: numeric range and lower-bound checks for doubles and ints,
 * a null check, and string checks for emptiness and for leading or trailing whitespace. The
 * numeric checks keep their bounds per instance and build errors from resource format strings
 * filled with those bounds, not with the rejected value. The null and string checks have private
 * constructors and expose exactly two shared instances, Warning and Fail. All of them rely on
 * SimpleValidator.Validate to pick a warning or a failure result.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Lokad.CallCenter.Common.Properties;

namespace Lokad.CallCenter.Common {
	/// <summary>
	/// Checks is double in specified range. Bounds are inclusive.
	/// </summary>
	public class DoubleRangeValidator : SimpleValidator<double> {
		readonly double min;
		readonly double max;
		/// <summary>
		/// Stays true unless the four-argument constructor sets it, so the three-argument form
		/// checks both bounds inclusively.
		/// </summary>
		private bool inclusive = true;

		public DoubleRangeValidator(bool isWarning, double min, double max) : base(isWarning) {
			this.min = min;
			this.max = max;
		}

		public DoubleRangeValidator(bool isWarning, double min, double max, bool inclusive)
			: this(isWarning, min, max) {
			this.inclusive = inclusive;
		}

		protected override bool IsValid(double item) {
			if (inclusive) {
				// With min 0 and max 1, the value 1 passes here but fails the exclusive test
				// below; NaN fails both, because every comparison with NaN is false.
				return min <= item && item <= max;
			}
			return min < item && item < max;
		}

		protected override Exception CreateValidationError(double item) {
			// min and max fill format slots zero and one; the rejected value is not part of the
			// message.
			string message = string.Format(
				CultureInfo.InvariantCulture,
				inclusive ? Resources.NumberShouldBeInRangeInclusive : Resources.NumberShouldBeInRangeExclusive, min,
				max);
			return new ValidationException(message);
		}
	}

	public class DoubleGreaterThanValidator : SimpleValidator<double>
	{
		readonly double threshold;
		bool inclusive = true;

		public DoubleGreaterThanValidator(bool isWarning, double threshold, bool inclusive)
			: base(isWarning)
		{
			this.threshold = threshold;
			// Replaces the true initializer, so the constructor argument always decides.
			this.inclusive = inclusive;
		}

		protected override bool IsValid(double item)
		{
			if (inclusive)
			{
				// With threshold 0, inclusive accepts 0.0, while exclusive needs a strictly
				// positive value.
				return threshold <= item;
			}
			else
			{
				return threshold < item;
			}
		}

		protected override Exception CreateValidationError(double item)
		{
			string msg = string.Format(CultureInfo.InvariantCulture,
				inclusive
					? Resources.NumberShouldBeGreaterThanInclusive
					: Resources.NumberShouldBeGreaterThanExclusive,
				threshold);

			return new ValidationException(msg);
		}
	}

	/// <summary>
	/// Checks is int in specified range. Bounds are inclusive.
	/// </summary>
	public class Int32RangeValidator : SimpleValidator<int> {
		readonly int min;
		readonly int max;

		public Int32RangeValidator(bool isWarning, int min, int max) : base(isWarning) {
			this.min = min;
			this.max = max;
		}

		protected override bool IsValid(int item) {
			// Always inclusive: min 1 and max 10 accept both 1 and 10. If min is greater than max,
			// no value passes.
			return min <= item && item <= max;
		}

		protected override Exception CreateValidationError(int item) {
			// Uses the single range format string, not the inclusive and exclusive variants used
			// for doubles.
			string message = string.Format(
				CultureInfo.InvariantCulture,
				Resources.NumberShouldBeInRange,
				min,
				max);
			return new ValidationException(message);
		}
	}

	public class Int32GreaterThanValidator : SimpleValidator<int>
	{
		readonly int threshold;
		bool inclusive = true;

		public Int32GreaterThanValidator(bool isWarning, int threshold, bool inclusive)
			: base(isWarning)
		{
			this.threshold = threshold;
			this.inclusive = inclusive;
		}

		protected override bool IsValid(int item)
		{
			if (inclusive)
			{
				return threshold <= item;
			}
			else
			{
				// With threshold 0, the strict form starts accepting at 1.
				return threshold < item;
			}
		}

		protected override Exception CreateValidationError(int item)
		{
			string msg = string.Format(CultureInfo.InvariantCulture, 
				inclusive 
					? Resources.NumberShouldBeGreaterThanInclusive 
					: Resources.NumberShouldBeGreaterThanExclusive,
				threshold);

			return new ValidationException(msg);
		}
	}

	/// <summary>
	/// Simple validator to check is object not null.
	/// </summary>
	public class IsNotNullValidator<T> : SimpleValidator<T>
		where T : class {
		/// <summary>
		/// Static fields of a generic class exist once per closed type, so each T gets its own pair
		/// of instances.
		/// </summary>
		static IsNotNullValidator<T> warningSingleton = new IsNotNullValidator<T>(true);
		static IsNotNullValidator<T> failSingleton = new IsNotNullValidator<T>(false);

		public static IsNotNullValidator<T> Warning {
			get { return warningSingleton; }
		}

		public static IsNotNullValidator<T> Fail {
			get { return failSingleton; }
		}

		/// <summary>
		/// Private, so the Warning and Fail instances are the only ones.
		/// </summary>
		private IsNotNullValidator(bool isWarning) : base(isWarning) {
		}

		protected override bool IsValid(T item) {
			return item != null;
		}

		protected override Exception CreateValidationError(T item) {
			return new ValidationException(Resources.ShouldBeNotNull);
		}
	}

	/// <summary>
	/// Validation how string does not empty.
	/// </summary>
	public class StringIsNotEmptyValidator : SimpleValidator<string> {
		/// <summary>
		/// Each instance holds only its isWarning flag, so one shared instance per mode serves all
		/// callers.
		/// </summary>
		static StringIsNotEmptyValidator warningSingleton = new StringIsNotEmptyValidator(true);
		static StringIsNotEmptyValidator failSingleton = new StringIsNotEmptyValidator(false);

		public static StringIsNotEmptyValidator Warning {
			get { return warningSingleton; }
		}

		public static StringIsNotEmptyValidator Fail {
			get { return failSingleton; }
		}

		private StringIsNotEmptyValidator(bool isWarning) : base(isWarning) {
		}

		protected override bool IsValid(string item) {
			// Both null and "" fail; a string of only spaces passes here and is caught by the
			// whitespace validators.
			return !string.IsNullOrEmpty(item);
		}

		protected override Exception CreateValidationError(string item) {
			return new ValidationException(Resources.StringShouldNotBeEmpty);
		}
	}

	/// <summary>
	/// Validation that string does not start with space (tab) char.
	/// </summary>
	public class StringDoesNotStartWithSpaceValidator : SimpleValidator<string> {
		static StringDoesNotStartWithSpaceValidator warningSingleton = new StringDoesNotStartWithSpaceValidator(true);
		static StringDoesNotStartWithSpaceValidator failSingleton = new StringDoesNotStartWithSpaceValidator(false);

		public static StringDoesNotStartWithSpaceValidator Warning {
			get { return warningSingleton; }
		}

		public static StringDoesNotStartWithSpaceValidator Fail {
			get { return failSingleton; }
		}

		private StringDoesNotStartWithSpaceValidator(bool isWarning) : base(isWarning) {
		}

		protected override bool IsValid(string item) {
			// Any whitespace character in the first position fails, such as " a" or "\ta"; ""
			// passes, and a null item makes Regex.IsMatch throw ArgumentNullException.
			return !Regex.IsMatch(item, @"^\s.*");
		}

		protected override Exception CreateValidationError(string item) {
			return new ValidationException(Resources.StringShouldNotStartWithSpace);
		}
	}

	/// <summary>
	/// Validation that string does not end with space (tab) char.
	/// </summary>
	public class StringDoesNotEndWithSpaceValidator : SimpleValidator<string> {
		static StringDoesNotEndWithSpaceValidator warningSingleton = new StringDoesNotEndWithSpaceValidator(true);
		static StringDoesNotEndWithSpaceValidator failSingleton = new StringDoesNotEndWithSpaceValidator(false);

		public static StringDoesNotEndWithSpaceValidator Warning {
			get { return warningSingleton; }
		}

		public static StringDoesNotEndWithSpaceValidator Fail {
			get { return failSingleton; }
		}

		private StringDoesNotEndWithSpaceValidator(bool isWarning) : base(isWarning) {
		}

		protected override bool IsValid(string item) {
			// Any whitespace character in the last position fails, such as "a " or "a\t"; ""
			// passes, and a null item makes Regex.IsMatch throw ArgumentNullException.
			return !Regex.IsMatch(item, @".*\s$");
		}

		protected override Exception CreateValidationError(string item) {
			return new ValidationException(Resources.StringShouldNotEndOnSpace);
		}
	}
}
