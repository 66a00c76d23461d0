/*
 * Holds the call center's calculator state and turns it into data for the views.
 * ModelToViewConverter copies each queue's settings into a bindable list and builds grids of days
 * against times of day: the shared base class lays out past and future day columns around the last
 * past demand day, then fills one row per report period slot, and two subclasses choose which
 * series to show and how future cells are formatted. CalculatorModel runs background works one at
 * a time through a single slot guarded by _sync. Queued works start in order as each completion is
 * reported, and the queue is dropped on failure or cancel. The read methods refuse to run while a
 * work is busy.
 */
namespace Lokad.CallCenter
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Api;
	using Async;
	using CallLogsAdapter;
	using DataSource;

	internal static class ModelToViewConverter
	{
		/// <summary>
		/// Returns a BindingList with one new CallQueueSettings per queue, in the collection's
		/// enumeration order, filled from that queue's values; an empty collection gives an empty
		/// list.
		/// </summary>
		public static IList<ICallQueueSettings> ConvertToQueuesList(IQueueCollection queues)
		{
			Enforce.Argument(() => queues);
			IList<ICallQueueSettings> result = new BindingList<ICallQueueSettings>();

			foreach(ICallQueue queue in queues) {
				var call = new CallQueueSettings(queue.Identifier, queue.Name) {
					Mape = queue.Mape,
					ServiceLevel = queue.ServiceLevel,
					AverageSpeedOfAnswer = queue.AverageSpeedOfAnswer,
					AverageCallDuration = queue.AverageCallDuration,
					AverageWrapUpDuration = queue.AverageWrapUpDuration,
					IsForecasted = queue.IsForecasted
				};
				result.Add(call);
			}

			return result;
		}

		public static CallLogsDataTable ConvertToCallLogsDataTable(ICallQueue queue, IReportSettings reportSettings)
		{
			return new TimeValuesToCallLogsDataTableConverter(queue, reportSettings).Convert();
		}

		public static AgentLogsDataTable ConvertToAgentLogsDataTable(ICallQueue queue, IReportSettings reportSettings)
		{
			return new TimeValuesToAgentLogsDataTableConverter(queue, reportSettings).Convert();
		}

		/// <summary>
		/// Past columns come from the queue's past call counts and future columns from its
		/// forecasted call counts, with each cell holding the number as it is.
		/// </summary>
		class TimeValuesToCallLogsDataTableConverter : TimeValuesToDataTableConverter<CallLogsDataTable,
			CallLogsDataRow>
		{
			public TimeValuesToCallLogsDataTableConverter(ICallQueue queue, IReportSettings reportSettings)
				: base(queue, reportSettings)
			{ }

			protected override CallLogsDataTable CreateDataTable()
			{
				return new CallLogsDataTable(pastPoints, futurePoints);
			}

			protected override TimeValue[] GetPastTimeValues()
			{
				return queue.PastCallCounts;
			}
			protected override TimeValue[] GetFutureTimeValues()
			{
				return queue.ForecastedCallCounts;
			}

			protected override void SetFutureDemand(CallLogsDataRow dataRow, DateTime date, TimeValue timeValue)
			{
				dataRow.SetFutureDemand(date, timeValue.Value);
			}
		}

		/// <summary>
		/// Past columns show past agent counts, while each future cell pairs the agents computed
		/// from the call forecast with the planned agents.
		/// </summary>
		class TimeValuesToAgentLogsDataTableConverter : TimeValuesToDataTableConverter<AgentLogsDataTable, AgentLogsDataRow>
		{
			public TimeValuesToAgentLogsDataTableConverter(ICallQueue queue, IReportSettings reportSettings)
				: base(queue, reportSettings)
			{ }

			protected override AgentLogsDataTable CreateDataTable()
			{
				return new AgentLogsDataTable(pastPoints, futurePoints);
			}

			protected override TimeValue[] GetPastTimeValues()
			{
				return queue.PastAgentCounts;
			}

			protected override TimeValue[] GetFutureTimeValues()
			{
				return queue.PlannedAgentCounts;
			}

			protected override void SetFutureDemand(AgentLogsDataRow dataRow, DateTime date, TimeValue timeValue)
			{
                // Looks up the forecasted call count at the same slot as the planned agent value;
                // when the forecast has no entry there, the computed part shows 0. For example,
                // 120 forecast calls for which CallFormulas returns 14.6 agents, with 12 planned,
                // gives "15", the separator, then "12", both formatted with no decimals.
                double? calls = queue.ForecastedCallCounts.GetValue(timeValue.Time);
                double? calculatedAgents = null;
                if (calls !=null)
                {
                    calculatedAgents = CallFormulas.GetAgentCount(queue, reportSettings.Period, calls.Value);
                }
				dataRow.SetFutureDemand(date, (calculatedAgents ?? 0).ToString("N0") + AgentLogsDataTable.ValueSeparator + timeValue.Value.ToString("N0"));
			}
		}

		/// <summary>
		/// Template for the grid builders: Convert first lays out the day columns, then fills the
		/// rows, calling the subclass hooks for the table, the two series and the future cell
		/// format. CreateDataTable reads pastPoints and futurePoints, so it can only run after
		/// InitPastFutureColumns.
		/// </summary>
		abstract class TimeValuesToDataTableConverter<TDataTable, TDataRow> where TDataTable : CallCenterDataTable<TDataRow>
			where TDataRow : CallCenterDataRow
		{
			/// <summary>
			/// Each past or future period counts as seven days.
			/// </summary>
			internal const int PeriodsMultiplier = 7;

			internal readonly ICallQueue queue;
			internal readonly IReportSettings reportSettings;
			/// <summary>
			/// Day columns set by InitPastFutureColumns; they stay null until Convert runs.
			/// </summary>
			internal IList<DateTime> pastPoints;
			internal IList<DateTime> futurePoints;

			protected TimeValuesToDataTableConverter(ICallQueue queue, IReportSettings reportSettings)
			{
				Enforce.Arguments(() => queue, () => reportSettings);
				this.queue = queue;
				this.reportSettings = reportSettings;
			}

			public TDataTable Convert()
			{
				InitPastFutureColumns();
				return FillDataTable();
			}

			private void InitPastFutureColumns()
			{
				pastPoints = new List<DateTime>();

                // Adding a day before flooring to the day start means the past columns end at the
                // day boundary after the last past demand day. With PastPeriods 2 this
                // gives 14 past days before that boundary.
                DateTime lastPastDay = queue.GetLastPastDemandTime().AddDays(1);
			    lastPastDay = PeriodOperations.Floor(lastPastDay, Period.Day, null);
				DateTime dt = lastPastDay.AddDays(-reportSettings.PastPeriods * PeriodsMultiplier);
                DateTime endPeriod = lastPastDay;
				while(dt <endPeriod) {
					pastPoints.Add(dt);
					dt = dt.AddDays(1);
				}

				// Future columns start on the boundary day itself and run FuturePeriods weeks
				// onward. With FuturePeriods 1 and the last past demand at 15:30 on day D, the
				// boundary is midnight of D+1, so the future columns are D+1 through D+7, right
				// after the past columns D-13 through D. Zero periods give no columns.
				futurePoints = new List<DateTime>();
				dt = lastPastDay;
				endPeriod = lastPastDay.AddDays(reportSettings.FuturePeriods*PeriodsMultiplier);
				while(dt < endPeriod) {
					futurePoints.Add(dt);
					dt = dt.AddDays(1);
				}
			}

			private TDataTable FillDataTable()
			{
				TDataTable result = CreateDataTable();
				// Builds one row per period slot from DayStart to DayEnd, both floored to the
				// report period, with the end slot included; with a one-hour period, 08:00 to
				// 18:00 gives 11 rows. If DayEnd floors below DayStart, the table has no rows.
				for(DateTime time = PeriodOperations.Floor(reportSettings.DayStart, reportSettings.Period);
						time <= PeriodOperations.Floor(reportSettings.DayEnd, reportSettings.Period);) {
					var row = result.NewRow();
					row.Time = time;
					foreach (DateTime date in pastPoints) {
						TimeValue[] pastTimeValues = GetPastTimeValues();
						// The cell's lookup time is the column's date plus the row's hour and
						// minute: column day D and row 09:30 look up D at 09:30. Any seconds in
						// the row time are dropped.
						var timeIndex = date.AddHours(time.Hour).AddMinutes(time.Minute);
                        double? pastValue = pastTimeValues.GetValue(timeIndex);
                        // A slot missing from the series is shown as 0 rather than left empty.
                        if (pastValue != null)
                            row.SetPastDemand(date, pastValue.Value);
                        else
                            row.SetPastDemand(date, 0);
					}

					foreach(DateTime date in futurePoints) {
						TimeValue[] futureTimeValues = GetFutureTimeValues();
						var timeIndex = date.AddHours(time.Hour).AddMinutes(time.Minute);
						double? futureValue = futureTimeValues.GetValue(timeIndex);
						// Missing future values also reach the subclass as 0, so the agent grid
						// still shows a computed count beside a zero plan.
						if(futureValue != null)
							SetFutureDemand(row, date, TimeValue.From(timeIndex, futureValue.Value));
						else
							SetFutureDemand(row, date, TimeValue.From(timeIndex, 0));
					}

					result.Rows.Add(row);
                    time = time.Add(reportSettings.Period , 1);
				}

				return result;
			}

			protected abstract TDataTable CreateDataTable();
			protected abstract TimeValue[] GetPastTimeValues();
			protected abstract TimeValue[] GetFutureTimeValues();
			protected abstract void SetFutureDemand(TDataRow dataRow, DateTime date, TimeValue timeValue);
		}
	}

	/// <summary>
	/// Runs at most one background work at a time and relays the work's callbacks as events. Works
	/// reach the slot through StartWork, which refuses while busy, or through QueueWork, which
	/// waits its turn. DoWorkCompleted frees the slot and starts the next queued work, while
	/// DoWorkFailed frees it and drops the rest. Each work is given this model.
	/// </summary>
	public class CalculatorModel : ICalculatorModel
	{
		[NonSerialized]
		readonly Queue<CalculatorWorkBase> _queueWorks = new Queue<CalculatorWorkBase>();
		[NonSerialized]
		CalculatorWorkBase _executingWork;

		CallLogsAdapterSettings _adapterSettings;
		ICallLogsAdapterFactory _adapterFactory;
		/// <summary>
		/// Guards the queue and the slot. Monitor locks are reentrant, so IsBusy and StartWork can
		/// be called while the lock is already held.
		/// </summary>
		readonly object _sync = new object();
		
        // Solves issue of Null Reference Exceptions when handlers are called.
        public event Action WorkStarted = () => { };
        public event Action<int> WorkProgress = (args) => { };
        public event Action<string> WorkMessage  = (args) => { };
        public event Action<bool> WorkCompleted  = (args) => { };
        public event Action<Exception> WorkFailed  = (args) => { };
        public event Action<Exception> WorkWarning  = (args) => { };
        public event Action<Lokad.Rules.RuleMessage> WorkProblemDetected  = (problem) => { };
        
		public CalculatorModel()
		{
			Data = new CallCenterQueueCollection();
		}

		public bool IsBusy
		{
			get
			{
				lock(_sync) {
					// Busy only while the held work reports itself busy, so a work that still
					// holds the slot but has finished counts as idle here.
					return _executingWork != null && _executingWork.IsBusy;
				}
			}
		}

		public ILokadSettings LokadSettings
		{
			get;
			set;
		}

		public IReportSettings ReportSettings
		{
			get;
			set;
		}

		public ICallLogsAdapterFactory AdapterFactory
		{
			get
			{
				return _adapterFactory;
			}
			set
			{
				_adapterFactory = value;
			}
		}

		public CallLogsAdapterSettings AdapterSettings
		{
			get
			{
				return _adapterSettings;
			}
			set
			{
				_adapterSettings = value;
			}
		}

		public IQueueCollection Data
		{
			get;
			set;
		}

		/// <summary>
		/// Starts the work immediately. Throws when another work is executing.
		/// </summary>
		public void StartWork(CalculatorWorkBase work)
		{
			lock(_sync) {
				if(IsBusy) {
					throw new CalculatorBusyException();
				}

				_executingWork = work;
				// StartAsync runs inside the lock, so no second caller can start another work in
				// between.
				_executingWork.StartAsync();
			}
		}

		public void QueueWork(CalculatorWorkBase work)
		{
			lock(_sync) {
				_queueWorks.Enqueue(work);

				// Enqueue first, then start the head only when no work holds the slot (a finished
				// work holds it until its completion is handled), so queued works keep their order.
				if(_executingWork == null) {
					StartWork(_queueWorks.Dequeue());
				}
			}
		}

		public void CancelWork()
		{
			// Cancels the running work and drops every pending work, so a full refresh stops after
			// its current step; the slot itself is freed only when DoWorkCompleted or DoWorkFailed
			// runs.
			lock(_sync) {
				if(_executingWork != null)
					_executingWork.CancelAsync();

				_queueWorks.Clear();
			}
		}
	
		public void DoWorkStarted()
		{
			WorkStarted();
		}

		public void DoWorkProgress(int progressPercentage)
		{
			WorkProgress(progressPercentage);
		}

		public void DoWorkMessage(string message)
		{
			WorkMessage(message);
		}

		public void DoWorkWarning(Exception warning)
		{
			WorkWarning(warning);
		}

		public void DoWorkCompleted(bool isCanceled)
		{
			// The finally frees the slot and starts the next queued work even when a WorkCompleted
			// handler throws, so one failing handler does not stall the queue.
			try {
				WorkCompleted(isCanceled);
			}
			finally {
				lock (_sync)
				{
					_executingWork = null;

					if (_queueWorks.Count > 0)
					{
						StartWork(_queueWorks.Dequeue());
					}
				}
			}
		}

		public void DoWorkFailed(Exception error)
		{
			// A failure ends the whole chain: the slot is freed and every pending work is dropped,
			// even if a WorkFailed handler throws.
			try {
				WorkFailed(error);
			}
			finally {
				lock (_sync)
				{
					_executingWork = null;
					_queueWorks.Clear();
				}
			}
		}

		public IList<ICallQueueSettings> GetQueuesList()
		{
			IList<ICallQueueSettings> result;
			lock(_sync) {
				// Reading while a work runs is refused with CalculatorBusyException; the
				// conversion runs under the lock, so no work can start in the meantime.
				if(IsBusy) {
					throw new CalculatorBusyException();
				}

				result = ModelToViewConverter.ConvertToQueuesList(Data);
			}
			return result;
		}

		public CallLogsDataTable GetCallLogsDataTable(string queueId)
		{
			CallLogsDataTable result;
			lock (_sync)
			{
				if (IsBusy)
				{
					throw new CalculatorBusyException();
				}

				// ReportSettings must be set before this call, because the converter checks it
				// with Enforce.Arguments.
				result = ModelToViewConverter.ConvertToCallLogsDataTable(Data[queueId], ReportSettings);
			}
			return result;
		}

		public AgentLogsDataTable GetAgentLogsDataTable(string queueId)
		{
			AgentLogsDataTable result;
			lock(_sync) {
				if(IsBusy) {
					throw new CalculatorBusyException();
				}

				result = ModelToViewConverter.ConvertToAgentLogsDataTable(Data[queueId], ReportSettings);
			}
			return result;
		}

		/// <summary>
		/// The single Start methods go through StartWork, so they throw CalculatorBusyException if
		/// a work is already running.
		/// </summary>
		public void StartRetrieveQueue()
		{
			StartWork(new RetrieveQueueWork(this));
		}

		public void StartUploadPastQueue()
		{
			StartWork(new UploadPastQueueWork(this));
		}

		public void StartDownloadFutureQueue()
		{
			StartWork(new DownloadFutureQueueWork(this));
		}

		public void StartClearAccount()
		{
			StartWork(new ClearAccountWork(this));
		}
		public void StartClearReport()
		{
			StartWork(new ClearReportWork(this));
		}
		public void StartFullRefresh()
		{            
			// Queues five steps that run one after another as each completes: retrieve, upload
			// past, wait, download future, then record the refresh. If a work is already running,
			// they wait behind it rather than throwing.
			QueueWork(new RetrieveQueueWork(this));
			QueueWork(new UploadPastQueueWork(this));
			QueueWork(new WaitWork(this));
            QueueWork(new DownloadFutureQueueWork(this));
            QueueWork(new UpdateLastFullRefresh(this));
		}

		public void StartExport()
		{
			StartWork(new ExportWork(this));
		}

		public ICallLogsAdapter GetCallLogsAdapter()
		{
			// Asks the current factory for an adapter built from the current settings;
			// AdapterFactory must be set first, or this throws NullReferenceException.
			return _adapterFactory.GetCallLogsAdapter(_adapterSettings);
		}

		/// <summary>
		/// Because this is an explicit interface member, problems can be reported only through
		/// ICalculatorModel, and they surface as WorkProblemDetected.
		/// </summary>
		void ICalculatorModel.ReportProblem(Lokad.Rules.RuleMessage problem)
		{
			WorkProblemDetected(problem);
		}
	}
}
