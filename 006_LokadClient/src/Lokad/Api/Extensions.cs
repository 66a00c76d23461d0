/*
 * Turns the cursor-paged task and serie listings into lazy sequences, so each next page is
 * requested only when enumeration reaches it.
 */
using System;
using System.Collections.Generic;

namespace Lokad.Api
{
	internal static class Extensions
	{
		public static IEnumerable<TaskInfo> GetTasks(this IForecastApi self, Identity identity, int pageSize) {
			// Guid.Empty requests the first page, and the do-while fetches at least one page even
			// if it reports no more.
			var cursor = Guid.Empty;
			TaskInfoPage page;
			do {
				page = self.GetTasks(identity, cursor, pageSize);
				cursor = page.Cursor;
				foreach (var task in page.Tasks)
					yield return task;
			} while (page.ThereAreMorePages);
		}

		public static IEnumerable<SerieInfo> GetSerieInfos(this ITimeSerieApi self, Identity identity, int pageSize) {
			var cursor = Guid.Empty;
			SerieInfoPage page;
			do {
				page = self.GetSeries(identity, cursor, pageSize);
				cursor = page.Cursor;
				foreach (var info in page.Series)
					yield return info;
			} while (page.ThereAreMorePages);
		}
	}
}
