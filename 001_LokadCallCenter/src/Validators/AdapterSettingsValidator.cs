/*
 * Checks that a call logs adapter's connection string is not empty and returns that result wrapped
 * in a composite, which also exposes the connection string result by name.
 */
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	internal class AdapterSettingsValidator : IValidator<CallLogsAdapterSettings, AdapterSettingsValidationResult>
	{
		public AdapterSettingsValidationResult Validate(CallLogsAdapterSettings adapterSettings)
		{
			ValidationResultBase connectionString = StringIsNotEmptyValidator.Fail.Validate(adapterSettings.ConnectionString);

			return new AdapterSettingsValidationResult(connectionString);
		}
	}

	public class AdapterSettingsValidationResult : CompositeValidationResult
	{
		ValidationResultBase connectionString;

		/// <summary>
		/// The single connection string result is both the composite's only member and the value of
		/// ConnectionString.
		/// </summary>
		internal AdapterSettingsValidationResult(ValidationResultBase connectionString)
			: base(new[] {connectionString})
		{
			this.connectionString = connectionString;
		}

		public ValidationResultBase ConnectionString
		{
			get { return this.connectionString; }
		}
	}
}
