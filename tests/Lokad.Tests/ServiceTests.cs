using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using Lokad.Api;
using Lokad.Forecasting.Client;
using Lokad.Web.Services;
using Xunit;
using ApiTimeValue = Lokad.Api.TimeValue;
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

		[Fact]
		public void Api_connector_forecasts_the_segments_sent_and_takes_reports()
		{
			var endpoint = new Uri(ForecastingServiceFixture.Url.Replace("TimeSeries.asmx", "TimeSeries2.asmx"));
			var service = ServiceFactory.GetConnector(new ServiceConnection(ForecastingServiceFixture.UserName, ForecastingServiceFixture.Password, endpoint));
			string prefix = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var serie = new SerieInfo { Name = "q1" };
			service.AddSeriesWithPrefix(new[] { serie }, prefix);
			Assert.NotEqual(Guid.Empty, serie.SerieID);
			Assert.Equal(new[] { "q1" }, service.GetSeriesWithPrefixLegacy(prefix).Select(s => s.Name));

			// two days of hourly calls: 10 at 9:00, 1 at other hours
			var start = new DateTime(2009, 6, 1);
			service.UpdateSerieSegments(new[]
				{
					new SegmentForSerie { SerieID = serie.SerieID, Values = Enumerable.Range(0, 48).Select(i => ApiTimeValue.From(start.AddHours(i), i % 24 == 9 ? 10 : 1)).ToArray() }
				});
			var task = new TaskInfo { SerieID = serie.SerieID, Period = Api.Period.Hour, PeriodStart = PeriodOperations.DefaultPeriodStart, FuturePeriods = 3 };
			service.AddTasks(new[] { task });
			Assert.NotEqual(Guid.Empty, task.TaskID);

			// a week-long season: hours with no history yet get the mean of all hours
			var forecast = service.Lazy.GetForecasts(new[] { task }).Single();
			Assert.Equal(task.TaskID, forecast.TaskID);
			Assert.Equal(start.AddHours(48), forecast.Values[0].Time);
			Assert.Equal(Enumerable.Repeat(66.0 / 48, 3), forecast.Values.Select(v => v.Value));

			Assert.NotEqual(Guid.Empty, service.ReportIssue(new Report { Subject = "test", Body = "report" }));
			service.DeleteSeries(new[] { serie });
			Assert.Empty(service.GetTasks(new[] { serie }));

			var wrong = ServiceFactory.GetConnector(new ServiceConnection(ForecastingServiceFixture.UserName, "wrong", endpoint));
			Assert.Throws<SoapException>(() => wrong.GetSeries());
		}

		[Fact]
		public void ForecastingClient_forecasts_the_upserted_series()
		{
			Environment.SetEnvironmentVariable("LOKAD_FORECASTING_STORE", Path.Combine(Path.GetTempPath(), "lokad-tests-store"));
			var client = new ForecastingClient("key" + Guid.NewGuid().ToString("N"), ForecastingServiceFixture.Url);
			client.InsertDataset(new Dataset { Name = "l3c0", Horizon = 3, Period = "day" });
			Assert.Throws<InvalidOperationException>(() => client.InsertDataset(new Dataset { Name = "l3c0", Horizon = 3, Period = "day" }));

			var start = new DateTime(2010, 3, 1);
			client.UpsertTimeSeries("l3c0", new[]
				{
					new Forecasting.Client.TimeSerie
						{
							Name = "queue1",
							Values = Enumerable.Range(0, 14).Select(i => new Forecasting.Client.TimeValue { Time = start.AddDays(i), Value = i % 7 + 1 }).ToArray()
						}
				}, false);
			Assert.Equal(new[] { "queue1" }, client.ListTimeSeries("l3c0").Select(s => s.Name));
			Assert.True(client.TriggerForecastCompute("l3c0"));

			var forecast = client.GetForecasts("l3c0", new[] { "queue1" }).Single();
			Assert.Equal(new[] { 1.0, 2, 3 }, forecast.Values.Select(v => v.Value));
			Assert.Equal(start.AddDays(14), forecast.Values[0].Time);
			// first week: each day against the mean of the days before it (error 1/2 on six days), second week exact
			Assert.Equal(1 - 3.0 / 13, forecast.Values[0].Accuracy, 10);

			client.DeleteDatasetAndWait("l3c0");
			Assert.Empty(client.ListDatasets());
		}

		[Fact]
		public void ForecastingClient_refuses_an_empty_key()
		{
			Assert.Throws<ArgumentException>(() => new ForecastingClient("", ForecastingServiceFixture.Url));
		}
	}
}
