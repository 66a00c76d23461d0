using System;

namespace Lokad.SafetyStock.Common
{
    /// <summary>
    /// Base type for validation result 
    /// </summary>
    public abstract class ValidationResultBase
    {
        /// <summary>
        /// One shared instance is enough because a success carries no error. Create(Success, ...)
        /// returns this same object and drops the error it is given.
        /// </summary>
        static readonly ValidationResultBase successSingleton = new ValidationSuccess();

        /// <summary>
        /// Gets the status of validation (success, failed or warning)
        /// </summary>
        public abstract ValidationStatus Status { get; }

        /// <summary>
        /// True only if validation completed with success status
        /// </summary>
        public bool IsSuccess
        {
            get { return ValidationStatus.Success == Status; }
        }

        /// <summary>
        /// True if validation has warning status, return false if it is successful or it is failed
        /// </summary>
        public bool IsWarning
        {
            get { return ValidationStatus.Warning == Status; }
        }

        /// <summary>
        /// True if validation failed, it is not equal to !IsSuccess
        /// </summary>
        public bool IsFail
        {
            // A warning is neither success nor fail, so IsFail is not the same as !IsSuccess.
            // Exactly one of the three flags is true.
            get { return ValidationStatus.Fail == Status; }
        }

        /// <summary>
        /// Returns the successfull validation singleton
        /// </summary>
        public static ValidationResultBase Success
        {
            get { return successSingleton; }
        }

        /// <summary>
        /// Creates some validation warning, with specified inner exception that
        /// describes problem
        /// </summary>
        /// <param name="error">Inner exception</param>
        /// <returns>Validation result with warning status</returns>
        public static ValidationResultBase CreateWarning(Exception error)
        {
            return new ValidationWarning(error);
        }

        /// <summary>
        /// Creates some validation fail, with specified inner exception that
        /// describes problem
        /// </summary>
        /// <param name="error">Inner exception</param>
        /// <returns>Validation result with failed status</returns>
        public static ValidationResultBase CreateFailed(Exception error)
        {
            return new ValidationFail(error);
        }

        /// <summary>
        /// Creates some validation result with specified status and error
        /// </summary>
        /// <param name="status">Status of the validation result</param>
        /// <param name="error">Error that caused such status</param>
        /// <returns>Validation result</returns>
        public static ValidationResultBase Create(ValidationStatus status, Exception error)
        {
            // A warning or fail gets a new object holding the given error. Success always returns
            // the shared instance.
            switch (status)
            {
                case ValidationStatus.Success:
                    return Success;
                case ValidationStatus.Warning:
                    return new ValidationWarning(error);
                case ValidationStatus.Fail:
                    return new ValidationFail(error);
                default:
                    // Reached only for a value cast from an int outside the three named members,
                    // such as (ValidationStatus)3.
                    throw new ArgumentException("Invalid validation status value", "status");
            }
        }

        /// <summary>
        /// Gets exception that was thrown for given validation result or null if validation
        /// completed with success status.
        /// </summary>
        /// <exception cref="NotSupportedException">For non failed and non warning results</exception>
        public virtual Exception Exception
        {
            // Every result class in this file overrides this. Success returns null, while a
            // warning or fail returns the error it was built with.
            get { throw new NotSupportedException("This property must be inherited to be supported."); }
        }

        /// <summary>
        /// The nested result classes are private, so outside code gets them only through Success,
        /// CreateWarning, CreateFailed and Create.
        /// </summary>
        class ValidationSuccess : ValidationResultBase
        {
            protected internal ValidationSuccess()
            {
            }

            public override ValidationStatus Status
            {
                get { return ValidationStatus.Success; }
            }

            public override Exception Exception
            {
                get { return null; }
            }
        }

        class ValidationWarning : ValidationResultBase
        {
            readonly Exception error;

            /// <summary>
            /// The error is stored as given and null is not rejected, so Exception can return null
            /// for a warning or fail.
            /// </summary>
            internal ValidationWarning(Exception error)
            {
                this.error = error;
            }

            public override ValidationStatus Status
            {
                get { return ValidationStatus.Warning; }
            }

            public override Exception Exception
            {
                get { return error; }
            }
        }

        class ValidationFail : ValidationResultBase
        {
            readonly Exception error;

            internal ValidationFail(Exception error)
            {
                this.error = error;
            }

            public override ValidationStatus Status
            {
                get { return ValidationStatus.Fail; }
            }


            public override Exception Exception
            {
                get { return error; }
            }
        }
    }
}
