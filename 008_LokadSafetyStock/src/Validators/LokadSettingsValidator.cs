using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Validators {
	/// <summary>
	/// Validator for different settings in account. It checks the username, password, wsdlUrl and prefix
	/// of <see cref="ILokadSettings"/> implementation.
	/// </summary>
	internal class LokadSettingsValidator : IValidator<ILokadSettings, LokadSettingsValidationResult> {
		/// <summary>
		/// Method for veryfing given ILokadSettings model.
		/// </summary>
		/// <param name="lokadSettings">Settings to check.</param>
		/// <returns>Result for validation task.</returns>
		public LokadSettingsValidationResult Validate(ILokadSettings lokadSettings) {
			var wsdlUrlString = "";

			if (lokadSettings.WsdlUrl != null) {
				wsdlUrlString = lokadSettings.WsdlUrl.OriginalString;
			}

			return new LokadSettingsValidationResult(
				StringIsNotEmptyValidator.Fail.Validate(lokadSettings.LokadUsername),
				StringIsNotEmptyValidator.Fail.Validate(lokadSettings.LokadPassword),
				StringIsNotEmptyValidator.Fail.Validate(wsdlUrlString),
				StringIsNotEmptyValidator.Fail.Validate(lokadSettings.Prefix),
				StringIsNotEmptyValidator.Fail.Validate(lokadSettings.TaskName)
			);
		}
	}

	/// <summary>
	/// Result of validation of <see cref="LokadSettingsValidator"/>.
	/// </summary>
	public class LokadSettingsValidationResult : CompositeValidationResult {
		/// <summary>
		/// String with username.
		/// </summary>
		private readonly ValidationResultBase username;
		/// <summary>
		/// String with password.
		/// </summary>
		private readonly ValidationResultBase password;
		/// <summary>
		/// String with wsdl url.
		/// </summary>
		private readonly ValidationResultBase wsdlUrl;
		/// <summary>
		/// String with prefix.
		/// </summary>
		private readonly ValidationResultBase prefix;
		/// <summary>
		/// String with task name.
		/// </summary>
		private readonly ValidationResultBase taskName;

		/// <summary>
		/// Creates new instance of the <see cref="LokadSettingsValidationResult"/>
		/// class.
		/// </summary>
		/// <param name="username">String with username.</param>
		/// <param name="password">String with password.</param>
		/// <param name="wsdlUrl">String with wsdl</param>
		/// <param name="prefix">String with prefix.</param>
		/// <param name="taskName">String with task name.</param>
		internal LokadSettingsValidationResult(ValidationResultBase username, ValidationResultBase password, ValidationResultBase wsdlUrl, ValidationResultBase prefix, ValidationResultBase taskName)
			: base(new[] {
				       username,
				       password,
				       wsdlUrl,
				       prefix,
				       taskName
			       }
			) {
			this.username = username;
			this.password = password;
			this.wsdlUrl = wsdlUrl;
			this.prefix = prefix;
			this.taskName = taskName;
		}

		/// <summary>
		/// Gets validation result for username.
		/// </summary>
		/// <value>Validation result for username.</value>
		public ValidationResultBase Username {
			get { return username; }
		}

		/// <summary>
		/// Gets validation result for password.
		/// </summary>
		/// <value>Validation result for password.</value>
		public ValidationResultBase Password {
			get { return password; }
		}

		/// <summary>
		/// Gets validation result for wsdl url.
		/// </summary>
		/// <value>Validation result for wsdl url.</value>
		public ValidationResultBase WsdlUrl {
			get { return wsdlUrl; }
		}

		/// <summary>
		/// Gets validation result for prefix.
		/// </summary>
		/// <value>Validation result for prefix.</value>
		public ValidationResultBase Prefix {
			get { return prefix; }
		}

		/// <summary>
		/// Gets validation result for task name.
		/// </summary>
		/// <value>Validation result for task name.</value>
		public ValidationResultBase TaskName {
			get { return taskName; }
		}
	}
}
