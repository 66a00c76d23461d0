using System;
using Lokad.Web.Services;

namespace Lokad.Windows.SalesForecasting
{
	/// <summary>
	/// Reads the period names kept in the settings.
	/// </summary>
	public static class PeriodOperations
	{
		/// <summary>
		/// Returns the period named by the text (Hour, Day, Week, Month, Quarter, Semester or Year, in any case).
		/// </summary>
		public static Period ToPeriod(string period)
		{
			return (Period)Enum.Parse(typeof(Period), period, true);
		}
	}
}
