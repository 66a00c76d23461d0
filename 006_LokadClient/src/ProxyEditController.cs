/*
 * Defines an immutable proxy connection model, a validation rule for it, and a controller that
 * binds an optional connection to an edit view and returns the view's validated result. The
 * constructor wires the view's auto-configure request to the proxy server read from the current
 * user's Windows Internet Settings registry key.
 */
using System;
using Guidelines;
using Lokad.Diagnostics;
using Lokad.Quality;
using Lokad.Rules;
using Microsoft.Win32;

namespace Lokad.Client
{
	/// <summary>Configuration for connection to the proxy endpoint</summary>
	[Model, Immutable]
	public sealed class ProxyConnection : IEquatable<ProxyConnection>
	{
		public readonly string Username;
		public readonly string Password;
		public readonly string Server;

		public ProxyConnection(string username, string password, string server)
		{
			Username = username;
			Password = password;
			Server = server;
		}

		bool IEquatable<ProxyConnection>.Equals(ProxyConnection other)
		{
			// This is an explicit interface implementation and Equals(object) is not overridden,
			// so only calls through an IEquatable<ProxyConnection> reference compare the three
			// fields.
			return Username.Equals(other.Username)
				   && Password.Equals(other.Password)
				   && Server.Equals(other.Server);
		}
	}

	[RuleSet]
	public static class ProxyConnectionIs
	{
		public static readonly Rule<ProxyConnection> Valid = ValidImplementation;

		static void ValidImplementation(ProxyConnection connection, IScope scope)
		{
			scope.Validate(() => connection.Server, StringIs.ValidServerConnection);
			// A username is required only when a password is set; an empty password leaves the
			// username unchecked.
			if (!string.IsNullOrEmpty(connection.Password))
			{
				scope.Validate(() => connection.Username, StringIs.NotEmpty);
			}
		}
	}


	/// <summary>
	/// Controller for editing the proxy endpoint configuration
	/// </summary>
	[Controller]
	public sealed class ProxyEditController
	{
		readonly IProxyEditView _view;

		public ProxyEditController(IProxyEditView view)
		{
			_view = view;
			// The view supplies a callback, and the controller answers it with the system proxy or
			// an empty string.
			_view.AutoConfigureClick += action => action(GetSystemProxy());
		}

		public Result<Maybe<ProxyConnection>> EditProxy(Maybe<ProxyConnection> value)
		{
			_view.BindModel(value);
			return _view.GetModel(ProxyConnectionIs.Valid);
		}

		internal static string GetSystemProxy()
		{
			try
			{
				using (var proxy = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings"))
				{
					if (proxy != null)
					{
						var value = proxy.GetValue("ProxyEnable");
						if (value is int)
						{
							// A ProxyEnable value of 0 returns empty; a missing or non-integer
							// value falls through to reading ProxyServer.
							if (0 == (int) value)
							{
								return string.Empty;
							}
						}

						return proxy.GetValue("ProxyServer") as string;
					}
				}
			}
			catch (Exception ex)
			{
				// Registry failures are counted and swallowed, and the method ends in the
				// empty-string fallback.
				ExceptionCounters.Default.Add(ex);
			}
			return string.Empty;
		}
	}
}
