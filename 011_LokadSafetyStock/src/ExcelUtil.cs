/*
 * Builds an OLE DB connection string for an Excel workbook, using the ACE 12.0 provider for paths
 * ending in ".xlsx" in any letter case and the Jet 4.0 provider for everything else, including a
 * null or empty path; HDR=YES makes the first row the column names.
 */
using System;

namespace Lokad.SafetyStock
{
	internal static class ExcelUtil
	{
		internal static string GetConnectionString(string filePath)
		{
			bool is2007 = !String.IsNullOrEmpty(filePath) && filePath.EndsWith(
				".xlsx", StringComparison.InvariantCultureIgnoreCase);

			var connectionString = String.Format(is2007
				? "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=YES;\""
				: "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=YES;\"",
				filePath);
			return connectionString;
		}
	}
}
