using System;
using System.IO;
using System.Linq;
using System.Threading;
using Lokad.Api;
using Lokad.Client;
using Lokad.Client.Async;
using Lokad.Client.Events;
using Lokad.Client.Feedback;
using Lokad.Client.Forms;
using Lokad.Client.Rules;
using Lokad.Client.Sync;
using Lokad.Client.Update;
using Lokad.Rules;
using Lokad.Shared.Forms;
using Lokad.Tests.Client;
using Xunit;

namespace Lokad.Tests
{
	/// <summary>The jobs of 006 Lokad.Client, through its own classes and the forecasting stand-in</summary>
	public sealed class ClientTests
	{
		[Fact]
		public void Process_service_lists_the_work_messages_and_its_error()
		{
			// The real process view is used so the test can read its list and buttons directly.
			var view = new ProcessView(new FormsViewspace());
			var service = new ProcessExecutionService(view);

			// The first run succeeds: its Info message becomes the first list row. Afterwards
			// Close is enabled and Stop is disabled, since no work is left.
			Assert.Equal("ok", Run(service, c =>
				{
					c.Scope.Info("Reading {0}", "adapters");
					return "ok";
				}, ex => { }));
			Assert.Equal("Reading adapters", view._list.Items[0].Text);
			Assert.True(view._close.Enabled);
			Assert.False(view._stop.Enabled);

			Exception error = null;
			((IProcessReporting) view).Reset();
			Run<string>(service, c =>
				{
					// A child scope prefixes its messages with its name, giving "Step: slow". The
					// exception's message follows as a second row marked with the Error image.
					using (var child = c.Scope.Create("Step"))
						child.Warn("slow");
					throw new InvalidOperationException("boom");
				}, ex => error = ex);
			Assert.IsType<InvalidOperationException>(error);
			Assert.Equal(new[] { "Step: slow", "boom" }, view._list.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.Text));
			Assert.Equal("Error", view._list.Items[1].ImageKey);
			Assert.True(view._close.Enabled);
		}

		/// <summary>
		/// Runs the work through the service and blocks until the completion callback fires.
		/// HandleCompleted stores the value, and HandleException passes any failure to failed. On
		/// failure the default of T is returned, and if the callback never runs within ten seconds
		/// the assertion fails.
		/// </summary>
		static T Run<T>(ProcessExecutionService service, Func<IProcessContext, T> work, Action<Exception> failed)
		{
			var done = new ManualResetEvent(false);
			var value = default(T);
			service.Do(work, (c, r) =>
				{
					r.HandleCompleted(v => value = v).HandleException(failed);
					// Set only after handling, so the value is written before the caller reads it.
					done.Set();
				});
			Assert.True(done.WaitOne(10000));
			return value;
		}

		[Fact]
		public void Update_check_offers_only_a_newer_version_and_reports_an_unreadable_manifest()
		{
			var manifest = Path.GetTempFileName();
			try
			{
				// The manifest lists two versions. With current 1.1 the newest, 1.2, is offered;
				// with current 1.2 nothing is, since only a strictly newer version counts.
				File.WriteAllText(manifest, "1.0.0.0\r\n1.2.0.0\r\n");
				Assert.Equal(new Version(1, 2, 0, 0), CheckForUpdate(manifest, new Version(1, 1, 0, 0)).Value);
				Assert.False(CheckForUpdate(manifest, new Version(1, 2, 0, 0)).HasValue);

				// An unparsable manifest is reported as InvalidDeploymentManifest, and the
				// controller then shows no version.
				File.WriteAllText(manifest, "not a version");
				var props = new UpdateProductProperties(new Version(1, 0), Result<string>.CreateSuccess("Update.exe"), new Uri(manifest), true);
				Assert.Equal(UpdateCheckState.InvalidDeploymentManifest, new UpdateManager(props).CheckForUpdates().Outcome);
				Assert.False(CheckForUpdate(manifest, new Version(1, 0)).HasValue);
			}
			finally
			{
				File.Delete(manifest);
			}
			// After the finally block the temporary file is gone, so the same URI now yields
			// CantRetrieveManifest.
			var missing = new UpdateProductProperties(new Version(1, 0), Result<string>.CreateSuccess("Update.exe"), new Uri(manifest), true);
			Assert.Equal(UpdateCheckState.CantRetrieveManifest, new UpdateManager(missing).CheckForUpdates().Outcome);
		}

