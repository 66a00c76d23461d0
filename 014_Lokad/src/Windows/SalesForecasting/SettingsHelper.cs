/*
 * Builds a Lokad Settings object from the application's stored user settings: credentials, web
 * service address, naming prefix, forecasting period options and sales data provider details.
 */
using Lokad.Configuration;
using Lokad.Web.Services;


namespace Lokad.Windows.SalesForecasting {
	public class SettingsHelper {
		/// <summary>
		/// Each call builds a new Settings instance from the current stored values.
		/// </summary>
		public static Settings GetLocalSettings() {
			// TaskName takes the same prefix setting as SerieNamePrefix, and the stored period is
			// converted through PeriodOperations.ToPeriod rather than copied as is.
			return new Settings {
				                    UserName = Properties.Settings.Default.LokadUserName,
				                    Password = Properties.Settings.Default.LokadPassword,
				                    WsUrl = Properties.Settings.Default.LokadWsUrl,
				                    SerieNamePrefix = Properties.Settings.Default.LokadPrefix,
				                    TaskName = Properties.Settings.Default.LokadPrefix,

				                    Period = PeriodOperations.ToPeriod (Properties.Settings.Default.LokadPeriod),

				                    PastPeriods = Properties.Settings.Default.LokadPastPeriods,
				                    FuturePeriods = Properties.Settings.Default.LokadFuturePeriods,
				                    MaxForecastingTasks = Properties.Settings.Default.LokadMaxForecastingTasks,
				                    PeriodStart = Properties.Settings.Default.LokadPeriodStart,

				                    ProviderType = Properties.Settings.Default.SalesProviderName,
				                    ConnectionString = Properties.Settings.Default.SalesProviderConnectionString,
				                    ProviderOption = Properties.Settings.Default.SalesProviderOption
			                    };
		}
	}
}
