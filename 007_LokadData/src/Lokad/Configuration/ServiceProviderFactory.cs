using System;
using System.Collections;
using System.Configuration;

namespace Lokad.Configuration
{
	/// <summary>
	/// Internal service provider factory.
	/// </summary>
	internal sealed class ServiceProviderFactory
	{
		private ServiceProviderFactory()
		{
		}

		/// <summary>
		/// Creates a new service provider from a 'type+parameters' configuration section.
		/// </summary>
		public static object CreateFromConfigSection(string sectionName)
		{
			IDictionary arguments = (IDictionary)ConfigurationManager.GetSection(sectionName);
			if (arguments == null)
			{
				return null;
			}

			arguments = (IDictionary)((ICloneable)arguments).Clone();

			string fullTypeName = (arguments["type"] == null) ? string.Empty : (string)arguments["type"];

			if (fullTypeName.Length == 0)
			{
				return null;
			}

			arguments.Remove("type");

			Type t = Type.GetType(fullTypeName, true);
			return Activator.CreateInstance(t, new object[] { arguments });
		}
	}
}
