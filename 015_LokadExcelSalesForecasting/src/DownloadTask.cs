using System;
using System.Data;
using System.ComponentModel;
using Lokad.Excel.SalesForecasting.Properties;

namespace Lokad.Excel.SalesForecasting
{
	/// <summary>
	/// DownloadTask for downloading data from Lokad
	/// </summary>
	public class DownloadTask : Task
	{
		/// <summary>
		/// connection result
		/// </summary>
		private bool commerceConnectionSucceeded = false;

		/// <summary>
		/// retrieved data to be loaded
		/// </summary>
		private DataTable salesData = null;

		/// <summary>
		/// subscription plan check
		/// </summary>
		private bool insufficientSubscriptionPlan = false;

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DownloadTask"/> class.
		/// </summary>
		/// <param name="application">the excel app</param>
		/// <param name="formula">The formula to be executed.</param>
		public DownloadTask(object application, object formula)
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

				salesData = sfAdapter.DownloadData(formula, worker, out insufficientSubscriptionPlan);
				commerceConnectionSucceeded = true;
			}
			catch(Exception e1)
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

			if(insufficientSubscriptionPlan)
			{
				this.result = TaskResult.Error;
				this.lastError = Resources.InsufficientSubscriptionPlanErrMessage;
				this.TaskFinished(TaskResult.Error, TaskStatus.Unknown);
				return;
			}

			try
			{
				if (commerceConnectionSucceeded)
				{
					/////////////////////////load
					if (salesData != null)
					{
						//upper-left cell of the first formula data
						object firstFormulaCell = ExcelOMHelper.RangeMove(formulaObj, 1, 0);
						//iterator for watching which line we are adding data to
						object tempCell;
						//loading columns names
						tempCell = firstFormulaCell;
						for (int columnIndex = 0; columnIndex < salesData.Columns.Count; columnIndex++)
						{
							if (e.Cancelled || result == TaskResult.Stopped)
							{
								this.TaskFinished(TaskResult.Stopped, TaskStatus.Unknown);
								return;
							}
							ExcelOMHelper.SetRangeValue(tempCell, salesData.Columns[columnIndex].ColumnName);
							tempCell = ExcelOMHelper.RangeMove(tempCell, 0, 1);
						}

						//some data to make the output more flexible
						Lokad.Configuration.Settings sfSettings  = AddinSettings.GetInstance().ToLokadSettings(formula);

						//loading contents
						for (int rowIndex = 0; rowIndex < salesData.Rows.Count; rowIndex++)
						{
							tempCell = ExcelOMHelper.RangeMove(firstFormulaCell, rowIndex + 1, 0);
							//loading content lines
							for (int columnIndex = 0; columnIndex < salesData.Columns.Count; columnIndex++)
							{
								if (e.Cancelled || result == TaskResult.Stopped)
								{
									this.TaskFinished(TaskResult.Stopped, TaskStatus.Unknown);
									return;
								}

								object cellData = salesData.Rows[rowIndex][columnIndex];
								if (cellData != null && DBNull.Value != cellData)
								{
									ExcelOMHelper.SetRangeValue(tempCell, cellData.ToString());
								}
								//handle highlight 
								if (columnIndex > 1 && columnIndex <= sfSettings.PastPeriods + 1)
								{
									//historical data are displayed with yellow color
									ExcelOMHelper.SetRangeBackColor(tempCell, ExcelOMHelper.YellowColor);
								}
								else if (columnIndex > sfSettings.PastPeriods + 1 &&
									columnIndex <= sfSettings.PastPeriods + sfSettings.FuturePeriods + 1)
								{
									//forecasting data are displayed with orange color
									ExcelOMHelper.SetRangeBackColor(tempCell, ExcelOMHelper.OrangeColor);
								}
								tempCell = ExcelOMHelper.RangeMove(tempCell, 0, 1);
							}
						}
					}
					///////////////////////endof loading
					this.TaskFinished(TaskResult.Success, TaskStatus.Unknown);
				}
				else
				{
					this.TaskFinished(TaskResult.Error, TaskStatus.Unknown);
				}
			}
			catch(Exception exc)
			{
				lastError = exc.ToString();
				result = TaskResult.Error;
				this.TaskFinished(TaskResult.Error, TaskStatus.Unknown);
			}
		}

		#endregion
	}
}
