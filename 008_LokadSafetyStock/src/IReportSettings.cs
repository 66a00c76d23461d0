/*
 * Gives a report's past and future period counts, period kind and start.
 */
using System;
using Lokad.Api.Legacy;

namespace Lokad.SafetyStock
{
	public interface IReportSettings
	{
		int PastPeriods { get; set; }
		int FuturePeriods { get; set; }
		Period Period { get; set; }
		DateTime PeriodStart { get; set; }
	}
}
