using System;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.CallLogsAdapter
{
	/// <summary>
	/// The basic class for all <see cref="ICallLogsAdapter"/> implementations.
	/// </summary>
	[Serializable]
	public abstract class CallLogsAdapterBase : ICallLogsAdapter
	{
		/// <summary>
		/// Base adapter: every optional capability is reported unavailable by its Is... flag, and
		/// its method throws NotSupportedException unless overridden.
		/// </summary>
		public ICallLogsAdapterDefinition Definition { get; set; }

		public CallLogsAdapterSettings Settings { get; set; }

		public virtual Nullable<long> PartnerId { get; set; }

		/// <summary>
		/// Gets the queues names.
		/// </summary>
		public abstract QueueName[] GetQueueNames();

		/// <summary>
		/// Gets the <see cref="QueueCallLog"/> items (if paging is supported).
		/// </summary>
		/// <param name="index">The index</param>
		/// <param name="pageSize">The page size.</param>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		public abstract QueueCallLog[] GetQueueCallLogs(int index, int pageSize, DateTime start, DateTime end);

		/// <summary>
		/// Determines whether paging for QueueCallLogs is not supported.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if paging for QueueCallLogs is not supported; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsQueueCallLogsPagingNotSupported
		{
			get { return false; }
		}

		/// <summary>
		/// Only called when paging is not supported; the base has no implementation.
		/// </summary>
		public virtual QueueCallLog[] GetQueueCallLogs()
		{
			throw new NotSupportedException("GetQueueCallLogs must be overriden.");
		}

		/// <summary>
		/// Agent-log methods should only be called when this returns true.
		/// </summary>
		public virtual bool IsQueueAgentLogAvailable
		{
			get { return false; }
		}

		public virtual QueueAgentLog[] GetQueueAgentLogs(int index, int pageSize, DateTime start, DateTime end)
		{
			throw new NotSupportedException("GetQueueAgentLogs must be overridden.");
		}

		public virtual bool IsQueueAgentLogsPagingNotSupported
		{
			get { return false; }
		}

		public virtual QueueAgentLog[] GetQueueAgentLogs()
		{
			throw new NotSupportedException("GetQueueAgentLogs must be overridden.");
		}

		/// <summary>
		/// TestConnection throws unless this is overridden to true along with the method.
		/// </summary>
		public virtual bool IsTestConnectionSupported
		{
			get { return false; }
		}

		public virtual bool TestConnection()
		{
			throw new NotSupportedException("The method TestConnection must be overridden to support connection testing.");
		}

		public virtual bool IsExportQueueAgentsAvailable
		{
			get { return false; }
		}

		public virtual void ExportQueueAgents(QueueAgentLog[] agents)
		{
			throw new NotSupportedException("The method ExportQueueAgents must be overrident to support agent export.");
		}

		/// <summary>
		/// Gate for both GetEvents overloads; which overload applies depends on
		/// IsEventPagingNotSupported.
		/// </summary>
		public virtual bool IsEventsAvailable
		{
			get { return false; }
		}

		public virtual QueueEvent[] GetEvents(int index, int pageSize, DateTime start, DateTime end)
		{
			throw new NotSupportedException("The method GetEvents must be overridden to support events retrieval.");
		}

		public virtual bool IsEventPagingNotSupported
		{
			get { return false; }
		}

		public virtual QueueEvent[] GetEvents()
		{
			throw new NotSupportedException("The method GetEvents must be overridden to support events retrieval.");
		}
	}
}
