using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Lokad.Excel.SalesForecasting.Properties;

namespace Lokad.Excel.SalesForecasting
{
	/// <summary>
	/// Reads and writes the workbook through Excel's object model by late binding (BindingHelper, with the
	/// member names of Excel.cs), so the add-in needs no Excel interop assembly.
	/// </summary>
	internal class ExcelOMHelper
	{
		/// <summary>Interior colours (RGB numbers, as Excel takes them) of history and forecast cells.</summary>
		public static readonly int YellowColor = ColorTranslator.ToOle(Color.Yellow);
		public static readonly int OrangeColor = ColorTranslator.ToOle(Color.Orange);

		const string ForecastSalesCall = "ForecastSales(";
		const int xlPart = 2;

		/// <summary>
		/// Starts an Excel of its own; Settings.ExcelProgId names its ProgID (or a .NET type standing in).
		/// </summary>
		public static object InitExcelApplication()
		{
			string name = Settings.Default.ExcelProgId;
			Type type = Type.GetType(name) ?? Type.GetTypeFromProgID(name, true);
			return Activator.CreateInstance(type);
		}

		public static void DisposeExcelApplication(object application)
		{
			if (application == null)
				return;
			BindingHelper.InvokeMethod(application, "Quit", new object[0]);
			if (Marshal.IsComObject(application))
				Marshal.ReleaseComObject(application);
		}

		/// <summary>The folder of the active workbook (empty while it is not saved).</summary>
		public static string GetActiveWorkbookPath(object application)
		{
			object workbook = BindingHelper.GetProperty(application, Excel.Application.Properties.ActiveWorkbook);
			return Convert.ToString(BindingHelper.GetProperty(workbook, Excel.Application.Properties.Path));
		}

		public static string GetFormulaFromActiveCell(object application)
		{
			return GetFormulaFromRange(application, BindingHelper.GetProperty(application, Excel.Application.Properties.ActiveCell));
		}

		public static string GetFormulaFromRange(object application, object range)
		{
			return Convert.ToString(BindingHelper.GetProperty(range, Excel.Range.Properties.Formula));
		}

		/// <summary>The cell's absolute address with its sheet, e.g. Sheet1!$B$3.</summary>
		public static string GetFullFormulaAddress(object range)
		{
			object worksheet = BindingHelper.GetProperty(range, "Worksheet");
			return BindingHelper.GetProperty(worksheet, "Name") + "!" + BindingHelper.GetProperty(range, Excel.Range.Properties.Address);
		}

		public static bool IsForecastSalesFunction(string formula)
		{
			return formula.StartsWith("=") && formula.IndexOf(ForecastSalesCall, StringComparison.OrdinalIgnoreCase) > 0;
		}

		/// <summary>
		/// Writes =ForecastSales(...) into the active cell: strings quoted, numbers as they are, null as an empty argument.
		/// </summary>
		public static void PutFormulaToActiveCell(object application, object[] args)
		{
			string[] parts = Array.ConvertAll(args, a => a is string ? "\"" + a + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture));
			object cell = BindingHelper.GetProperty(application, Excel.Application.Properties.ActiveCell);
			BindingHelper.PutProperty(cell, Excel.Range.Properties.Formula, "=" + ForecastSalesCall + string.Join(",", parts) + ")");
		}

		public static object RangeMove(object range, int rows, int columns)
		{
			return BindingHelper.GetProperty(range, Excel.Range.Properties.Offset, new object[] {rows, columns});
		}

		public static void SetRangeValue(object range, string value)
		{
			BindingHelper.PutProperty(range, Excel.Range.Properties.Value, value);
		}

		public static void SetRangeBackColor(object range, int color)
		{
			object interior = BindingHelper.GetProperty(range, Excel.Range.Properties.Interior);
			BindingHelper.PutProperty(interior, Excel.Range.Properties.Color, color);
		}

		/// <summary>
		/// The cells of every worksheet whose formula calls ForecastSales, sheet by sheet, by rows.
		/// </summary>
		public static List<object> GetLokadFormulas(object application)
		{
			List<object> formulas = new List<object>();
			object worksheets = BindingHelper.GetProperty(application, Excel.Application.Properties.Worksheets);
			int count = Convert.ToInt32(BindingHelper.GetProperty(worksheets, Excel.Worksheets.Properties.Count));
			for (int i = 1; i <= count; i++)
			{
				object worksheet = BindingHelper.GetProperty(worksheets, Excel.Worksheets.Properties.Item, i);
				object cells = BindingHelper.GetProperty(worksheet, Excel.Worksheet.Properties.Cells);
				object found = BindingHelper.InvokeMethod(cells, Excel.Range.Methods.Find, ForecastSalesCall, Missing.Value,
					(int) Excel.XlFindLookIn.xlFormulas, xlPart);
				string firstAddress = GetFullFormulaAddress(found);
				while (found != null)
				{
					if (IsForecastSalesFunction(GetFormulaFromRange(application, found)))
						formulas.Add(found);
					found = BindingHelper.InvokeMethod(cells, Excel.Range.Methods.FindNext, found);
					if (GetFullFormulaAddress(found) == firstAddress)
						break;
				}
			}
			return formulas;
		}
	}
}
