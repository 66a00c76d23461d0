using System;
using System.Threading;
using log4net;
using Lokad.CallCenter.Common;

namespace Lokad.CallCenter.Async
{
	/// <summary>
	/// Base class for the work performed on a dedicated background thread
	/// </summary>
	public abstract class CalculatorWorkBase
	{
		readonly ICalculatorModel _model;
		readonly Thread _thread;
		volatile bool _cancellationPending;
		volatile bool _isBusy;
		readonly ILog _log = Helper.CreateClassLogger();

		/// <summary>
		/// Template method, that perform synchronous work of the operation
		/// </summary>
		protected internal abstract void DoWork ();

		/// <summary>
		/// Initializes a new instance of the <see cref="CalculatorWorkBase"/> class.
		/// </summary>
		/// <param name="model">The model.</param>
		protected CalculatorWorkBase (ICalculatorModel model)
		{
			Enforce.Argument (() => model);
			_model = model;
			// A Thread can be started only once, so each instance runs its work a single time; a
			// second StartAsync call throws.
			_thread = new Thread (Process) {Name = GetType ().Name};
		}

		/// <summary>
		/// Starts the work on the background thread.
		/// </summary>
		public void StartAsync ()
		{
			_isBusy = true;
			if (_log.IsInfoEnabled)
				_log.Info ("Starting work async " + GetType ().Name);
			_thread.Start ();
		}

		/// <summary>
		/// Requests the cancellation of the work.
		/// </summary>
		public void CancelAsync ()
		{
			if (_log.IsInfoEnabled)
				_log.Info ("Cancelling work async " + GetType ().Name);
			_cancellationPending = true;
		}

		/// <summary>
		/// Gets a value indicating whether the work is running.
		/// </summary>
		public bool IsBusy
		{
			get { return _isBusy; }
		}

		bool CancellationPending
		{
			// Cancellation only counts while the worker thread is alive, so a request made after
			// the thread has finished has no effect.
			get { return _cancellationPending && _thread.IsAlive; }
		}

		/// <summary>
		/// Gets the model the work operates on.
		/// </summary>
		protected ICalculatorModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// Reports progress, failing the work if cancellation was requested.
		/// </summary>
		/// <param name="progressPercentage">The progress percentage.</param>
		protected void DoWorkProgress (int progressPercentage)
		{
			// Cancellation is cooperative: it takes effect only when the derived work next reports
			// progress, and it surfaces as a failure through DoWorkFailed, not as a completed run.
			if (CancellationPending)
				throw new WorkFailedException ("Operation canceled");
			Model.DoWorkProgress (progressPercentage);
		}

		/// <summary>
		/// Reports a message.
		/// </summary>
		/// <param name="message">The message.</param>
		protected void DoWorkMessage (string message)
		{
			Model.DoWorkMessage (message);
		}

		/// <summary>
		/// Reports a warning.
		/// </summary>
		/// <param name="warning">The warning.</param>
		protected void DoWorkWarning (Exception warning)
		{
			Model.DoWorkWarning (warning);
		}

		/// <summary>
		/// Body of the background thread. Exactly one of DoWorkCompleted or DoWorkFailed is raised,
		/// except on thread abort, which is swallowed and leaves IsBusy set.
		/// </summary>
		void Process ()
		{
			_cancellationPending = false;
			try
			{
				_model.DoWorkStarted ();
				_model.DoWorkProgress (0);
				DoWork ();
				_model.DoWorkProgress (100);
				if (_log.IsInfoEnabled)
					_log.Info ("Work completed " + GetType ().Name);
				// IsBusy is cleared before the completion callback, so a handler that checks
				// IsBusy sees the work as finished.
				_isBusy = false;
				_model.DoWorkCompleted (_cancellationPending);
				_cancellationPending = false;
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
				if (_log.IsErrorEnabled)
					_log.Error ("Work failed " + GetType ().Name, ex);
				_isBusy = false;
				_model.DoWorkFailed (ex);
				_cancellationPending = false;
			}
		}
	}
}