		static Maybe<Version> CheckForUpdate(string manifest, Version current)
		{
			var props = new UpdateProductProperties(current, Result<string>.CreateSuccess("Update.exe"), new Uri(manifest), true);
			var view = new UpdateViewFake();
			((IStartable) new UpdateController(new UpdateManager(props), view, new InteractionsFake(), props)).StartUp();
			Assert.True(view.Displayed.WaitOne(10000));
			return view.Version;
		}

		[Fact]
		public void Proxy_editing_returns_a_valid_proxy_and_refuses_a_password_without_user()
		{
			// An empty user and password with a server pass the rule, and the result holds the
			// connection the view returned.
			var valid = new ProxyEditController(new ProxyViewFake(new ProxyConnection("", "", "proxy.example:8080")))
				.EditProxy(Maybe<ProxyConnection>.Empty);
			Assert.True(valid.IsSuccess);
			Assert.Equal("proxy.example:8080", valid.Value.Value.Server);

			// A password without a user name breaks the rule, so the edit fails.
			var refused = new ProxyEditController(new ProxyViewFake(new ProxyConnection("", "secret", "proxy.example:8080")))
				.EditProxy(Maybe<ProxyConnection>.Empty);
			Assert.False(refused.IsSuccess);
		}

		[Fact]
		public void Events_edited_in_the_dialog_are_handed_back_to_the_model()
		{
			var first = new EventModel(new DateTime(2009, 3, 1), "promo", 2, new DateTime(2009, 2, 1), new[] { "a" });
			var second = new EventModel(new DateTime(2009, 4, 1), "holiday", 1, new DateTime(2009, 2, 1), new string[0]);
			var model = new ForecastModelFake { Events = new[] { first, second } };
			var models = new ForecastModelsFake(model);
			var added = new EventModel(new DateTime(2009, 5, 1), "launch", 0.5, new DateTime(2009, 4, 1), new[] { "x", "y" });
			var edited = new EventModel(new DateTime(2009, 3, 2), "promo", 3, new DateTime(2009, 2, 1), new[] { "a" });

			// Inside the dialog the rows start in the model's order. Add, replace and remove then
			// change the working list, and the replaced first row reads "3 day(s)".
			var view = new EventsViewFake(c =>
				{
					Assert.Equal(new[] { "promo", "holiday" }, c.Rows.Select(r => r.Name));
					c.Add(added);
					c.Replace(first, edited);
					c.Remove(second);
					Assert.Equal("3 day(s)", c.Rows[0].Duration);
					return true;
				});
			// Confirming writes the working list back: the edited event in place of the first, the
			// added one after it, the removed one gone. Edit rights pass through as canEdit true.
			Assert.True(new ManageEventsController(view).ManageEvents(models, model));
			Assert.Equal(new[] { edited, added }, model.Events);
			Assert.True(view.CanEdit);

			var cancelled = new EventsViewFake(c =>
				{
					c.Remove(edited);
					return false;
				});
			// A cancelled dialog leaves the model's events as they were, even though an event was
			// removed inside it. With editing off, the dialog gets canEdit false.
			models.CanEditEvents = false;
			Assert.False(new ManageEventsController(cancelled).ManageEvents(models, model));
			Assert.Equal(new[] { edited, added }, model.Events);
			Assert.False(cancelled.CanEdit);
		}

