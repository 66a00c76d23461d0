/*
 * Holds the connection and upload settings for the forecasting service. The constructor fills in a
 * default service address, task name and prefix, and a fixed early date as the last uploaded past
 * demand. The credentials and the last full refresh stay null until they are set.
 */
namespace Lokad.SafetyStock
{
    using System;
    using Lokad.SafetyStock;

    [Serializable]
    public class LokadSettings : ILokadSettings
	{
        internal const string DefaultPrefix = "LSSC";
        public static readonly DateTime DefaultLastUploadedDate = new DateTime(1901,1,1);
		
        public LokadSettings()
		{
            WsdlUrl = new Uri("http://ws.forecast-service.example/TimeSeries2.asmx");
            LastUploadedPastDemand = DefaultLastUploadedDate;
            TaskName = "task";
            Prefix = DefaultPrefix;
        }

        public Uri WsdlUrl { get; set; }
		public string LokadUsername {get; set;}
        public string LokadPassword { get; set;}
        public string Prefix {get;set;}
        public string TaskName { get; set; }
        public DateTime LastUploadedPastDemand { get; set; }
        public DateTime? LastFullRefresh { get; set; }
	}
}
