// Stands in for the forecasting service's API v2 web service (TimeSeries2.asmx, namespace lokad.com/ws/2) that
// the Lokad.Api connector (stubs/Lokad.Api, LokadApiClient) calls. Series, segments, tags, events and tasks are
// kept per login (the logins of web.config) by ID; forecasts are seasonal averages over each task's period.
// Feedback reports are taken from anyone, kept, and answered with their ID.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using Lokad.Api;

namespace Lokad.ForecastingService
{
	[WebService(Name = "LokadApi", Namespace = LokadApiClient.Namespace)]
	[WebServiceBinding(ConformsTo = WsiProfiles.None)]
	public class LokadApiService : WebService, ILokadApi
	{
		internal sealed class Store
		{
			public readonly SortedDictionary<Guid, SerieInfo> Series = new SortedDictionary<Guid, SerieInfo>();
			public readonly Dictionary<Guid, TimeValue[]> Values = new Dictionary<Guid, TimeValue[]>();
			public readonly Dictionary<Guid, string[]> Tags = new Dictionary<Guid, string[]>();
			public readonly Dictionary<Guid, TimeValue[]> Events = new Dictionary<Guid, TimeValue[]>();
			public readonly SortedDictionary<Guid, TaskInfo> Tasks = new SortedDictionary<Guid, TaskInfo>();
		}

		/// <summary>
		/// Every account's series, values, tags, events and tasks are held only in this static
		/// in-process dictionary, keyed by login name, so they are lost whenever the process ends;
		/// the hosted service instead keeps an account's data between runs.
		/// </summary>
		static readonly Dictionary<string, Store> Stores = new Dictionary<string, Store>();

		/// <summary>The reports received, by ID.</summary>
		public static readonly Dictionary<Guid, Report> Reports = new Dictionary<Guid, Report>();

		static T On<T>(Identity identity, Func<Store, TimeSeriesService.Account, T> action)
		{
			identity = identity ?? new Identity();
			return TimeSeriesService.OnAccount(identity.Username, identity.Password, account =>
				{
					Store store;
					if (!Stores.TryGetValue(identity.Username, out store))
						Stores.Add(identity.Username, store = new Store());
					return action(store, account);
				});
		}

		static void On(Identity identity, Action<Store> action)
		{
			On(identity, (s, a) => { action(s); return 0; });
		}

		static SerieInfo Serie(Store store, Guid id)
		{
			SerieInfo serie;
			if (!store.Series.TryGetValue(id, out serie))
				throw new InvalidOperationException("Unknown serie " + id);
			return serie;
		}

		static SerieInfoPage Page(IEnumerable<SerieInfo> series, Guid cursor, int pageSize)
		{
			var page = series.Where(s => s.SerieID.CompareTo(cursor) > 0).Take(pageSize + 1).ToArray();
			var result = page.Take(pageSize).ToArray();
			return new SerieInfoPage { Series = result, ThereAreMorePages = page.Length > pageSize, Cursor = result.Select(s => s.SerieID).LastOrDefault() };
		}

		[WebMethod]
		public SerieInfoPage GetSeries(Identity identity, Guid cursor, int pageSize)
		{
			return On(identity, (s, a) => Page(s.Series.Values, cursor, pageSize));
		}

		[WebMethod]
		public SerieInfoPage GetSeriesByPrefix(Identity identity, string prefix, Guid cursor, int pageSize)
		{
			return On(identity, (s, a) => Page(s.Series.Values.Where(i => i.Name.StartsWith(prefix, StringComparison.Ordinal)), cursor, pageSize));
		}

		[WebMethod]
		public TaskInfoPage GetTasks(Identity identity, Guid cursor, int pageSize)
		{
			return On(identity, (s, a) =>
				{
					var page = s.Tasks.Values.Where(t => t.TaskID.CompareTo(cursor) > 0).Take(pageSize + 1).ToArray();
					var result = page.Take(pageSize).ToArray();
					return new TaskInfoPage { Tasks = result, ThereAreMorePages = page.Length > pageSize, Cursor = result.Select(t => t.TaskID).LastOrDefault() };
				});
		}

