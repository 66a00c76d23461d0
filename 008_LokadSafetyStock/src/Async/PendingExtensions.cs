/*
 * Builds a forecasting client from the stored password and the service URL as text.
 */
using System.Diagnostics.CodeAnalysis;

using Lokad.Forecasting.Client;

namespace Lokad.SafetyStock.Async
{
	public static class PendingExtensions
	{
		public static ForecastingClient GetClient(this ILokadSettings settings)
		{
			string peerUrl = settings.WsdlUrl.ToString();
			return new ForecastingClient(settings.LokadPassword, peerUrl);
		}
	}
}
