using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lokad.CallCenter.CallLogsAdapter;
using Lokad.CallCenter.CallLogsAdapter.Bootstrapping;
using Lokad.Rules;
using Lokad.Tests.CallLogsAdapter;

namespace Lokad.Tests.CallCenter
{
	/// <summary>
	/// Call logs of two queues over the last three weeks (hourly calls from 08:00 to 19:00, agent
	/// counts, one event), as a TSV file or as rows of the adapter tables.
	/// </summary>
	static class CallCenterData
	{
		public static readonly DateTime Start = DateTime.Today.AddDays(-21);

		public static string Folder()
		{
			var folder = Path.Combine(Path.GetTempPath(), "cc-calc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Loads the shipped adapters (copied beside the tests) once, as the program does at start.
		/// </summary>
		public static ICallLogsAdapterFactory Factory(string id)
		{
			var adapters = CallLogsAdapterFactoryCollection.Default;
			if (adapters.Count == 0)
			{
				using (var scope = new SimpleScope("adapters", (path, level, message) => { }))
					adapters.AddRange(BootstrapLoader.LoadFromFolder(scope, Path.GetDirectoryName(new Uri(typeof(CallCenterData).Assembly.CodeBase).LocalPath)));
			}
			return adapters[id];
		}

		static IEnumerable<string[]> Calls(string queue, int scale)
		{
			for (var day = Start; day < DateTime.Today; day = day.AddDays(1))
				for (var hour = 8; hour < 20; hour++)
					yield return new[] {queue, Time(day.AddHours(hour)), (scale * (10 + hour % 5 + (int) day.DayOfWeek)).ToString(CultureInfo.InvariantCulture)};
		}

		static string Time(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		public static string Tsv(string folder, params string[] extraCalls)
		{
			var lines = new List<string> {"# Lokad.CallCenter.TsvCallCenterAdapter 1.0", "# QueueDefinition", "Q1\tSales line", "Q2\tSupport line", "# QueueCalls"};
			lines.AddRange(Calls("Q1", 2).Concat(Calls("Q2", 1)).Select(c => string.Join("\t", c)));
			lines.AddRange(extraCalls);
			lines.Add("# QueueAgentCounts");
			lines.Add("Q1\t" + Time(Start.AddHours(9)) + "\t4");
			lines.Add("# EventDefition");
			lines.Add("E1\t" + Time(Start.AddDays(3)) + "\tPromotion\t1\t" + Time(Start));
			lines.Add("# QueueEvents");
			lines.Add("E1\tQ1");
			var path = Path.Combine(folder, "calls.tsv");
			File.WriteAllLines(path, lines);
			return path;
		}

		/// <summary>
		/// The adapter tables under <paramref name="prefix"/> with the same calls as the TSV file.
		/// </summary>
		public static CallLogsAdapterSettings Tables(DatabaseType type, string prefix)
		{
			CallCenterTables.Create(type, prefix);
			var rows = Calls("Q1", 2).Concat(Calls("Q2", 1)).Select(c => string.Format("('{0}', '{1}', {2})", c[0], c[1], c[2]));
			CallCenterTables.Execute(type, prefix, "DELETE FROM {0}call_logs", "DELETE FROM {0}agent_logs", "DELETE FROM {0}events",
				"INSERT INTO {0}call_logs VALUES " + string.Join(", ", rows),
				"INSERT INTO {0}events VALUES ('Q1', 'Promotion', '" + Time(Start.AddDays(3)) + "', 1, NULL)");
			return new CallLogsAdapterSettings(CallCenterTables.ConnectionString(type), "l3c_=" + prefix + ";");
		}
	}
}
