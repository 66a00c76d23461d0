using System;
using System.Threading;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Common;
using log4net;

namespace Lokad.CallCenter
{
    /// <summary>
    /// Provides convenient implementation asynchronous worker.
    /// </summary>
    /// <remarks>Override <see cref="DoWork"/> to specify work.</remarks>
    public abstract class CalculatorWorkBase
    {
        readonly ICalculatorModel model;
        /// <summary>
        /// One thread per instance, so each worker can run only once; a second StartAsync call
        /// fails in Thread.Start.
        /// </summary>
        readonly Thread thread;
        readonly ILog log = Helper.CreateClassLogger();

        /// <summary>
        /// Volatile because the UI thread writes these flags while the worker thread reads them, or
        /// the other way round.
        /// </summary>
        volatile bool cancellationPending;
        volatile bool isBusy;

        /// <summary>
        /// Performs the work.
        /// </summary>
        protected abstract void DoWork();

        /// <summary>Initializes a new instance of the <see cref="CalculatorWorkBase"/> class.</summary>
        /// <param name="model">Calculator model.</param>
        /// <exception cref="ArgumentNullException">
        /// Value of <paramref name="model" /> is <see langword="null"/>.
        /// </exception>
        public CalculatorWorkBase(ICalculatorModel model)
        {
            Helper.CheckThatParameterIsNotNull(model, "model");
            this.model = model;
            thread = new Thread(Process);
            thread.Name = GetType().Name;
        }

        /// <summary>
        /// Given <see cref="ICalculatorModel"/>, gets the call logs adapter.
        /// </summary>
        /// <returns>Call logs adapter for the model.</returns>
        public ICallLogsAdapter GetCallLogsAdapter()
        {
            return model.AdapterFactory.GetCallLogsAdapter(model.AdapterSettings);
        }

        /// <summary>
        /// Starts executing <see cref="DoWork"/> in a new thread.
        /// </summary>
        public virtual void StartAsync()
        {
            // Set before the thread starts so IsBusy is already true when StartAsync returns.
            isBusy = true;
            if (log.IsInfoEnabled) log.Info("Starting work async " + GetType());
            thread.Start();
        }

        /// <summary>
        /// Requests to cancel the execution of <see cref="DoWork"/>.
        /// </summary>
        /// <remarks>
        /// This method simply sets <see cref="CancellationPending"/> to <see langword="true"/>.
        /// Using <c>Abort()</c> gets us other problems.
        /// </remarks>
        public void CancelAsync()
        {
            if (log.IsInfoEnabled) log.Info("Cancelling work async " + GetType());
            // Cooperative cancel: nothing stops until the work next calls DoWorkProgress.
            cancellationPending = true;
        }

        /// <summary>
        /// Whether the work is running.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
        }

        /// <summary>
        /// Whether the canceling operation is pending.
        /// </summary>
        public bool CancellationPending
        {
            // Stays false once the thread has ended, so a late CancelAsync does not show as a
            // pending cancel.
            get { return cancellationPending && thread.IsAlive; }
        }

        /// <summary>
        /// Calculator model.
        /// </summary>
        protected ICalculatorModel Model
        {
            get { return model; }
        }

        /// <summary>
        /// Reports a update of the <see cref="ICalculatorModel"/>.
        /// </summary>
        /// <param name="progressPercentage">
        /// A percentage value (0 - 100) indicating the progress of the work.
        /// </param>
        /// <exception cref="WorkFailedException">
        /// Operation canceled (if <see cref="CancellationPending"/> is <see langword="true"/>).
        /// </exception>
        protected void DoWorkProgress(int progressPercentage)
        {
            // This is the only point where a cancel takes effect, so long steps that never report
            // progress cannot be cancelled.
            if (CancellationPending)
            {
                throw new WorkFailedException("Operation canceled");
            }

            Model.DoWorkProgress(progressPercentage);
        }

        /// <summary>
        /// Outputs <paramref name="message"/> on an update of the <see cref="ICalculatorModel"/>.
        /// </summary>
        /// <param name="message">Message to output</param>
        protected void DoWorkMessage(string message)
        {
            Model.DoWorkMessage(message);
        }

        /// <summary>
        /// Reports a non breaking warning of the <see cref="ICalculatorModel"/>.
        /// </summary>
        /// <param name="warning">Exception to report.</param>
        protected void DoWorkWarning(Exception warning)
        {
            Model.DoWorkWarning(warning);
        }

        private void Process()
        {
            // Cleared at thread start, so a CancelAsync made before StartAsync has no effect.
            cancellationPending = false;
            try
            {
                model.DoWorkStarted();
                model.DoWorkProgress(0);
                DoWork();
                model.DoWorkProgress(100);
                if (log.IsInfoEnabled) log.Info("Work completed " + GetType());
                // Cleared before DoWorkCompleted, so handlers of that call already see IsBusy as
                // false.
                isBusy = false;
                // Passes the cancel flag as it stands, which is true only if a cancel arrived
                // after the last progress check.
                model.DoWorkCompleted(cancellationPending);
                cancellationPending = false;
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception e)
            {
                if (log.IsErrorEnabled) log.Error("Work failed " + GetType(), e);
                isBusy = false;
                // A cancel also arrives here, as the WorkFailedException thrown by DoWorkProgress.
                model.DoWorkFailed(e);
                cancellationPending = false;
            }
        }
    }
}
