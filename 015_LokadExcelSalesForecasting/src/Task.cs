#region Using

using System;
using System.ComponentModel;
using Lokad.Excel.SalesForecasting.Properties;

#endregion

namespace Lokad.Excel.SalesForecasting
{
	/// <summary>
	/// Task provides a runnable context to perform individual operation.	
	/// </summary>
	public class Task
	{
		/// <summary>
		///	formula
		/// </summary>
		protected string formula = string.Empty;

		/// <summary>
		/// lastError
		/// </summary>
		protected string lastError = string.Empty;

		/// <summary>
		///	parsed absolute address of the formula
		/// </summary>
		protected string formulaFullAddress = string.Empty;

		/// <summary>
		/// the formula object
		/// </summary>
		protected object formulaObj;

		/// <summary>
		/// the excel application object
		/// </summary>
		protected object excelApplication;

		/// <summary>
		/// the result of authentication
		/// </summary>
		protected bool authenticationSucceeded = false;

		/// <summary>
		/// the adapter for Lokad
		/// </summary>
		protected Adapter sfAdapter;

		/// <summary>
		/// background worker
		/// </summary>
		protected BackgroundWorker worker;

		/// <summary>
		/// task result
		/// </summary>
		protected TaskResult result;

		/// <summary>
		/// Triggers when the status of the task is changed.
		/// </summary>
		public TaskStatusChanged TaskStatusChangedHandler;

		/// <summary>
		/// Trigers every while the task is in the processing status.
		/// </summary>
		public TaskProcessing TaskProcessingHandler;

		/// <summary>
		/// Trigers when the task is completed
		/// </summary>
		public TaskFinished TaskFinishedHandler;

		#region inishalization

		#region constructors

		#region public

		/// <summary>
		/// Initializes a new instance of the <see cref="Task"/> class.
		/// </summary>
		/// <param name="application">the excel app</param>
		/// <param name="formula">the formula to be executed</param>
		public Task(object application, object formula)
		{
			this.excelApplication = application;
			this.sfAdapter = new Adapter(excelApplication);
			this.formulaObj = formula;
			this.formula = ExcelOMHelper.GetFormulaFromRange(this.excelApplication, formula);
			ParseFormulaFullAddress();
		}
		#endregion

		#region private
		#endregion

		#endregion
		#endregion

		#region properties

		#region public

		/// <summary>
		/// Gets the formula.
		/// </summary>
		public string Formula
		{
			get { return formula; }
		}

		/// <summary>
		/// Gets the formula address.
		/// </summary>
		/// <value>The formula address.</value>
		public string FormulaAddress
		{
			get { return formulaFullAddress; }
		}

		/// <summary>
		/// Gets the last error.
		/// </summary>
		/// <value>The last error.</value>
		public string LastError
		{
			get { return lastError; }
		}

		/// <summary>
		/// Gets the task result.
		/// </summary>
		/// <value>The task result.</value>
		public TaskResult TaskResult
		{
			get { return result; }
		}

		#endregion

		#region private
		#endregion

		#endregion

		#region methods

		#region public

		/// <summary>
		/// Runs the async.
		/// </summary>
		public void RunAsync()
		{
			Authenticate();
		}

		/// <summary>
		/// Stops this instance.
		/// </summary>
		public void Stop()
		{
			if (worker != null)
			{
				result = TaskResult.Stopped;
				worker.CancelAsync();
			}
		}

		#endregion

		#region protected

		/// <summary>
		/// Parses the full address of the formula.
		/// </summary>
		protected void ParseFormulaFullAddress()
		{
			formulaFullAddress = ExcelOMHelper.GetFullFormulaAddress(formulaObj);
		}

