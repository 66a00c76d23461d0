/*
 * Contract for reading call-center data from a source: queue names, per-queue call logs, agent
 * logs and events, plus an optional export of agent logs. Each data kind has flags saying whether
 * it is available and whether paging is unsupported. It also has two overloads: a paged one taking
 * a start index, page size and time window, and a parameterless one.
 */
using System;

namespace Lokad.CallCenter.CallLogsAdapter
{
	public interface ICallLogsAdapter
	{
		ICallLogsAdapterDefinition Definition { get; }

        /// <summary>
        /// Optional Partner Id
        /// </summary>
        long? PartnerId { get; }


        bool IsTestConnectionSupported { get; }
        bool TestConnection();

        QueueName[] GetQueueNames();

        QueueCallLog[] GetQueueCallLogs(int index, int pageSize, DateTime start, DateTime end);
        bool IsQueueCallLogsPagingNotSupported { get; }
        QueueCallLog[] GetQueueCallLogs();

        bool IsQueueAgentLogAvailable { get; }

        QueueAgentLog[] GetQueueAgentLogs(int index, int pageSize, DateTime start, DateTime end);
        bool IsQueueAgentLogsPagingNotSupported { get; }
        QueueAgentLog[] GetQueueAgentLogs();

        bool IsExportQueueAgentsAvailable { get; }
        void ExportQueueAgents(QueueAgentLog[] agents);

        bool IsEventsAvailable { get; }
        bool IsEventPagingNotSupported { get; }
        QueueEvent[] GetEvents(int index,int pageSize, DateTime start, DateTime end);
        QueueEvent[] GetEvents();
	}
}
