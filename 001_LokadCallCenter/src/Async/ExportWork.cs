/*
 * Background work that sends each queue's planned agent counts to the call-logs adapter as agent
 * logs, with one export call per queue. It fails before exporting anything when the adapter
 * reports that export is unavailable.
 */
using System;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.DataSource;
using Lokad.Forecasting.Client;

namespace Lokad.CallCenter.Async
{
	public class ExportWork : CalculatorWorkBase
	{
		public ExportWork(ICalculatorModel model) : base(model)
		{
		}

		protected internal override void DoWork()
		{
			ICallLogsAdapter adapter = Model.GetCallLogsAdapter();
			if (!adapter.IsExportQueueAgentsAvailable)
			{
				throw new WorkFailedException("Export is not available in this report.");
			}

			int progress = 0;
			foreach (ICallQueue queue in Model.Data)
			{
				// A queue with no downloaded plan has nothing to export.
				if (queue.PlannedAgentCounts == null)
					continue;
				var agentLogs = new QueueAgentLog[queue.PlannedAgentCounts.Length];
				for (int i = 0; i < agentLogs.Length; i++)
				{
					agentLogs[i] = new QueueAgentLog(queue.Identifier,
					                                 queue.PlannedAgentCounts[i].Time, queue.PlannedAgentCounts[i].Value);
				}
				adapter.ExportQueueAgents(agentLogs);
				// Progress counts only exported queues, so a skipped queue keeps it below 100;
				// e.g. 3 of 4 queues exported ends at 3*100/4 = 75.
				DoWorkProgress(++progress*100/Model.Data.Count);
			}
		}
	}
}
