using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	internal static class ExcelUtil
	{
		/// <summary>
		/// See http://www.connectionstrings.com/excel
		/// </summary>
		/// <param name="filePath">File path given by the user.</param>
		/// <returns>
		/// Ace engine should be preffered for xlsx files.
		/// Jet engine should be preffered for xls files.
		/// </returns>
		internal static string GetConnectionString(string filePath)
		{
			// Only a ".xlsx" ending, in any case, picks the ACE provider; null, empty and every
			// other extension fall back to Jet.
			bool isXlsx = !string.IsNullOrEmpty(filePath)
				&& filePath.EndsWith(".xlsx", StringComparison.InvariantCultureIgnoreCase);


			// HDR=YES makes the first sheet row the column names. The path is inserted as is, with
			// no quoting or escaping.
			return string.Format(isXlsx
			                     	? "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=YES;\""
			                     	: "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=YES;\"", filePath);
		}
	}
}