		[WebMethod]
		public Guid[] AddSeries(Identity identity, SerieInfo[] series)
		{
			return On(identity, (s, a) => series.Select(info =>
				{
					if (s.Series.Values.Any(i => i.Name == info.Name))
						throw new InvalidOperationException("Serie " + info.Name + " already exists");
					var stored = new SerieInfo { SerieID = Guid.NewGuid(), Name = info.Name };
					s.Series.Add(stored.SerieID, stored);
					s.Values[stored.SerieID] = new TimeValue[0];
					return stored.SerieID;
				}).ToArray());
		}

		[WebMethod]
		public void DeleteSeries(Identity identity, Guid[] serieIDs)
		{
			On(identity, s =>
				{
					foreach (var id in serieIDs)
					{
						s.Series.Remove(id);
						s.Values.Remove(id);
						s.Tags.Remove(id);
						s.Events.Remove(id);
						foreach (var task in s.Tasks.Values.Where(t => t.SerieID == id).ToArray())
							s.Tasks.Remove(task.TaskID);
					}
				});
		}

		/// <summary>Each segment replaces the serie's values within its time range.</summary>
		[WebMethod]
		public void UpdateSerieSegments(Identity identity, SegmentForSerie[] segments)
		{
			On(identity, s =>
				{
					foreach (var segment in segments.Where(g => g.Values != null && g.Values.Length > 0))
					{
						Serie(s, segment.SerieID);
						DateTime first = segment.Values.Min(v => v.Time), last = segment.Values.Max(v => v.Time);
						s.Values[segment.SerieID] = s.Values[segment.SerieID]
							.Where(v => v.Time < first || v.Time > last)
							.Concat(segment.Values)
							.OrderBy(v => v.Time)
							.ToArray();
					}
				});
		}

		[WebMethod]
		public SerieSegmentPage GetSerieSegments(Identity identity, Guid[] serieIDs, SegmentCursor cursor, int pageSize)
		{
			return On(identity, (s, a) =>
				{
					int position = cursor == null ? 0 : cursor.Position;
					var ids = serieIDs.Skip(position).Take(pageSize).ToArray();
					return new SerieSegmentPage
						{
							Segments = ids.Select(id => new SegmentForSerie { SerieID = Serie(s, id).SerieID, Values = s.Values[id] }).ToArray(),
							Cursor = new SegmentCursor { Position = position + ids.Length },
							ThereAreMorePages = position + ids.Length < serieIDs.Length
						};
				});
		}

		[WebMethod]
		public void SetTags(Identity identity, TagsForSerie[] tagsForSerie)
		{
			On(identity, s => { foreach (var t in tagsForSerie) s.Tags[Serie(s, t.SerieID).SerieID] = t.Tags; });
		}

		[WebMethod]
		public void SetEvents(Identity identity, EventsForSerie[] eventsForSerie)
		{
			On(identity, s => { foreach (var e in eventsForSerie) s.Events[Serie(s, e.SerieID).SerieID] = e.Events; });
		}

		[WebMethod]
		public TagsForSerie[] GetTags(Identity identity, Guid[] serieIDs)
		{
			return On(identity, (s, a) => serieIDs.Select(id => new TagsForSerie
				{
					SerieID = Serie(s, id).SerieID,
					Tags = s.Tags.ContainsKey(id) ? s.Tags[id] : new string[0]
				}).ToArray());
		}

		[WebMethod]
		public EventsForSerie[] GetEvents(Identity identity, Guid[] serieIDs)
		{
			return On(identity, (s, a) => serieIDs.Select(id => new EventsForSerie
				{
					SerieID = Serie(s, id).SerieID,
					Events = s.Events.ContainsKey(id) ? s.Events[id] : new TimeValue[0]
				}).ToArray());
		}

