/*
 * Contracts for a call queue's forecast model, its editable settings, and the connection settings
 * for the forecasting web service. ICallQueue holds past call and agent counts, forecasted calls
 * and planned agents as time series, plus per-queue service targets. ICallQueueSettings exposes
 * the same targets with change notification, and ILokadSettings holds credentials and cloneable
 * upload bookkeeping.
 */
using System;
using System.ComponentModel;
using Lokad.Api;
using Lokad.Client;

namespace Lokad.CallCenter
{
	/// <summary>
	/// MODEL
	/// </summary>
	public interface ICallQueue : IForecastModel
	{
		bool IsForecasted { get; set; }

		TimeValue[] PastCallCounts { get; set; }
		TimeValue[] PastAgentCounts { get; set; }
		TimeValue[] ForecastedCallCounts { get; set; }
		TimeValue[] PlannedAgentCounts { get; set; }
		/// <summary>
		/// The interface itself does not require this array's length to match PlannedAgentCounts.
		/// </summary>
		bool[] PlannedAgentCountModified { get; set; }

		//Settings
		double Mape { get; set; }
		double ServiceLevel { get; set; }
		TimeSpan AverageSpeedOfAnswer { get; set; }
		TimeSpan AverageCallDuration { get; set; }
		TimeSpan AverageWrapUpDuration { get; set; }

		DateTime GetLastPastDemandTime();
	}


	public interface ICallQueueSettings : INotifyPropertyChanged
	{
		string Identifier { get; }
		string Name { get; }
		double Mape { get; set; }
		double ServiceLevel { get; set; }
		TimeSpan AverageSpeedOfAnswer { get; set; }
		TimeSpan AverageCallDuration { get; set; }
		TimeSpan AverageWrapUpDuration { get; set; }
		bool IsForecasted { get; set; }
	}

	public interface ILokadSettings : ICloneable
	{
		Uri WsdlUrl { get; set; }
		string UserName { get; set; }
		string UserPassword { get; set; }
		string Prefix { get; set; }

		string TaskName { get; set; }

		/// <summary>
		/// Upload bookkeeping times, kept with the credentials so both are copied together when the
		/// settings are cloned.
		/// </summary>
		DateTime LastUploadedPastDemand { get; set; }
		DateTime LastFullRefresh { get; set; }
	}
}
