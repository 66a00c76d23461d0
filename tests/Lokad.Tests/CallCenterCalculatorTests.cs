/*
 * End-to-end tests of the call center calculator. xUnit creates a new instance for each test, so
 * the constructor makes a fresh temporary folder, points LOKAD_FORECASTING_STORE at it and wires a
 * CalculatorPresenter to a CalculatorViewStub. The tests then press the stub's buttons and assert
 * on what the presenter puts back, and Dispose clears the variable and deletes the folder. That
 * variable is process-wide, and parallel test runs are turned off for the assembly. Some tests
 * open the real WinForms windows and reach their private fields and handlers by reflection; others
 * call CallFormulas or CalculatorModel directly.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lokad.Api;
using Lokad.CallCenter;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.DataSource;
using Lokad.CallCenter.Windows;
using Lokad.Client.Events;
using Lokad.Forecasting.Client;
using Lokad.Tests.CallCenter;
using Lokad.Tests.CallLogsAdapter;
using Lokad.Windows.Forms;
using Xunit;

namespace Lokad.Tests
{
	public class CallCenterCalculatorTests : IDisposable
	{
		/// <summary>
		/// The key the forecasting service at Endpoint must accept; the connection test expects an
		/// empty key to be refused as invalid.
		/// </summary>
		const string ApiKey = "cc-calc-key";
		const string Endpoint = "http://127.0.0.1/forecasting3.svc";
		/// <summary>
		/// Because each test gets its own instance, every test writes to its own folder.
		/// </summary>
		readonly string _folder = CallCenterData.Folder();
		readonly EditedEvents _events = new EditedEvents();
		readonly CalculatorViewStub _view = new CalculatorViewStub();

		public CallCenterCalculatorTests()
		{
			Environment.SetEnvironmentVariable("LOKAD_FORECASTING_STORE", Path.Combine(_folder, "store"));
			// The presenter is kept in no field; the test reaches it only through the stub's
			// events and the stub's methods it calls.
			new CalculatorPresenter(_view, _view, new ManageEventsController(_events), _view);
		}

		public void Dispose()
		{
			// The variable is cleared so that no later test uses a store in a deleted folder.
			Environment.SetEnvironmentVariable("LOKAD_FORECASTING_STORE", null);
			Directory.Delete(_folder, true);
		}

		/// <summary>
		/// The user answers the wizard with these settings.
		/// </summary>
		void Configure(string adapter, CallLogsAdapterSettings settings, Action<IReportSettings> report = null)
		{
			// The next ConfigureClick runs this script. It sets a fixed connection and the named
			// shipped adapter, or none when adapter is null, along with the given settings. It can
			// also apply an optional change to whatever ReportSettings the stub holds at that
			// point.
			_view.Configurator = () => new ConfiguratorStub(c =>
				{
					c.Connection = new ServiceConnection("user", ApiKey, new Uri(Endpoint));
					c.AdapterFactory = adapter == null ? null : CallCenterData.Factory(adapter);
					c.AdapterSettings = settings;
					if (report != null)
						report(c.ReportSettings);
				});
			_view.Configure();
		}

		void NewTsvReport(params string[] extraCalls)
		{
			_view.New();
			// extraCalls become lines of the TSV file's queue call section, after the generated
			// ones.
			Configure("tsv", new CallLogsAdapterSettings(CallCenterData.Tsv(_folder, extraCalls), null));
		}

		static ForecastingClient Client()
		{
			return new ForecastingClient(ApiKey, Endpoint);
		}

		ICallQueueSettings Queue(string id)
		{
			return _view.Queues.Single(q => q.Identifier == id);
		}

		/// <summary>
		/// The "needed|planned" cells of the agent grid for today (08:00, 09:00, ...).
		/// </summary>
		string[] FutureAgents(string queue)
		{
			// Selecting the queue and switching to Agents makes the presenter fill AgentLogs. The
			// rows run hour by hour from 08:00, so index 1 of the result is 09:00.
			_view.Select(queue);
			_view.ShowMode(CallQueueViewModes.Agents);
			var table = (AgentLogsDataTable) _view.AgentLogs;
			var column = table.Columns.OfType<FutureDemandDataColumn<string>>().Single(c => c.DemandTimePoint == DateTime.Today);
			return table.Rows.Cast<DataRow>().Select(r => (string) r[column]).ToArray();
		}

		/// <summary>
		/// In each call below, the first two spans add up to the time one call holds an agent: 180
		/// s + 60 s = 240 s in the first case. With 100 calls of 180 s in a half hour of 1800 s,
		/// the load is 100 × 180 / 1800 = 10 Erlangs.
		/// </summary>
		[Fact]
		public void Erlang_C_gives_the_smallest_agent_count_that_reaches_the_service_level()
		{
			// 120 calls of 240 s in half an hour: 18 agents answer 67.8 % in 60 s, 19 answer 82.4 %.
			Assert.Equal(19, CallFormulas.GetAgentCount(TimeSpan.FromSeconds(180), TimeSpan.FromSeconds(60), 0.8, TimeSpan.FromSeconds(60), Period.HalfHour, 120, 0));
			// 10 Erlangs, 80 % in 20 s: 13 agents give 79.6 %, 14 give 88.8 %.
			Assert.Equal(14, CallFormulas.GetAgentCount(TimeSpan.FromSeconds(180), TimeSpan.Zero, 0.8, TimeSpan.FromSeconds(20), Period.HalfHour, 100, 0));
			// one agent answers 73 % of 10 calls an hour
			Assert.Equal(1, CallFormulas.GetAgentCount(TimeSpan.FromSeconds(120), TimeSpan.FromSeconds(10), 0.7, TimeSpan.FromSeconds(60), Period.Hour, 10, 0));
			// No calls need no agents, even though one agent is needed for 10 calls just above.
			Assert.Equal(0, CallFormulas.GetAgentCount(TimeSpan.FromSeconds(120), TimeSpan.FromSeconds(10), 0.7, TimeSpan.FromSeconds(60), Period.Hour, 0, 0));
		}

		[Fact]
		public void Start_reopens_the_last_report()
		{
			NewTsvReport();
			_view.Retrieve();
			var path = Path.Combine(_folder, "last.l3c");
			_view.SaveAs(path);

			// Setting LastStorePath on one form makes the next ReportForm open that file at start,
			// which the second form's private queue grid and title show.
			using (var first = new ReportForm())
				((ICalcModelStoreView) first).LastStorePath = path;
			using (var form = new ReportForm())
			{
				var grid = (DataGridView) typeof(ReportForm).GetField("_queues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				var queues = (System.Collections.Generic.IList<ICallQueueSettings>) grid.DataSource;
				Assert.Equal(new[] {"Sales line", "Support line"}, queues.Select(q => q.Name).ToArray());
				// The stored path is cleared afterwards, so later forms start without a report.
				Assert.StartsWith("last.l3c - ", form.Text);
				((ICalcModelStoreView) form).LastStorePath = "";
			}
		}

		[Fact]
		public void Start_reports_a_broken_adapter_as_a_warning_and_keeps_the_other_adapters()
		{
			// Calls private static methods of ConfigurationLoader by name; Invoke wraps anything
			// they throw in a TargetInvocationException.
			Func<string, object[], object> loader = (name, args) => typeof(ConfigurationLoader).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
			var extensions = (string) loader("GetExtensionFolderPath", null);
			Directory.CreateDirectory(extensions);
			var file = Path.Combine(extensions, "extension.ladx");
			// One adapter names a real factory; the other names a type in an assembly that does
			// not exist.
			File.WriteAllText(file, "<lokad><l3c-adapters><adapter id=\"tsv\" factory=\"" + typeof(TsvCallLogsAdapterFactory).FullName +
				", Lokad.CallCenter.CallLogsAdapter\" /><adapter id=\"broken\" factory=\"No.Such.Factory, No.Such.Assembly\" /></l3c-adapters></lokad>");
			try
			{
				var level = loader("LoadAllAdapters", new object[] {new Lokad.Client.Rules.WorkScope("", (l, p, m) => { })});
				// The broken entry lowers the result to a warning, but the tsv entry still loads.
				Assert.Equal(Lokad.Rules.RuleLevel.Warning, level);
				Assert.NotNull(CallLogsAdapterFactoryCollection.Default["tsv"]);
			}
			finally
			{
				File.Delete(file);
				// Clears the shared adapter list. CallCenterData.Factory loads only when the list
				// is empty, so its next call loads the shipped adapters again.
				CallLogsAdapterFactoryCollection.Default.Clear();
			}
		}

		[Fact]
		public void New_report_runs_the_wizard_and_its_checks_refuse_wrong_values()
		{
			// Fills the shared adapter list so that the wizard finds tsv.
			CallCenterData.Factory("tsv");
			var tsv = CallCenterData.Tsv(_folder);
			var refused = new System.Collections.Generic.List<string>();
			ConfigForm wizardForm = null;
			Exception failure = null;
			_view.Configurator = () =>
				{
					wizardForm = new ConfigForm();
					// BeginInvoke runs Fill after the Shown handler, once the dialog's message
					// loop is running. Any failure is kept and the dialog closed, so the test does
					// not hang on it.
					wizardForm.Shown += (s, e) => wizardForm.BeginInvoke(new Action(() =>
						{
							try
							{
								Fill(wizardForm, tsv, refused);
							}
							catch (Exception ex)
							{
								failure = ex;
								wizardForm.Close();
							}
						}));
					return wizardForm;
				};
			_view.New();

			Assert.Null(failure);
			// Only the two pages given a wrong value on purpose may refuse Next.
			Assert.Equal(new[] {"Report settings", "Adapter settings"}, refused.ToArray());
			Assert.Equal(DialogResult.OK, wizardForm.DialogResult);
			_view.Retrieve();
			Assert.Equal(new[] {"Q1", "Q2"}, _view.Queues.Select(q => q.Identifier).ToArray());
			// The key typed into the wizard reaches the connection that feedback uses.
			Assert.Equal(ApiKey, _view.AskFeedbackContext().Value.Password);
		}

		[Fact]
		public void Test_connection_reports_failure_without_a_key_and_success_with_one()
		{
			CallCenterData.Factory("tsv");
			string[] failure = null, success = null;
			Exception error = null;
			using (var owner = new ReportForm())
			using (var wizardForm = new ConfigForm(owner))
			{
				((ICalcConfigView) wizardForm).BindConnection(new ServiceConnection("user", "", new Uri(Endpoint)));
				wizardForm.Shown += (s, e) => wizardForm.BeginInvoke(new Action(() =>
					{
						try
						{
							failure = TestConnection(wizardForm);
							Field<TextBox>(wizardForm, "_password").Text = ApiKey;
							success = TestConnection(wizardForm);
						}
						catch (Exception ex)
						{
							error = ex;
						}
						// Closed in every case so that ShowDialog returns.
						wizardForm.Close();
					}));
				wizardForm.ShowDialog();
			}
			Assert.Null(error);
			// The status comes first, then the listed message's image key as its level and its
			// text.
			Assert.Equal(new[] {"Failure! Invalid API key", "Error"}, failure.Take(2).ToArray());
			Assert.Equal("Success", success[0]);
			// The third item is the message text.
			Assert.StartsWith("Connecting to ", success[2]);
		}

		/// <summary>
		/// Clicks "Test Connection" and closes the progress dialog once its status is final:
		/// gives the status, then the level and text of the listed message.
		/// </summary>
		static string[] TestConnection(ConfigForm form)
		{
			string[] shown = null;
			// After 30 s, the tick takes whatever the dialog shows instead of waiting for a final
			// status.
			var until = DateTime.Now.AddSeconds(30);
			// A Windows Forms timer: its ticks run on the UI thread, inside the message loop that
			// is pumping while the click handler below runs.
			using (var timer = new Timer {Interval = 50})
			{
				timer.Tick += (s, e) =>
					{
						var view = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<Lokad.Client.Forms.ProcessView>()).FirstOrDefault();
						Func<string, object> field = name => typeof(Lokad.Client.Forms.ProcessView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
						// Keep waiting while no progress view is open. Before the deadline, also
						// keep waiting while its close button is disabled or its status begins
						// with neither Success nor Failure.
						if (view == null || DateTime.Now < until && (!((Button) field("_close")).Enabled || !((Label) field("_status")).Text.StartsWith("Success") && !((Label) field("_status")).Text.StartsWith("Failure")))
							return;
						// Stopped first so that a later tick cannot collect again. The close
						// button is then enabled so that PerformClick acts even after a timeout.
						timer.Stop();
						((Button) field("_close")).Enabled = true;
						shown = new[] {((Label) field("_status")).Text}
							.Concat(((ListView) field("_list")).Items.Cast<ListViewItem>().SelectMany(i => new[] {i.ImageKey, i.Text})).ToArray();
						((Button) field("_close")).PerformClick();
					};
				timer.Start();
				// Invokes the Test Connection button's private handler directly, with a null
				// sender.
				typeof(ConfigForm).GetMethod("testLokadConnectionButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] {null, EventArgs.Empty});
			}
			// Three items mean the status plus exactly one listed message.
			Assert.Equal(3, shown.Length);
			return shown;
		}

		static T Field<T>(ConfigForm form, string name)
		{
			// A wrong name makes GetField return null, and this line then throws
			// NullReferenceException.
			return (T) typeof(ConfigForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Goes through the pages as a user would: a wrong value on each checked page first.
		/// </summary>
		static void Fill(ConfigForm form, string tsv, System.Collections.Generic.List<string> refused)
		{
			var wizard = Field<Wizard>(form, "wizard");
			// The button bar is the wizard's only Panel that is not a page.
			var buttons = wizard.Controls.OfType<Panel>().Single(p => !(p is WizardPage)).Controls.OfType<Button>().ToArray();
			Func<WizardPage> page = () => wizard.Pages.Single(p => p.Visible);
			// ValidateChildren runs the field checks first. If the visible page is the same after
			// Next, the page name is recorded as refused.
			Action<string> next = name =>
				{
					form.ValidateChildren();
					var before = page();
					buttons.Single(b => b.Text.Contains("Next")).PerformClick();
					if (page() == before)
						refused.Add(name);
				};
			// The period choices are listed from hour down to quarter hour.
			Assert.Equal(new[] {Period.Hour, Period.HalfHour, Period.QuarterHour}, Field<ComboBox>(form, "_period").Items.Cast<Period>().ToArray());
			next("Start");
			Field<TextBox>(form, "_password").Text = ApiKey;
			next("Service account");
			var dayEnd = Field<DateTimePicker>(form, "_dayEnd");
			var end = dayEnd.Value;
			// A day end one hour before the day start must be refused and flagged on the end
			// picker.
			dayEnd.Value = Field<DateTimePicker>(form, "_dayStart").Value.AddHours(-1);
			next("Report settings");
			Assert.NotEqual("", Field<ErrorProvider>(form, "settingsErrorProvider").GetError(dayEnd));
			dayEnd.Value = end;
			next("Report settings");
			// The adapter is set on the form directly rather than picked from its list.
			form.AdapterFactory = CallLogsAdapterFactoryCollection.Default["tsv"];
			next("Adapter type");
			// The adapter connection is still empty here, so this Next is refused.
			next("Adapter settings");
			Field<TextBox>(form, "_adapterConnection").Text = tsv;
			next("Adapter settings");
			next("Queue settings");
			// Finish gives the dialog result OK that the test checks.
			buttons.Single(b => b.Text.Contains("Finish")).PerformClick();
		}

		[Fact]
		public void Save_and_open_give_back_the_same_report_and_a_wrong_file_keeps_the_current_one()
		{
			NewTsvReport();
			_view.Retrieve();
			// Turning Q2's forecasting off must survive the save and open round trip.
			_view.Edit("Q2", "IsForecasted", false);
			var first = Path.Combine(_folder, "first.l3c");
			var second = Path.Combine(_folder, "second.l3c");
			_view.SaveAs(first);
			var text = File.ReadAllText(first);
			var wrong = Path.Combine(_folder, "wrong.xml");
			File.WriteAllText(wrong, "<other-document />");

			_view.New();
			// A report with no adapter, so opening the file must replace these settings.
			Configure(null, new CallLogsAdapterSettings("no factory", null));
			_view.Open(first);
			// The wrong document is reported once and leaves the opened report in place, as the
			// second save shows.
			_view.Open(wrong);
			_view.SaveAs(second);

			Assert.Single(_view.OpenErrors);
			// Both saves must match once the secret texts are blanked.
			Assert.Equal(WithoutSecrets(text), WithoutSecrets(File.ReadAllText(second)));
			Assert.Equal(ApiKey, _view.AskFeedbackContext().Value.Password);
			Assert.Contains("is-events-retrieved=\"true\"", text);
			Assert.Contains("<is-forecasted>false</is-forecasted>", text);
			// Neither the key nor the temporary folder, which is part of the TSV path, may appear
			// in clear in the file.
			Assert.DoesNotContain(ApiKey, text);
			Assert.DoesNotContain(Path.GetFileName(_folder), text);
			Assert.False(Queue("Q2").IsForecasted);
		}

		/// <summary>
		/// The stored secrets are encrypted anew on each save.
		/// </summary>
		static string WithoutSecrets(string report)
		{
			// Empties the text of every user-password and connection-string element up to the next
			// '<', so <user-password>abc</user-password> becomes <user-password></user-password>.
			return System.Text.RegularExpressions.Regex.Replace(report, "<(user-password|connection-string)>[^<]*<", "<$1><");
		}

		[Fact]
		public void A_report_without_adapter_keeps_its_settings_and_queues_on_reload()
		{
			_view.New();
			// No adapter is set, yet the connection text and option must be written and read back
			// unchanged.
			Configure(null, new CallLogsAdapterSettings("calls.tsv", "option"));
			var first = Path.Combine(_folder, "first.l3c");
			var second = Path.Combine(_folder, "second.l3c");
			_view.SaveAs(first);
			_view.Open(first);
			_view.SaveAs(second);

			Assert.Equal(WithoutSecrets(File.ReadAllText(first)), WithoutSecrets(File.ReadAllText(second)));
			Assert.Contains("<connection-option>option</connection-option>", File.ReadAllText(second));
			Assert.Contains("<queue-collection", File.ReadAllText(second));
		}

		[Fact]
		public void Retrieve_fills_queues_volumes_agents_and_events_from_the_tsv_file()
		{
			NewTsvReport();
			_view.Retrieve();

			Assert.Equal(new[] {"Sales line", "Support line"}, _view.Queues.Select(q => q.Name).ToArray());
			_view.Select("Q1");
			var volumes = (CallLogsDataTable) _view.CallLogs;
			var day = volumes.Columns.OfType<PastDemandDataColumn<double>>().First();
			var nine = volumes.Rows.Cast<DataRow>().Single(r => ((DateTime) r["Time"]).Hour == 9);
			// Q1's calls are twice the sum of 10, the hour mod 5 and the weekday number; on a
			// Monday at 09:00 that is 2 × (10 + 4 + 1) = 30.
			Assert.Equal(2.0 * (10 + 9 % 5 + (int) day.DemandTimePoint.DayOfWeek), nine[day]);
			// DataTable's Copy (and GetChanges) clone the table before taking its rows
			var copy = (CallLogsDataTable) volumes.Copy();
			// Rows.Find works only on a table with a primary key, so this also checks that the
			// copy keeps the key on Time.
			Assert.Equal(nine[day], copy.Rows.Find(nine["Time"])[day.ColumnName]);
			Assert.Equal("Promotion", _view.Events.Single().Name);
			_view.ShowMode(CallQueueViewModes.Agents);
			Assert.NotNull(_view.AgentLogs);
		}

		[Fact]
		public void Grids_end_the_past_columns_on_the_last_day_with_calls_and_start_the_future_ones_the_day_after()
		{
			NewTsvReport();
			_view.Retrieve();
			_view.Select("Q1");
			var volumes = (CallLogsDataTable) _view.CallLogs;
			var yesterday = volumes.Columns.OfType<PastDemandDataColumn<double>>().Last();
			var nine = volumes.Rows.Cast<DataRow>().Single(r => ((DateTime) r["Time"]).Hour == 9);

			// CallCenterData generates calls up to yesterday, so the last past column is yesterday
			// and the first future one is today.
			Assert.Equal(DateTime.Today.AddDays(-1), yesterday.DemandTimePoint);
			Assert.Equal(2.0 * (10 + 9 % 5 + (int) DateTime.Today.AddDays(-1).DayOfWeek), nine[yesterday]);
			Assert.Equal(DateTime.Today, volumes.Columns.OfType<FutureDemandDataColumn<double>>().First().DemandTimePoint);
		}

		[Fact]
		public void Retrieve_stops_on_a_refused_row_warns_on_a_queue_without_history_and_takes_a_source_without_queues()
		{
			// A call count of -5 for Q1 yesterday at 09:00 must stop the retrieval with one error
			// naming CallCount.
			NewTsvReport("Q1\t" + DateTime.Today.AddDays(-1).AddHours(9).ToString("yyyy-MM-dd HH:mm") + "\t-5");
			_view.Retrieve();
			Assert.Contains("CallCount", _view.Errors.Single().Message);

			var empty = CallCenterData.Tables(DatabaseType.MySQL, "cc0_");
			// Both queues and calls are deleted, leaving a source with no queues at all.
			CallCenterTables.Execute(DatabaseType.MySQL, "cc0_", "DELETE FROM {0}queues", "DELETE FROM {0}call_logs");
			_view.New();
			Configure("mysql", empty);
			_view.Retrieve();
			// Errors still holds the first error, so a single entry means the empty source added
			// none.
			Assert.Single(_view.Errors);
			Assert.Empty(_view.Queues);

			var quiet = Path.Combine(_folder, "quiet.tsv");
			// Adds queue Q9 to the definitions with no calls; the \n inside the line is written as
			// a line break.
			File.WriteAllLines(quiet, File.ReadAllLines(CallCenterData.Tsv(_folder)).Select(l => l == "Q2\tSupport line" ? l + "\nQ9\tQuiet line" : l));
			// Configured without New, so this applies to the current report.
			Configure("tsv", new CallLogsAdapterSettings(quiet, null));
			_view.Retrieve();
			Assert.Contains(_view.Descriptions, d => d.Contains("'Quiet line' does not have enough historical data"));
		}

		[Fact]
		public void Retrieve_reads_the_postgresql_tables_through_the_shipped_definition()
		{
			_view.New();
			Configure("postgresql", CallCenterData.Tables(DatabaseType.PostgreSQL, "cct_"));
			_view.Retrieve();

			Assert.Empty(_view.Errors);
			Assert.Equal(new[] {"Q1", "Q2"}, _view.Queues.Select(q => q.Identifier).ToArray());
			_view.Select("Q1");
			Assert.Equal("Promotion", _view.Events.Single().Name);
		}

		[Fact]
		public void Upload_and_download_give_forecasts_and_needed_agents_and_keep_planned_agents_edited_by_hand()
		{
			NewTsvReport();
			_view.Retrieve();
			_view.Edit("Q2", "IsForecasted", false);
			// A second upload over the existing dataset must also succeed.
			_view.Upload();
			_view.Upload();
			_view.Download();

			Assert.Empty(_view.Errors);
			// Only Q1 is sent, since Q2 is no longer forecasted.
			Assert.Equal(new[] {"L3C"}, Client().ListDatasets().Select(d => d.Name).ToArray());
			var serie = Client().ListTimeSeries("L3C").Single();
			Assert.Equal("Q1", serie.Name);
			Assert.Equal("Promotion", serie.Events.Single().Tags.Single());
			var forecast = Client().GetForecasts("L3C", new[] {"Q1"}).Single();
			// The queue's error is one minus the mean accuracy of its forecast, to six decimals.
			Assert.Equal(1 - forecast.Values.Average(v => v.Accuracy), Queue("Q1").Mape, 6);

			var cells = FutureAgents("Q1");
			var nine = cells[1].Split('|');
			// After download, the planned agents at 09:00 start equal to the agents needed.
			Assert.Equal(nine[0], nine[1]);
			Assert.NotEqual("0", nine[0]);
			// The grid is still in Agents mode from FutureAgents, so this sets the planned count
			// at 09:00 to 42, as the last assert expects.
			_view.Edit("Q1", "FutureDemand", Lokad.Api.TimeValue.From(DateTime.Today.AddHours(9), 42));
			_view.Edit("Q1", "ServiceLevel", 0.99);
			var needed = FutureAgents("Q1")[1].Split('|');
			// A 99 % service level needs more agents than before.
			Assert.True(int.Parse(needed[0]) > int.Parse(nine[0]));

			// two future weeks: the plan grows with the forecast and keeps the edited cell
			Configure("tsv", new CallLogsAdapterSettings(CallCenterData.Tsv(_folder), null), r => r.FuturePeriods = 2);
			_view.Upload();
			_view.Download();
			Assert.Empty(_view.Errors);
			// The needed count stays as it was after the edits, and the hand-set 42 is kept
			// through a new upload and download.
			Assert.Equal(needed[0] + "|42", FutureAgents("Q1")[1]);
		}

		[Fact]
		public void A_slot_with_a_forecast_but_no_planned_agents_shows_the_agents_needed()
		{
			// Built directly, with one past count, a forecast of 100 calls at 09:00 today and no
			// planned agents.
			var queue = new CallQueue("Q1")
			{
				ServiceLevel = 0.8, AverageSpeedOfAnswer = TimeSpan.FromSeconds(20), AverageCallDuration = TimeSpan.FromSeconds(120),
				AverageWrapUpDuration = TimeSpan.FromSeconds(10), PastAgentCounts = new Lokad.Api.TimeValue[0],
				PastCallCounts = new[] {Lokad.Api.TimeValue.From(DateTime.Today.AddDays(-1).AddHours(9), 10)},
				ForecastedCallCounts = new[] {Lokad.Api.TimeValue.From(DateTime.Today.AddHours(9), 100)},
				PlannedAgentCounts = new Lokad.Api.TimeValue[0]
			};
			var model = new CalculatorModel {ReportSettings = new ReportSettings()};
			model.Data.Add(queue);
			var table = model.GetAgentLogsDataTable("Q1");
			var column = table.Columns.OfType<FutureDemandDataColumn<string>>().Single(c => c.DemandTimePoint == DateTime.Today);
			var nine = ((string) table.Rows[1][column]).Split('|');
			Assert.NotEqual("0", nine[0]);
			// The planned part shows 0 while the needed part does not.
			Assert.Equal("0", nine[1]);
		}

		[Fact]
		public void Full_refresh_retrieves_uploads_waits_downloads_and_shows_the_refresh_date()
		{
			NewTsvReport();
			var start = DateTime.Now.AddSeconds(-1);
			// Waits for five completed works, or stops at the first error.
			_view.FullRefresh();

			Assert.Empty(_view.Errors);
			Assert.True(_view.LastFullRefresh > start);
			// Q2 is left as configured, and its 09:00 cell must show agents.
			Assert.NotEqual("0|0", FutureAgents("Q2")[1]);
		}

		/// <summary>
		/// A work that notes when it runs, as the full refresh's steps do their part.
		/// </summary>
		sealed class NotedWork : Lokad.CallCenter.Async.CalculatorWorkBase
		{
			readonly System.Collections.Generic.List<string> _log;
			readonly string _name;

			public NotedWork(ICalculatorModel model, System.Collections.Generic.List<string> log, string name) : base(model)
			{
				_log = log;
				_name = name;
			}

			protected override void DoWork()
			{
				lock (_log)
					_log.Add(_name + " starts");
				System.Threading.Thread.Sleep(200);
				lock (_log)
					_log.Add(_name + " ends");
			}
		}

		[Fact]
		public void Full_refresh_steps_run_one_at_a_time_when_one_is_queued_while_the_previous_completes()
		{
			var model = new CalculatorModel();
			var log = new System.Collections.Generic.List<string>();
			var completing = new System.Threading.ManualResetEventSlim();
			var release = new System.Threading.ManualResetEventSlim();
			// The completion handler signals completing and then waits on release, so the model is
			// held in A's completion while B and C are queued.
			model.WorkCompleted += canceled =>
				{
					completing.Set();
					release.Wait();
				};
			model.QueueWork(new NotedWork(model, log, "A"));
			// A's work is done and its completion is being shown, as the window's Invoke may delay it
			completing.Wait();
			model.QueueWork(new NotedWork(model, log, "B"));
			model.QueueWork(new NotedWork(model, log, "C"));
			release.Set();

			CalculatorViewStub.WaitFor(() => { lock (log) return log.Count == 6; });
			// Any overlap would put another work's entry between a work's start and its end.
			Assert.Equal(new[] {"A starts", "A ends", "B starts", "B ends", "C starts", "C ends"}, log);
		}

		[Fact]
		public void Export_writes_the_planned_agents_into_the_mariadb_table()
		{
			_view.New();
			Configure("mysql", CallCenterData.Tables(DatabaseType.MySQL, "cct_"));
			_view.Retrieve();
			_view.Upload();
			_view.Download();
			_view.Export();

			Assert.Empty(_view.Errors);
			// Planned rows are keyed by queue identifier; none may use the queue's display name.
			var rows = Convert.ToInt32(CallCenterTables.Scalar(DatabaseType.MySQL, "cct_", "SELECT COUNT(*) FROM {0}agent_plan WHERE queue_id = 'Q1' AND agent_count > 0"));
			Assert.True(rows > 0);
			Assert.Equal(0, Convert.ToInt32(CallCenterTables.Scalar(DatabaseType.MySQL, "cct_", "SELECT COUNT(*) FROM {0}agent_plan WHERE queue_id = 'Sales line'")));
		}

		[Fact]
		public void Clear_account_and_clear_local_data()
		{
			NewTsvReport();
			_view.Retrieve();
			_view.Upload();
			// ClearAccount must remove every dataset from the service; ClearReport then empties
			// the local queues without an error.
			_view.ClearAccount();
			Assert.Empty(Client().ListDatasets());

			_view.ClearReport();
			Assert.Empty(_view.Queues);
			Assert.Empty(_view.Errors);
		}

		[Fact]
		public void Cancel_stops_a_running_retrieval()
		{
			// 60000 calls at three a minute: 60000 / 3 = 20000 minutes, about 13.9 days from
			// Start, giving a long retrieval.
			var calls = Enumerable.Range(0, 60000).Select(i => "Q1\t" + CallCenterData.Start.AddMinutes(i / 3).ToString("yyyy-MM-dd HH:mm") + "\t1").ToArray();
			NewTsvReport(calls);
			_view.StartRetrieve();
			// Cancel is pressed on each poll until the work reports an error or its completion;
			// the only error must then be the cancellation.
			CalculatorViewStub.WaitFor(() =>
				{
					_view.Cancel();
					lock (_view.Descriptions)
						return _view.Errors.Count > 0 || _view.Descriptions.Any(d => d.StartsWith("Work completed"));
				});
			Assert.Equal("Operation canceled", _view.Errors.Single().Message);
		}

		[Fact]
		public void Events_edited_in_the_dialog_are_kept_and_uploaded()
		{
			// the events table is missing: the retrieval warns and leaves the events to the user
			_view.New();
			Configure("postgresql", CallCenterData.Tables(DatabaseType.PostgreSQL, "cce_"));
			CallCenterTables.Execute(DatabaseType.PostgreSQL, "cce_", "DROP TABLE {0}events");
			_view.Retrieve();
			Assert.Contains("Problem encountered while retrieving Events.", _view.Descriptions);
			_view.Select("Q2");
			// The dialog stub adds this event when EditEvents opens it for Q2.
			_events.Added = new EventModel(DateTime.Today.AddDays(-2), "Outage", 1, DateTime.Today.AddDays(-3), new string[0]);
			_view.EditEvents("Q2");
			_view.Upload();

			Assert.Equal("Outage", _view.Events.Single().Name);
			// The dialog was opened with editing allowed.
			Assert.True(_events.CanEdit);
			Assert.Equal("Outage", Client().ListTimeSeries("L3C").Single(s => s.Name == "Q2").Events.Single().Tags.Single());
		}

		/// <summary>
		/// The events dialog: its user adds one event and accepts.
		/// </summary>
		sealed class EditedEvents : IManageEventsView
		{
			public EventModel Added;
			public bool CanEdit;

			/// <summary>
			/// Records whether editing was allowed, adds the set event and returns true, as an
			/// accepted dialog would.
			/// </summary>
			public bool ShowEvents(ManageEventsController controller, string title, bool canEdit)
			{
				CanEdit = canEdit;
				controller.Add(Added);
				return true;
			}
		}
	}
}
