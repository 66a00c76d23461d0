/*
 * Synchronizes a local block of series with the remote service under a task's prefix and returns
 * the new cache record. Run matches each local serie to a remote one by identifier, deletes remote
 * series with no local match and adds the missing ones. It then uploads only the value segments
 * the cache shows as changed and reconciles tasks through SyncTasks. The incoming cache decides
 * which values to upload and which task IDs to reuse, and the returned CachedTask carries fresh
 * hashes so the next run can diff against them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Api;
using Lokad.Rules;

namespace Lokad.Client.Sync
{
    /// <summary>Implementations of the sync process</summary>
	public static class SyncSurfaceProcess
	{
        /// <summary>Entry point method for the data synchronization</summary>
		public static CachedTask Run(ILokadService service, SerieBlock block, TaskOptions surfaceTask, Maybe<CachedTask> cache, IScope local)
		{
		    // Set by each step that changes something remotely; it decides whether the returned
		    // timestamp moves forward.
		    bool needsRemoteUpdate = false;
		    var series = block.Series;
		    // Keyed by local identifier; with no cache every serie counts as uncached and is
		    // uploaded in full. Duplicate identifiers in the cache make ToDictionary throw.
		    var oldCache = cache.HasValue 
                ? cache.Value.Series.ToDictionary(s => s.Identifier)
		        : new System.Collections.Generic.Dictionary<string, CachedSerie>();
            
            var existingSeries = service.GetSeriesWithPrefixLegacy(surfaceTask.Prefix);
            // Pairs each local serie with the remote serie of the same name, or with a fresh
            // SerieInfo carrying only that name.
            var mappedSeries = series.Convert(s => Tuple.From(
                s,  FindOrCreate(existingSeries, s)));

            // delete obsolete series
            var mappedSerieDictionary = mappedSeries.ToDictionary(s => s.Key.Identifier);

            // Remote series under the prefix whose name matches no local identifier are removed.
            var obsoleteSeries = existingSeries.Where(s => !mappedSerieDictionary.ContainsKey(s.Name));
            needsRemoteUpdate |= obsoleteSeries.Any();
		    service.DeleteSeries(obsoleteSeries);

		    // records that need to be created remotely
            var newlyCreatedSeries = mappedSeries.Where(s => s.Value.SerieID == Guid.Empty).ToArray();
		    // Newly created series drop their cache entry, so their whole value set is uploaded
		    // rather than a delta.
		    newlyCreatedSeries.ForEach(ms => oldCache.Remove(ms.Item1.Identifier));
		    needsRemoteUpdate |= newlyCreatedSeries.Any();

		    local.Info("Adding {0} series with prefix {1}", newlyCreatedSeries.Length, surfaceTask.Prefix);
            service.AddSeriesWithPrefix(newlyCreatedSeries.Select(s => s.Value), surfaceTask.Prefix);

            // after adding, compute the segments to upload
            var segments =
				mappedSeries
					.Select(t => new {
						ID = t.Item2.SerieID,
						Values = GetSyncSegment(t.Item1, oldCache.GetValue(t.Item1.Identifier))
					})
					.Where(x => x.Values.HasValue)
					.Select(x => new SegmentForSerie { SerieID = x.ID, Values = x.Values.Value })
					.ToArray();

            needsRemoteUpdate |= segments.Any();

            local.Info("Uploading {0} segments", segments.Length);
            service.UpdateSerieSegments(segments);

            var mappedTasks = 
                mappedSeries.Convert(p =>
                {
                    var task = new TaskInfo
                    {
                        FuturePeriods = surfaceTask.FuturePeriods,
                        Period = surfaceTask.Period,
                        PeriodStart = surfaceTask.PeriodStarts,
                        SerieID = p.Value.SerieID
                    };

                    // Reuses the TaskID cached for the same SerieID; otherwise TaskID stays
                    // default, so SyncTasks finds no matching remote task and adds one.
                    cache.Apply(c => c.Series
                                         .FirstOrEmpty(cs => cs.SerieID == p.Value.SerieID)
                                         .Apply(cs => task.TaskID = cs.TaskID));

                    return Tuple.From(p.Item1, p.Item2, task);
                });

		    needsRemoteUpdate |= service.SyncTasks(mappedTasks.Select(t => t.Item3));

			// Hash and average are recomputed from the full current values, giving the next run
			// its comparison baseline.
			var cachedSeries = mappedTasks.Convert(p => new CachedSerie(
				p.Item1.Identifier, p.Item1.OriginalName,
				p.Item2.SerieID, p.Item3.TaskID,
				SerieHashing.CreateHash(p.Item1.Values),
			    CalculateAverage(p.Item1.Values)));

	        var lastUpdated = SystemUtil.Now;
            // With nothing changed remotely, the previous timestamp is kept instead of the current
            // time.
            if (!needsRemoteUpdate && cache.HasValue)
                lastUpdated = cache.Value.Updated;

            return new CachedTask(surfaceTask.ID, cachedSeries, lastUpdated, block.Title);
		}

        /// <summary>
        /// A very low quality approximation of the distribution
        /// </summary>
        /// <param name="values">The values.</param>
	    private static double CalculateAverage(IEnumerable<TimeValue> values)
	    {
            // Empty input returns 0 instead of letting Average throw on an empty sequence.
            if (!values.Any())
                return 0.0;

            return values.Average(x => x.Value);
	    }

		static Maybe<TimeValue[]> GetSyncSegment(Serie data, Maybe<CachedSerie> cacheVersion)
		{
			// An empty serie comes back as a present, empty segment, so it is still sent, and
			// validation is skipped.
			if (data.Values.Length == 0)
                return data.Values;


			ThrowIfSerieIsInvalid(data);

			if (!cacheVersion.HasValue)
                return data.Values;

			// Everything is resent if the first time or the hash of values up to cached.LastTime
			// differs from the cache. Example: cache covers t1..t3; new values t1..t5 with a
			// matching prefix hash yield only t4 and t5, while values ending at t3 yield Empty,
			// meaning nothing to upload.
			var cached = cacheVersion.Value.Hash;

			// check for obvious cases
			if (cached.FirstTime != data.Values.FirstOrDefault().Time)
                return data.Values;


			// calculate the cache-aligned subsegment hash 
			var subsegments = data.Values.Where(v => v.Time <= cached.LastTime);
			var hash = SerieHashing.CreateHash(subsegments);

			if (hash.Hash != cached.Hash)
                return data.Values;


		    if (cached.LastTime == data.Values.LastOrDefault().Time)
                return Maybe<TimeValue[]>.Empty;

			return data.Values.Where(v => v.Time > cached.LastTime).ToArray();
		}

	    static void ThrowIfSerieIsInvalid(Serie data)
	    {
	        DateTime previous = DateTime.MinValue;

	        // Every time must have Kind Unspecified and times must be non-decreasing; equal
	        // neighbours pass.
	        foreach (var timeValue in data.Values)
	        {
	            Enforce.That(timeValue.Time.Kind == DateTimeKind.Unspecified, "Kind");
	            Enforce.That(timeValue.Time >= previous, "Order");
	            previous = timeValue.Time;
	        }
	    }

		static SerieInfo FindOrCreate(System.Collections.Generic.IEnumerable<SerieInfo> series, Serie s)
		{
			// Matches by exact, case-sensitive name equality.
			var result = series.FirstOrDefault(serie => serie.Name.Equals(s.Identifier));
			return result == null ? new SerieInfo { Name = s.Identifier } : result;
		}

        /// <summary>Synchronizes the task options, by removing the tasks that
		/// are no longer needed and creating the missing tasks.
		/// </summary>
		/// <returns>true if the server tasks were out of date</returns>
		static bool SyncTasks(this ILokadService service, System.Collections.Generic.IEnumerable<TaskInfo> localTasks)
		{
			// Remote tasks are fetched only for the serie IDs present locally.
			var series = localTasks.Select(t => new SerieInfo { SerieID = t.SerieID });
			var remoteTasks = service.GetTasks(series);

			// Tasks compare by the full tuple of task ID, serie ID, future periods, period and
			// start, so changing any setting yields one delete plus one add rather than an update.
			var remoteTuples = remoteTasks.ToSet(t => ToTuple(t));
			var localTuples = localTasks.ToSet(t => ToTuple(t));

			// delete obsolete remote tasks and creates tasks for missing data
			var obsoleteRemoteTasks = remoteTasks.Where(t => !localTuples.Contains(ToTuple(t)));

			// Local tasks with no matching remote tuple get an empty TaskID before being added.
			var newTasks = localTasks
				.Where(t => !remoteTuples.Contains(ToTuple(t)))
				.Apply(t => t.TaskID = Guid.Empty)
				.ToArray();

			service.DeleteTasks(obsoleteRemoteTasks);
			service.AddTasks(newTasks);
			return obsoleteRemoteTasks.Any() || newTasks.Any();
		}

		static Tuple<Guid, Guid, int, Period, DateTime> ToTuple(TaskInfo info)
		{
			return Tuple.From(info.TaskID, info.SerieID, info.FuturePeriods, info.Period, info.PeriodStart);
		}
	}
}
