/*
 * Turns one specific OLE DB error code into an InvalidOperationException naming a column problem;
 * for anything else Run returns normally.
 */
using System;
using System.Data.OleDb;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// Basic analysis of data adapter exceptions
	/// </summary>
	internal static class ExceptionAnalysis
	{
		public static void Run(Exception exception)
		{
			CheckFor80040E10(exception);
		}

		private static void CheckFor80040E10(Exception ex)
		{
			var internalEx = ex as OleDbException;
			if (internalEx == null) { return;}
			// The cast lets the signed ErrorCode be compared with the unsigned constant.
			if ((uint)internalEx.ErrorCode != 0x80040E10) { return;}
			throw new System.InvalidOperationException("Column has misspelled name or is missing.", ex);
		}
	}

}
