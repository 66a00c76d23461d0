/*
 * Loads the call-log adapter factories at startup behind a progress view, and blocks the caller
 * until loading ends. TryToInitialize runs LoadAllAdapters through the process execution service.
 * Its completion callback records the resulting rule level and then signals a wait handle. Once
 * the handle is signaled, the calling thread shows the view for any level other than Success and
 * returns false only on Error. LoadAllAdapters refills the shared default factory collection from
 * the app-data extensions folder and then from the executable's folder, with each folder loaded in
 * its own child scope.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.CallLogsAdapter.Bootstrapping;
using Lokad.CallCenter.Common;
using Lokad.Client;
using Lokad.Client.Async;
using Lokad.Client.Forms;
using Lokad.Client.Rules;
using Lokad.Rules;
using Lokad.Shared.Forms;

namespace Lokad.CallCenter.Windows
{
	public static class ConfigurationLoader
	{
		const string ErrorDescription = "Failed to load any adapters. Application will exit now.\r\n" +
			"Please contact support@vendor.example for assistance.";

		const string WarningDescription = "There were some problems while loading the adapers. \r\n" +
			"Dismiss this dialog to continue or check for the additional details.";

		internal static bool TryToInitialize()
		{
			var viewspace = new FormsViewspace();
			var processView = new ProcessView(viewspace);
			var processExecution = new ProcessExecutionService(processView);

			processView.SetTitle(Application.ProductName + " " + Application.ProductVersion);

			// The callback sets this handle only after show has been assigned, so show.Value below
			// is read only once the background load has finished.
			var wh = new ManualResetEvent(false);

			var show = Maybe<RuleLevel>.Empty;
			// Do runs LoadAllAdapters with the context's scope and hands its outcome to the
			// callback; a thrown exception is recorded as an Error level.
			var view = processExecution.Do(c => LoadAllAdapters(c.Scope),
				(context, result) =>
					{
						result
							.HandleException(ex =>
								{
									ReportFailure(context);
									show = RuleLevel.Error;
								})
							.HandleCompleted(rl =>
								{
									if (rl == RuleLevel.Error)
									{
										ReportFailure(context);
									}
									if (rl == RuleLevel.Warning)
									{
										ReportWarning(context);
									}
									show = rl;
								});
						wh.Set();
					});

			wh.WaitOne();
			wh.Close();

			var level = show.Value;
			switch (level)
			{
				case RuleLevel.Success:
					// nothing to report
					break;
				// Warning and Error both reach this branch, which keeps the view open so the user
				// can read the description set by ReportFailure or ReportWarning.
				default:
					view.Show();
					break;
			}

			// Warnings still let the application start; only Error stops it.
			return level != RuleLevel.Error;
		}

		static void ReportFailure(IProcessContext context)
		{
			context.Scope.Error("Loading adapters finished with some errors.");
			context.Update(i =>
				{
					i.SetDescription(ErrorDescription);
				});
		}

		static void ReportWarning(IProcessContext context)
		{
			context.Scope.Error("Loading adapters finished with some warnings.");
			// Replaces the progress view's description, which the user reads when TryToInitialize
			// shows the view.
			context.Update(i =>
				{
					i.SetDescription(WarningDescription);
				});
		}

		internal static string GetExtensionFolderPath()
		{
			return Path.Combine(PathHelper.GetAppDataPath(), "Extensions");
		}

		static RuleLevel LoadAllAdapters(IWorkScope scope)
		{
			// context extensions folder
			var extensionPath = GetExtensionFolderPath();

			// application base folder
			var currentPath = Path.GetDirectoryName(Application.ExecutablePath);

			var collection = CallLogsAdapterFactoryCollection.Default;
			// Clearing first stops factories from an earlier load from staying in the shared
			// collection; extension factories are added before the default ones.
			collection.Clear();

			// registering all factories
			collection.AddRange(LoadAdaptersFromFolder(scope, extensionPath, "Extensions"));
			collection.AddRange(LoadAdaptersFromFolder(scope, currentPath, "Default"));

			// Logging an error here when no folder produced a factory is what makes an empty load
			// end as Error.
			if (collection.Count == 0)
			{
				scope.Error("No adapters have been loaded.");
			}

			return scope.Level;
		}

		static ICallLogsAdapterFactory[] LoadAdaptersFromFolder(
			IWorkScope scope, string folderPath, string name)
		{
			// Each folder gets its own named child scope, so problems are grouped by source in the
			// report. It is detached, so a problem doesn't end the program: it raises a warning here.
			using (var folderScope = scope.Create(name).Detach())
			{
				// ToArray forces the load to finish while folderScope is still open, before the
				// using block disposes it.
				var factories = BootstrapLoader.LoadFromFolder(folderScope, folderPath).ToArray();
				if (folderScope.Level != RuleLevel.Success)
					scope.Warn("There were some problems while loading the adapters of the {0} folder.", name);
				return factories;
			}
		}
	}
}
