/*
 * An xUnit fixture that makes sure an HTTP service answers at Url before the tests run. When
 * nothing answers, it starts the service with a bash script found above the test binaries. On
 * dispose it stops the service, but only if this fixture started it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Xunit;

namespace Lokad.Tests
{
	/// <summary>
	/// Starts the forecasting service stand-in (stubs/ForecastingService/run) unless .ci/services already did.
	/// </summary>
	public sealed class ForecastingServiceFixture : IDisposable
	{
		public static readonly string Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("FORECASTING_PORT") ?? "18090") + "/TimeSeries.asmx";
		/// <summary>
		/// Set only after a successful start, so Dispose leaves a service that was already running
		/// alone.
		/// </summary>
		readonly bool _started;

		public ForecastingServiceFixture()
		{
			if (Answers())
				return;
			Run("start");
			_started = true;
		}

		static bool Answers()
		{
			try
			{
				// Only a WebException counts as no answer; any other exception propagates out of
				// the constructor.
				using (new WebClient().OpenRead(Url + "?wsdl"))
					return true;
			}
			catch (WebException)
			{
				return false;
			}
		}

		static void Run(string verb)
		{
			var dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Lokad.sln")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			var p = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "stubs/ForecastingService/run") + " " + verb) { UseShellExecute = false });
			p.WaitForExit();
			// A nonzero exit code of the script fails the fixture.
			Assert.Equal(0, p.ExitCode);
		}

		public void Dispose()
		{
			if (_started)
				Run("stop");
		}
	}
}
