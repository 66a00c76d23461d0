/*
 * Starts the desktop calculator: it sets up system defaults and logging, records a single existing
 * file path from the command line as the last store path in settings, and configures WinForms
 * rendering. It then runs the report form with exception handlers attached.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Lokad.CallCenter.Common;
using Lokad.CallCenter.Windows.Properties;
using Lokad.Diagnostics;
using Lokad.Quality;

namespace Lokad.CallCenter.Windows
{
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            SystemDescriptor.InitializeDefault();
            Helper.InitializeLogging();
            if (args != null)
            {
                // Only exactly one argument naming an existing file is kept; any other arguments
                // are ignored.
                if ((1 == args.Length) && File.Exists(args[0]))
                {
                    Settings.Default.LastStorePath = args[0];
                }
            }
            Application.EnableVisualStyles();
            // This must run before any window is created, so it precedes Run.
            Application.SetCompatibleTextRenderingDefault(false);
            RunAndHandleExceptions();
        }

        [UsedImplicitly]
        private static void RunAndHandleExceptions()
        {
            // The handlers are attached before Run so that UI-thread and other unhandled
            // exceptions reach HandleException. ExceptionObject need not be an Exception, in which
            // case the cast passes null.
            AppDomain.CurrentDomain.UnhandledException +=
                (s, ee) => HandleException(ee.ExceptionObject as Exception);
            Application.ThreadException +=
                (sender, eventArgs) => HandleException(eventArgs.Exception);

            try
            {
                Run();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        static void Run()
        {
            // If configuration fails to initialize, no form is shown and Main returns.
            if (ConfigurationLoader.TryToInitialize())
            {
                Application.Run(new ReportForm());
            }
        }

        private static void HandleException(Exception ex)
        {
        
        }

    }
}
