/*
 * Defines reusable single-value checks that report a ValidationResultBase instead of throwing. The
 * abstract SimpleValidator supplies Validate: it calls the subclass's IsValid and returns the
 * shared Success result when that holds. Otherwise it asks CreateValidationError for an exception
 * and wraps it as a warning or a failure, depending on the flag fixed at construction. The
 * concrete validators cover numeric ranges and lower bounds, and null, empty or space-edged
 * strings. The null and string validators expose only two prebuilt instances, Warning and Fail,
 * through private constructors.
 */
using System;
using System.Globalization;

namespace Lokad.SafetyStock.Common
{
    /// <summary>
    /// Subclasses supply only IsValid and, optionally, a more specific error; the mapping from a
    /// failed check to a result status stays here.
    /// </summary>
    public abstract class SimpleValidator<T>: IValidator<T,ValidationResultBase>
    {
        /// <summary>
        /// Chooses the severity of a failed check: true yields a Warning result, false a Fail
        /// result; it never affects IsValid itself.
        /// </summary>
        private readonly bool isWarning;

        protected SimpleValidator(bool isWarning)
        {
            this.isWarning = isWarning;
        }

        protected abstract bool IsValid(T item);

        /// <summary>
        /// The parameterless constructor chains to false, so subclasses that use it report Fail
        /// results.
        /// </summary>
        protected SimpleValidator() : this(false)
        {
            
        }

        public ValidationResultBase Validate(T item)
        {
            if (IsValid(item))
            {
                return ValidationResultBase.Success;
            }

            // The exception is built only for invalid items, so the valid path creates nothing; it
            // is stored in the returned result, not thrown.
            var error = CreateValidationError(item);

            if (isWarning)
            {
                return ValidationResultBase.CreateWarning(error);
            }
   
            return ValidationResultBase.CreateFailed(error);
        }

        protected virtual Exception CreateValidationError(T item)
        {
            // The default message uses the invariant culture and the item's ToString, or the text
            // (null) when the item is null, so a null value still produces a message.
            return new ValidationException(
                string.Format(CultureInfo.InvariantCulture,
                              "Validation of {0} is not success",
                              item != null ? item.ToString() : "(null)"));
        }
    }

    public class DoubleRangeValidator : SimpleValidator<double>
    {
        /// <summary>
        /// Defaults to true. The three-argument constructor leaves it so, while the four-argument
        /// one chains to it and then overwrites it, since the field initializer runs before the
        /// chained constructor body.
        /// </summary>
        private readonly bool inclusive = true;

        private readonly double min;
        private readonly double max;
        
        public DoubleRangeValidator(bool isWarning, double min, double max) : base(isWarning)
        {
            this.min = min;
            this.max = max;
        }

        public DoubleRangeValidator(bool isWarning, double min, double max, bool inclusive)
            : this(isWarning, min, max)
        {
            this.inclusive = inclusive;
        }

        /// <summary>
        /// Inclusive accepts the bounds themselves: with min 0 and max 1, the value 1.0 passes when
        /// inclusive but fails when exclusive. Any comparison with NaN is false, so NaN fails both
        /// modes.
        /// </summary>
        protected override bool IsValid(double item)
        {
            if (inclusive)
            {
                return min <= item && item <= max;
            }
            else
            {
                return min < item && item < max;
            }
        }

        protected override Exception CreateValidationError(double item)
        {
            // Picks the inclusive or exclusive resource text and fills it with min and max as
            // format arguments; the rejected value itself is not part of the message.
            var message = string.Format(CultureInfo.InvariantCulture,
                inclusive ? Properties.Resources.DoubleShouldBeInRangeInclusive : Properties.Resources.DoubleShouldBeInRangeExclusive, min, max);

            return new ValidationException(message);
        }
    }

    public class DoubleGreaterThanValidator : SimpleValidator<double>
    {
        private readonly bool inclusive = true;

        private readonly int threshold;

        public DoubleGreaterThanValidator(bool isWarning, int threshold, bool inclusive)
            : base(isWarning)
        {
            this.threshold = threshold;
            this.inclusive = inclusive;
        }

        /// <summary>
        /// Lower bound only: with threshold 5, the value 5.0 passes when inclusive and fails when
        /// not, and there is no upper limit.
        /// </summary>
        protected override bool IsValid(double item)
        {
            if (inclusive)
            {
                return threshold <= item;
            }
            else
            {
                return threshold < item;
            }
        }

        /// <summary>
        /// The message reports only the threshold, formatted with the invariant culture.
        /// </summary>
        protected override Exception CreateValidationError(double item)
        {
            var message = string.Format(CultureInfo.InvariantCulture,
                inclusive ? Properties.Resources.DoubleShouldBeGreaterThanInclusive : Properties.Resources.DoubleShouldBeGreaterThanExclusive, threshold);

            return new ValidationException(message);
        }
    }


    public class Int32RangeValidator : SimpleValidator<Int32>
    {
        private readonly int min;
        private readonly int max;

        public Int32RangeValidator(bool isWarning, int min, int max) : base(isWarning)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Always inclusive at both ends: with min 1 and max 10, both 1 and 10 pass, while 0 and 11
        /// fail.
        /// </summary>
        protected override bool IsValid(int item)
        {
            return min <= item && item <= max;
        }

        protected override Exception CreateValidationError(int item)
        {
            // Uses a single resource text, since this validator has no exclusive mode.
            var message = string.Format(CultureInfo.InvariantCulture, Properties.Resources.IntShouldBeInRange, min, max);
            return new ValidationException(message);
        }
    }

    public class Int32GreaterThanValidator : SimpleValidator<Int32>
    {
        private readonly bool inclusive = true;

