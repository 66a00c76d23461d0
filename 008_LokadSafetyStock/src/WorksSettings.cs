/*
 * Keeps an expected duration for each work type, keyed by class name. Attach sets a work's
 * ExpectedWorkDuration from this table, falling back to one minute, and subscribes to its
 * completion. Each successful completion then overwrites the entry with the measured duration,
 * while failed runs leave it unchanged.
 */
using System;
using System.Collections.Generic;
using Lokad.SafetyStock.Async;

namespace Lokad.SafetyStock
{
	public class WorksSettings
	{
		public Dictionary<string, TimeSpan> Durations { get; set; }

		/// <summary>
		/// Fallback for work types with no entry, and the default for a fresh instance whose table
		/// is empty.
		/// </summary>
		readonly TimeSpan UnknownDuration = new TimeSpan(0, 1, 0);

		public WorksSettings()
		{
			Durations = new Dictionary<string, TimeSpan>();
		}

		/// <summary>
		/// Dictionary.Add throws on duplicate keys, so calling this twice, or after any of these
		/// names is already present, throws ArgumentException.
		/// </summary>
		public void InitializeWithDefaults()
		{
			Durations.Add(typeof (RetrieveInventoryWork).Name, new TimeSpan(0, 1, 0));
			Durations.Add(typeof (UploadDemandWork).Name, new TimeSpan(0, 2, 0));
			Durations.Add(typeof (DownloadDemandWork).Name, new TimeSpan(0, 2, 0));
			Durations.Add(typeof (SaveModelWork).Name, new TimeSpan(0, 0, 5));
			Durations.Add(typeof (ClearAccountWork).Name, new TimeSpan(0, 1, 0));
			Durations.Add(typeof (ClearReportWork).Name, new TimeSpan(0, 0, 2));
			Durations.Add(typeof (ExportInventoryWork).Name, new TimeSpan(0, 1, 0));
		}

		public void Attach(CalculatorWorkBase workBase)
		{
			var id = workBase.GetType().Name;
			workBase.ExpectedWorkDuration = Durations.ContainsKey(id) ? Durations[id] : UnknownDuration;
			// The handler is attached with each Attach call, so attaching the same work twice
			// records its duration twice.
			workBase.WorkCompleted += OnWorkCompleted;
		}

		private void OnWorkCompleted(object sender, WorkCompletedEventArgs e)
		{
			// Failed runs are skipped so an aborted duration never replaces the estimate.
			if (e.LastError != null)
				return;

			var id = sender.GetType().Name;
			var duration = ((CalculatorWorkBase) sender).ActualWorkDuration;
			Durations[id] = duration;
		}
	}
}
