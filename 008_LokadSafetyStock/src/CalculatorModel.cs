/*
 * Holds the report state (SKUs and settings) and runs background works on it one at a time under
 * _sync. The single Start methods throw when something is already running. StartFullRefresh queues
 * a chain of works, and OnWorkCompleted, hooked to each work that StartWork launches, moves the
 * chain forward. After each successful work the reorder points and stock cover are recomputed, and
 * GetDataTable recomputes them again before building the grid. Works report back through the Do
 * methods, which raise the model's events on the caller's thread; the export runs in a slot of its
 * own, outside the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lokad.Forecasting.Client;
using Lokad.Rules;
using Lokad.SafetyStock.Async;
using Lokad.SafetyStock.DataSource;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// The report: settings and SKUs, and the works run on them, one at a time; queued works start
	/// when the current one completes, and a failed or canceled work drops the rest of the queue.
	/// </summary>
	public class CalculatorModel : ICalculatorModel, ICalculatorWorkModel, ICalculatorWorkInteraction
	{
		/// <summary>
		/// Works waiting to run after the current one; only touched under _sync.
		/// </summary>
		readonly Queue<CalculatorWorkBase> _queue = new Queue<CalculatorWorkBase>();
		readonly object _sync = new object();
		/// <summary>
		/// Set by StartWork, and cleared in OnWorkCompleted when that same work completes.
		/// </summary>
		CalculatorWorkBase _executingWork;
		/// <summary>
		/// The export is neither queued nor hooked to OnWorkCompleted, so its end neither refreshes
		/// the formulas nor starts queued work.
		/// </summary>
		ExportInventoryWork _exportWork;

		/// <summary>
		/// The empty delegates let every event be raised without a null check.
		/// </summary>
		public event EventHandler<EventArgs> WorkStarted = delegate { };
		public event EventHandler<WorkProgressEventArgs> WorkProgress = delegate { };
		public event EventHandler<WorkMessageEventArgs> WorkMessage = delegate { };
		public event EventHandler<WorkCompletedEventArgs> WorkCompleted = delegate { };
		public event EventHandler<WorkWarningEventArgs> WorkWarning = delegate { };
		public event Action<RuleMessage> WorkProblemDetected = delegate { };

		public CalculatorModel()
		{
			SkuCollection = new SkuCollection();
			LokadSettings = new LokadSettings();
			ReportSettings = new ReportSettings();
			AdapterSettings = new InventoryAdapterSettings();
			WorksSettings = new WorksSettings();
			WorksSettings.InitializeWithDefaults();
		}

		public ISkuCollection SkuCollection { get; set; }
		public ILokadSettings LokadSettings { get; set; }
		public IReportSettings ReportSettings { get; set; }
		public InventoryAdapterSettings AdapterSettings { get; set; }
		public WorksSettings WorksSettings { get; set; }
		public IInventoryAdapterFactory AdapterFactory { get; set; }

		public bool IsBusy
		{
			get
			{
				lock (_sync)
				{
					// A work left in a slot after it has finished no longer counts, because its
					// IsBusy is what is read.
					return (_executingWork != null && _executingWork.IsBusy) || (_exportWork != null && _exportWork.IsBusy);
				}
			}
		}

		public void StartRetrieveInventory()
		{
			StartWork(new RetrieveInventoryWork(this));
		}

		public void StartUploadPastDemand()
		{
			StartWork(new UploadDemandWork(this));
		}

		public void StartDownloadFutureDemand()
		{
			StartWork(new DownloadDemandWork(this));
		}

		/// <summary>
		/// Retrieve, upload, wait, download and record the refresh, one after the other; a report
		/// that has a file is saved to it at the end.
		/// </summary>
		public void StartFullRefresh(ICalcModelStoreView storeView)
		{
			// When the model is idle the first work starts at once; each of the others starts when
			// the one before it completes successfully.
			QueueWork(new RetrieveInventoryWork(this));
			QueueWork(new UploadDemandWork(this));
			QueueWork(new WaitWork(this));
			QueueWork(new DownloadDemandWork(this));
			QueueWork(new UpdateLastFullRefresh(this));
			if (storeView != null && !string.IsNullOrEmpty(storeView.LastStorePath))
				QueueWork(new SaveModelWork(this, storeView));
		}

		public void StartClearAccount()
		{
			StartWork(new ClearAccountWork(this));
		}

		public void StartClearReport()
		{
			StartWork(new ClearReportWork(this));
		}

		public void StartExportInventory()
		{
			lock (_sync)
			{
				// Formulas are refreshed before exporting, so the exported reorder points match
				// the current data.
				ThrowIfBusy();
				UpdateFormulas();
				_exportWork = new ExportInventoryWork(this);
				_exportWork.StartAsync();
			}
		}

		public void CancelWork()
		{
			lock (_sync)
			{
				// The queue is cleared first, so the completion of the canceled work finds nothing
				// left to start.
				_queue.Clear();
				if (_executingWork != null)
					_executingWork.CancelAsync();
				if (_exportWork != null)
					_exportWork.CancelAsync();
			}
		}

		void ThrowIfBusy()
		{
			if (IsBusy)
				throw new InvalidOperationException("Another operation is running; wait for it to complete or cancel it.");
		}

		void StartWork(CalculatorWorkBase work)
		{
			lock (_sync)
			{
				// The busy check and the start happen under one lock, so two callers cannot both
				// pass the check.
				ThrowIfBusy();
				WorksSettings.Attach(work);
				// Subscribing before StartAsync means a work that completes at once is still seen.
				work.WorkCompleted += OnWorkCompleted;
				_executingWork = work;
				work.StartAsync();
			}
		}

		void QueueWork(CalculatorWorkBase work)
		{
			lock (_sync)
			{
				_queue.Enqueue(work);
				if (!IsBusy)
					StartWork(_queue.Dequeue());
			}
		}

		void OnWorkCompleted(object sender, WorkCompletedEventArgs e)
		{
			// A canceled or failed work drops the rest of the chain; only a success recomputes the
			// formulas.
			if (e.Canceled || e.LastError != null)
			{
				lock (_sync)
					_queue.Clear();
			}
			else
			{
				UpdateFormulas();
			}

			try
			{
				// Listeners see the completion before the slot is cleared. The finally block still
				// advances the chain when a listener throws.
				WorkCompleted(sender, e);
			}
			finally
			{
				lock (_sync)
				{
					// Compared with sender, so only the completion of the work in the slot frees
					// it.
					if (_executingWork == sender)
						_executingWork = null;
					if (_queue.Count > 0 && !IsBusy)
						StartWork(_queue.Dequeue());
				}
			}
		}

		public void DoWorkStarted()
		{
			WorkStarted(this, EventArgs.Empty);
		}

		public void DoWorkProgress(int progressPercentage)
		{
			WorkProgress(this, new WorkProgressEventArgs(progressPercentage));
		}

		public void DoWorkMessage(string message)
		{
			WorkMessage(this, new WorkMessageEventArgs(message));
		}

		public void DoWorkWarning(Exception warning)
		{
			WorkWarning(this, new WorkWarningEventArgs(warning));
		}

		/// <summary>
		/// Raised with the model as sender, not the work, so it does not go through
		/// OnWorkCompleted.
		/// </summary>
		public void DoWorkCompleted(bool isCanceled, Exception lastError)
		{
			WorkCompleted(this, new WorkCompletedEventArgs(isCanceled, lastError));
		}

		public void ReportProblem(RuleMessage message)
		{
			WorkProblemDetected(message);
		}

		public IInventoryAdapter GetInventoryAdapter()
		{
			return AdapterFactory.GetInventoryAdapter(AdapterSettings);
		}

		/// <summary>
		/// Stock cover from the stock on hand and the forecast; reorder point from the forecast,
		/// its MAPE, the lead time and the service level (<see cref="SkuFormulas"/>).
		/// </summary>
		void UpdateFormulas()
		{
			foreach (var sku in SkuCollection)
			{
				// The forecast is copied into TimeValue points for SkuFormulas.
				var future = sku.FutureDemand.Select(f => new TimeValue {Time = f.Time, Value = f.Value}).ToArray();

				// Stock cover needs a known, non-negative stock on hand and at least one forecast
				// point; otherwise it is null.
				sku.StockCover = sku.StockOnHand.HasValue && sku.StockOnHand >= 0 && future.Length > 0
					? SkuFormulas.GetStockCover(sku.StockOnHand.Value, future)
					: (TimeSpan?) null;

				// Reset first, so a SKU that no longer qualifies loses its old value. The SKU
				// needs two or more forecast points, a MAPE of at most 1 (a null MAPE fails the
				// comparison), a lead time and a service level. An infinite result leaves null,
				// and any other value is rounded up, for example 12.1 becomes 13.
				sku.ReorderPoint = null;
				if (future.Length > 1 && sku.Mape <= 1 && sku.LeadTime.HasValue && sku.ServiceLevel.HasValue)
				{
					var reorderPoint = SkuFormulas.GetReorderPoint(future, sku.Mape.Value, sku.LeadTime.Value, sku.ServiceLevel.Value);
					if (!double.IsInfinity(reorderPoint))
						sku.ReorderPoint = (int) Math.Ceiling(reorderPoint);
				}
			}
		}

		/// <summary>
		/// One row per SKU, with the last <see cref="IReportSettings.PastPeriods"/> periods of past
		/// demand and the forecast periods as columns.
		/// </summary>
		public SkuDataTable GetDataTable()
		{
			lock (_sync)
			{
				UpdateFormulas();
				var skus = SkuCollection.ToArray();
				// The columns are the union of the time points of all SKUs, sorted, so SKUs with
				// different histories share one grid.
				var pastPoints = skus.SelectMany(s => s.PastDemand).Select(v => v.Time).Distinct().OrderBy(t => t).ToArray();
				var futurePoints = skus.SelectMany(s => s.FutureDemand).Select(v => v.Time).Distinct().OrderBy(t => t).ToArray();
				// Keeps the last PastPeriods past points: 10 points with PastPeriods 4 skip 6.
				// Math.Max keeps them all when PastPeriods is larger than the count. Forecast
				// points are never trimmed.
				var table = new SkuDataTable(pastPoints.Skip(Math.Max(0, pastPoints.Length - ReportSettings.PastPeriods)), futurePoints);

				foreach (var sku in skus)
				{
					var row = table.NewRow();
					row.SetValue(SkuColumnNames.SkuId, sku.Identifier);
					row.SetValue(SkuColumnNames.SkuName, sku.Name);
					row.SetValue(SkuColumnNames.ProductName, sku.ProductName);
					row.SetValue(SkuColumnNames.Tags, string.Join(Constants.TagSeparator.ToString(), sku.Tags ?? new string[0]));
					// Each event becomes "yyyy-MM-dd tag tag", and events are joined by "; "; null
					// events or tags give empty text.
					row.SetValue(SkuColumnNames.Events, string.Join("; ", (sku.Events ?? new EventValue[0])
						.Select(e => e.Time.ToString("yyyy-MM-dd") + " " + string.Join(" ", e.Tags ?? new string[0])).ToArray()));
					row.SetValue(SkuColumnNames.Supplier, sku.Supplier);
					row.SetValue(SkuColumnNames.StockOnHand, sku.StockOnHand);
					row.SetValue(SkuColumnNames.ReorderPoint, sku.ReorderPoint);
					row.SetValue(SkuColumnNames.ServiceLevel, sku.ServiceLevel);
					row.SetValue(SkuColumnNames.LeadTime, sku.LeadTime);
					row.SetValue(SkuColumnNames.StockCover, sku.StockCover);
					row.SetValue(SkuColumnNames.IsForecasted, sku.IsForecasted);
					row.SetValue(SkuColumnNames.Mape, sku.Mape);
					foreach (var value in sku.PastDemand)
						row.SetPastDemand(value.Time, value.Value);
					foreach (var value in sku.FutureDemand)
						row.SetFutureDemand(value.Time, value.Value);
					table.Add(row);
				}
				// Accepting the changes leaves the new rows unmodified, so later edits are what
				// the grid reports.
				table.AcceptChanges();
				return table;
			}
		}
	}
}