        private readonly int threshold;

        public Int32GreaterThanValidator(bool isWarning, int threshold, bool inclusive)
            : base(isWarning)
        {
            this.threshold = threshold;
            this.inclusive = inclusive;
        }

        /// <summary>
        /// Same rule as the double version, over int: threshold 0 with inclusive false rejects 0
        /// and accepts 1.
        /// </summary>
        protected override bool IsValid(int item)
        {
            if (inclusive)
            {
                return threshold <= item;
            }
            else
            {
                return threshold < item;
            }
        }

        protected override Exception CreateValidationError(int item)
        {
            var message = string.Format(CultureInfo.InvariantCulture,
                inclusive ? Properties.Resources.IntShouldBeGreaterThanInclusive : Properties.Resources.IntShouldBeGreaterThanExclusive, threshold);

            return new ValidationException(message);
        }
    }

    /// <summary>Ensures that item is not null</summary>
    public class IsNotNullValidator<T> : SimpleValidator<T> where T : class
    {
        /// <summary>
        /// Each closed generic type, such as IsNotNullValidator&lt;string&gt;, gets its own pair of
        /// static instances; the private constructor means no others can be created.
        /// </summary>
        static readonly IsNotNullValidator<T> warningSingleton = new IsNotNullValidator<T>(true);
        static readonly IsNotNullValidator<T> failSingleton = new IsNotNullValidator<T>(false);

        /// <summary>Some validator with warning result</summary>
        public static IsNotNullValidator<T> Warning { get { return warningSingleton; } }

        /// <summary>Some validator with failed result</summary>
        public static IsNotNullValidator<T> Fail { get { return failSingleton; } }

        private IsNotNullValidator(bool isWarning)
            : base(isWarning)
        {
        }

        /// <summary>Checks whether item is not null</summary>
        protected override bool IsValid(T item)
        {
            return null != item;
        }

        /// <summary>
        /// Gets exception that will correspond with the validation status
        /// </summary>
        protected override Exception CreateValidationError(T item)
        {
            return new ValidationException(Properties.Resources.ShouldBeNotNull);
        }

        
    }

    /// <summary>Ensures that string is not null or empty</summary>
    public class StringIsNotEmptyValidator : SimpleValidator<string>
    {
        static readonly StringIsNotEmptyValidator warningSingleton = new StringIsNotEmptyValidator(true);
        static readonly StringIsNotEmptyValidator failSingleton = new StringIsNotEmptyValidator(false);

        /// <summary>Some validator with warning result</summary>
        public static StringIsNotEmptyValidator Warning { get { return warningSingleton; } }

        /// <summary>Some validator with failed result</summary>
        public static StringIsNotEmptyValidator Fail { get { return failSingleton; } }

        private StringIsNotEmptyValidator(bool isWarning)
            : base(isWarning)
        {
        }

        /// <summary>Checks whether string is not null or empty</summary>
        protected override bool IsValid(string item)
        {
            // Rejects both null and the empty string; a string of only spaces passes here, and the
            // space validators below reject it.
            return !string.IsNullOrEmpty(item);
        }

        /// <summary>
        /// Gets exception that will correspond with the validation status
        /// </summary>
        protected override Exception CreateValidationError(string item)
        {
            return new ValidationException(Properties.Resources.StringShouldNotBeEmpty);
        }

       
    }

    public class StringDoesNotStartWithSpaceValidator : SimpleValidator<string>
    {
        static readonly StringDoesNotStartWithSpaceValidator warningSingleton = new StringDoesNotStartWithSpaceValidator(true);
        static readonly StringDoesNotStartWithSpaceValidator failSingleton = new StringDoesNotStartWithSpaceValidator(false);

        /// <summary>
        /// Callers pick severity by choosing the Warning or Fail instance, since the constructor is
        /// private.
        /// </summary>
        public static StringDoesNotStartWithSpaceValidator Warning { get { return warningSingleton; } }
        public static StringDoesNotStartWithSpaceValidator Fail { get { return failSingleton; } }

        StringDoesNotStartWithSpaceValidator(bool isWarning) : base(isWarning)
        {
                
        }

        protected override bool IsValid(string item)
        {
            // The pattern matches when the first character is any character Regex treats as \s,
            // tabs included; for example " abc" is rejected and "abc " is accepted.
            return !System.Text.RegularExpressions.Regex.IsMatch(item, @"^\s.*");
        }

        protected override Exception CreateValidationError(string item)
        {
            return new ValidationException(Properties.Resources.StringShouldNotStartWithSpace);
        }
    }

    public class StringDoesNotEndWithSpaceValidator : SimpleValidator<string>
    {
        static readonly StringDoesNotEndWithSpaceValidator warningSingleton = new StringDoesNotEndWithSpaceValidator(true);
        static readonly StringDoesNotEndWithSpaceValidator failSingleton = new StringDoesNotEndWithSpaceValidator(false);

        public static StringDoesNotEndWithSpaceValidator Warning { get { return warningSingleton; } }
        public static StringDoesNotEndWithSpaceValidator Fail { get { return failSingleton; } }

        StringDoesNotEndWithSpaceValidator(bool isWarning)
            : base(isWarning)
        {

        }

        protected override bool IsValid(string item)
        {
            // The pattern matches when the string ends with a whitespace character, so "abc " and
            // a string ending in a tab are rejected, while " abc" passes.
            return !System.Text.RegularExpressions.Regex.IsMatch(item, @".*\s$");
        }

        protected override Exception CreateValidationError(string item)
        {
            return new ValidationException(Properties.Resources.StringShouldNotEndOnSpace);
        }
    }

}
