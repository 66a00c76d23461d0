/*
 * Seeds the prefixed sku, order and event tables for the calculator tests through the shipped XML
 * definitions, which are found next to the test assembly. Create drops the tables and refills them
 * with three SKUs and daily orders counted back from Start. Execute and Scalar open the connection
 * of an adapter built with Settings, and put the prefix into "{0}" themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Lokad.SafetyStock;

namespace Lokad.Tests.SafetyStock
{
	/// <summary>
	/// The inventory tables of the shipped adapter definitions (011 Adapters\*.xml), made in MariaDB or
	/// PostgreSQL under the prefix "sscalc_" (the connection option "lssc_=sscalc_;" puts it in their SQL):
	/// three SKUs, with daily orders over the last 24 months for two of them (more than one page of 1000).
	/// </summary>
	static class SkuTables
	{
		public const string Prefix = "sscalc_";

		public static InventoryAdapterSettings Settings(DatabaseType type)
		{
			return new InventoryAdapterSettings(type == DatabaseType.MySQL
				? "Server=127.0.0.1;Port=3306;Database=lokad;Uid=lokad;Pwd=lokad"
				: "Host=127.0.0.1;Database=lokad;Username=lokad;Password=lokad", "lssc_=" + Prefix + ";");
		}

		public static XmlInventoryAdapterFactory Factory(DatabaseType type)
		{
			return new XmlInventoryAdapterFactory
				{
					DefinitionFilePath = Path.Combine(Path.GetDirectoryName(new Uri(typeof (SkuTables).Assembly.CodeBase).LocalPath), "Adapters",
						type == DatabaseType.MySQL ? "MySqlInventoryAdapter.xml" : "PostgreSqlInventoryAdapter.xml"),
					UniqueIdentifier = type == DatabaseType.MySQL ? "mysql" : "postgresql"
				};
		}

		/// <summary>
		/// The day of the first order: the first day of the month 24 months back.
		/// </summary>
		public static readonly DateTime Start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-24);

		public static void Create(DatabaseType type)
		{
			// Start is fixed when the class is first used, so the promo event of B-2 always begins
			// 20 months after it and is known one month earlier.
			var statements = new List<string>
				{
					"DROP TABLE IF EXISTS {0}skus", "DROP TABLE IF EXISTS {0}orders", "DROP TABLE IF EXISTS {0}events",
					"CREATE TABLE {0}skus (sku_id varchar(40) PRIMARY KEY, sku_name varchar(100), product_name varchar(100), stock_on_hand numeric(8,2), " +
						"supplier varchar(100), lead_time_days int, service_level double precision, reorder_point double precision, tags varchar(200))",
					"CREATE TABLE {0}orders (sku_id varchar(40), order_date date, quantity numeric(8,2))",
					"CREATE TABLE {0}events (sku_id varchar(40), event_name varchar(100), starts date, duration_days int, known_since date)",
					"INSERT INTO {0}skus VALUES ('A-1', 'Hammer', 'Claw hammer', 40, 'Acme', 14, 0.95, NULL, 'tools'), " +
						"('B-2', 'Drill', 'Cordless drill', 6, 'Bosch', 30, 0.9, NULL, 'power tools'), ('C-3', 'Glue', NULL, NULL, NULL, NULL, NULL, NULL, NULL)",
					"INSERT INTO {0}events VALUES ('B-2', 'promo', '" + Day(Start.AddMonths(20)) + "', 7, '" + Day(Start.AddMonths(19)) + "')"
				};
			var rows = new List<string>();
			// The end is exclusive. Start plus 24 months is the first day of the current month, so
			// no order falls in the current month.
			for (var day = Start; day < Start.AddMonths(24); day = day.AddDays(1))
			{
				// A-1 orders 1 + day % 3, so day 1 gives 2, day 2 gives 3 and day 3 gives 1.
				rows.Add("('A-1', '" + Day(day) + "', " + (1 + day.Day % 3) + ")");
				// B-2 gets a row every day, with 2 on Mondays and 0 otherwise.
				rows.Add("('B-2', '" + Day(day) + "', " + (day.DayOfWeek == DayOfWeek.Monday ? 2 : 0) + ")");
			}
			// 500 rows per INSERT, so 1462 rows make three statements of 500, 500 and 462.
			for (int i = 0; i < rows.Count; i += 500)
				statements.Add("INSERT INTO {0}orders VALUES " + string.Join(", ", rows.Skip(i).Take(500).ToArray()));
			Execute(type, statements.ToArray());
		}

		static string Day(DateTime day)
		{
			// The invariant culture keeps the current culture's calendar from changing the digits
			// of the date.
			return day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public static void Execute(DatabaseType type, params string[] statements)
		{
			using (var connection = ((XmlInventoryAdapter) Factory(type).GetInventoryAdapter(Settings(type))).GetDbConnection())
			{
				connection.Open();
				foreach (var statement in statements)
				{
					var command = connection.CreateCommand();
					// Every "{0}" becomes "sscalc_".
					command.CommandText = statement.Replace("{0}", Prefix);
					command.ExecuteNonQuery();
				}
			}
		}

		public static object Scalar(DatabaseType type, string sql)
		{
			using (var connection = ((XmlInventoryAdapter) Factory(type).GetInventoryAdapter(Settings(type))).GetDbConnection())
			{
				connection.Open();
				var command = connection.CreateCommand();
				command.CommandText = sql.Replace("{0}", Prefix);
				// Returns the first column of the first row.
				return command.ExecuteScalar();
			}
		}
	}
}