		[WebMethod]
		public Guid[] AddTasks(Identity identity, TaskInfo[] tasks)
		{
			return On(identity, (s, a) => tasks.Select(task =>
				{
					Serie(s, task.SerieID);
					if (s.Tasks.Values.Any(t => t.SerieID == task.SerieID))
						throw new InvalidOperationException("Serie " + task.SerieID + " already has a task");
					var stored = new TaskInfo { TaskID = Guid.NewGuid(), SerieID = task.SerieID, Period = task.Period, PeriodStart = task.PeriodStart, FuturePeriods = task.FuturePeriods };
					s.Tasks.Add(stored.TaskID, stored);
					return stored.TaskID;
				}).ToArray());
		}

		[WebMethod]
		public TaskInfo[] GetTasksBySerieIDs(Identity identity, Guid[] serieIDs)
		{
			return On(identity, (s, a) => s.Tasks.Values.Where(t => serieIDs.Contains(t.SerieID)).ToArray());
		}

		[WebMethod]
		public void UpdateTasks(Identity identity, TaskInfo[] tasks)
		{
			On(identity, s =>
				{
					foreach (var task in tasks)
					{
						if (!s.Tasks.ContainsKey(task.TaskID))
							throw new InvalidOperationException("Unknown task " + task.TaskID);
						s.Tasks[task.TaskID] = task;
					}
				});
		}

		[WebMethod]
		public void DeleteTasks(Identity identity, Guid[] taskIDs)
		{
			On(identity, s => { foreach (var id in taskIDs) s.Tasks.Remove(id); });
		}

		/// <summary>Each task's future periods, each the average of its serie's period totals at the same place in
		/// the season (a week of the periods up to a day, a year of weeks or months); Error is the model's MAPE.</summary>
		[WebMethod]
		public Forecast[] GetForecasts(Identity identity, Guid[] taskIDs)
		{
			return On(identity, (s, a) => taskIDs.Select(id =>
				{
					TaskInfo task;
					if (!s.Tasks.TryGetValue(id, out task))
						throw new InvalidOperationException("Unknown task " + id);
					Func<DateTime, int, DateTime> add = (t, n) => task.Period == Period.Month ? t.AddMonths(n) : t.AddTicks(PeriodOperations.ToTimeSpan(task.Period).Ticks * n);
					int season = task.Period == Period.Month ? 12 : task.Period == Period.Week ? 52 : (int) (TimeSpan.FromDays(7).Ticks / PeriodOperations.ToTimeSpan(task.Period).Ticks);
					DateTime next;
					var history = SeasonalAverage.Aggregate(s.Values[task.SerieID].Select(v => new KeyValuePair<DateTime, double>(v.Time, v.Value)), task.PeriodStart, add, out next);
					return new Forecast
						{
							TaskID = id,
							Error = SeasonalAverage.Mape(history, season),
							Values = SeasonalAverage.Forecast(history, season, task.FuturePeriods).Select((v, k) => new TimeValue(add(next, k), v)).ToArray()
						};
				}).ToArray());
		}

		[WebMethod]
		public AccountInfo GetAccountInfo(Identity identity)
		{
			return On(identity, (s, a) => new AccountInfo { Username = identity.Username, PartnerID = a.PartnerId });
		}

		[WebMethod]
		public void SetPartner(Identity identity, long partnerId)
		{
			On(identity, (s, a) => a.PartnerId = partnerId);
		}

		[WebMethod]
		public Guid AddReport(Identity identity, Report report)
		{
			var id = Guid.NewGuid();
			lock (Reports)
				Reports.Add(id, report);
			Console.WriteLine("report {0} from {1}: {2}", id, identity == null ? null : identity.Username, report.Subject);
			return id;
		}
	}
}
