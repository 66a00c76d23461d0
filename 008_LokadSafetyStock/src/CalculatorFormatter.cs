using System;
using System.Globalization;
using Lokad.SafetyStock.DataSource;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Shows durations (lead time, stock cover) in days, and reads back what the user types.
	/// </summary>
	public sealed class CalculatorFormatter : ICalculatorFormatter
	{
		public object FormatValue(string columnName, object unformattedValue)
		{
			if (unformattedValue is TimeSpan)
				return Math.Round(((TimeSpan) unformattedValue).TotalDays, 1).ToString(CultureInfo.CurrentCulture);
			return unformattedValue;
		}

		/// <summary>
		/// Throws <see cref="FormatException"/> on a value that is not a number where one is expected.
		/// </summary>
		public object ParseValue(string columnName, object formattedValue)
		{
			// a value that is not typed text is already parsed
			if (!(formattedValue is string))
				return formattedValue;
			var text = (string) formattedValue;
			switch (columnName)
			{
				case SkuColumnNames.LeadTime:
				case SkuColumnNames.StockCover:
					return string.IsNullOrEmpty(text) ? (object) null : TimeSpan.FromDays(double.Parse(text, CultureInfo.CurrentCulture));
				case SkuColumnNames.StockOnHand:
				case SkuColumnNames.ServiceLevel:
					return string.IsNullOrEmpty(text) ? (object) null : double.Parse(text, CultureInfo.CurrentCulture);
				default:
					return formattedValue;
			}
		}
	}
}
