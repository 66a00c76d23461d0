using System;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Interacts with <see cref="ICalculatorWork"/>>
	/// </summary>
	public interface ICalculatorWorkInteraction
	{
		/// <summary>
		/// To be invoked from <see cref="ICalculatorWork.DoWorkStarted"/>
		/// </summary>
		void DoWorkStarted();

		/// <summary>
		/// To be invoked from <see cref="ICalculatorWork.DoWorkProgress"/> event.
		/// </summary>
		/// <param name="progressPercentage">The progress percentage.</param>
		void DoWorkProgress(int progressPercentage);

		/// <summary>
		/// To be invoked from <see cref="ICalculatorWork.DoWorkMessage"/> event.
		/// </summary>
		/// <param name="message">The message.</param>
		void DoWorkMessage(string message);

		/// <summary>
		/// To be invoked from  <see cref="ICalculatorWork.DoWorkWarning"/> event
		/// </summary>
		/// <param name="warning">The warning.</param>
		void DoWorkWarning(Exception warning);

		/// <summary>
		/// To be invoked from work's DoWorkCompleted event
		/// </summary>
		/// <param name="isCanceled">if set to <c>true</c> if job was somehow canceld.</param>
		/// <param name="lastError">if set to non-null if job is completed due to some error.</param>
		void DoWorkCompleted(bool isCanceled, Exception lastError);

		/// <summary>
		/// Gets the inventory data source
		/// </summary>
		/// <returns>data adapter</returns>
		IInventoryAdapter GetInventoryAdapter();

		/// <summary>
		/// Gets the collection of all sku for a particular session.
		/// </summary>
		/// <value>The SKU collection.</value>
		ISkuCollection SkuCollection { get; }

		/// <summary>
		/// Gets the lokad settings.
		/// </summary>
		/// <value>The lokad settings.</value>
		ILokadSettings LokadSettings { get; }

		/// <summary>
		/// Gets the report settings model.
		/// </summary>
		/// <value>The report settings model.</value>
		IReportSettings ReportSettings { get; }
	}
}
