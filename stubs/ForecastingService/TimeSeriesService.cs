// Stands in for the forecasting service's SOAP TimeSeries web service (namespace lokad.com/ws) that the
// proxy Lokad.Web.Services.TimeSeries (014 Web/Services/Reference.cs) calls. It keeps, per login, the series
// and tasks it is sent (in memory) and computes each task's forecast from its serie by a seasonal average.
// The logins are listed in web.config (appSettings "Logins": user:password;...).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using Lokad.Web.Services;

namespace Lokad.ForecastingService
{
	[WebService(Name = "TimeSeries", Namespace = "lokad.com/ws")]
	[WebServiceBinding(ConformsTo = WsiProfiles.None)]
	public class TimeSeriesService : WebService
	{
		internal sealed class Account
		{
			public readonly Dictionary<string, TimeSerie> Series = new Dictionary<string, TimeSerie>();
			public readonly Dictionary<string, Dictionary<string, Task>> Tasks = new Dictionary<string, Dictionary<string, Task>>();
			public long PartnerId;
		}

		/// <summary>
		/// Each account lives only in this static dictionary, which every request in the
		/// application domain shares. Its series and tasks are therefore lost whenever the web
		/// application restarts. The real service keeps them stored between calls.
		/// </summary>
		static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();

		public AuthHeader AuthHeaderValue;

		internal static bool IsLogin(string userName, string password)
		{
			foreach (var entry in (ConfigurationManager.AppSettings["Logins"] ?? "").Split(';'))
			{
				int i = entry.IndexOf(':');
				if (i > 0 && entry.Substring(0, i).Trim() == userName && entry.Substring(i + 1).Trim() == password)
					return true;
			}
			return false;
		}

		/// <summary>Runs <paramref name="action"/> on the caller's account, refusing a wrong login.</summary>
		internal static T OnAccount<T>(string userName, string password, Func<Account, T> action)
		{
			if (!IsLogin(userName, password))
				throw new SoapException("Not authenticated: wrong user name or password", SoapException.ClientFaultCode);
			lock (Accounts)
			{
				Account account;
				if (!Accounts.TryGetValue(userName, out account))
					Accounts.Add(userName, account = new Account());
				return action(account);
			}
		}

		T OnAccount<T>(Func<Account, T> action)
		{
			var header = AuthHeaderValue ?? new AuthHeader();
			return OnAccount(header.UserName, header.Password, action);
		}

		void OnAccount(Action<Account> action)
		{
			OnAccount(a => { action(a); return 0; });
		}

		static SoapException Fault(string format, params object[] args)
		{
			return new SoapException(string.Format(format, args), SoapException.ClientFaultCode);
		}

