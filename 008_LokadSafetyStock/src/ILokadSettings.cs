/*
 * Holds the service address, credentials, prefix and task name, with the last past-demand upload
 * and full-refresh times.
 */
using System;

namespace Lokad.SafetyStock
{
	public interface ILokadSettings
	{
		Uri WsdlUrl { get; set; }
		string LokadUsername { get; set; }
		string LokadPassword { get; set; }
        string Prefix { get; set; }
		string TaskName { get; set; }

		DateTime LastUploadedPastDemand { get; set; }
        DateTime? LastFullRefresh { get; set; }
	}
}
