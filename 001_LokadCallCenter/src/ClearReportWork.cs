/*
 * Empties the model's report data on the worker thread, reporting no intermediate progress.
 */
namespace Lokad.CallCenter
{
    public class ClearReportWork : CalculatorWorkBase
    {
        public ClearReportWork(ICalculatorModel model) : base(model)
        {
        }

        protected override void DoWork()
        {
            Model.Data.Clear();
        }
    }
}
