/*
 * Holds constants shared across the calculator: a cap of 100 past periods and the address of the
 * release deployment manifest.
 */
namespace Lokad.CallCenter
{
    using System;
    using System.CodeDom.Compiler;
    using CallLogsAdapter;
    using Lokad;
    using Lokad.Api;
    using Lokad.Client;
    using Lokad.Client.Events;
    using Lokad.Rules;
	using Lokad.Shared;

    public static class Constants
    {
        public const Int32 MaxPastPeriods = 100;

        public const string DeploymentManifestUrl = "http://build.example/distrib/L3C/CallCenterCalculator.Release.txt";
    }
}
