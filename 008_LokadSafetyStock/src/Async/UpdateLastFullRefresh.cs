/*
 * Stores the current local time as the last full refresh in the settings; nothing is sent to the
 * service.
 */
using System;


namespace Lokad.SafetyStock.Async
{
	internal class UpdateLastFullRefresh : CalculatorWorkBase
	{

		readonly ICalculatorWorkModel _model;

		public UpdateLastFullRefresh(ICalculatorWorkModel calculatorWork)
			: base(calculatorWork)
		{

			_model = calculatorWork;
		}

		protected override void DoWork()
		{
			_model.LokadSettings.LastFullRefresh = DateTime.Now;
		}

	}
}
