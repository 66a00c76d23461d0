using System;
using System.IO;

namespace Lokad.SafetyStock.Windows
{
	static class PathHelper
	{
		/// <summary>
		/// The user's folder of the calculator (log, extension adapters); created when missing.
		/// </summary>
		public static string GetAppDataPath()
		{
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				Path.Combine(ProductConstants.Manufacturer, ProductConstants.Name));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
