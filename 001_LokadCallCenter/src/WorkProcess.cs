/*
 * Event argument types for background work: a progress percentage, a completion flag that tells
 * whether the work was canceled, the exception that made the work fail, and an exception reported
 * as a warning while the work goes on.
 */
using System;

namespace Lokad.CallCenter
{
	public class WorkProgressEventArgs : EventArgs
	{
		private readonly int progressPercentage;

		public WorkProgressEventArgs(int progressPercentage)
		{
			this.progressPercentage = progressPercentage;
		}

		public int ProgressPercentage
		{
			get { return progressPercentage; }
		}
	}

	public class WorkCompletedEventArgs : EventArgs
	{
		private readonly bool canceled;

		public WorkCompletedEventArgs(bool canceled)
		{
			this.canceled = canceled;
		}

		public bool Canceled
		{
			get { return canceled; }
		}
	}

	public class WorkFailedEventArgs : EventArgs
	{
		private readonly Exception error;

		public WorkFailedEventArgs(Exception error)
		{
			this.error = error;
		}

		public Exception Error
		{
			get { return error; }
		}
	}

	/// <summary>
	/// Matches what Validate passes to DoWorkWarning for a Warning status.
	/// </summary>
	public class WorkWarningEventArgs : EventArgs
	{
		private readonly Exception warning;

		public WorkWarningEventArgs(Exception warning)
		{
			this.warning = warning;
		}

		public Exception Warning
		{
			get { return warning; }
		}
	}
}
