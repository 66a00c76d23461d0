using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Lokad.Rules;
using Lokad.SafetyStock.Bootstrapping;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Windows.Properties;

namespace Lokad.SafetyStock.Windows
{
	internal static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Helper.InitializeLogging();
			if (args != null && args.Length == 1 && File.Exists(args[0]))
			{
				Settings.Default.LastStorePath = args[0];
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.ThreadException += (s, e) => HandleException(e.Exception);
			AppDomain.CurrentDomain.UnhandledException += (s, e) => HandleException(e.ExceptionObject as Exception);

			if (LoadAdapters())
			{
				Application.Run(new ReportForm());
			}
		}

		/// <summary>
		/// Fills <see cref="InventoryAdapterFactoryCollection.Default"/> from the .ladx files of the
		/// user's Extensions folder and of the program's folder; false when none could be loaded.
		/// </summary>
		static bool LoadAdapters()
		{
			var problems = new List<string>();
			var scope = new SimpleScope("Adapters", (path, level, message) => problems.Add(level + " " + path + ": " + message));

			var collection = InventoryAdapterFactoryCollection.Default;
			collection.Clear();
			collection.AddRange(BootstrapLoader.LoadFromFolder(scope, Path.Combine(PathHelper.GetAppDataPath(), "Extensions")));
			collection.AddRange(BootstrapLoader.LoadFromFolder(scope, Path.GetDirectoryName(Application.ExecutablePath)));

			if (problems.Count > 0)
			{
				GlobalSetup.Interactions.ShowWarning("There were problems while loading the adapters:" + Environment.NewLine
					+ string.Join(Environment.NewLine, problems.ToArray()));
			}
			if (collection.Count == 0)
			{
				GlobalSetup.Interactions.ShowWarning("Failed to load any adapters. Application will exit now.");
				return false;
			}
			return true;
		}

		static void HandleException(Exception ex)
		{
			if (ex == null)
				return;
			log4net.LogManager.GetLogger(typeof(Program)).Error("Unhandled exception", ex);
			GlobalSetup.Interactions.ShowWarning(ex.Message);
		}
	}
}
