using System.Threading;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Waits while calculation is in progress
	/// </summary>
	internal class WaitWork : CalculatorModelWorkBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WaitWork"/> class.
		/// </summary>
		/// <param name="calculatorModel">The model.</param>
		public WaitWork(CalculatorModel calculatorModel) : base(calculatorModel)
		{
		}

		/// <summary>
		/// Do the work of waiting for one hour
		/// </summary>
		protected override void DoWork()
		{
			int Delay = 36000;
			DoWorkMessage("Waiting for 1h (just delaying the forecast retrieval).");
			for (int iPercent = 1; iPercent <= 100; iPercent++)
			{
				DoWorkProgress(iPercent);
				Thread.Sleep(Delay);
			}
		}
	}
}
