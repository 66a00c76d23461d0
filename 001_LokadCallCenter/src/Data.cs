using System;
using Lokad.CallCenter.Validators;

namespace Lokad.CallCenter
{
    /// <summary>
    /// Arguments for checking the connection with Lokad
    /// </summary>
    /// <remarks>
    /// Used both as input and output parameter since this
    /// represents a synchronous call.
    /// </remarks>
    public class WebServiceTestConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to Success, so handlers that set nothing report a passing check.
        /// </summary>
        Common.ValidationResultBase result = Common.ValidationResultBase.Success;

        /// <summary>
        /// Results of the validation.
        /// </summary>
        public Common.ValidationResultBase Result
        {
            get { return result; }
            // Handlers write the outcome here, and the caller reads it back after the synchronous
            // raise.
            set { result = value; }
        }
    }

    /// <summary>
    /// Represents a combined asynchronous validation call for
    /// the Lokad Account and the stuff to upload.
    /// </summary>
    /// <remarks>
    /// It is just a combination to re-use the same background thread.
    /// </remarks>
    public class LokadSettingsValidationEventArgs : EventArgs
    {
        /// <summary>
        /// All five parts start as Success; a handler replaces the whole result to report a
        /// failure.
        /// </summary>
        LokadSettingsValidationResult validationResult =
            new LokadSettingsValidationResult(
                Common.ValidationResultBase.Success,
                Common.ValidationResultBase.Success,
                Common.ValidationResultBase.Success,
                Common.ValidationResultBase.Success,
                Common.ValidationResultBase.Success);

        /// <summary>
        /// Final results.
        /// </summary>
        public LokadSettingsValidationResult Result
        {
            get { return validationResult; }
            set { validationResult = value; }
        }
    }

    /// <summary>
    /// Checks the validity of the report settings.
    /// </summary>
    public class CallCenterReportSettingsValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Starts with all three parts as Success until a handler sets a result.
        /// </summary>
        ReportSettingsValidationResult validationResult =
                    new ReportSettingsValidationResult(
                        Common.ValidationResultBase.Success,
                        Common.ValidationResultBase.Success,
                        Common.ValidationResultBase.Success);

        /// <summary>
        /// Final results.
        /// </summary>
        public ReportSettingsValidationResult Result
        {
            get { return validationResult; }
            set { validationResult = value; }
        }
    }

    /// <summary>
    /// Checks the validity of the adapter settings.
    /// </summary>
    public class CallCenterAdapterSettingsValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Starts as Success until a handler sets a result.
        /// </summary>
        AdapterSettingsValidationResult validationResult =
                    new AdapterSettingsValidationResult(
                        Common.ValidationResultBase.Success);

        /// <summary>
        /// Final results.
        /// </summary>
        public AdapterSettingsValidationResult Result
        {
            get { return validationResult; }
            set { validationResult = value; }
        }
    }

    /// <summary>
    /// Event arguments for the when <see cref="ICallQueue"/> is changed.
    /// </summary>
    [Serializable]
    public class CallQueueChangedEventArgs : EventArgs
    {
        private readonly ICallQueueSettings queue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CallQueueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="queue">Queue that is changed.</param>
        public CallQueueChangedEventArgs(ICallQueueSettings queue)
        {
            // Stored as given; null is not rejected.
            this.queue = queue;
        }

        /// <summary>
        /// Queue that is changed.
        /// </summary>
        public ICallQueueSettings Queue
        {
            get { return queue; }
        }
    }

    /// <summary>
    /// Event arguments for the when <see cref="CallQueueViewModes"/> is changed.
    /// </summary>
    [Serializable]
    public class CallCenterViewQueueVisibleListChangedEventArgs : EventArgs
    {
        private readonly CallQueueViewModes list;

        /// <summary>
        /// Initializes a new instance of the <see cref="CallCenterViewQueueVisibleListChangedEventArgs"/> class.
        /// </summary>
        /// <param name="list">List of a new <see cref="CallQueueViewModes"/>.</param>
        public CallCenterViewQueueVisibleListChangedEventArgs(CallQueueViewModes list)
        {
            // Stored as given; the new view modes are not copied.
            this.list = list;
        }

        /// <summary>
        /// List of a new <see cref="CallQueueViewModes"/>.
        /// </summary>
        public CallQueueViewModes List
        {
            get { return list; }
        }
    }
}
