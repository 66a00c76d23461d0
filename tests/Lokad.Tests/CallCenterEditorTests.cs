/*
 * Drives the editor presenter through the fake view. Each test opens an adapter definition, raises
 * a validate or file command, and checks what the presenter left in the view's Table, Message or
 * Error fields. xUnit builds a new instance for each test, so the constructor wires a fresh
 * presenter and resets the shared Settings.Default sample values that validation reads. Database
 * tests first rebuild the sample tables under the "cced_" prefix. The connection option
 * "l3c_=cced_;" makes the shipped definitions' "l3c_" table names resolve to those tables.
 */
using System;
using System.IO;
using System.Linq;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.Editor;
using Lokad.CallCenter.Editor.Properties;
using Lokad.Tests.CallCenterEditor;
using Lokad.Tests.CallLogsAdapter;
using Xunit;

namespace Lokad.Tests
{
	public class CallCenterEditorTests
	{
		/// <summary>
		/// Text the presenter reports when a query ran without an error.
		/// </summary>
		const string NoQueryError = "No query error.";
		readonly EditorView view = new EditorView();
		readonly EditorPresenter presenter;

		/// <summary>
		/// Settings.Default is shared by the whole process, so each test restarts from these
		/// values: a first page (index 0) of 10 rows and a March 2009 window, which holds the
		/// sample calls and events.
		/// </summary>
		public CallCenterEditorTests()
		{
			presenter = new EditorPresenter(view, new EditorModel());
			var s = Settings.Default;
			s.SelectIndexValue = 0;
			s.SelectPageSizeValue = 10;
			s.SelectStartDate = new DateTime(2009, 3, 1);
			s.SelectEndDate = new DateTime(2009, 4, 1);
			s.SelectEventIndexValue = 0;
			s.SelectEventPageSizeValue = 10;
			s.SelectEventsStartDate = new DateTime(2009, 3, 1);
			s.SelectEventsEndDate = new DateTime(2009, 4, 1);
			s.ConnectionOption = "l3c_=cced_;";
		}

		/// <summary>
		/// Rebuilds the sample tables, then points the shared connection string at that database
		/// before opening its shipped definition, so every test sees the same rows.
		/// </summary>
		void OpenDefinition(DatabaseType type)
		{
			CallCenterTables.Create(type, "cced_");
			Settings.Default.ConnectionString = CallCenterTables.ConnectionString(type);
			view.Open(CallCenterTables.DefinitionPath(type));
		}

