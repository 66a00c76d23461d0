/*
 * Forwards every ILokadApi call unchanged to an instance obtained from a static resolver when the
 * proxy is constructed. AssignResolver must be called before any proxy is created, because until
 * then the default resolver throws an invalid-operation error from the constructor. The resolver
 * is static, so each new proxy uses whatever function was assigned last. Proxies already built
 * keep the instance they got earlier.
 */
using System;

namespace Lokad.Api.Testing
{
    public sealed class LokadApiProxy : ILokadApi
    {
        /// <summary>
        /// Receives every forwarded call and holds whatever the resolver returned when this proxy
        /// was built.
        /// </summary>
        private readonly ILokadApi _instance;

        /// <summary>
        /// Replaces the resolver process-wide for all proxies constructed afterwards, which lets
        /// calling code choose which ILokadApi later proxies wrap.
        /// </summary>
        public static void AssignResolver(Func<ILokadApi> func)
        {
            _resolver = func;
        }

        /// <summary>
        /// The default throws, so a proxy created before any AssignResolver fails at construction
        /// instead of existing with no target to forward to.
        /// </summary>
        private static Func<ILokadApi> _resolver = () =>
            {
                throw Errors.InvalidOperation("Resolver should be assigned");
            };

        public LokadApiProxy()
        {
            // The resolver runs once per proxy. A resolver that returns one shared instance makes
            // all proxies share it, while one that creates instances gives each proxy its own.
            _instance = _resolver();
        }

        public Guid[] AddSeries(Identity identity, SerieInfo[] series)
        {
            return _instance.AddSeries(identity, series);
        }

        public void DeleteSeries(Identity identity, Guid[] serieIDs)
        {
            _instance.DeleteSeries(identity, serieIDs);
        }

        /// <summary>
        /// Cursor and pageSize pass through untouched, so paging state and page limits are decided
        /// entirely by the wrapped instance.
        /// </summary>
        public SerieInfoPage GetSeries(Identity identity, Guid cursor, int pageSize)
        {
            return _instance.GetSeries(identity, cursor, pageSize);
        }
        public void UpdateSerieSegments(Identity identity, SegmentForSerie[] segments)
        {
            _instance.UpdateSerieSegments(identity, segments);
        }

        public SerieSegmentPage GetSerieSegments(Identity identity, Guid[] serieIDs, SegmentCursor cursor, int pageSize)
        {
            return _instance.GetSerieSegments(identity, serieIDs, cursor, pageSize);
        }

        public void SetTags(Identity identity, TagsForSerie[] tagsForSerie)
        {
            _instance.SetTags(identity, tagsForSerie);
        }

        public void SetEvents(Identity identity, EventsForSerie[] eventsForSerie)
        {
            _instance.SetEvents(identity, eventsForSerie);
        }

        public TagsForSerie[] GetTags(Identity identity, Guid[] serieIDs)
        {
            return _instance.GetTags(identity, serieIDs);
        }

        public EventsForSerie[] GetEvents(Identity identity, Guid[] serieIDs)
        {
            return _instance.GetEvents(identity, serieIDs);
        }

        public Guid[] AddTasks(Identity identity, TaskInfo[] tasks)
        {
            return _instance.AddTasks(identity, tasks);
        }

        public TaskInfoPage GetTasks(Identity identity, Guid cursor, int pageSize)
        {
            return _instance.GetTasks(identity, cursor, pageSize);
        }

        public TaskInfo[] GetTasksBySerieIDs(Identity identity, Guid[] serieIDs)
        {
            return _instance.GetTasksBySerieIDs(identity, serieIDs);
        }

        public void UpdateTasks(Identity identity, TaskInfo[] tasks)
        {
            _instance.UpdateTasks(identity, tasks);
        }

        public void DeleteTasks(Identity identity, Guid[] taskIDs)
        {
            _instance.DeleteTasks(identity, taskIDs);
        }

        public Forecast[] GetForecasts(Identity identity, Guid[] taskIDs)
        {
            return _instance.GetForecasts(identity, taskIDs);
        }

        public AccountInfo GetAccountInfo(Identity identity)
        {
            return _instance.GetAccountInfo(identity);
        }

        public void SetPartner(Identity identity, long partnerId)
        {
            _instance.SetPartner(identity, partnerId);
        }

        public SerieInfoPage GetSeriesByPrefix(Identity identity, string prefix, Guid cursor, int pageSize)
        {
            return _instance.GetSeriesByPrefix(identity, prefix, cursor, pageSize);
        }

        public Guid AddReport(Identity identity, Report report)
        {
            return _instance.AddReport(identity, report);
        }
    }
}
