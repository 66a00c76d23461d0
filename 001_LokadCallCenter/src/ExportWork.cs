/*
 * Sends each queue's planned agent counts through the call logs adapter, one export call per
 * queue, and fails at once if the adapter cannot export.
 */
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter
{
    public class ExportWork : CalculatorWorkBase
    {
        public ExportWork(ICalculatorModel model) : base(model) {}

        protected override void DoWork()
        {
            var adapter = Model.GetCallLogsAdapter();
            if (!adapter.IsExportQueueAgentsAvailable)
                throw new WorkFailedException("Export is not available in this report.");

            int c = 0;
            foreach (ICallQueue queue in Model.Data)
            {
                QueueAgentLog[] logs = new QueueAgentLog[queue.PlannedAgentCounts.Length];
                for (int i = 0; i < logs.Length; i++)
                    logs[i] = new QueueAgentLog(queue.Name, queue.PlannedAgentCounts[i].Time, queue.PlannedAgentCounts[i].Value);

                adapter.ExportQueueAgents(logs);
                // Progress is the share of queues done: with 4 queues it reports 25, 50, 75 and
                // 100.
                DoWorkProgress(++c * 100 / Model.Data.Count);
            }
        }
    }
}