		/// <summary>
		/// To perform the authentication.
		/// </summary>
		protected virtual void Authenticate()
		{
			worker = CreateBackgroundWorker(AuthenticateWorker_DoWork, AuthenticateWorker_RunWorkerCompleted, null);
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Runs the worker.
		/// </summary>
		protected void RunWorker()
		{
			worker = CreateBackgroundWorker(TaskWorker_DoWork, TaskWorker_RunWorkerCompleted, null);
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Creates the background worker.
		/// </summary>
		/// <param name="doWorkHandler">The do work handler.</param>
		/// <param name="completedHandler">The completed handler.</param>
		/// <param name="progressChangedHandler">The progress changed handler.</param>
		protected BackgroundWorker CreateBackgroundWorker(DoWorkEventHandler doWorkHandler,
			RunWorkerCompletedEventHandler completedHandler, ProgressChangedEventHandler progressChangedHandler)
		{
			BackgroundWorker worker = new BackgroundWorker();

			worker.DoWork += new DoWorkEventHandler(doWorkHandler);

			if (completedHandler != null)
			{
				worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(completedHandler);
			}

			if (progressChangedHandler != null)
			{
				worker.ProgressChanged += new ProgressChangedEventHandler(progressChangedHandler);
			}

			worker.WorkerSupportsCancellation = true;
			worker.WorkerReportsProgress = true;

			return worker;
		}

		/// <summary>
		/// Authenticates the worker_ do work.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		private void AuthenticateWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				if (worker.CancellationPending || result == TaskResult.Stopped)
				{
					e.Cancel = true;
				}
				else
				{
					this.StatusChanged(TaskStatus.Authentication);

					Lokad.Configuration.Settings sfSettings = AddinSettings.GetInstance().ToLokadSettings(formula);
					authenticationSucceeded = sfAdapter.Authentication(sfSettings);
				}
			}
			catch(Exception e1)
			{
				lastError = e1.ToString();
				result = TaskResult.Error;
			}
		}

		/// <summary>
		/// Authenticates the worker_ run worker completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		private void AuthenticateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled || result == TaskResult.Stopped)
			{
				this.TaskFinished(TaskResult.Stopped, TaskStatus.Unknown);
				return;
			}

			if (authenticationSucceeded)
			{
				RunWorker();
			}
			else
			{
				if (result != TaskResult.Error)
				{
					lastError = Resources.Lokad_Authentication_Failed_Msg;
				}
				this.TaskFinished(TaskResult.Error, TaskStatus.Authentication);
			}
		}

		/// <summary>
		/// Tasks the worker_ do work.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		private void TaskWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			if (worker.CancellationPending || result == TaskResult.Stopped)
			{
				e.Cancel = true;
				return;
			}

			this.StatusChanged(TaskStatus.Executing);

			WorkerDoWork(sender, e);
		}

		/// <summary>
		/// Tasks the worker_ run worker completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		private void TaskWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled || result == TaskResult.Stopped)
			{
				this.TaskFinished(TaskResult.Stopped, TaskStatus.Unknown);
				return;
			}

			WorkerCompleted(sender, e);
		}

		/// <summary>
		/// Workers the do work.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		protected virtual void WorkerDoWork(object sender, DoWorkEventArgs e)
		{
		}

		/// <summary>
		/// Workers the completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		protected virtual void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		}

		/// <summary>
		/// Tasks the finished.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <param name="status">The status.</param>
		protected void TaskFinished(TaskResult result, TaskStatus status)
		{
			this.result = result;
			if (TaskFinishedHandler != null)
			{
				TaskFinishedHandler.Invoke(this, result, status);
			}
		}

		/// <summary>
		/// Tasks the processing.
		/// </summary>
		/// <param name="progressPercentage">The progress percentage.</param>
		protected void TaskProcessing(int progressPercentage)
		{
			if (TaskProcessingHandler != null)
			{
				TaskProcessingHandler.Invoke(this, progressPercentage);
			}
		}

		/// <summary>
		/// Statuss the changed.
		/// </summary>
		/// <param name="status">The status.</param>
		protected void StatusChanged(TaskStatus status)
		{
			if (TaskStatusChangedHandler != null)
			{
				TaskStatusChangedHandler.Invoke(this, status);
			}
		}

		#endregion

		#region private
		#endregion

		#endregion
	}
}
