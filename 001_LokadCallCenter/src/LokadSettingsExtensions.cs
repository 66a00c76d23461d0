/*
 * Builds service clients from stored settings: a forecasting client from the password and WSDL
 * URL, and an API connector over a connection that also carries the user name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lokad.Api;
using Lokad.CallCenter.Async;
using Lokad.Forecasting.Client;

namespace Lokad.CallCenter
{
	public static class LokadSettingsExtensions
	{
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static ForecastingClient GetClient(this ILokadSettings settings)
		{
			string url = settings.WsdlUrl.ToString();
			return new ForecastingClient(settings.UserPassword, url);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static ILokadService GetConnector(this ILokadSettings settings)
		{
			ServiceConnection serviceConnection = GetConnection(settings);
			return ServiceFactory.GetConnector(serviceConnection);
		}

		public static ServiceConnection GetConnection(this ILokadSettings settings)
		{
			// The connection targets TimeSeries2.asmx; a URL that does not contain TimeSeries.asmx
			// passes through unchanged.
			string server = settings.WsdlUrl.ToString().Replace("TimeSeries.asmx", "TimeSeries2.asmx");
			var uri = new Uri(server);
			return new ServiceConnection(settings.UserName, settings.UserPassword, uri);
		}
	}
}
