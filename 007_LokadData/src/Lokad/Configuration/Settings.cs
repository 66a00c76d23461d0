using System;
using System.Collections;
using System.Globalization;
using Lokad.Configuration;
using Lokad.Web.Services;

namespace Lokad.Configuration
{
	/// <summary>
	/// Forecasting web service settings class.
	/// </summary>
	public class Settings
	{
		private static Settings _defaultSettings;

		private string _userName;
		private string _password;
		private string _wsUrl = "http://ws.timeseries.example/TimeSeries.asmx";
		private int _maxForecastingTasks;
		private string _serieNamePrefix;
		private string _taskName;
		private Period _period;
		private int _pastPeriods;
		private int _futurePeriods;
		private DateTime _periodStart = new DateTime(2001, 1, 1);
		private string _dateFormat = "yyyy-MM-dd";
		private string _providerType;
		private string _connectionString;
		private string _providerOption;
		private int _roundingDecimals = 2;
		private int _wsPageSize = 10;

		/// <summary>
		/// Creates an instance of the settings.
		/// </summary>
		public Settings()
		{}

		/// <summary>
		/// Creates an instance of the settings from a configuration dictionary.
		/// </summary>
		public Settings(IDictionary config)
		{
			if (config == null)
			{
				throw new ArgumentNullException("config");
			}

			if (!(config["username"] is string))
			{
				throw new ArgumentException("'username' cannot be found in settings.");
			}
			if (!(config["password"] is string))
			{
				throw new ArgumentException("'password' cannot be found in settings.");
			}

			if (!(config["maxForecastingTasks"] is string))
			{
				throw new ArgumentException("'maxForecastingTasks' cannot be found in settings.");
			}

			if (!(config["serieNamePrefix"] is string))
			{
				throw new ArgumentException("'serieNamePrefix' cannot be found in settings.");
			}

			if (!(config["taskName"] is string))
			{
				throw new ArgumentException("'taskName' cannot be found in settings.");
			}

			if (!(config["pastPeriods"] is string))
			{
				throw new ArgumentException("'pastPeriods' cannot be found in settings.");
			}

			if (!(config["futurePeriods"] is string))
			{
				throw new ArgumentException("'futurePeriods' cannot be found in settings.");
			}

			if (!(config["period"] is string))
			{
				throw new ArgumentException("'period' cannot be found in settings.");
			}

			if (!(config["dateFormat"] is string))
			{
				throw new ArgumentException("'dateFormat' cannot be found in settings.");
			}

			if (!(config["roundingDecimals"] is string))
			{
				throw new ArgumentException("'roundingDecimals' cannot be found in settings.");
			}


			string period = ((string)config["period"]).ToLowerInvariant();
			if (!("hour".Equals(period) || "day".Equals(period) || "week".Equals(period) || "month".Equals(period) || "quarter".Equals(period) || "semester".Equals(period) || "year".Equals(period)))
			{
				throw new ArgumentException("Invalid value for 'period': " + period);
			}
			if ("hour".Equals(period))
			{
				_period = Period.Hour;
			}
			if ("day".Equals(period))
			{
				_period = Period.Day;
			}
			if ("week".Equals(period))
			{
				_period = Period.Week;
			}
			if ("month".Equals(period))
			{
				_period = Period.Month;
			}
			if ("quarter".Equals(period))
			{
				_period = Period.Quarter;
			}
			if ("semester".Equals(period))
			{
				_period = Period.Semester;
			}
			if ("year".Equals(period))
			{
				_period = Period.Year;
			}

			if (!(config["periodStart"] is string))
			{
				throw new ArgumentNullException("'periodStart' cannot be found in settings.");
			}
			string periodStart = (string)config["periodStart"];

			if (!DateTime.TryParse(periodStart,
								   CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None,
								   out _periodStart))
			{
				throw new ArgumentException("Invalid value for 'periodStart', DateTime expected but was: " + periodStart);
			}

			if (config["wsPageSize"] == null)
			{
				throw new ArgumentException("'wsPageSize' cannot be found in settings.");
			}


			_userName = (string)config["username"];
			_password = (string)config["password"];
			if (config.Contains("wsUrl"))
			{
				_wsUrl = (string)config["wsUrl"];
			}

			_maxForecastingTasks = int.Parse((string)config["maxForecastingTasks"]);
			_serieNamePrefix = (string)config["serieNamePrefix"];
			_taskName = (string)config["taskName"];
			_pastPeriods = int.Parse((string)config["pastPeriods"]);
			_futurePeriods = int.Parse((string)config["futurePeriods"]);
			_dateFormat = (string)config["dateFormat"];
			_roundingDecimals = int.Parse((string)config["roundingDecimals"]);
			_wsPageSize = int.Parse((string)config["wsPageSize"]);
			_providerType = (string)config["providerType"];
			_connectionString = (string)config["connectionString"];
			_providerOption = (string)config["providerOption"];
		}

