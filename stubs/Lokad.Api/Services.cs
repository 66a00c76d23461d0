// Stands in for the service interfaces and the connector of the forecasting service's API v2 client library
// (Lokad.Api). ServiceFactory.GetConnector gives an ILokadService that calls the API over SOAP
// (LokadApiClient), answered here by the stand-in stubs/ForecastingService (TimeSeries2.asmx).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Lokad.Api
{
	public interface ITimeSerieApi
	{
		SerieInfoPage GetSeries(Identity identity, Guid cursor, int pageSize);
	}

	public interface IForecastApi
	{
		TaskInfoPage GetTasks(Identity identity, Guid cursor, int pageSize);
	}

	/// <summary>The service's API: every call names the caller's identity.</summary>
	public interface ILokadApi : ITimeSerieApi, IForecastApi
	{
		Guid[] AddSeries(Identity identity, SerieInfo[] series);
		void DeleteSeries(Identity identity, Guid[] serieIDs);
		void UpdateSerieSegments(Identity identity, SegmentForSerie[] segments);
		SerieSegmentPage GetSerieSegments(Identity identity, Guid[] serieIDs, SegmentCursor cursor, int pageSize);
		void SetTags(Identity identity, TagsForSerie[] tagsForSerie);
		void SetEvents(Identity identity, EventsForSerie[] eventsForSerie);
		TagsForSerie[] GetTags(Identity identity, Guid[] serieIDs);
		EventsForSerie[] GetEvents(Identity identity, Guid[] serieIDs);
		Guid[] AddTasks(Identity identity, TaskInfo[] tasks);
		TaskInfo[] GetTasksBySerieIDs(Identity identity, Guid[] serieIDs);
		void UpdateTasks(Identity identity, TaskInfo[] tasks);
		void DeleteTasks(Identity identity, Guid[] taskIDs);
		Forecast[] GetForecasts(Identity identity, Guid[] taskIDs);
		AccountInfo GetAccountInfo(Identity identity);
		void SetPartner(Identity identity, long partnerId);
		SerieInfoPage GetSeriesByPrefix(Identity identity, string prefix, Guid cursor, int pageSize);
		Guid AddReport(Identity identity, Report report);
	}

	/// <summary>The service as one account sees it.</summary>
	public interface ILokadService
	{
		AccountInfo GetAccountInfo();
		void SetPartner(long partnerHRID);
		void AddSeries(IEnumerable<SerieInfo> series);
		SerieInfo[] GetSeries();
		/// <summary>Adds the series under prefix + name and writes their new SerieID into them.</summary>
		void AddSeriesWithPrefix(IEnumerable<SerieInfo> series, string prefix);
		void DeleteSeries(IEnumerable<SerieInfo> series);
		void SetTags(IEnumerable<TagsForSerie> tagsForSerie);
		TagsForSerie[] GetTags(IEnumerable<SerieInfo> series);
		EventsForSerie[] GetEvents(IEnumerable<SerieInfo> series);
		void SetEvents(IEnumerable<EventsForSerie> eventsForSerie);
		void UpdateSerieSegments(IEnumerable<SegmentForSerie> segments);
		SegmentForSerie[] GetSerieSegments(IEnumerable<SerieInfo> series);
		TaskInfo[] GetTasks();
		TaskInfo[] GetTasks(IEnumerable<SerieInfo> series);
		Forecast[] GetForecasts(IEnumerable<TaskInfo> tasks);
		/// <summary>Adds the tasks and writes their new TaskID into them.</summary>
		void AddTasks(IEnumerable<TaskInfo> tasks);
		void DeleteTasks(IEnumerable<TaskInfo> tasks);
		void UpdateTasks(IEnumerable<TaskInfo> tasks);
		Guid ReportIssue(Report report);
		ILazyLokadService Lazy { get; }
	}

	public interface ILazyLokadService
	{
		IEnumerable<TaskInfo> GetTasks();
		IEnumerable<SerieInfo> GetSeries();
		IEnumerable<SegmentForSerie> GetSerieSegments(IEnumerable<SerieInfo> series);
		IEnumerable<EventsForSerie> GetEvents(IEnumerable<SerieInfo> series);
		IEnumerable<TagsForSerie> GetTags(IEnumerable<SerieInfo> series);
		IEnumerable<TaskInfo> GetTasks(IEnumerable<SerieInfo> series);
		IEnumerable<Forecast> GetForecasts(IEnumerable<TaskInfo> tasks);
	}

	public sealed class ServiceConnection
	{
		public ServiceConnection(string username, string password, Uri endpoint)
		{
			Username = username;
			Password = password;
			Endpoint = endpoint;
		}

		public string Username { get; private set; }
		public string Password { get; private set; }
		public Uri Endpoint { get; private set; }
	}

	public static class ServiceFactory
	{
		/// <summary>The service's address: appSettings "Lokad.Api.ServerUrl", else the stand-in on this machine.</summary>
		public static readonly Uri ProductionServerUrl =
			new Uri(ConfigurationManager.AppSettings["Lokad.Api.ServerUrl"] ?? "http://127.0.0.1:18090/TimeSeries2.asmx");

		public static ILokadService GetConnector(ServiceConnection connection)
		{
			var api = new LokadApiClient { Url = connection.Endpoint.ToString() };
			return new LokadService(api, new Identity { Username = connection.Username, Password = connection.Password });
		}
	}

	public static class LokadServiceExtensions
	{
		/// <summary>The series named with the prefix, their names without it.</summary>
		public static IEnumerable<SerieInfo> GetSeriesWithPrefixLegacy(this ILokadService service, string prefix)
		{
			return service.GetSeries()
				.Where(s => s.Name.StartsWith(prefix, StringComparison.Ordinal))
				.Select(s => new SerieInfo { SerieID = s.SerieID, Name = s.Name.Substring(prefix.Length) })
				.ToArray();
		}
	}

	/// <summary>An <see cref="ILokadService"/> over the API, for one identity.</summary>
	sealed class LokadService : ILokadService, ILazyLokadService
	{
		const int PageSize = 100;
		readonly ILokadApi _api;
		readonly Identity _identity;

		public LokadService(ILokadApi api, Identity identity)
		{
			_api = api;
			_identity = identity;
		}

		static Guid[] IDs(IEnumerable<SerieInfo> series)
		{
			return series.Select(s => s.SerieID).ToArray();
		}

		public AccountInfo GetAccountInfo()
		{
			return _api.GetAccountInfo(_identity);
		}

		public void SetPartner(long partnerHRID)
		{
			_api.SetPartner(_identity, partnerHRID);
		}

		public void AddSeries(IEnumerable<SerieInfo> series)
		{
			AddSeriesWithPrefix(series, "");
		}

		public SerieInfo[] GetSeries()
		{
			var result = new List<SerieInfo>();
			SerieInfoPage page = null;
			do
			{
				page = _api.GetSeries(_identity, page == null ? Guid.Empty : page.Cursor, PageSize);
				result.AddRange(page.Series ?? new SerieInfo[0]);
			} while (page.ThereAreMorePages);
			return result.ToArray();
		}

		public void AddSeriesWithPrefix(IEnumerable<SerieInfo> series, string prefix)
		{
			var infos = series.ToArray();
			if (infos.Length == 0)
				return;
			var ids = _api.AddSeries(_identity, infos.Select(s => new SerieInfo { Name = prefix + s.Name }).ToArray());
			for (int i = 0; i < infos.Length; i++)
				infos[i].SerieID = ids[i];
		}

		public void DeleteSeries(IEnumerable<SerieInfo> series)
		{
			_api.DeleteSeries(_identity, IDs(series));
		}

		public void SetTags(IEnumerable<TagsForSerie> tagsForSerie)
		{
			_api.SetTags(_identity, tagsForSerie.ToArray());
		}

		public TagsForSerie[] GetTags(IEnumerable<SerieInfo> series)
		{
			return _api.GetTags(_identity, IDs(series));
		}

		public EventsForSerie[] GetEvents(IEnumerable<SerieInfo> series)
		{
			return _api.GetEvents(_identity, IDs(series));
		}

		public void SetEvents(IEnumerable<EventsForSerie> eventsForSerie)
		{
			_api.SetEvents(_identity, eventsForSerie.ToArray());
		}

		public void UpdateSerieSegments(IEnumerable<SegmentForSerie> segments)
		{
			_api.UpdateSerieSegments(_identity, segments.ToArray());
		}

		public SegmentForSerie[] GetSerieSegments(IEnumerable<SerieInfo> series)
		{
			var ids = IDs(series);
			var result = new List<SegmentForSerie>();
			var page = new SerieSegmentPage { Cursor = new SegmentCursor(), ThereAreMorePages = true };
			while (page.ThereAreMorePages)
			{
				page = _api.GetSerieSegments(_identity, ids, page.Cursor, PageSize);
				result.AddRange(page.Segments ?? new SegmentForSerie[0]);
			}
			return result.ToArray();
		}

		public TaskInfo[] GetTasks()
		{
			var result = new List<TaskInfo>();
			TaskInfoPage page = null;
			do
			{
				page = _api.GetTasks(_identity, page == null ? Guid.Empty : page.Cursor, PageSize);
				result.AddRange(page.Tasks ?? new TaskInfo[0]);
			} while (page.ThereAreMorePages);
			return result.ToArray();
		}

		public TaskInfo[] GetTasks(IEnumerable<SerieInfo> series)
		{
			return _api.GetTasksBySerieIDs(_identity, IDs(series));
		}

		public Forecast[] GetForecasts(IEnumerable<TaskInfo> tasks)
		{
			return _api.GetForecasts(_identity, tasks.Select(t => t.TaskID).ToArray());
		}

		public void AddTasks(IEnumerable<TaskInfo> tasks)
		{
			var infos = tasks.ToArray();
			if (infos.Length == 0)
				return;
			var ids = _api.AddTasks(_identity, infos);
			for (int i = 0; i < infos.Length; i++)
				infos[i].TaskID = ids[i];
		}

		public void DeleteTasks(IEnumerable<TaskInfo> tasks)
		{
			_api.DeleteTasks(_identity, tasks.Select(t => t.TaskID).ToArray());
		}

		public void UpdateTasks(IEnumerable<TaskInfo> tasks)
		{
			_api.UpdateTasks(_identity, tasks.ToArray());
		}

		public Guid ReportIssue(Report report)
		{
			return _api.AddReport(_identity, report);
		}

		public ILazyLokadService Lazy { get { return this; } }

		IEnumerable<TaskInfo> ILazyLokadService.GetTasks() { return GetTasks(); }
		IEnumerable<SerieInfo> ILazyLokadService.GetSeries() { return GetSeries(); }
		IEnumerable<SegmentForSerie> ILazyLokadService.GetSerieSegments(IEnumerable<SerieInfo> series) { return GetSerieSegments(series); }
		IEnumerable<EventsForSerie> ILazyLokadService.GetEvents(IEnumerable<SerieInfo> series) { return GetEvents(series); }
		IEnumerable<TagsForSerie> ILazyLokadService.GetTags(IEnumerable<SerieInfo> series) { return GetTags(series); }
		IEnumerable<TaskInfo> ILazyLokadService.GetTasks(IEnumerable<SerieInfo> series) { return GetTasks(series); }
		IEnumerable<Forecast> ILazyLokadService.GetForecasts(IEnumerable<TaskInfo> tasks) { return GetForecasts(tasks); }
	}
}
