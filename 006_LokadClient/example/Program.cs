/*
 * Runs the client library end to end from the command line: it tries the proxy editor on two typed
 * settings, then syncs two generated daily series to the service and prints the forecasts it gets
 * back. The sync runs twice. The first run starts with no cache, and its result is saved as XML.
 * The second run loads that file as its cache and sends five more days. Messages and status lines
 * go to the console through a context that prints them. The second run depends on the file written
 * by the first.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Lokad.Api;
using Lokad.Client.Async;
using Lokad.Client.Persistence;
using Lokad.Client.Rules;
using Lokad.Client.Sync;
using Lokad.Rules;

namespace Lokad.Client.Example
{
	/// <summary>
	/// The library's short example of the calls no program makes: the proxy settings
	/// (ProxyEditController with a plain view) and the series sync to the forecasting service
	/// (SyncSurfaceProcess, then DownloadForecastsProcess), run twice, the second run given the
	/// cache the first returned (kept in an XML file through Persistence.CachedData).
	/// Usage: Lokad.Client.Example.exe endpoint username password [cacheFile]
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			// Fewer than three arguments prints the usage and exits with code 2, before any
			// connection is made.
			if (args.Length < 3)
			{
				Console.WriteLine("Usage: Lokad.Client.Example.exe endpoint username password [cacheFile]");
				return 2;
			}
			// The two calls differ only in the password, so the printed outcome shows how the
			// controller's rule treats each typed setting.
			EditProxy(new ProxyConnection("", "", "proxy.example:8080"));
			EditProxy(new ProxyConnection("", "secret", "proxy.example:8080"));

			var service = ServiceFactory.GetConnector(new ServiceConnection(args[1], args[2], new Uri(args[0])));
			// Without a fourth argument, the cache goes to a fixed file name in the temp folder,
			// and each run overwrites it.
			var cacheFile = args.Length > 3 ? args[3] : Path.Combine(Path.GetTempPath(), "Lokad.Client.Example.cache.xml");
			// The same options object is passed to both runs.
			var options = new TaskOptions(new Guid("5e1f3a2b-0000-4000-8000-000000000001"), "EXMPL", Period.Day, 7, new DateTime(2009, 1, 1));

			try
			{
				Console.WriteLine("First run, 60 days, no cache");
				var first = Sync(service, Series(60), options, Maybe<CachedTask>.Empty);
				Save(cacheFile, first);

				Console.WriteLine("Second run, 65 days, from the cache in " + cacheFile);
				Sync(service, Series(65), options, Load(cacheFile));
			}
			catch (SoapException ex)
			{
				Console.WriteLine("Refused by the service: " + ex.Message);
				return 1;
			}
			return 0;
		}

		static void EditProxy(ProxyConnection typed)
		{
			var result = new ProxyEditController(new PlainProxyView(typed)).EditProxy(Maybe<ProxyConnection>.Empty);
			Console.WriteLine("Proxy {0}, user '{1}', password '{2}': {3}", typed.Server, typed.Username, typed.Password,
				result.IsSuccess ? "accepted" : "refused: " + result.Error);
		}

		/// <summary>
		/// Syncs the block through the scope of a console context, then downloads forecasts for the
		/// one cached task it returns. Each forecast is printed under the original name of the
		/// series whose TaskID matches it. First throws when no series matches.
		/// </summary>
		static CachedTask Sync(ILokadService service, SerieBlock block, TaskOptions options, Maybe<CachedTask> cache)
		{
			var context = new ConsoleContext();
			var cached = SyncSurfaceProcess.Run(service, block, options, cache, context.Scope);
			foreach (var forecast in DownloadForecastsProcess.Run(service, new[] { cached }, context))
			{
				var serie = cached.Series.First(s => s.TaskID == forecast.TaskID);
				Console.WriteLine("  {0}: {1}", serie.OriginalName,
					string.Join(" ", forecast.Values.Select(v => v.Time.ToString("MM-dd") + "=" + v.Value.ToString("0.0")).ToArray()));
			}
			return cached;
		}

		/// <summary>
		/// Two series, each with one value per day from 1 January 2009. The value is 10·(n+1) plus
		/// the day's index modulo 7. For example, South shop (n = 1) on day 9 gets 20 + 2 = 22. The
		/// first constructor argument is the name with spaces replaced by underscores.
		/// </summary>
		static SerieBlock Series(int days)
		{
			var start = new DateTime(2009, 1, 1);
			var names = new[] { "North shop", "South shop" };
			return new SerieBlock("Example shops", names.Select((name, n) => new Serie(name.Replace(' ', '_'), name,
				Enumerable.Range(0, days).Select(d => new TimeValue { Time = start.AddDays(d), Value = 10 * (n + 1) + d % 7 }).ToArray()))
				.ToArray());
		}

		static void Save(string file, CachedTask task)
		{
			using (var stream = File.Create(file))
				new XmlSerializer(typeof(CachedData)).Serialize(stream, CachedData.FromModel(new[] { task }));
		}

		static Maybe<CachedTask> Load(string file)
		{
			// The loaded data must hold at least one task, or First throws. The task is returned
			// as a filled Maybe.
			using (var stream = File.OpenRead(file))
				return ((CachedData) new XmlSerializer(typeof(CachedData)).Deserialize(stream)).ToModel().First();
		}

		/// <summary>A view that hands back what the user would have typed</summary>
		sealed class PlainProxyView : IProxyEditView
		{
			readonly ProxyConnection _typed;

			public PlainProxyView(ProxyConnection typed)
			{
				_typed = typed;
			}

			/// <summary>
			/// The empty handler lets BindModel raise the event even when nothing has subscribed.
			/// </summary>
			public event Action<Action<string>> AutoConfigureClick = a => { };

			public void BindModel(Maybe<ProxyConnection> connection)
			{
				// Raising the event hands subscribers a callback that prints the system proxy they
				// report.
				AutoConfigureClick(system => Console.WriteLine("System proxy: '{0}'", system));
			}

			public Result<Maybe<ProxyConnection>> GetModel(Rule<ProxyConnection> rule)
			{
				// The typed connection is checked against the controller's rule under the path
				// "Proxy". On an error, the collected messages become the failure text, and the
				// typed value is not returned.
				var messages = Scope.GetMessages(_typed, "Proxy", rule);
				if (messages.IsError)
					return Result<Maybe<ProxyConnection>>.CreateError(messages.ToString());
				return Result<Maybe<ProxyConnection>>.CreateSuccess(_typed);
			}
		}

		/// <summary>Process context that prints the messages and the progress</summary>
		sealed class ConsoleContext : IProcessContext, IProcessReporting
		{
			/// <summary>
			/// The path of each message is dropped, so only its level and text are printed.
			/// </summary>
			readonly IWorkScope _scope = new WorkScope("", (level, path, message) => Console.WriteLine("  [{0}] {1}", level, message));

			public IWorkScope Scope { get { return _scope; } }
			/// <summary>
			/// Runs the action at once on the calling thread. Of the reporting calls, only
			/// SetStatus prints anything.
			/// </summary>
			public void Update(Action<IProcessReporting> action) { action(this); }
			public void Show() { }
			public void SetProgress(double progress) { }
			public void Reset() { }
			public void SetDescription(string text) { }
			public void SetTitle(string text) { }
			public void SetStatus(string status) { Console.WriteLine("  " + status); }
		}
	}
}
