/*
 * Reads add-in configuration and turns it into the forecasting library's settings object, either
 * from the stored application settings or from the text of a sales-forecast cell formula. One
 * shared instance is handed out by GetInstance. The formula path runs ParseLokadFormula, which
 * cuts the call down to its argument list, splits it with SplitFormulaArguments and unquotes each
 * argument. ToLokadSettings then maps those argument positions onto settings fields. ToLokadPeriod
 * and LokadPeriodToString convert between the period enum and its lowercase name.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using Lokad.Excel.SalesForecasting.Properties;
using Lokad.Web.Services;

#endregion

namespace Lokad.Excel.SalesForecasting {
    internal class AddinSettings {
        /// <summary>
        /// Protected, so instances come from GetInstance or from a subclass.
        /// </summary>
        protected AddinSettings() {}

        private static AddinSettings instance;

        /// <summary>
        /// Creates the instance on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static AddinSettings GetInstance() {
            if(instance == null) {
                instance = new AddinSettings();
            }
            return instance;
        }

        /// <summary>
        /// Splits the comma-separated setting and drops empty pieces; entries are not trimmed, so
        /// "a,,b " gives "a" and "b ".
        /// </summary>
        public string[] GetSalesProviders() {
            string list = Settings.Default.SalesProviders;
            return list.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
        }

        public string[] GetSalesPeriods() {
            string list = Settings.Default.SalesPeriods;
            return list.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Copies each stored setting; the stored period text must be one of the lowercase names
        /// ToLokadPeriod accepts, or that call throws.
        /// </summary>
        public Lokad.Configuration.Settings ToLokadSettings() {
            Lokad.Configuration.Settings settings = new Lokad.Configuration.Settings();
            settings.DateFormat = Settings.Default.DateFormat;
            settings.FuturePeriods = Settings.Default.FuturePeriods;
            settings.MaxForecastingTasks = Settings.Default.MaxForecastingTasks;
            settings.PastPeriods = Settings.Default.PastPeriods;
            settings.Period = ToLokadPeriod(Settings.Default.Period);
            settings.PeriodStart = Settings.Default.PeriodStart;
            settings.RoundingDecimals = Settings.Default.RoundingDecimals;
            settings.SerieNamePrefix = Settings.Default.SerieNamePrefix;
            settings.TaskName = Settings.Default.TaskName;
            settings.WsPageSize = Settings.Default.WsPageSize;
            settings.UserName = Settings.Default.UserName;
            settings.Password = Settings.Default.Password;
            settings.WsUrl = Settings.Default.WsUrl;
            return settings;
        }

        /// <summary>
        /// Argument positions follow the sales forecast function's parameter order: user name,
        /// password, URL, prefix, period, past periods, future periods, max tasks, period start.
        /// TaskName and WsPageSize come from stored settings whatever the formula holds.
        /// </summary>
        public Lokad.Configuration.Settings ToLokadSettings(string formula) {
            Lokad.Configuration.Settings settings = new Lokad.Configuration.Settings();
            object[] parts = GetInstance().ParseLokadFormula(formula);
            settings.UserName = parts[0].ToString();
            settings.Password = parts[1].ToString();
            settings.WsUrl = parts[2].ToString();
            settings.SerieNamePrefix = parts[3].ToString();
            // Here the period argument is an integer cast straight to the enum, whereas the stored
            // setting is a name.
            settings.Period = (Period) Convert.ToInt32(parts[4]);
            settings.PastPeriods = Convert.ToInt32(parts[5]);
            settings.FuturePeriods = Convert.ToInt32(parts[6]);
            settings.MaxForecastingTasks = Convert.ToInt32(parts[7]);
            DateTime periodStart;
            // Tries the configured date format in the current culture first; if that fails,
            // Convert.ToDateTime parses with general rules and throws on text it cannot read.
            if(!DateTime.TryParseExact(parts[8].ToString(), Settings.Default.DateFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out periodStart)) {
                periodStart = Convert.ToDateTime(parts[8].ToString());
            }
            settings.PeriodStart = periodStart;
            settings.TaskName = Settings.Default.TaskName;
            settings.WsPageSize = Settings.Default.WsPageSize;
            return settings;
        }

        /// <summary>
        /// Matching is exact against the lowercased enum name, so "month" gives Period.Month while
        /// "Month" or " month" throws.
        /// </summary>
        public Period ToLokadPeriod(string period) {
            if(Period.Hour.ToString().ToLower().Equals(period)) {
                return Period.Hour;
            }
            if(Period.Day.ToString().ToLower().Equals(period)) {
                return Period.Day;
            }
            if(Period.Week.ToString().ToLower().Equals(period)) {
                return Period.Week;
            }
            if(Period.Month.ToString().ToLower().Equals(period)) {
                return Period.Month;
            }
            if(Period.Quarter.ToString().ToLower().Equals(period)) {
                return Period.Quarter;
            }
            if(Period.Semester.ToString().ToLower().Equals(period)) {
                return Period.Semester;
            }
            if(Period.Year.ToString().ToLower().Equals(period)) {
                return Period.Year;
            }
            throw new ArgumentException("Invalid value for 'period': " + period);
        }

        /// <summary>
        /// Inverse of ToLokadPeriod: each name returned here is accepted back by it.
        /// </summary>
        public string LokadPeriodToString(Period period) {
            if(period == Period.Hour) {
                return "hour";
            }
            if(period == Period.Day) {
                return "day";
            }
            if(period == Period.Week) {
                return "week";
            }
            if(period == Period.Month) {
                return "month";
            }
            if(period == Period.Quarter) {
                return "quarter";
            }
            if(period == Period.Semester) {
                return "semester";
            }
            if(period == Period.Year) {
                return "year";
            }
            throw new ArgumentException("Invalid value for 'period': " + period);
        }

        /// <summary>
        /// Returns null when the text is empty, has no opening parenthesis or yields no arguments.
        /// Example: =FORECASTSALES("a,b",x) becomes "a,b",x after cutting at the first "(" and the
        /// last ")", splits into "a,b" and x, then loses the outer quotes to give a,b and x.
        /// </summary>
        public object[] ParseLokadFormula(string formula) {
            if(Utilities.IsStringEmpty(formula)) {
                return null;
            }
            int indexStart = formula.IndexOf("(");
            if(indexStart < 0) {
                return null;
            }
            indexStart++;
            formula = formula.Substring(indexStart);
            int indexEnd = formula.LastIndexOf(")");
            // A ")" at index 0, as in an empty argument list, is left in place rather than cut.
            if(indexEnd > 0) {
                formula = formula.Substring(0, indexEnd);
            }
            string[] parts = SplitFormulaArguments(formula);
            if(Utilities.IsArrayEmpty(parts)) {
                return null;
            }

            for(int i = 0; i < parts.Length; i++) {
                string part = parts[i];
                // Only a quote in the first or last character is removed, and arguments are not
                // trimmed, so a quote preceded by a space stays.
                if(part.Length > 0 && part[0] == '"') {
                    part = part.Substring(1);
                }
                if(part.Length > 0 && part[part.Length - 1] == '"') {
                    part = part.Substring(0, part.Length - 1);
                }
                parts[i] = part;
            }
            // The result has twelve slots, matching the function's parameter count; arguments not
            // present stay null.
            Object[] objectParts = new Object[12];
            parts.CopyTo(objectParts, 0);
            return objectParts;
        }

        /// <summary>
        /// Splits on commas that are outside double quotes; a quote opens only at the start of an
        /// argument and closes only before a comma or the end.
        /// </summary>
        private static string[] SplitFormulaArguments(string text) {
            List<string> result = new List<string>();
            bool inQuotes = false;
            int start = 0;
            for(int i = 0; i < text.Length; i++) {
                char c = text[i];
                if(c == '"') {
                    if(!inQuotes) {
                        // A quote opens quoting only if nothing but whitespace precedes it in the
                        // current argument. Trace for "a,b", x: the quote at 0 opens, the comma at
                        // 2 is kept, the quote at 4 closes because a comma follows, and the comma
                        // at 5 splits, giving "a,b" and " x".
                        inQuotes = text.Substring(start, i - start).Trim().Length == 0;
                    } else if(i + 1 == text.Length || text[i + 1] == ',') {
                        inQuotes = false;
                    }
                } else if(c == ',' && !inQuotes) {
                    result.Add(text.Substring(start, i - start));
                    start = i + 1;
                }
            }
            // The text after the last comma is added unconditionally, so empty text gives one
            // empty argument and a trailing comma gives an empty last one.
            result.Add(text.Substring(start));
            return result.ToArray();
        }
    }
}
