using System;
using System.Configuration;

namespace Lokad.Client
{
	/// <summary>
	/// Addresses the client programs use. Each can be pointed elsewhere by the appSettings key of
	/// its name in the program's config file.
	/// </summary>
	public static class ClientConstants
	{
		public static readonly Uri RegisterUrl = Setting("RegisterUrl", "http://127.0.0.1/register");

		/// <summary>Call Center Calculator</summary>
		public static class L3C
		{
			/// <summary>Text file whose last line is the latest version</summary>
			public static readonly Uri ManifestUrl = Setting("L3C.ManifestUrl", "http://127.0.0.1/l3c/version.txt");
		}

		static Uri Setting(string key, string fallback)
		{
			return new Uri(ConfigurationManager.AppSettings[key] ?? fallback);
		}
	}
}
