using System;
using System.Configuration;
using System.Collections;

namespace Lokad.Configuration {
	/// <summary>
	/// Creates service providers from configuration sections.
	/// </summary>
	sealed class ServiceProviderFactory {
		/// <summary>
		/// Only static members are used; the private constructor blocks instances.
		/// </summary>
		private ServiceProviderFactory() {}
		/// <summary>
		/// Creates the service provider instance from config section.
		/// </summary>
		/// <param name="sectionName">Name of the section.</param>
		/// <returns>The provider instance, or null if none is configured.</returns>
		public static object CreateFromConfigSection(string sectionName) {
			IDictionary providerSettings = (IDictionary) ConfigurationManager.GetSection(sectionName);
			if (providerSettings == null)
				return null;
			// Works on a copy so removing "type" leaves the shared configuration section
			// unchanged.
			providerSettings = (IDictionary) ((ICloneable)providerSettings).Clone();
			// A missing or empty type means no provider is configured, matching the null return.
			string providerType = providerSettings["type"] == null ? string.Empty : (string)providerSettings["type"];
			if (providerType.Length == 0)
				return null;
			providerSettings.Remove("type");
			// Passing true makes an unresolvable type name throw instead of returning null.
			Type theProviderType = Type.GetType(providerType, true);
			// The target type needs a public constructor taking one IDictionary, which receives
			// the remaining settings.
			return Activator.CreateInstance(theProviderType, new object[] {providerSettings});
		}
	}
}
