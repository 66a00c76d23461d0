using System;
using System.Diagnostics;
using System.Threading;
using log4net;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Async
{
	/// <summary>
	/// Base class for asynchronous operations
	/// </summary>
	public abstract class CalculatorWorkBase
	{
		internal readonly ICalculatorWorkModel CalculatorWork;
		readonly Thread _workerThread;
		readonly Thread _progressThread;
		volatile bool _cancellationPending;
		volatile bool _isBusy;
		readonly ILog _log;

		/// <summary>
		/// Asynchronous processing itself. Is being implemented
		/// by various derived classes.
		/// </summary>
		protected abstract void DoWork();

		/// <summary>
		/// Approximate estimate of work duration
		/// </summary>
		public TimeSpan ExpectedWorkDuration { get; set; }

		/// <summary>
		/// Actual time spent to execute the request
		/// </summary>
		public TimeSpan ActualWorkDuration
		{
			get { return _stopwatch.Elapsed; }
		}

		/// <summary>
		/// Event is being raised on either success or failure of the request
		/// </summary>
		public event EventHandler<WorkCompletedEventArgs> WorkCompleted;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="calculatorWork">Application model</param>
		protected CalculatorWorkBase(ICalculatorWorkModel calculatorWork)
			: this(calculatorWork, Helper.CreateClassLogger())
		{
		}

		volatile Stopwatch _stopwatch = new Stopwatch();
		readonly object _progressLock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculatorWorkBase"/> class.
		/// </summary>
		/// <param name="calculatorWork">The calculator work.</param>
		/// <param name="log">The logger.</param>
		protected CalculatorWorkBase(ICalculatorWorkModel calculatorWork, ILog log)
		{
			Enforce.Arguments(() => calculatorWork, () => log);
			CalculatorWork = calculatorWork;
			_log = log;

			_workerThread = new Thread(Process) { Name = GetType().Name };
			_progressThread = new Thread(Update) { Name = GetType().Name + "-Update" };
		}

		/// <summary>
		/// Method starts asynchronous operation.
		/// Operation will call <see cref="DoWork"/> on a separate thread
		/// </summary>
		public virtual void StartAsync()
		{
			_isBusy = true;
			_log.Info("Starting work async " + GetType().Name);
			CalculatorWork.DoWorkProgress(0);
			_stopwatch.Start();
			_workerThread.Start();
			_progressThread.Start();
		}

		/// <summary>
		/// Request cancellation of asynchronous request
		/// </summary>
		public void CancelAsync()
		{
			_log.Info("Cancelling work async " + GetType().Name);
			// set cancel flag
			_cancellationPending = true;
		}

		/// <summary>
		/// Specifies if work is still in progress
		/// </summary>
		public bool IsBusy
		{
			get { return _isBusy; }
		}

		/// <summary>
		/// Indicates state of cancellation
		/// </summary>
		protected bool IsCancellationPending
		{
			get { return _cancellationPending && _workerThread.IsAlive; }
		}

		/// <summary>
		/// Reports progress. Does not raise event if cancellation is pending
		/// </summary>
		/// <param name="progressPercentage">Value from 0 to 100</param>
		void DoWorkProgress(int progressPercentage)
		{
			if (IsCancellationPending)
				return;
			CalculatorWork.DoWorkProgress(progressPercentage);
		}

		/// <summary>
		/// Reports progress message, indicating a state of work
		/// </summary>
		/// <param name="message">Message</param>
		protected void DoWorkMessage(string message)
		{
			CalculatorWork.DoWorkMessage(message);
		}

		/// <summary>
		/// Reports warning
		/// </summary>
		/// <param name="warning">Warning</param>
		protected void DoWorkWarning(Exception warning)
		{
			CalculatorWork.DoWorkWarning(warning);
		}


		/// <summary>
		/// Main asynchronous processing routine
		/// </summary>
		void Process()
		{
			_cancellationPending = false;

			Exception exception = null;
			try
			{
				CalculatorWork.DoWorkStarted();
				DoWork();

				if (IsCancellationPending)
					throw new WorkFailedException("Operation canceled");
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
				_log.Error(ex);
				exception = ex;
			}
			finally
			{
				lock (_progressLock)
				{
					CalculatorWork.DoWorkProgress(100);
					if (exception == null)
					{
						_log.Info("Work completed " + GetType().Name);
					}
					_isBusy = false;

					// Raise the WorkCompleted event.
					var handler = WorkCompleted;
					if (handler != null)
						handler(this, new WorkCompletedEventArgs(_cancellationPending, exception));

					_cancellationPending = false;
					_stopwatch.Stop();
				}
			}
		}

		void Update()
		{
			while (IsBusy && !IsCancellationPending)
			{
				Thread.Sleep(100);
				lock (_progressLock)
				{
					if (!IsBusy)
						return;
					var current = _stopwatch.Elapsed;

					double percentage = 1;

					double ratio = ((double)current.Ticks / ExpectedWorkDuration.Ticks);

					if (ratio < 1)
					{
						percentage += 80 * ratio;
					}
					else
					{
						percentage += Math.Min(80 + 20 * (1 - Math.Pow(2, 1 - ratio)), 99);
					}


					DoWorkProgress((int)percentage);
				}
			}
		}
	}
}
