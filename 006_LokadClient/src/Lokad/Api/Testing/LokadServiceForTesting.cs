/*
 * Keeps series and tasks in two public in-memory dictionaries and implements both the eager
 * ILokadService and the lazy ILazyLokadService on one object. Each call raises the connect hook,
 * and writing calls also raise push-data plus a more specific hook, so a test can watch or forbid
 * traffic by subscribing to the events. The lazy methods forward to the eager ones through
 * Service. The Fail helpers subscribe handlers that throw, and because the hooks run before any
 * dictionary change, a forbidden call aborts before state is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Api;
using Lokad.Quality;

namespace Lokad.Api.Testing
{
	public sealed class LokadServiceForTesting : ILokadService, ILazyLokadService
	{
		/// <summary>
		/// Keyed by SerieID; AddSeries overwrites an entry with the same ID, while
		/// AddSeriesWithPrefix stores copies under freshly generated IDs.
		/// </summary>
		public readonly Dictionary<Guid, SerieInfo> Series =
			new Dictionary<Guid, SerieInfo>();

		/// <summary>
		/// Keyed by the serie's ID, not the task's, so each serie holds at most one task.
		/// </summary>
		public readonly Dictionary<Guid, TaskInfo> Tasks =
			new Dictionary<Guid, TaskInfo>();

		/// <summary>
		/// Each event wraps a private delegate field that starts as a no-op lambda, so the methods
		/// can invoke it without a null check.
		/// </summary>
		public event Action OnConnect
		{
			add { onConnect += value; }
			remove { onConnect -= value; }
		}

		public event Action OnPushData
		{
			add { onPushData += value; }
			remove { onPushData -= value; }
		}

		public event Action<SegmentForSerie[]> OnUpdateSerieSegments
		{
			add { onUpdateSerieSegments += value; }
			remove { onUpdateSerieSegments -= value; }
		}

		public event Action<SerieInfo[]> OnAddSeries
		{
			add { onAddSeries += value; }
			remove { onAddSeries -= value; }
		}

		public event Action<TaskInfo[]> OnChangeTasks
		{
			add { onChangeTasks += value; }
			remove { onChangeTasks -= value; }
		}

		/// <summary>
		/// Returns void, so unlike the other two helpers it cannot be chained.
		/// </summary>
		public void FailOnAddSeries()
		{
			OnAddSeries += x => Fail("No series should be added");
		}

		public LokadServiceForTesting FailOnChangeTasks()
		{
			OnChangeTasks += x => Fail("No tasks should be changed");
			return this;
		}

		public LokadServiceForTesting FailOnPushData()
		{
			OnPushData += () => Fail("No data should be pushed");
			return this;
		}

		static void Fail(string message)
		{
			throw Errors.InvalidOperation(message);
		}

		Action onConnect = () => { };
		Action onPushData = () => { };
		Action<SegmentForSerie[]> onUpdateSerieSegments = x => {};
		Action<SerieInfo[]> onAddSeries = x =>
			{
				DebugLine("AddSeries ({0})", x.Length);
			};
		Action<TaskInfo[]> onChangeTasks = x => DebugLine("Change tasks ({0})", x.Length);

		public Maybe<AccountInfo> AccountInfo = Maybe<AccountInfo>.Empty;

		AccountInfo ILokadService.GetAccountInfo()
		{
			onConnect();
			return AccountInfo.Value;
		}

		void ILokadService.SetPartner(long partnerHRID)
		{
			onConnect();
			onPushData();
			throw new NotImplementedException();
		}

		void ILokadService.AddSeries(IEnumerable<SerieInfo> series)
		{
			// Materialized once so the input is enumerated a single time; an empty batch returns
			// before any hook fires, so Fail handlers ignore empty calls.
			var serieInfos = series.ToArray();
			if (!serieInfos.Any())
				return;
			
			onConnect();
			onPushData();
			onAddSeries(serieInfos);
			foreach (var si in serieInfos)
				Series[si.SerieID] = si;
		}

		[StringFormatMethod("format")]
		static void DebugLine(string format, params object[] args)
		{
		}

		IEnumerable<TaskInfo> ILazyLokadService.GetTasks()
		{
			onConnect();
			return Service.GetTasks();
		}

		IEnumerable<SerieInfo> ILazyLokadService.GetSeries()
		{
			onConnect();
			return Service.GetSeries();
		}

		IEnumerable<SegmentForSerie> ILazyLokadService.GetSerieSegments(IEnumerable<SerieInfo> series)
		{
			onConnect();
			return Service.GetSerieSegments(series);
		}

		IEnumerable<EventsForSerie> ILazyLokadService.GetEvents(IEnumerable<SerieInfo> series)
		{
			onConnect();
			return Service.GetEvents(series);
		}

		IEnumerable<TagsForSerie> ILazyLokadService.GetTags(IEnumerable<SerieInfo> series)
		{
			onConnect();
			return Service.GetTags(series);
		}

		/// <summary>
		/// Returns new SerieInfo objects holding only Name and SerieID, so callers that change the
		/// results leave the stored entries untouched.
		/// </summary>
		SerieInfo[] ILokadService.GetSeries()
		{
			onConnect();

			return Series
				.Select(s => s.Value)
				.ToArray(s => new SerieInfo {Name = s.Name, SerieID = s.SerieID});
		}

		void ILokadService.AddSeriesWithPrefix(IEnumerable<SerieInfo> series, string prefix)
		{
			var serieInfos = series.ToArray();
			if (!serieInfos.Any())
				return;
			
			onConnect();
			onPushData();
			onAddSeries(serieInfos);
			foreach (var si in serieInfos)
			{
				// Incoming series must carry an empty ID; the generated ID is written back onto
				// the caller's object, and the stored copy gets the prefixed name, e.g. prefix
				// "A/" and name "x" give "A/x". A non-empty ID later in the batch throws after
				// earlier series were already added.
				if (si.SerieID != Guid.Empty)
					throw Errors.KeyInvalid();
				si.SerieID = Guid.NewGuid();
				Series.Add(si.SerieID,
					new SerieInfo 
					{
						Name = prefix + si.Name,
						SerieID = si.SerieID
					});
			}
		}

		void ILokadService.DeleteSeries(IEnumerable<SerieInfo> series)
		{
			var serieInfos = series.ToArray();
			if (!serieInfos.Any())
				return;
			
			onConnect();
			onPushData();
			foreach (var si in serieInfos)
				Series.Remove(si.SerieID);
		}

		void ILokadService.SetTags(IEnumerable<TagsForSerie> tagsForSerie)
		{
			onConnect();
			onPushData();
			throw new NotImplementedException();
		}

		TagsForSerie[] ILokadService.GetTags(IEnumerable<SerieInfo> series)
		{
			onConnect();
			throw new NotImplementedException();
		}

		EventsForSerie[] ILokadService.GetEvents(IEnumerable<SerieInfo> series)
		{
			onConnect();
			throw new NotImplementedException();
		}

		void ILokadService.SetEvents(IEnumerable<EventsForSerie> eventsForSerie)
		{
			onConnect();
			onPushData();
			throw new NotImplementedException();
		}

		/// <summary>
		/// Nothing is stored; only subscribers to OnUpdateSerieSegments see the segments.
		/// </summary>
		void ILokadService.UpdateSerieSegments(IEnumerable<SegmentForSerie> segments)
		{
			var segmentsForSerie = segments.ToArray();
			if (!segmentsForSerie.Any())
				return;
			
			onConnect();
			onPushData();
			onUpdateSerieSegments(segmentsForSerie);
		}

		SegmentForSerie[] ILokadService.GetSerieSegments(IEnumerable<SerieInfo> series)
		{
			onConnect();
			throw new NotImplementedException();
		}

		IEnumerable<TaskInfo> ILazyLokadService.GetTasks(IEnumerable<SerieInfo> series)
		{
			onConnect();
			return Service.GetTasks(series);
		}

		TaskInfo[] ILokadService.GetTasks()
		{
			onConnect();
			throw new NotImplementedException();
		}

		/// <summary>
		/// Casts this object to the eager interface so the explicit implementations can be called;
		/// a lazy call therefore raises onConnect twice, once here and once in the eager method.
		/// </summary>
		ILokadService Service { get { return this; }}

		IEnumerable<Forecast> ILazyLokadService.GetForecasts(IEnumerable<TaskInfo> tasks)
		{
			onConnect();
			return Service.GetForecasts(tasks);
		}

		TaskInfo[] ILokadService.GetTasks(IEnumerable<SerieInfo> series)
		{
			onConnect();
			// Series without a stored task are skipped, so the result may be shorter than the
			// input.
			return series
				.Select(s => Tasks.GetValue(s.SerieID))
				.Where(s => s.HasValue)
				.ToArray(s => s.Value);
		}

		Forecast[] ILokadService.GetForecasts(IEnumerable<TaskInfo> tasks)
		{
			onConnect();
			if (!tasks.Any())
				return new Forecast[0];
			// Forecasts are random: Error comes from NextDouble and Values from the task's
			// FuturePeriods, passed as both arguments.
			return tasks.ToArray(ti => new Forecast
			{
				Error = Rand.NextDouble(),
				TaskID = ti.TaskID,
				Values = RandApiModels.NextValues(ti.FuturePeriods, ti.FuturePeriods)
			});
		}

		void ILokadService.AddTasks(IEnumerable<TaskInfo> tasks)
		{
			var taskInfos = tasks.ToArray();
			if (!taskInfos.Any())
				return;
			
			onConnect();
			onChangeTasks(taskInfos);

			// Validation runs after onChangeTasks, so handlers also see batches that are then
			// rejected.
			Enforce.Argument(() => tasks, ApiRules.NewTask);

			foreach (var t in taskInfos)
			{
				if (!Series.ContainsKey(t.SerieID))
					throw Errors.InvalidOperation("Attempt to add task for non-existent serie {0}", t.SerieID);
				if (Tasks.ContainsKey(t.SerieID))
					throw Errors.InvalidOperation("Attempt to add duplicate task {0} for serie {1}", t.TaskID, t.SerieID);
				// The caller's object itself is stored before its TaskID is assigned, so the new
				// ID also appears in the dictionary; tasks stored before a later one throws
				// remain.
				Tasks.Add(t.SerieID, t);
				t.TaskID = Guid.NewGuid();
			}
		}

		void ILokadService.DeleteTasks(IEnumerable<TaskInfo> tasks)
		{
			var taskInfos = tasks.ToArray();
			if (!taskInfos.Any())
				return;
			
			onConnect();
			onChangeTasks(taskInfos);
			Enforce.Argument(() => tasks, ApiRules.Task);

			// Removal uses only SerieID; the TaskID is not compared.
			foreach (var t in taskInfos)
				Tasks.Remove(t.SerieID);
		}

		public void UpdateTasks(IEnumerable<TaskInfo> tasks)
		{
			var taskInfos = tasks.ToArray();
			if (taskInfos.Length == 0)
				return;
			onConnect();
			onChangeTasks(taskInfos);
			Enforce.Argument(() => taskInfos, ApiRules.Task);
			foreach (var t in taskInfos)
			{
				// An update needs an existing task for the serie with the same TaskID, then
				// replaces the stored object with the caller's.
				if (!Tasks.ContainsKey(t.SerieID))
					throw Errors.InvalidOperation("Task for serie {0} was not found", t.SerieID);
				var value = Tasks[t.SerieID];
				if (value.TaskID != t.TaskID)
					throw Errors.InvalidOperation("Tasks have mismatching IDs");
				Tasks[t.SerieID] = t;
			}
		}

		public Guid ReportIssue(Report report)
		{
			onConnect();
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns this same instance, so lazy and eager calls share the same dictionaries and
		/// hooks.
		/// </summary>
		public ILazyLokadService Lazy { get { return this; } }
	}
}