		/// <summary>
		/// Gets or sets the lokad-ws user name.
		/// </summary>
		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		/// <summary>
		/// Gets or sets the lokad-ws password.
		/// </summary>
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>
		/// Gets or sets the lokad-ws Url.
		/// </summary>
		public string WsUrl
		{
			get { return _wsUrl; }
			set { _wsUrl = value; }
		}

		/// <summary>
		/// Gets or sets the maximum simultaneous forecasting tasks allowed.
		/// </summary>
		public int MaxForecastingTasks
		{
			get { return _maxForecastingTasks; }
			set { _maxForecastingTasks = value; }
		}

		/// <summary>
		/// Gets or sets the serie name prefix.
		/// </summary>
		public string SerieNamePrefix
		{
			get { return _serieNamePrefix; }
			set { _serieNamePrefix = value; }
		}

		/// <summary>
		/// Gets or sets the forecasting task name.
		/// </summary>
		public string TaskName
		{
			get { return _taskName; }
			set { _taskName = value; }
		}

		/// <summary>
		/// Gets or sets the time series period.
		/// </summary>
		public Period Period
		{
			get { return _period; }
			set { _period = value; }
		}

		/// <summary>
		/// Gets or sets the number of past periods in the time serie.
		/// </summary>
		public int PastPeriods
		{
			get { return _pastPeriods; }
			set { _pastPeriods = value; }
		}

		/// <summary>
		/// Gets or sets the number of future periods in the time serie.
		/// </summary>
		public int FuturePeriods
		{
			get { return _futurePeriods; }
			set { _futurePeriods = value; }
		}

		/// <summary>
		/// Gets or sets the time series period start.
		/// </summary>
		public DateTime PeriodStart
		{
			get { return _periodStart; }
			set { _periodStart = value; }
		}

		/// <summary>
		/// Gets or sets the date format in db.
		/// </summary>
		public string DateFormat
		{
			get { return _dateFormat; }
			set { _dateFormat = value; }
		}

		/// <summary>
		/// Gets or sets the provider type.
		/// </summary>
		public string ProviderType
		{
			get { return _providerType; }
			set { _providerType = value; }
		}

		/// <summary>
		/// Gets or sets the provider connection string.
		/// </summary>
		public string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}

		/// <summary>
		/// Gets or sets the provider specific option.
		/// </summary>
		public string ProviderOption
		{
			get { return _providerOption; }
			set { _providerOption = value; }
		}

		/// <summary>
		/// Gets or sets the rounding decimals for forecasts output.
		/// </summary>      
		public int RoundingDecimals
		{
			get { return _roundingDecimals; }
			set { _roundingDecimals = value; }
		}

		/// <summary>
		/// Gets or sets the number of series updated per Lokad-ws query.
		/// </summary>
		public int WsPageSize
		{
			get { return _wsPageSize; }
			set { _wsPageSize = value; }
		}

		/// <summary>
		/// Gets the default settings.
		/// </summary>
		public static Settings Default
		{
			get
			{
				if (_defaultSettings == null)
				{
					Settings settings = (Settings) ServiceProviderFactory.CreateFromConfigSection("Lokad.Web.SalesForecasting/Settings");

					if (settings == null)
					{
						settings = new Settings();
					}
					_defaultSettings = settings;
				}

				return _defaultSettings;
			}
			set { _defaultSettings = value; }
		}

		/// <summary>
		/// Gets a new time series using the settings.
		/// </summary>
		public TimeSeries GetNewTimeSeries()
		{
			TimeSeries ts = new TimeSeries();
			ts.AuthHeaderValue = new AuthHeader();
			ts.AuthHeaderValue.UserName = UserName;
			ts.AuthHeaderValue.Password = Password;
			ts.Url = WsUrl;

			return ts;
		}
	}
}
