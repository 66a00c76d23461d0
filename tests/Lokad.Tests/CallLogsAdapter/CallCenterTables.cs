/*
 * Builds and queries the sample database behind the adapter and editor tests. Create drops and
 * recreates five tables under a prefix and fills them. Execute and Scalar run raw SQL on a
 * connection from the shipped XML adapter, replacing "{0}" with the prefix. Adapter loads a
 * shipped definition through the XML factory, with the prefix option, so its queries reach those
 * same tables.
 */
using System;
using System.Data;
using System.IO;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.Tests.CallLogsAdapter
{
	/// <summary>
	/// The call-center tables the shipped adapter definitions (002 Adapters\*.xml) read, made in MariaDB or
	/// PostgreSQL under a prefix of the test area's own ("{0}" in the statements), which the connection option
	/// "l3c_=prefix;" puts in the definitions' SQL.
	/// </summary>
	static class CallCenterTables
	{
		public static string ConnectionString(DatabaseType type)
		{
			// Both connect to a local server with fixed test credentials. MySQL is the type used
			// for MariaDB.
			return type == DatabaseType.MySQL
				? "Server=127.0.0.1;Port=3306;Database=lokad;Uid=lokad;Pwd=lokad"
				: "Host=127.0.0.1;Database=lokad;Username=lokad;Password=lokad";
		}

		public static string DefinitionPath(DatabaseType type)
		{
			// CodeBase is a URI, so LocalPath turns it into a file path; the definitions sit in an
			// "Adapters" folder beside the test assembly.
			return Path.Combine(Path.GetDirectoryName(new Uri(typeof (CallCenterTables).Assembly.CodeBase).LocalPath), "Adapters",
				type == DatabaseType.MySQL ? "MySqlCallLogsAdapter.xml" : "PostgreSqlCallLogsAdapter.xml");
		}

		public static XmlCallLogsAdapter Adapter(DatabaseType type, string prefix)
		{
			var factory = new XmlCallLogsAdapterFactory {DefinitionFilePath = DefinitionPath(type)};
			return (XmlCallLogsAdapter) factory.GetCallLogsAdapter(
				new CallLogsAdapterSettings(ConnectionString(type), "l3c_=" + prefix + ";"));
		}

		public static void Create(DatabaseType type, string prefix)
		{
			// numeric(6,2) holds the fractional agent counts and durations, e.g. 1.5 and 0.5.
			var numeric = "numeric(6,2)";
			// Dropping first lets Create run again on the same prefix. One call row falls in 2010,
			// outside the March 2009 window the tests read. The queues go in Q2 first, so the Q1,
			// Q2 order the tests expect comes from the queries.
			Execute(type, prefix,
				"DROP TABLE IF EXISTS {0}queues", "DROP TABLE IF EXISTS {0}call_logs", "DROP TABLE IF EXISTS {0}agent_logs",
				"DROP TABLE IF EXISTS {0}events", "DROP TABLE IF EXISTS {0}agent_plan",
				"CREATE TABLE {0}queues (queue_id varchar(50) PRIMARY KEY, queue_name varchar(100))",
				"CREATE TABLE {0}call_logs (queue_id varchar(50), call_time timestamp NULL, call_count int)",
				"CREATE TABLE {0}agent_logs (queue_id varchar(50), log_time timestamp NULL, agent_count " + numeric + ")",
				"CREATE TABLE {0}events (queue_id varchar(50), event_name varchar(100), starts timestamp NULL, duration_days " + numeric + ", known_since timestamp NULL)",
				"CREATE TABLE {0}agent_plan (queue_id varchar(50), plan_time timestamp NOT NULL, agent_count int, PRIMARY KEY (queue_id, plan_time))",
				"INSERT INTO {0}queues VALUES ('Q2', 'Support line'), ('Q1', 'Sales line')",
				"INSERT INTO {0}call_logs VALUES ('Q1', '2009-03-02 09:00:00', 12), ('Q1', '2009-03-02 09:15:00', 15), ('Q2', '2009-03-02 09:00:00', 7), ('Q2', '2009-03-03 10:00:00', 9), ('Q1', '2010-01-01 09:00:00', 3)",
				"INSERT INTO {0}agent_logs VALUES ('Q1', '2009-03-02 09:00:00', 3), ('Q2', '2009-03-02 09:00:00', 1.5)",
				"INSERT INTO {0}events VALUES ('Q2', 'Outage', '2009-03-10 00:00:00', 0.5, NULL), ('Q1', 'Promotion', '2009-03-05 00:00:00', 2, '2009-02-20 00:00:00')");
		}

		public static void Execute(DatabaseType type, string prefix, params string[] statements)
		{
			// The adapter is used only for its connection, so its prefix is left empty; "{0}" is
			// filled by plain text replacement below.
			using (var connection = Adapter(type, "").GetDbConnection())
			{
				connection.Open();
				foreach (var statement in statements)
				{
					var command = connection.CreateCommand();
					command.CommandText = statement.Replace("{0}", prefix);
					command.ExecuteNonQuery();
				}
			}
		}

		public static object Scalar(DatabaseType type, string prefix, string sql)
		{
			using (var connection = Adapter(type, "").GetDbConnection())
			{
				connection.Open();
				var command = connection.CreateCommand();
				command.CommandText = sql.Replace("{0}", prefix);
				// Returns the first column of the first row the query yields.
				return command.ExecuteScalar();
			}
		}
	}
}
