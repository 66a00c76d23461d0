/*
 * Holds the forecasting endpoint, credentials, series prefix, task name and upload dates. The
 * public constructor fills in defaults. Clone builds a new instance through the private
 * constructor, which copies each property.
 */
using System;
using Lokad.Api;

namespace Lokad.CallCenter
{
	[Serializable]
	public class LokadSettings : ILokadSettings, ICloneable
	{
		/// <summary>
		/// This is the starting value of LastUploadedPastDemand in newly created settings.
		/// </summary>
		public static readonly DateTime DefaultLastUploadedDate =
			new DateTime(1901, 1, 1);

		public const string DefaultPrefix = "L3C";

		public LokadSettings()
		{
			WsdlUrl = new Uri("http://ws.timeseries.example/TimeSeries2.asmx");
			LastUploadedPastDemand = DefaultLastUploadedDate;
			Prefix = DefaultPrefix;
			TaskName = "task";
		}

		/// <summary>
		/// Copies all seven properties. Strings and the Uri are shared as references, which is fine
		/// because both are immutable.
		/// </summary>
		private LokadSettings(ILokadSettings settings)
		{
			WsdlUrl = settings.WsdlUrl;
			UserName = settings.UserName;
			UserPassword = settings.UserPassword;
			Prefix = settings.Prefix;
			TaskName = settings.TaskName;
			LastUploadedPastDemand = settings.LastUploadedPastDemand;
			LastFullRefresh = settings.LastFullRefresh;
		}

		public object Clone()
		{
			return new LokadSettings(this);
		}

		/// <summary>
		/// Forecasting API end point
		/// </summary>
		public Uri WsdlUrl { get; set; }

		public string UserName { get; set; }

		public string UserPassword { get; set; }

		public string Prefix { get; set; }

		public string TaskName { get; set; }

		public DateTime LastUploadedPastDemand { get; set; }

		public DateTime LastFullRefresh { get; set; }
	}
}