		[Fact]
		public void Feedback_report_reaches_the_forecasting_service()
		{
			var view = new FeedbackViewFake();
			var interactions = new InteractionsFake();
			var sender = new FeedbackSenderController(new Optional<ServiceConnection>(() => StandIn.Connection));
			var reports = new ReportService(ServiceFactory.GetConnector, new Optional<ServiceConnection>(() => StandIn.Connection));
			// Reporting an exception builds a draft whose subject names the exception type and
			// whose details hold the text data. The fake view edits it, and the send result is
			// shown as a single message.
			new FeedbackService(view, reports, interactions, sender).ReportException(new InvalidOperationException("boom"),
				new FeedbackTextData("Queue", "Sales"));

			// The draft's sender defaults to the connection's user name.
			Assert.Equal(StandIn.Connection.Username, view.Draft.Sender.Value);
			Assert.Contains("InvalidOperationException", view.Draft.Model.Subject);
			Assert.Contains("Queue", view.Draft.Model.Details);
			Assert.Contains("Your report has been sent", interactions.Shown.Single());
			Assert.DoesNotContain(Guid.Empty.ToString(), interactions.Shown.Single());
			// The sender controller keeps the address typed in the dialog.
			Assert.Equal("tester@example.com", sender.Sender.Value);

			// The connector is redirected to a local port so that sending fails, which the
			// assertion below requires to be reported as not sent.
			var down = new ReportService(c => ServiceFactory.GetConnector(new ServiceConnection(c.Username, c.Password, new Uri("http://127.0.0.1:9/"))),
				new Optional<ServiceConnection>(() => StandIn.Connection));
			new FeedbackService(view, down, interactions, sender).ReportFeedback();
			Assert.Contains("could not be sent", interactions.Shown.Last());
		}

		[Fact]
		public void Series_sync_runs_on_from_the_cache_of_the_first_run()
		{
			var service = ServiceFactory.GetConnector(StandIn.Connection);
			// The prefix takes part of the current tick count, so repeated runs against the same
			// service use different series names. Seven is the number of forecast values later
			// read back per series.
			var options = new TaskOptions(Guid.NewGuid(), "CLT" + DateTime.Now.Ticks % 100000, Period.Day, 7, new DateTime(2009, 1, 1));
			var messages = new System.Collections.Generic.List<string>();
			var scope = new WorkScope("", (level, path, message) => messages.Add(message));

			// With no cache, both series are uploaded and each gets a non-empty task id from the
			// service.
			var first = SyncSurfaceProcess.Run(service, Block(60), options, Maybe<CachedTask>.Empty, scope);
			Assert.Contains("Uploading 2 segments", messages);
			Assert.All(first.Series, s => Assert.NotEqual(Guid.Empty, s.TaskID));

			messages.Clear();
			// Passing the first result as the cache with unchanged data uploads nothing and keeps
			// its Updated stamp.
			var same = SyncSurfaceProcess.Run(service, Block(60), options, first, scope);
			Assert.Contains("Uploading 0 segments", messages);
			Assert.Equal(first.Updated, same.Updated);

			messages.Clear();
			// Five more days with a cache that went through XML persistence: no series is added,
			// both are uploaded again, and the task ids survive the round trip.
			var longer = SyncSurfaceProcess.Run(service, Block(65), options, Persisted(same), scope);
			Assert.Contains("Adding 0 series with prefix " + options.Prefix, messages);
			Assert.Contains("Uploading 2 segments", messages);
			Assert.Equal(first.Series.Select(s => s.TaskID), longer.Series.Select(s => s.TaskID));

			// One forecast comes back per series, each with the seven values set in the options.
			var forecasts = DownloadForecastsProcess.Run(service, new[] { longer }, new ContextFake());
			Assert.Equal(2, forecasts.Length);
			Assert.All(forecasts, f => Assert.Equal(7, f.Values.Length));
		}

		static SerieBlock Block(int days)
		{
			// Two series named shop_0 and shop_1. Series n has the value 10n plus the day index
			// modulo 7; for example, series 1 on day 9 is 10 + 2 = 12.
			var series = Enumerable.Range(0, 2).Select(n => new Serie("shop_" + n, "Shop " + n,
				Enumerable.Range(0, days).Select(d => new TimeValue { Time = new DateTime(2009, 1, 1).AddDays(d), Value = 10 * n + d % 7 }).ToArray()));
			return new SerieBlock("Shops", series.ToArray());
		}

		static CachedTask Persisted(CachedTask task)
		{
			// Serialises the task as the persisted cache type and reads it back, as saving and
			// reloading would.
			var xml = new System.Xml.Serialization.XmlSerializer(typeof(Lokad.Client.Persistence.CachedData));
			var text = new StringWriter();
			xml.Serialize(text, Lokad.Client.Persistence.CachedData.FromModel(new[] { task }));
			return ((Lokad.Client.Persistence.CachedData) xml.Deserialize(new StringReader(text.ToString()))).ToModel().Single();
		}
	}
}
