/*
 * Static helpers for null-argument checks and log4net setup; InitializeLogging loads XML
 * configuration into the entry assembly's repository and throws if no appender results.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using log4net;
using log4net.Config;
using Lokad.Shared;

namespace Lokad.SafetyStock.Common
{
	public static class Helper
	{
		public static void CheckThatParameterIsNotNull(object parameter, string parameterName)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException(parameterName);
			}
		}

		public static ILog CreateClassLogger()
		{
			// Skipping one frame makes frame zero the caller, so the logger takes the caller's
			// declaring type.
			var trace = new StackTrace(1);

			return LogManager.GetLogger(trace.GetFrame(0).GetMethod().DeclaringType);
		}

		public static void InitializeLogging()
		{
			var rep = LogManager.GetRepository(Assembly.GetEntryAssembly());
			XmlConfigurator.Configure(rep);

			var appenders = rep.GetAppenders();

			if(appenders.Length == 0)
			{
				throw new InvalidOperationException("log4net appenders should be loaded");
			}
		}
	}
}
