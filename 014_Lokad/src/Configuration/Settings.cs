using System;
using System.Collections.Generic;

using Lokad.Web.Services;
using System.Collections;
using Lokad.Data;
using System.Globalization;

namespace Lokad.Configuration
{
    /// <summary>
    /// Framework wide settings (application independent).
    /// </summary>
    public class Settings
    {
        private static Settings _defaultSettings;


        private string _userName;

        /// <summary>
        /// Gets or sets the username used to authenticate to Lokad 
        /// Forecasting Web Services front end.
        /// </summary>
        /// <value>The username.</value>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private string _password;

        /// <summary>
        /// Gets or sets the password used to authenticate to Lokad 
        /// Forecasting Web Services front end.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }


        private int _maxForecastingTasks;

        /// <summary>
        /// Gets or sets the maximum number of forecasting tasks.
        /// </summary>
        /// <value>The maximum number of forecasting tasks.</value>
        public int MaxForecastingTasks
        {
            get { return _maxForecastingTasks; }
            set { _maxForecastingTasks = value; }
        }

        private string _serieNamePrefix;

        /// <summary>
        /// Gets or sets the serie name prefix.
        /// </summary>
        /// <value>The serie name prefix.</value>
        public string SerieNamePrefix
        {
            get { return _serieNamePrefix; }
            set { _serieNamePrefix = value; }
        }


        private string _taskName;

        /// <summary>
        /// Gets or sets the name for created tasks.
        /// </summary>
        /// <value>The name of the task.</value>
        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }


        private Period _period;

        /// <summary>
        /// Gets or sets the period forecasting.
        /// </summary>
        /// <value>The period.</value>
        public Period Period
        {
            get { return _period; }
            set { _period = value; }
        }


        private int _pastPeriods;

        /// <summary>
        /// Gets or sets the past periods.
        /// </summary>
        /// <value>The past periods.</value>
        public int PastPeriods
        {
            get { return _pastPeriods; }
            set { _pastPeriods = value; }
        }


        private int _futurePeriods;

        /// <summary>
        /// Gets or sets the future periods.
        /// </summary>
        /// <value>The future periods.</value>
        public int FuturePeriods
        {
            get { return _futurePeriods; }
            set { _futurePeriods = value; }
        }

        /// <summary>
        /// Defaults apply only to the parameterless constructor. The dictionary constructor
        /// overwrites periodStart, dateFormat and roundingDecimals.
        /// </summary>
        private DateTime _periodStart = new DateTime(2001, 1, 1);
        /// <summary>
        /// Gets or sets the period start.
        /// </summary>
        /// <value>The period start.</value>
        public DateTime PeriodStart
        {
            get { return _periodStart; }
            set { _periodStart = value; }
        }

        private string _dateFormat = "yyyy-MM-dd";
        /// <summary>
        /// Gets or sets the format of column names i.e. '2007-01-01'.
        /// </summary>
        /// <value>The date format.</value>
        public string DateFormat
        {
            get { return _dateFormat; }
            set { _dateFormat = value; }
        }


        /// <summary>
        /// This value is passed to Math.Round as the digit count, which must be in the range 0 to
        /// 15 or Math.Round throws ArgumentOutOfRangeException.
        /// </summary>
        private int _roundingDecimals = 2;
        /// <summary>
        /// Gets or sets the rounding decimals for forecasts.
        /// </summary>
        /// <value>The rounding decimals.</value>
        public int RoundingDecimals
        {
            get { return _roundingDecimals; }
            set { _roundingDecimals = value; }
        }

        private int _wsPageSize;
        /// <summary>
        /// Gets or sets the page size when sending data to ws.
        /// </summary>
        /// <value>The page size for series.</value>
        public int WsPageSize
        {
            get { return _wsPageSize; }
            set { _wsPageSize = value; }
        }



        /// <summary>
        /// Gets or sets the default settings, read from the configuration section on first use.
        /// </summary>
        /// <value>The default settings.</value>
        public static Settings Default
        {
            get
            {
                // The settings load lazily on first read and there is no locking. Assigning
                // Default replaces the loaded instance for all later readers.
                if (null == _defaultSettings)
                {
                    Settings settings = (Settings)ServiceProviderFactory
                        .CreateFromConfigSection("Lokad.Web.SalesForecasting/Settings");
                    _defaultSettings = settings;
                }
                return _defaultSettings;
            }
            set
            {
                _defaultSettings = value;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class.
        /// </summary>
        public Settings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class.
        /// </summary>
        /// <param name="config">The config.</param>
        public Settings(IDictionary config)
        {
            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            // Each required key must be present as a string. Absent keys read as null and fail
            // these checks.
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



            // Lowercasing makes the period name case-insensitive.
            string periodString = ((string)config["period"]).ToLowerInvariant();

            // The value is validated first, so exactly one of the assignments below runs.
            if (
                !"hour".Equals(periodString) &&
                !"day".Equals(periodString) &&
                !"week".Equals(periodString) &&
                !"month".Equals(periodString) &&
                !"quarter".Equals(periodString) &&
                !"semester".Equals(periodString) &&
                !"year".Equals(periodString)
                )
            {
                throw new ArgumentException("Invalid value for 'period': " + periodString);
            }

            if ("hour".Equals(periodString))
            {
                _period = Period.Hour;
            }

            if ("day".Equals(periodString))
            {
                _period = Period.Day;
            }

            if ("week".Equals(periodString))
            {
                _period = Period.Week;
            }

            if ("month".Equals(periodString))
            {
                _period = Period.Month;
            }

            if ("quarter".Equals(periodString))
            {
                _period = Period.Quarter;
            }

            if ("semester".Equals(periodString))
            {
                _period = Period.Semester;
            }

            if ("year".Equals(periodString))
            {
                _period = Period.Year;
            }



            if (!(config["periodStart"] is string))
            {
                throw new ArgumentNullException("'periodStart' cannot be found in settings.");
            }

            string periodStartString = (string)config["periodStart"];

            // The date is parsed with the invariant culture, so the accepted format does not
            // depend on the machine's regional settings.
            if (!DateTime.TryParse(periodStartString, CultureInfo.InvariantCulture.DateTimeFormat,
                DateTimeStyles.None, out this._periodStart))
            {
                throw new ArgumentException("Invalid value for 'periodStart', DateTime expected but was: " +
                    periodStartString);
            }



            // This key is only checked for presence. The int.Parse below still requires a string
            // value.
            if (config["wsPageSize"] == null)
            {
                throw new ArgumentException("'wsPageSize' cannot be found in settings.");
            }

            this._userName = (string)config["username"];
            this._password = (string)config["password"];
            // int.Parse throws FormatException on non-numeric text and OverflowException on values
            // outside the int range. Fields assigned before the failing line keep their new
            // values.
            this._maxForecastingTasks = int.Parse((string)config["maxForecastingTasks"]);
            this._serieNamePrefix = (string)config["serieNamePrefix"];
            this._taskName = (string)config["taskName"];
            this._pastPeriods = int.Parse((string)config["pastPeriods"]);
            this._futurePeriods = int.Parse((string)config["futurePeriods"]);
            this._dateFormat = (string)config["dateFormat"];
            // This feeds the rounding of forecast values in SalesDataSource.
            this._roundingDecimals = int.Parse((string)config["roundingDecimals"]);
            this._wsPageSize = int.Parse((string)config["wsPageSize"]);
        }
    }
}
