using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Validators {
	/// <summary>
	/// Validator for <see cref="InventoryAdapterSettings"/> implementation.
	/// </summary>
	internal class AdapterSettingsValidator : IValidator<InventoryAdapterSettings, AdapterSettingsValidationResult> {
		public AdapterSettingsValidationResult Validate(InventoryAdapterSettings adapterSettings) {
			return new AdapterSettingsValidationResult(
				StringIsNotEmptyValidator.Fail.Validate(adapterSettings.ConnectionString)
			);
		}
	}

	/// <summary>
	/// Result of validation of <see cref="AdapterSettingsValidator"/>.
	/// </summary>
	public class AdapterSettingsValidationResult : CompositeValidationResult {
		/// <summary>
		/// String with connection string.
		/// </summary>
		private ValidationResultBase connectionString;

		/// <summary>
		/// Creates new instance of the <see cref="AdapterSettingsValidationResult"/>
		/// class.
		/// </summary>
		/// <param name="connectionString">String with connection string.</param>
		internal AdapterSettingsValidationResult(ValidationResultBase connectionString)
			: base(new[] {
				       connectionString
			       }
			) {
			this.connectionString = connectionString;
		}

		/// <summary>
		/// Gets validation result for connection string.
		/// </summary>
		/// <value>Validation result for connection string.</value>
		public ValidationResultBase ConnectionString {
			get { return connectionString; }
		}
	}
}
