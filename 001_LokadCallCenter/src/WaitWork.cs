using System.Threading;

namespace Lokad.CallCenter
{
    /// <summary>
    /// Waits for an hour
    /// </summary>
    /// <remarks>
    /// This is just used for debugging so that we don't have to wait for an hour when
    /// retrieving the forecasts.
    /// </remarks>
    class WaitWork : CalculatorWorkBase
    {
        public WaitWork(ICalculatorModel model) : base(model)
        {
        }

        protected override void DoWork()
        {
            var maxWaitSecs = 3600;
            DoWorkMessage("Waiting for 1h (just delaying the forecast retrieval).");
            for (int i = 1; i <= maxWaitSecs; i++)
            {
                // Reports before each one-second sleep, so a cancel is seen within a second; e.g.
                // i = 1800 gives 50.
                DoWorkProgress(i * 100 / maxWaitSecs);
                Thread.Sleep(1000);
            }
        }
    }
}
