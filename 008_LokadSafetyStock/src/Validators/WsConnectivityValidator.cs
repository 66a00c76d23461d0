using System.Net;
using Lokad.SafetyStock.Common;
using Lokad.Web.Services;

namespace Lokad.SafetyStock.Validators {
	/// <summary>
	/// Validator for <see cref="ILokadSettings"/> implementation. It tries to create
	/// new <see cref="TimeSeries"/> object and call method <see cref="TimeSeries.IsAuthenticated"/>
	/// to check and confirm the account credentials.
	/// </summary>
	internal class WsConnectivityValidator : SimpleValidator<ILokadSettings> {
		// Error message

		/// <summary>
		/// Constant that indicates "Invalid user name or password." error message.
		/// </summary>
		internal const string InvalidCredentials = "Invalid user name or password.";

		/// <summary>
		/// Object to communicate with TMW.
		/// </summary>
		internal readonly TimeSeries timeSeries;

		/// <summary>
		/// Authentication error message: <see cref="InvalidCredentials"/>
		/// or the message of the web exception raised while connecting.
		/// </summary>
		internal string message;

		/// <summary>
		/// Creates new instance of the <see cref="WsConnectivityValidator"/>
		/// class.
		/// </summary>
		/// <param name="timeSeries">Object to communicate with TMW.</param>
		public WsConnectivityValidator(TimeSeries timeSeries) : base(false) {
			// Settting dependencies
			this.timeSeries = timeSeries;
		}

		/// <summary>
		/// Returns true if connection to account is possible.
		/// </summary>
		/// <param name="item">Input item to check validness for.</param>
		/// <returns>Whether item is valid.</returns>
		protected override bool IsValid(ILokadSettings item) {
			// Reseting message
			message = null;
			// Setting authentication information
			timeSeries.AuthHeaderValue = new AuthHeader(item.LokadUsername, item.LokadPassword);
			// Setting URL to communicate
			timeSeries.Url = item.WsdlUrl.ToString();
			try {
				// Checking whether authentication is possible
				return timeSeries.IsAuthenticated();
			} catch (WebException e) {
				// Setting status
				message = e.Message;
				return false;
			}
		}

		/// <summary>
		/// Creates validation exception that will wrap error message.
		/// </summary>
		/// <param name="item">Input item to check validness for.</param>
		/// <returns>Validation exception that will wrap error message.</returns>
		protected override System.Exception CreateValidationError(ILokadSettings item) {
			// message has not been set if the authentication check returned false
			// without a web exception
			if (string.IsNullOrEmpty(message)) {
				// Setting error as 'Invalid user name or password.'.
				message = InvalidCredentials;
			}
			return new ValidationException(message);
		}
	}
}