		/// <summary>
		/// Reads one column of the last table shown, as strings in row order, e.g. column 0 after
		/// validating queue names gives {"Q1", "Q2"}.
		/// </summary>
		string[] Column(int index)
		{
			return view.Table.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r[index])).ToArray();
		}

		[Fact]
		public void Open_edit_save_and_save_as_give_a_definition_the_factory_reads()
		{
			// Opening and saving need no database, so this test skips OpenDefinition.
			view.Open(CallCenterTables.DefinitionPath(DatabaseType.PostgreSQL));
			var model = presenter.Model;
			Assert.Equal(DatabaseType.PostgreSQL, model.DatabaseType);
			model.DisplayName = "Edited";
			model.PartnerId = "42";
			model.SelectCallLogsPagingNotSupported = true;
			// A fresh file name on each run, so saves never overwrite one another.
			var path = Path.Combine(Path.GetTempPath(), "cced-" + Guid.NewGuid().ToString("N") + ".xml");

			view.Save(path);

			// Reading the file back through the adapter factory checks that the saved XML loads as
			// a definition, not just that a file was written.
			var saved = (XmlCallLogsAdapterDefinition) new XmlCallLogsAdapterFactory {DefinitionFilePath = path}.Definition;
			Assert.Equal("Edited", saved.DisplayName);
			// The model's partner id "42" is stored as the number 42.
			Assert.Equal(42L, saved.PartnerId);
			// the optional partner id, cleared, is no longer kept
			model.PartnerId = "";
			Assert.Null(model.Definition.PartnerId);
			Assert.True(saved.SelectQueueCallLogsCommand.IsPagingNotSupported);
			Assert.Equal(model.Definition.SelectQueueNamesCommand.CommandText, saved.SelectQueueNamesCommand.CommandText);
			Assert.Equal(model.Definition.SelectEventsCommand.CommandText, saved.SelectEventsCommand.CommandText);
			Assert.Equal("@AgentCount", saved.ExportQueueAgentsCommand.AgentCountParamName);
		}

		[Fact]
		public void Exit_saves_the_session_and_the_next_start_reopens_the_last_file()
		{
			// Reset restores the default settings. The start date expected after Reload,
			// 2001-01-01, is the one the closing form saved, not the constructor's March 2009.
			Settings.Default.Reset();
			Settings.Default.CurrentFilePath = CallCenterTables.DefinitionPath(DatabaseType.MySQL);
			using (var form = new EditorForm())
			{
				form.Show();
				form.Close();
			}

			Settings.Default.Reload();
			using (var form = new EditorForm())
			{
				Assert.EndsWith("MySqlCallLogsAdapter.xml", form.Title);
				Assert.Equal(new DateTime(2001, 1, 1), Settings.Default.SelectStartDate);
			}
		}

		[Fact]
		public void Open_reports_a_file_that_is_no_definition()
		{
			var path = Path.Combine(Path.GetTempPath(), "cced-" + Guid.NewGuid().ToString("N") + ".xml");
			// Well-formed XML that holds no definition content.
			File.WriteAllText(path, "<lokad />");

			view.Open(path);

			Assert.StartsWith("Incorrect file format", view.Error);
		}

		[Fact]
		public void Validate_queue_names_shows_the_queues()
		{
			OpenDefinition(DatabaseType.MySQL);

			view.ValidateQueueNames();

			Assert.Equal(NoQueryError, view.Message);
			Assert.Equal(new[] {"Q1", "Q2"}, Column(0));
			Assert.Equal(new[] {"Sales line", "Support line"}, Column(1));
		}

		[Fact]
		public void Validate_call_logs_paged_takes_the_sample_page_and_dates()
		{
			OpenDefinition(DatabaseType.PostgreSQL);
			// Index 1 and page size 2 take the 2nd and 3rd March rows (Q1 09:00 12, Q1 09:15 15,
			// Q2 09:00 7, Q2 10:00 9), so the counts in column 2 are 15 and 7.
			Settings.Default.SelectIndexValue = 1;
			Settings.Default.SelectPageSizeValue = 2;

			view.ValidateCallLogs();

			Assert.Equal(NoQueryError, view.Message);
			Assert.Equal(new[] {"15", "7"}, Column(2));
		}

		[Fact]
		public void Validate_call_logs_unpaged_reads_all_rows()
		{
			OpenDefinition(DatabaseType.MySQL);
			// With paging off, the query carries no index, size or date parameters. All 5 rows
			// return, including the 2010 one.
			presenter.Model.SelectCallLogsPagingNotSupported = true;
			presenter.Model.SelectCallLogsCommand = "SELECT queue_id, call_time, call_count FROM l3c_call_logs ORDER BY call_time";

			view.ValidateCallLogs();

			Assert.Equal(NoQueryError, view.Message);
			Assert.Equal(5, view.Table.Rows.Count);
		}

		[Fact]
		public void Validate_paged_query_missing_a_parameter_is_reported()
		{
			OpenDefinition(DatabaseType.PostgreSQL);
			// The index parameter names one the paged SQL does not contain, so the query is not
			// run and an empty table is shown.
			presenter.Model.SelectCallLogsIndexParam = "@Offset";

			view.ValidateCallLogs();

			Assert.Equal("Mandatory index parameter cannot be found in SQL query.", view.Message);
			Assert.Equal(0, view.Table.Rows.Count);
		}

		[Fact]
		public void Validate_query_with_an_sql_error_is_reported()
		{
			OpenDefinition(DatabaseType.MySQL);
			// The SQL names "l3c_" but the message names "cced_", which shows the prefix was
			// swapped in before the query ran.
			presenter.Model.SelectQueueNameCommand = "SELECT queue_id, queue_name FROM l3c_no_such_table";

			view.ValidateQueueNames();

			Assert.Contains("cced_no_such_table", view.Message);
			Assert.Contains("Exception", view.Message);
		}

		[Fact]
		public void Validate_staff_logs_shows_the_agent_counts()
		{
			OpenDefinition(DatabaseType.PostgreSQL);

			view.ValidateAgentLogs();

			Assert.Equal(NoQueryError, view.Message);
			// Column 2 holds the numeric(6,2) agent counts 3 and 1.5.
			Assert.Equal(new[] {3.0, 1.5}, view.Table.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDouble(r[2])).ToArray());
		}

		[Fact]
		public void Validate_optional_queries_left_empty_are_reported_as_optional()
		{
			OpenDefinition(DatabaseType.MySQL);
			// An empty string and null both count as an unset optional query, and no table is
			// shown for either.
			presenter.Model.SelectAgentLogsCommand = "";
			presenter.Model.ExportQueueAgentsCommand = null;

			view.ValidateAgentLogs();
			Assert.Null(view.Table);
			Assert.StartsWith("Success. This query is optional", view.Message);

			view.ValidateExport();
			Assert.StartsWith("Success. This query is optional", view.Message);
		}

		[Fact]
		public void Validate_events_uses_the_events_page_size()
		{
			OpenDefinition(DatabaseType.MySQL);
			// With an events page size of 1, only the first of the two March events comes back.
			Settings.Default.SelectEventPageSizeValue = 1;

			view.ValidateEvents();

			Assert.Equal(NoQueryError, view.Message);
			Assert.Equal(new[] {"Q1"}, Column(0));
			Assert.Equal(new[] {"Promotion"}, Column(1));
		}

		[Fact]
		public void Validate_export_writes_the_sample_row()
		{
			OpenDefinition(DatabaseType.PostgreSQL);
			// The queue, time and count given here are the single row the export validation
			// writes.
			Settings.Default.ExportAgentCountQueueValue = "Q2";
			Settings.Default.ExportAgentCountTimeValue = new DateTime(2009, 5, 1, 9, 0, 0);
			Settings.Default.ExportAgentCountValue = 2.5m;

			view.ValidateExport();

			Assert.Equal(NoQueryError, view.Message);
			// The int column agent_count holds 3 for the sample count 2.5.
			Assert.Equal(3L, Convert.ToInt64(CallCenterTables.Scalar(DatabaseType.PostgreSQL, "cced_",
				"SELECT agent_count FROM {0}agent_plan WHERE queue_id = 'Q2'")));
		}
	}
}
