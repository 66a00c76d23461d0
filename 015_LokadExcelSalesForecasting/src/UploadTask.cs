using System;
using System.ComponentModel;

namespace Lokad.Excel.SalesForecasting
{
	/// <summary>
	/// UploadTask for uploading data to the commerce
	/// </summary>
	public class UploadTask : Task
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UploadTask"/> class.
		/// </summary>
		/// <param name="application">the excel app</param>
		/// <param name="formula">The formula to be executed.</param>
		public UploadTask(object application, object formula)
			: base(application, formula)
		{

		}

		#endregion

		#region methods


		/// <summary>
		/// Workers the do work.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				if (worker.CancellationPending || result == TaskResult.Stopped)
				{
					e.Cancel = true;
					return;
				}

				sfAdapter.UploadData(formula, worker);
			}
			catch (Exception e1)
			{
				lastError = e1.ToString();
				result = TaskResult.Error;
			}
		}

		/// <summary>
		/// Workers the completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		protected override void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled || result == TaskResult.Stopped)
			{
				this.TaskFinished(TaskResult.Stopped, TaskStatus.Unknown);
				return;
			}
			this.TaskFinished(result == TaskResult.Error ? TaskResult.Error : TaskResult.Success, TaskStatus.Unknown);
		}
		#endregion
	}
}
