#region

using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Extensibility;
using Lokad.Excel.SalesForecasting.Properties;

#endregion

namespace Lokad.Excel.SalesForecasting {
    /// <summary>
    /// This is the COM visible implementation class for the Automation Add-in.
    ///
    /// The automation add-in provides two features:
    /// - it implements <b>IDTExtensibility2</b> in order to handle add-in connection,
    /// - it provides the UDFs within the class itself
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ProgId("Lokad.Excel.SalesForecasting.AddinImpl"),
     Guid("133FEA79-3277-45EC-BC5F-799B6ECAA958")]
    public class AddinImpl : IDTExtensibility2, ILokadFunctions {
        /// <summary>
        /// Set in OnConnection. Holds the toolbar and the button references for as long as the
        /// add-in stays connected.
        /// </summary>
        private ExcelApplication excelApplication;
        private object addInInstance;

        public AddinImpl() {}

        #region Implementation of IDTExtensibility2

        /// <summary>Called when the host application connects with an addin</summary>
        public void OnConnection(object application,
            ext_ConnectMode connectMode, object addInInst, ref Array custom) {
            // The toolbar is built on every connection. Initialize logs and swallows its own
            // exceptions, so a failed toolbar does not stop the connection.
            excelApplication = new ExcelApplication(application);
            excelApplication.Initialize();
            addInInstance = addInInst;
        }

        /// <summary>Called when the host application disconnects with an addin</summary>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom) {
        }

        /// <summary>Called when the addin is installed</summary>
        public void OnAddInsUpdate(ref Array custom) {
        }

        /// <summary>
        /// Perform tasks after all addins are started (check for new version...)
        /// </summary>
        public void OnStartupComplete(ref Array custom) {
            // Check if new version avalaible
            TimeSpan periodBetweenTwoChecks = (DateTime.Now).Subtract(Settings.Default.LastVersionCheck);
            // Example: with DaysBetweenVersionCheck at 7 and the last check 3 days ago, 3 < 7 and
            // no check is started.
            if(periodBetweenTwoChecks.TotalDays < (double)Settings.Default.DaysBetweenVersionCheck) {
                return;
            }
            // The delegate is cached in a static field and reused on later startups. Each run
            // still gets a new thread.
            if(threadStartCheckNewVersion==null) {
                threadStartCheckNewVersion = new ThreadStart(CheckNewVersion);
            }
            // The web request runs on its own thread so it does not hold up the host during
            // startup.
            Thread t = new Thread(threadStartCheckNewVersion);
            t.Start();
        }

        private static ThreadStart threadStartCheckNewVersion;

        /// <summary>
        /// Reads the latest version number from the PAD file at Resources.PadUrl and compares it
        /// part by part with this assembly's version.
        /// </summary>
        private static void CheckNewVersion() {
            // Get PAD Url
            string padUrl = Resources.PadUrl;
            string lastVersion = null;
            try {
                using(XmlTextReader xmlTextReader = new XmlTextReader(padUrl)) {
                    // With no resolver, a DTD or external entity referenced by the downloaded file
                    // is not fetched.
                    xmlTextReader.XmlResolver = null;
                    XmlDocument xmlDocPad = new XmlDocument();
                    xmlDocPad.Load(xmlTextReader);
                    // A missing node gives null and the next line throws. That exception, like any
                    // network or parse error, is swallowed and leaves lastVersion null.
                    XmlNode xmlNodeVersion = xmlDocPad.SelectSingleNode("/XML_DIZ_INFO/Program_Info/Program_Version");
                    lastVersion = xmlNodeVersion.InnerText;
                }
            }catch(Exception) {}
            string currentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if(lastVersion!=null) {
                // Non-numeric parts count as 0, so "1.2.x" is read as 1, 2, 0.
                int[] currentVersionParts = Array.ConvertAll(currentVersion.Split(new Char[] {'.'}), s=>{ int result=0; return (int.TryParse(s, out result)==true)?result:0; });
                int[] lastVersionParts = Array.ConvertAll(lastVersion.Split(new Char[] {'.'}), s=>{ int result=0; return (int.TryParse(s, out result)==true)?result:0; });
                // Compare each parts : if last version part is greater than current version part (at the same offset) => a new version must be available
                bool newVersionAvailable = false;
                for(int cpt=0;cpt<Math.Min(currentVersionParts.Length, lastVersionParts.Length);cpt++) {
                    if(currentVersionParts[cpt].CompareTo(lastVersionParts[cpt])<0) {
                        newVersionAvailable = true;
                        break;
                    } else if(currentVersionParts[cpt].CompareTo(lastVersionParts[cpt])>0) {
                        break;
                    }
                }
                if(newVersionAvailable==true) {
                    MessageBox.Show(string.Format(Resources.NewVersionMessage, currentVersion, lastVersion),
                                          Resources.NewVersionCaption,
                                           MessageBoxButtons.OK);
                }
                // Only reached when the PAD file was read, so a failed check is retried at the
                // next startup instead of waiting the full interval.
                Settings.Default.LastVersionCheck = DateTime.Now;
                Settings.Default.Save();
            }
        }

        /// <summary>Called when the host application is about to shutdown</summary>
        public void OnBeginShutdown(ref Array custom) {
        }
        #endregion


        //*************************************************************************************
        // Functions provided by the Add-In (ILokadFunctions interface)

        #region Implementation of ILokadFunctions

        /// <summary>
        /// Placeholder for the sales forecast function
        /// </summary>
        /// <param name="userName">Login used to connect to the web service</param>
        /// <param name="password">Password used to connect to the web service</param>
        /// <param name="url">URL of the web service</param>
        /// <param name="prefix">Prefix to be used for created series</param>
        /// <param name="period">Period used to generate forecast sales</param>
        /// <param name="pastPeriods">Number of passed periods used to generate forecast sales</param>
        /// <param name="futurePeriods">Number of future periods used to generate forecast sales</param>
        /// <param name="maxTasks">Max number of tasks to forecast the sales</param>
        /// <param name="periodStart">Start of the reference period used to generate sales forecast</param>
        /// <param name="application">Web application name</param>
        /// <param name="connectionString">Authentication connection string</param>
        /// <param name="applicationOption">Authentication application option</param>
        public object
            ForecastSales(string userName, string password, string url, string prefix, int period, int pastPeriods,
                          int futurePeriods, int maxTasks, string periodStart, string application, string connectionString,
                          object applicationOption) {
            // Excel shows this fixed text in the cell. The parameter order is the one
            // ParseLokadFormula reads back from the formula text: index 0 is userName and index 8
            // is periodStart, in twelve slots.
            return "ForecastSales()";
        }

        #endregion

    }
}
