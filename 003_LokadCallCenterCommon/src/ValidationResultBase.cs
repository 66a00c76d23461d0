using System;

namespace Lokad.CallCenter.Common {
	/// <summary>
	/// Common validation result. Encapsulates status and message.
	/// </summary>
	/// <remarks>Class is abstract to be inherited with different statuses
	/// and messages templates.</remarks>
	public abstract class ValidationResultBase {
		#region Singletons

		/// <summary>
		/// Success carries no per-call data, so one shared instance serves every caller; compare by
		/// Status, not by reference, since Create may also return this instance.
		/// </summary>
		static ValidationResultBase successSingleton = new ValidationSuccess();

		class ValidationSuccess : ValidationResultBase {
			protected internal ValidationSuccess() {
			}

			public override ValidationStatus Status {
				get { return ValidationStatus.Success; }
			}

			/// <summary>
			/// A success has no error, so this returns null instead of throwing like the base
			/// property.
			/// </summary>
			public override Exception Exception
			{
				get { return null; }
			}
		}

		class ValidationWarning : ValidationResultBase {
			readonly Exception error;

			/// <summary>
			/// The error is stored as given; null is not rejected here.
			/// </summary>
			internal ValidationWarning(Exception error) {
				this.error = error;
			}

			public override ValidationStatus Status {
				get { return ValidationStatus.Warning; }
			}

			public override Exception Exception
			{
				get { return error; }
			}
		}

		class ValidationFail : ValidationResultBase {
			readonly Exception error;

			internal ValidationFail(Exception error) {
				this.error = error;
			}

			public override ValidationStatus Status {
				get { return ValidationStatus.Fail; }
			}

			public override Exception Exception
			{
				get { return error; }
			}
		}
		#endregion

		public abstract ValidationStatus Status { get; }

		public bool IsSuccess {
			get { return ValidationStatus.Success == Status; }
		}

		public bool IsWarning {
			get { return ValidationStatus.Warning == Status; }
		}

		public bool IsFail {
			get { return ValidationStatus.Fail == Status; }
		}

		public static ValidationResultBase Success {
			get { return successSingleton; }
		}

		/// <summary>
		/// Creates the warning validation result.
		/// </summary>
		/// <param name="error">The validation error.</param>
		public static ValidationResultBase CreateWarning(Exception error) {
			return new ValidationWarning(error);
		}

		/// <summary>
		/// Creates the fail validation result.
		/// </summary>
		/// <param name="error">The validation error.</param>
		public static ValidationResultBase CreateFailed(Exception error) {
			return new ValidationFail(error);
		}

		/// <summary>
		/// Success ignores error and returns the shared instance. Any other value, such as a cast
		/// integer outside the enum, throws ArgumentException.
		/// </summary>
		public static ValidationResultBase Create(ValidationStatus status, Exception error) {
			switch (status) {
				case ValidationStatus.Success:
					return Success;
				case ValidationStatus.Warning:
					return new ValidationWarning(error);
				case ValidationStatus.Fail:
					return new ValidationFail(error);
				default:
					throw new ArgumentException("Invalid validation status value", "status");
			}
		}

		/// <summary>
		/// Throws exception indicating that property must be inherited.
		/// </summary>
		public virtual Exception Exception
		{
			// Every nested result overrides this, so it only throws for a subclass that does not,
			// such as CompositeValidationResult.
			get { throw new NotSupportedException("This property must be inherited to be supported."); }
		}
	}
}
