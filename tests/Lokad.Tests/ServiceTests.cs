using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using Lokad.Web.Services;
using Xunit;
using Period = Lokad.Web.Services.Period;
using WsTimeSerie = Lokad.Web.Services.TimeSerie;
using WsTimeValue = Lokad.Web.Services.TimeValue;

namespace Lokad.Tests
{
	/// <summary>
	/// Starts the forecasting service stand-in (stubs/ForecastingService/run) unless .ci/services already did.
	/// </summary>
	public sealed class ForecastingServiceFixture : IDisposable
	{
		public static readonly string Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("FORECASTING_PORT") ?? "18090") + "/TimeSeries.asmx";
		public const string UserName = "demo@example.com";
		public const string Password = "demo";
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
			Assert.Equal(0, p.ExitCode);
		}

		public void Dispose()
		{
			if (_started)
				Run("stop");
		}
	}

	public class ServiceTests : IClassFixture<ForecastingServiceFixture>
	{
		static TimeSeries Connect(string password)
		{
			return new TimeSeries
				{
					Url = ForecastingServiceFixture.Url,
					AuthHeaderValue = new AuthHeader(ForecastingServiceFixture.UserName, password)
				};
		}

		[Fact]
		public void Soap_forecasts_are_computed_from_the_series_and_tasks_sent()
		{
			var ws = Connect(ForecastingServiceFixture.Password);
			Assert.True(ws.IsAuthenticated());
			string name = "t" + Guid.NewGuid().ToString("N");
			// four weeks of daily sales: 10 on Mondays, 1 on other days, 3 on the last Monday
			var start = new DateTime(2009, 1, 5);
			var values = Enumerable.Range(0, 28).Select(i => new WsTimeValue(start.AddDays(i), i % 7 == 0 ? (i == 21 ? 3 : 10) : 1)).ToArray();
			ws.AddSeries(new[] { new WsTimeSerie(name, values) });
			var task = new Task
				{
					Name = "sales", Aggregator = Aggregator.Sum, Period = Period.Day, PastPeriods = 100, FuturePeriods = 8,
					PeriodStart = new DateTime(2001, 1, 1).ToString(CultureInfo.InvariantCulture)
				};
			ws.AddTasks(new[] { name }, new[] { task });
			Assert.Contains(name + "|sales", ws.GetAllTaskNames("|"));

			var forecast = ws.GetForecasts(new[] { name }, new[] { "sales" }).Single();
			Assert.Equal(name, forecast.Name);
			Assert.Equal(start.AddDays(28), forecast.TimeValues[0].Time);
			Assert.Equal(new[] { 33.0 / 4, 1, 1, 1, 1, 1, 1, 33.0 / 4 }, forecast.TimeValues.Select(v => v.Value));

			// weekly periods, two past periods: the mean of the last two weeks (16 and 9)
			task.Period = Period.Week;
			task.PastPeriods = 2;
			task.FuturePeriods = 1;
			ws.UpdateTasks(new[] { name }, new[] { task });
			Assert.Equal(new[] { 12.5 }, ws.GetForecasts(new[] { name }, new[] { "sales" }).Single().TimeValues.Select(v => v.Value));

			ws.DeleteTasks(new[] { name }, new[] { "sales" });
			Assert.DoesNotContain(name + "|sales", ws.GetAllTaskNames("|"));
			Assert.Throws<SoapException>(() => ws.AddSeries(new[] { new WsTimeSerie(name, values) }));
			ws.DeleteSeries(new[] { name });
			Assert.DoesNotContain(name, ws.GetAllSerieNames());
		}

		[Fact]
		public void Soap_wrong_login_is_refused()
		{
			var ws = Connect("wrong");
			Assert.False(ws.IsAuthenticated());
			Assert.Throws<SoapException>(() => ws.GetAllSerieNames());
		}
	}
}
