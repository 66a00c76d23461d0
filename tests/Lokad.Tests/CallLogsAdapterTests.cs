/*
 * Tests the call-log adapters end to end. The TSV adapter reads temp files, the XML adapter reads
 * the sample tables in MariaDB and PostgreSQL, and the bootstrap loader reads ".ladx" adapter
 * lists from a folder. Reads use the March 2009 window, which leaves out the 2010 sample row, with
 * a row offset and a page size. Exports are checked by reading the written rows back with raw SQL.
 */
using System;
using System.IO;
using System.Linq;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.CallLogsAdapter.Bootstrapping;
using Lokad.Rules;
using Lokad.Tests.CallLogsAdapter;
using Xunit;

namespace Lokad.Tests
{
	public class CallLogsAdapterTests
	{
		/// <summary>
		/// Bounds of the read window, with April 1 as its end.
		/// </summary>
		static readonly DateTime March = new DateTime(2009, 3, 1);
		static readonly DateTime April = new DateTime(2009, 4, 1);

		static string WriteTemp(string name, string text)
		{
			// Each file gets a new folder of its own, since LoadFromFolder reads every file in the
			// folder it is given.
			var folder = Path.Combine(Path.GetTempPath(), "cclog-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var path = Path.Combine(folder, name);
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void Tsv_adapter_reads_a_call_log_file()
		{
			// A version header line, then sections headed "# Name" with tab-separated rows; a "//"
			// line is a comment. The section name "EventDefition" is written as the adapter reads
			// it.
			var path = WriteTemp("calls.tsv", string.Join("\n",
				"# Lokad.CallCenter.TsvCallCenterAdapter 1.0",
				"# QueueDefinition", "Q2\tSupport line", "Q1\tSales line",
				"// a comment",
				"# QueueCalls", "Q1\t2009-03-02 09:15\t15", "Q1\t2009-03-02 09:00\t12", "Q2\t2009-03-02 09:00\t7", "Q1\t2010-01-01 09:00\t3",
				"# QueueAgentCounts", "Q1\t2009-03-02 09:00\t2.5",
				"# EventDefition", "E1\t2009-03-05\tPromotion\t0.5\t", "# QueueEvents", "E1\tQ1"));
			var factory = new TsvCallLogsAdapterFactory();
			var adapter = factory.GetCallLogsAdapter(new CallLogsAdapterSettings(path, null));

			Assert.True(adapter.TestConnection());
			Assert.Equal(new[] {"Q1:Sales line", "Q2:Support line"},
				adapter.GetQueueNames().Select(q => q.Identifier + ":" + q.Name).ToArray());

			// Three March rows come back ordered by queue, then time, although the file lists Q1
			// 09:15 first.
			var calls = adapter.GetQueueCallLogs(0, 10, March, April);
			Assert.Equal(new[] {"Q1 09:00 12", "Q1 09:15 15", "Q2 09:00 7"},
				calls.Select(c => c.Identifier + " " + c.CallTime.ToString("HH:mm") + " " + c.CallCount).ToArray());
			// Offset 2 skips the two Q1 rows, leaving the single Q2 row.
			Assert.Equal("Q2", adapter.GetQueueCallLogs(2, 10, March, April).Single().Identifier);

			Assert.Equal(2.5, adapter.GetQueueAgentLogs(0, 10, March, April).Single().AgentCount);
			var e = adapter.GetEvents().Single();
			Assert.Equal("Q1", e.Identifier);
			Assert.Equal("Promotion", e.Event.Name);
			// A duration of 0.5 days comes back as 12 hours.
			Assert.Equal(TimeSpan.FromHours(12), e.Event.Duration);
		}

		[Fact]
		public void Tsv_adapter_reports_the_bad_line()
		{
			var path = WriteTemp("calls.tsv", string.Join("\n",
				"# Lokad.CallCenter.TsvCallCenterAdapter 1.0",
				"# QueueDefinition", "Q1\tSales line",
				"# QueueCalls", "Q1\t2009-03-02 09:00",
				"# QueueAgentCounts", "Q1\t2009-03-02 09:00\t2"));
			var adapter = new TsvCallLogsAdapterFactory().GetCallLogsAdapter(new CallLogsAdapterSettings(path, null));

			// The bad call row fails even a queue-name read, so the file is checked as a whole.
			var ex = Assert.Throws<InvalidDataException>(() => adapter.GetQueueNames());
			Assert.Contains("line 5", ex.Message);

			// A file without the header line is rejected too.
			File.WriteAllText(path, "Q1\tSales line");
			Assert.Throws<InvalidDataException>(() => adapter.GetQueueNames());
		}

		[Theory]
		[InlineData(DatabaseType.MySQL)]
		[InlineData(DatabaseType.PostgreSQL)]
		public void Xml_adapter_reads_and_exports_database_tables(DatabaseType type)
		{
			CallCenterTables.Create(type, "cclog_");
			// a row without a call count is skipped, on a page as in a whole read
			CallCenterTables.Execute(type, "cclog_", "INSERT INTO {0}call_logs VALUES ('Q2', '2009-03-05 09:30:00', NULL)");
			var adapter = CallCenterTables.Adapter(type, "cclog_");

			Assert.Equal(new[] {"Q1:Sales line", "Q2:Support line"},
				adapter.GetQueueNames().Select(q => q.Identifier + ":" + q.Name).ToArray());

			var calls = adapter.GetQueueCallLogs(0, 10, March, April);
			// Four March rows, with the NULL-count row and the 2010 row both left out.
			Assert.Equal(new[] {"Q1 09:00 12", "Q1 09:15 15", "Q2 09:00 7", "Q2 10:00 9"},
				calls.Select(c => c.Identifier + " " + c.CallTime.ToString("HH:mm") + " " + c.CallCount).ToArray());
			// Offset 2 with page size 1 gives the third row alone, Q2 09:00 7.
			Assert.Equal(new[] {"Q2 09:00 7"},
				adapter.GetQueueCallLogs(2, 1, March, April).Select(c => c.Identifier + " " + c.CallTime.ToString("HH:mm") + " " + c.CallCount).ToArray());

			Assert.Equal(new[] {3.0, 1.5}, adapter.GetQueueAgentLogs(0, 10, March, April).Select(a => a.AgentCount).ToArray());

			var events = adapter.GetEvents(0, 10, March, April);
			// Durations of 2 and 0.5 days print as TimeSpans "2.00:00:00" and "12:00:00".
			Assert.Equal(new[] {"Q1 Promotion 2.00:00:00", "Q2 Outage 12:00:00"},
				events.Select(e => e.Identifier + " " + e.Event.Name + " " + e.Event.Duration).ToArray());
			Assert.Equal(new DateTime(2009, 2, 20), events[0].Event.KnownSince);

			// Both exports hit the same queue and time, a single key in agent_plan. The sum of 4
			// shows the second value replaced the first rather than adding a row.
			adapter.ExportQueueAgents(new[] {new QueueAgentLog("Q1", new DateTime(2009, 5, 1, 9, 0, 0), 2.1)});
			adapter.ExportQueueAgents(new[] {new QueueAgentLog("Q1", new DateTime(2009, 5, 1, 9, 0, 0), 4)});
			Assert.Equal(4L, Convert.ToInt64(CallCenterTables.Scalar(type, "cclog_",
				"SELECT SUM(agent_count) FROM {0}agent_plan WHERE queue_id = 'Q1'")));
		}

		[Fact]
		public void Xml_adapter_export_rolls_back_when_a_row_has_no_effect()
		{
			CallCenterTables.Create(DatabaseType.PostgreSQL, "cclog_");
			var adapter = CallCenterTables.Adapter(DatabaseType.PostgreSQL, "cclog_");
			// A plain UPDATE affects no row for a queue with no plan, which sets up the Q9 failure
			// below.
			adapter.Definition.ExportQueueAgentsCommand.CommandText =
				"UPDATE l3c_agent_plan SET agent_count = @AgentCount WHERE queue_id = @Queue AND plan_time = @Time";
			CallCenterTables.Execute(DatabaseType.PostgreSQL, "cclog_",
				"INSERT INTO {0}agent_plan VALUES ('Q1', '2009-05-01 09:00:00', 1)");

			// The Q1 row updates, then the Q9 row affects nothing and the export throws.
			var ex = Assert.Throws<InvalidOperationException>(() => adapter.ExportQueueAgents(new[]
				{
					new QueueAgentLog("Q1", new DateTime(2009, 5, 1, 9, 0, 0), 5),
					new QueueAgentLog("Q9", new DateTime(2009, 5, 1, 9, 0, 0), 5)
				}));
			Assert.Contains("no effect", ex.Message);
			// The count is still 1, so the Q1 update from the same batch did not persist.
			Assert.Equal(1L, Convert.ToInt64(CallCenterTables.Scalar(DatabaseType.PostgreSQL, "cclog_",
				"SELECT agent_count FROM {0}agent_plan")));
		}

		[Fact]
		public void Bootstrap_loader_loads_the_shipped_ladx()
		{
			var folder = Path.GetDirectoryName(CallCenterTables.DefinitionPath(DatabaseType.MySQL));
			// The scope collects the rule messages raised while loading.
			var scope = new TrackScope();

			var factories = BootstrapLoader.LoadFromFolder(scope, folder).ToArray();

			// Four factories come back in the order the shipped list gives, so index 2 is the
			// PostgreSQL one.
			Assert.Equal(new[] {"tsv", "mysql", "postgresql", "excel"}, factories.Select(f => f.UniqueIdentifier).ToArray());
			Assert.IsType<TsvCallLogsAdapterFactory>(factories[0]);
			Assert.Equal("PostgreSQL database", factories[2].Definition.DisplayName);
			Assert.Equal(CallCenterTables.DefinitionPath(DatabaseType.PostgreSQL),
				((XmlCallLogsAdapterFactory) factories[2]).DefinitionFilePath);
			// A factory from the loaded list reads the queues through the "cclog_" option.
			Assert.Equal(new[] {"Q1", "Q2"}, factories[2].GetCallLogsAdapter(new CallLogsAdapterSettings(
				CallCenterTables.ConnectionString(DatabaseType.PostgreSQL), "l3c_=cclog_;"))
				.GetQueueNames().Select(q => q.Identifier).ToArray());
		}

		[Fact]
		public void Bootstrap_loader_skips_a_bad_adapter_and_reports_it()
		{
			// Four entries: an unknown factory type, a missing definition file, an empty id and a
			// valid TSV entry.
			var path = WriteTemp("bad.ladx", "<lokad><l3c-adapters>"
				+ "<adapter id=\"nothere\" factory=\"No.Such.Factory, No.Such.Assembly\" />"
				+ "<adapter id=\"nodefinition\" factory=\"{xmlfactory}\" definition=\"missing.xml\" />"
				+ "<adapter id=\"\" factory=\"{xmlfactory}\" />"
				+ "<adapter id=\"tsv\" factory=\"Lokad.CallCenter.CallLogsAdapter.TsvCallLogsAdapterFactory, Lokad.CallCenter.CallLogsAdapter\" />"
				+ "</l3c-adapters></lokad>");
			var scope = new TrackScope();

			var factories = BootstrapLoader.LoadFromFolder(scope, Path.GetDirectoryName(path)).ToArray();

			// Only the TSV entry loads; the others are skipped.
			Assert.Equal("tsv", factories.Single().UniqueIdentifier);
			// The skipped entries are reported as errors in the scope instead of being thrown.
			Assert.Equal(RuleLevel.Error, scope.Level);
		}
	}
}
