/*
 * Checks that each of the five Lokad settings is non-empty, using the failing rather than the
 * warning check, and returns the results in the order LokadSettingsValidationResult expects.
 */
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Validators
{
	internal class LokadSettingsValidator :  IValidator<ILokadSettings, LokadSettingsValidationResult>
	{
		public LokadSettingsValidationResult Validate(ILokadSettings lokadSettings)
		{
			// A null URL becomes an empty string, so it fails the emptiness check instead of
			// throwing when OriginalString is read.
			var wsdlUrl = "";
			if (lokadSettings.WsdlUrl != null)
				wsdlUrl = lokadSettings.WsdlUrl.OriginalString;

			return new LokadSettingsValidationResult(
				StringIsNotEmptyValidator.Fail.Validate(lokadSettings.UserName),
				StringIsNotEmptyValidator.Fail.Validate(lokadSettings.UserPassword),
				StringIsNotEmptyValidator.Fail.Validate(wsdlUrl),
                StringIsNotEmptyValidator.Fail.Validate(lokadSettings.Prefix),
		        StringIsNotEmptyValidator.Fail.Validate(lokadSettings.TaskName)
				);
		}
	}
}
