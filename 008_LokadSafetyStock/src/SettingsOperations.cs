using Lokad.Api.Legacy;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Maps the wizard's connection (API key as password, endpoint) onto the settings the works read.
	/// </summary>
	public static class SettingsOperations
	{
		public static void Copy(ServiceConnection source, ILokadSettings destination)
		{
			destination.WsdlUrl = source.Endpoint;
			destination.LokadUsername = source.Username;
			destination.LokadPassword = source.Password;
		}

		public static ServiceConnection ToConnection(this ILokadSettings settings)
		{
			return new ServiceConnection(settings.LokadUsername, settings.LokadPassword, settings.WsdlUrl);
		}
	}
}
