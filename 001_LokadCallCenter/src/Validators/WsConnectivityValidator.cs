/*
 * Checks Lokad settings by calling the web service: IsValid points the shared TimeSeries client at
 * the configured URL and credentials and asks whether they authenticate. A WebException message is
 * kept, and CreateValidationError uses it, or the invalid-credentials text when none was stored,
 * so it relies on IsValid having just run.
 */
using System;
using System.Net;
using Lokad.CallCenter.Common;
using Lokad.Web.Services;

namespace Lokad.CallCenter.Validators
{
	internal class WsConnectivityValidator : SimpleValidator<ILokadSettings>
	{
	    internal const string InvalidCredentials = "Invalid user name or password.";

	    internal readonly TimeSeries timeSeries;

		internal string message;

        public WsConnectivityValidator(TimeSeries timeSeries)
            : base(false)
        {
            this.timeSeries = timeSeries;
        }

	    protected override bool IsValid(ILokadSettings item)
		{
			// Cleared first, so a message from an earlier failed call cannot appear in this
			// result.
			message = null;

            // These assignments stay on the shared client after validation finishes.
            timeSeries.AuthHeaderValue = new AuthHeader(item.UserName, item.UserPassword);

            timeSeries.Url = item.WsdlUrl.ToString();

			try
			{
                return timeSeries.IsAuthenticated();
			}
			catch (WebException e)
			{
				message = e.Message;
				return false;
			}
		}

	    protected override Exception CreateValidationError(ILokadSettings item)
	    {
	        if (string.IsNullOrEmpty(message))
                message = InvalidCredentials;

            return new ValidationException(message);
	    }
	}
}
