/*
 * Converts between a ServiceConnection and the settings object. Copy writes the endpoint, user
 * name and password into WsdlUrl, UserName and UserPassword, and ToConnection builds a connection
 * from those same three values.
 */
using Lokad.Api;

namespace Lokad.CallCenter
{
    public static class SettingsOperations
    {
        public static void Copy(ServiceConnection source, ILokadSettings destination)
        {
            destination.WsdlUrl = source.Endpoint;
            destination.UserName = source.Username;
            destination.UserPassword = source.Password;
        }

        public static ServiceConnection ToConnection(this ILokadSettings settings)
        {
            return new ServiceConnection(settings.UserName, settings.UserPassword, settings.WsdlUrl);
        }
    }
}
