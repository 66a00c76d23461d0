using System;
using System.IO;

namespace Lokad.CallCenter.Windows
{
	static class PathHelper
	{
		/// <summary>
		/// The user's folder of the calculator (extension adapters); created when missing.
		/// </summary>
		public static string GetAppDataPath()
		{
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				Path.Combine(ProductConstants.Manufacturer, ProductConstants.Name));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
