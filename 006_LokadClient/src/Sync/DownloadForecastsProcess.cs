/*
 * Flattens every series of the given cached tasks into task and series ID pairs, fetches their
 * forecasts lazily from the service, and reports progress to the context while enumerating the
 * results into an array.
 */
using System.Collections.Generic;
using System.Linq;
using Lokad.Api;
using Lokad.Client.Async;

namespace Lokad.Client.Sync
{
	/// <summary>
	/// Process that downloads all the cached forecasts for the specified tasks
	/// </summary>
	public static class DownloadForecastsProcess
	{
		public static Forecast[] Run(ILokadService service, 
			IEnumerable<CachedTask> cachedTasks, IProcessContext context)
		{
			var taskInfos = cachedTasks
				.SelectMany(s => s.Series)
				.ToArray(s => new TaskInfo { TaskID = s.TaskID, SerieID = s.SerieID });

			var count = taskInfos.Length;
			var reporter = new ProgressReporter(50);

			return service.Lazy.GetForecasts(taskInfos)
				.Apply((f, i) => reporter.CheckForProgress(i)
					.Apply(n => context.Update(x =>
						{
							// The double cast avoids integer division, so n = 25 of count = 100
							// gives progress 0.25 rather than 0.
							x.SetProgress(n/ (double)count);
							x.SetStatus("Downloaded forecast {0} of {1}.", n, count);
						})))
				.ToArray();
		}	
	}
}
