// Stands in for the legacy part of the forecasting service's client library (Lokad.Api.Legacy): the account
// the Safety Stock wizard yields and the rule that checks it.
using System;
using Lokad.Rules;

namespace Lokad.Api.Legacy
{
	/// <summary>
	/// The account the wizard yields: a login, the API key carried as password, and the endpoint.
	/// </summary>
	[Serializable]
	public sealed class ServiceConnection
	{
		public ServiceConnection(string username, string password, Uri endpoint)
		{
			Username = username;
			Password = password;
			Endpoint = endpoint;
		}

		public string Username { get; private set; }
		public string Password { get; private set; }
		public Uri Endpoint { get; private set; }
	}

	public static class ApiRules
	{
		/// <summary>
		/// An API key and an absolute endpoint.
		/// </summary>
		public static void ValidConnection(ServiceConnection connection, IScope scope)
		{
			scope.Validate(() => connection.Password, StringIs.NotEmpty);
			scope.Validate(() => connection.Endpoint, (uri, s) =>
				{
					if (uri == null || !uri.IsAbsoluteUri)
						s.Error("An absolute address is expected.");
				});
		}
	}
}