		static TimeSerie Get(Account account, string serieName)
		{
			TimeSerie serie;
			if (!account.Series.TryGetValue(serieName, out serie))
				throw Fault("Unknown serie '{0}'", serieName);
			return serie;
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public bool IsAuthenticated()
		{
			var header = AuthHeaderValue ?? new AuthHeader();
			return IsLogin(header.UserName, header.Password);
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void SetPartner(long partnerId)
		{
			OnAccount(a => a.PartnerId = partnerId);
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public string[] GetAllSerieNames()
		{
			return OnAccount(a => a.Series.Keys.ToArray());
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public string[] GetAllTaskNames(string separator)
		{
			return OnAccount(a => a.Tasks.SelectMany(s => s.Value.Keys.Select(t => s.Key + separator + t)).ToArray());
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void AddSeries(TimeSerie[] series)
		{
			OnAccount(a =>
				{
					foreach (var serie in series)
					{
						if (a.Series.ContainsKey(serie.Name))
							throw Fault("Serie '{0}' already exists", serie.Name);
						a.Series.Add(serie.Name, serie);
					}
				});
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void UpdateSeries(TimeSerie[] series)
		{
			OnAccount(a =>
				{
					foreach (var serie in series)
					{
						Get(a, serie.Name);
						a.Series[serie.Name] = serie;
					}
				});
		}

		/// <summary>Each segment replaces the stored values within its time range.</summary>
		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void UpdateSerieSegments(string[] serieNames, TimeValue[][] segments)
		{
			OnAccount(a =>
				{
					for (int i = 0; i < serieNames.Length; i++)
					{
						var serie = Get(a, serieNames[i]);
						var segment = segments[i] ?? new TimeValue[0];
						if (segment.Length == 0)
							continue;
						DateTime first = segment.Min(v => v.Time), last = segment.Max(v => v.Time);
						serie.TimeValues = (serie.TimeValues ?? new TimeValue[0])
							.Where(v => v.Time < first || v.Time > last)
							.Concat(segment)
							.OrderBy(v => v.Time)
							.ToArray();
					}
				});
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void DeleteSeries(string[] serieNames)
		{
			OnAccount(a =>
				{
					foreach (var name in serieNames)
					{
						a.Series.Remove(name);
						a.Tasks.Remove(name);
					}
				});
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void AddTasks(string[] serieNames, Task[] tasks)
		{
			OnAccount(a =>
				{
					for (int i = 0; i < serieNames.Length; i++)
					{
						Get(a, serieNames[i]);
						Dictionary<string, Task> serieTasks;
						if (!a.Tasks.TryGetValue(serieNames[i], out serieTasks))
							a.Tasks.Add(serieNames[i], serieTasks = new Dictionary<string, Task>());
						if (serieTasks.ContainsKey(tasks[i].Name))
							throw Fault("Task '{0}' already exists on serie '{1}'", tasks[i].Name, serieNames[i]);
						serieTasks.Add(tasks[i].Name, tasks[i]);
					}
				});
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void UpdateTasks(string[] serieNames, Task[] tasks)
		{
			OnAccount(a =>
				{
					for (int i = 0; i < serieNames.Length; i++)
					{
						GetTask(a, serieNames[i], tasks[i].Name);
						a.Tasks[serieNames[i]][tasks[i].Name] = tasks[i];
					}
				});
		}

		[WebMethod, SoapHeader("AuthHeaderValue")]
		public void DeleteTasks(string[] serieNames, string[] taskNames)
		{
			OnAccount(a =>
				{
					for (int i = 0; i < serieNames.Length; i++)
					{
						Dictionary<string, Task> serieTasks;
						if (a.Tasks.TryGetValue(serieNames[i], out serieTasks))
							serieTasks.Remove(taskNames[i]);
					}
				});
		}

		static Task GetTask(Account account, string serieName, string taskName)
		{
			Dictionary<string, Task> serieTasks;
			Task task;
			if (!account.Tasks.TryGetValue(serieName, out serieTasks) || !serieTasks.TryGetValue(taskName, out task))
				throw Fault("Unknown task '{0}' on serie '{1}'", taskName, serieName);
			return task;
		}

		/// <summary>
		/// One serie per (serie, task) pair, named after the serie: the task's future periods, each the
		/// average of the serie's totals (over the task's last past periods) at the same place in the season.
		/// </summary>
		[WebMethod, SoapHeader("AuthHeaderValue")]
		public TimeSerie[] GetForecasts(string[] serieNames, string[] taskNames)
		{
			return OnAccount(a =>
				{
					var result = new List<TimeSerie>();
					for (int i = 0; i < serieNames.Length; i++)
					{
						var serie = Get(a, serieNames[i]);
						var task = GetTask(a, serieNames[i], taskNames[i]);
						Func<DateTime, int, DateTime> add = (t, n) => Add(t, task.Period, n);
						DateTime next;
						var history = SeasonalAverage.Aggregate(
							(serie.TimeValues ?? new TimeValue[0]).Select(v => new KeyValuePair<DateTime, double>(v.Time, v.Value)),
							DateTime.Parse(task.PeriodStart, CultureInfo.InvariantCulture), add, out next);
						if (task.PastPeriods > 0 && history.Length > task.PastPeriods)
							history = history.Skip(history.Length - task.PastPeriods).ToArray();
						// The real service forecasts with its own models, so these values match
						// its answers only in shape. There is one value per future period, and the
						// first is at next, the start of the period after the one holding the
						// serie's last value.
						var values = SeasonalAverage.Forecast(history, Season(task.Period), task.FuturePeriods);
						result.Add(new TimeSerie(serie.Name, values.Select((v, k) => new TimeValue(add(next, k), v)).ToArray())
							{
								UtcOffset = serie.UtcOffset
							});
					}
					return result.ToArray();
				});
		}

		static DateTime Add(DateTime time, Period period, int count)
		{
			switch (period)
			{
				case Period.Hour: return time.AddHours(count);
				case Period.Day: return time.AddDays(count);
				case Period.Week: return time.AddDays(7 * count);
				case Period.Month: return time.AddMonths(count);
				case Period.Quarter: return time.AddMonths(3 * count);
				case Period.Semester: return time.AddMonths(6 * count);
				default: return time.AddYears(count);
			}
		}

		/// <summary>Periods in one season: a week of hours or of days, a year of the longer periods.</summary>
		static int Season(Period period)
		{
			switch (period)
			{
				case Period.Hour: return 24 * 7;
				case Period.Day: return 7;
				case Period.Week: return 52;
				case Period.Month: return 12;
				case Period.Quarter: return 4;
				case Period.Semester: return 2;
				default: return 1;
			}
		}
	}
}
