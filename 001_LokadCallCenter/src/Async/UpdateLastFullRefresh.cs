using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Async
{
	/// <summary>
	/// Updates the <see cref="LokadSettings.LastFullRefresh"/> when successfull
	/// </summary>
	public class UpdateLastFullRefresh :CalculatorWorkBase
	{
		readonly ICalculatorModel _model;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateLastFullRefresh"/> class.
		/// </summary>
		/// <param name="model">The model.</param>
		public UpdateLastFullRefresh (ICalculatorModel model) : base (model)
		{
			_model = model;
		}

		/// <summary>
		/// Template method, that perform synchronous work of the operation
		/// </summary>
		protected internal override void DoWork ()
		{
			// This runs only as the work body, so the timestamp is stored only when the thread
			// reaches DoWork, which happens after the start and zero-progress callbacks.
			_model.LokadSettings.LastFullRefresh = SystemUtil.Now;
		}
	}
}
