using System;
using System.Threading;
using log4net;

namespace Lokad.SafetyStock
{
    public abstract class CalculatorModelWorkBase
    {
        readonly ICalculatorWorkInteraction calculatorWork;
        readonly Thread thread;
        volatile bool cancellationPending;

        volatile bool isBusy;
        readonly ILog log;

        /// <summary>
        /// Initializes the work.
        /// </summary>
        /// <param name="calculatorWork">The calculator work.</param>
        protected CalculatorModelWorkBase(ICalculatorWorkInteraction calculatorWork)
            : this(calculatorWork, Common.Helper.CreateClassLogger())
        {
        }

        /// <summary>
        /// Initializes the work.
        /// </summary>
        /// <param name="calculatorWork">The calculator work.</param>
        /// <param name="log">Injectable log link</param>
        protected CalculatorModelWorkBase(ICalculatorWorkInteraction calculatorWork, ILog log)
        {
            Common.Helper.CheckThatParameterIsNotNull(calculatorWork, "calculatorWork");
            Common.Helper.CheckThatParameterIsNotNull(log, "log");

            this.calculatorWork = calculatorWork;
            this.log = log;
            
            thread = new Thread(Process);
            thread.Name = GetType().Name;
        }

        /// <summary>
        /// Does the work.
        /// </summary>
        protected abstract void DoWork();


        /// <summary>
        /// Starts the async work.
        /// </summary>
        public virtual void StartAsync()
        {
            isBusy = true;
            log.Info("Starting work async "+GetType());
            thread.Start();
        }

        /// <summary>
        /// Cancels the async work.
        /// </summary>
        public void CancelAsync()
        {
            log.Info("Cancelling work async "+GetType());
            cancellationPending = true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is busy.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get { return isBusy; }
        }

        /// <summary>
        /// Gets a value indicating whether [cancellation pending].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [cancellation pending]; otherwise, <c>false</c>.
        /// </value>
        public bool CancellationPending
        {
            get { return cancellationPending && thread.IsAlive; }
        }

        internal ICalculatorWorkInteraction CalculatorWork
        {
            get { return calculatorWork; }
        }

        /// <summary>
        /// Logger
        /// </summary>
        protected ILog Log
        {
            get { return log; }
        }

        /// <summary>
        /// Dos the work progress.
        /// </summary>
        /// <param name="progressPercentage">The progress percentage.</param>
        protected void DoWorkProgress(int progressPercentage)
        {
            CalculatorWork.DoWorkProgress(progressPercentage);
        }

        /// <summary>
        /// Dos the work message.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void DoWorkMessage(String message)
        {
            CalculatorWork.DoWorkMessage(message);
		}

        /// <summary>
        /// Dos the work warning.
        /// </summary>
        /// <param name="warning">The warning.</param>
        protected void DoWorkWarning(Exception warning)
        {
            CalculatorWork.DoWorkWarning(warning);
        }
        
        void Process()
        {
            cancellationPending = false;

            Exception error = null;
            try
            {
                calculatorWork.DoWorkStarted();
                calculatorWork.DoWorkProgress(0);
                
                DoWork();

                calculatorWork.DoWorkProgress(100);
            }
            catch(ThreadAbortException)
            {
                // Ignore and continue in finally block
            }
            catch (Exception exception)
            {
                log.Error(exception);
                error = exception;
            }
            finally
            {
                log.Info("Work completed "+GetType());
                isBusy = false;
                calculatorWork.DoWorkCompleted(cancellationPending, error);
                
                cancellationPending = false;
            }
        }
    }
}
