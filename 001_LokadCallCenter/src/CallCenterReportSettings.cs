/*
 * Report settings adding no members of their own to ReportSettings.
 */
using System;

namespace Lokad.CallCenter
{
    public class CallCenterReportSettings : ReportSettings, ICloneable
    {
        public CallCenterReportSettings()
        {
        }
    }
}
