namespace Lokad.Excel.SalesForecasting
{
  /// <summary>
  /// Member names for late-bound calls through BindingHelper. The strings must match Excel object
  /// model names, although the lookup ignores case.
  /// </summary>
  public sealed class Excel
  {
    public sealed class Application
    {
      public sealed class Properties
      {
        public static string CommandBars = "CommandBars";

        public static string ActiveCell = "ActiveCell";

        /// <summary>
        /// Returns a Sheets collection that represents all the worksheets in the workbook. For a chart sheet, use the Charts object
        /// </summary>
        public static string Worksheets = "Worksheets";

        public static string ActiveWorkbook = "ActiveWorkbook";
        
        public static string Path = "Path";
      }
    }

    public sealed class Worksheets
    {
      public sealed class Properties
      {
        /// <summary>
        /// Returns the number of objects in the collection.
        /// </summary>
        public static string Count = "Count";

        /// <summary>
        /// The Item method returns a member of a collection based on the member name and index number. When you use the Item method on a Sheets collection, specify the name of the object to be returned in its string datatype (for example, “Sheet1”).
        /// </summary>
        public static string Item = "Item";
      }
    }

    public sealed class Worksheet
    {
      public sealed class Properties
      {
        /// <summary>
        /// Returns a Range object that represents all the cells on the worksheet (not just the cells that are currently in use).
        /// </summary>
        public static string Cells = "Cells";
      }
    }
    public sealed class Range
    {
      public sealed class Properties
      {
        public static string Formula = "Formula";
        public static string Address = "Address";
        public static string Offset = "Offset";
        public static string Value = "Value";
        public static string Interior = "Interior";
        public static string Color = "Color";
      }
      public sealed class Methods
      {
        public static string Find = "Find";
        public static string FindNext = "FindNext";
      }

    }

    /// <summary>
    /// Values for the LookIn argument of Range.Find. They are passed as numbers, so they must equal
    /// Excel's own constants.
    /// </summary>
    public enum XlFindLookIn
    {
      xlFormulas = -4123,	// Specifies to search formulas.
      xlComments = -4144,	// Specifies to search comments.
      xlValues = -4163,	// Specifies to search values.
    }

  }
}
