/*
 * Creates and queries the sku, order and event tables that the XML adapter definitions read, in
 * MySQL or PostgreSQL, with a table-name prefix. Adapter loads the definition file from the
 * Adapters folder beside the test binaries. It hands the prefix to the definitions through the
 * connection option "lssc_=prefix;". Create drops and refills the three tables. Execute and Scalar
 * borrow the connection of an adapter built with an empty prefix, and put the prefix into "{0}"
 * themselves.
 */
using System;
using System.IO;
using Lokad.SafetyStock;

namespace Lokad.Tests.InventoryAdapter
{
	/// <summary>
	/// The inventory tables the shipped adapter definitions (011 Adapters\*.xml) read, made in MariaDB or
	/// PostgreSQL under a prefix of the test area's own ("{0}" in the statements), which the connection option
	/// "lssc_=prefix;" puts in the definitions' SQL.
	/// </summary>
	static class InventoryTables
	{
		/// <summary>
		/// Any type other than MySQL gets the PostgreSQL connection string.
		/// </summary>
		public static string ConnectionString(DatabaseType type)
		{
			return type == DatabaseType.MySQL
				? "Server=127.0.0.1;Port=3306;Database=lokad;Uid=lokad;Pwd=lokad"
				: "Host=127.0.0.1;Database=lokad;Username=lokad;Password=lokad";
		}

		public static string DefinitionPath(DatabaseType type)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Adapters",
				type == DatabaseType.MySQL ? "MySqlInventoryAdapter.xml" : "PostgreSqlInventoryAdapter.xml");
		}

		public static XmlInventoryAdapter Adapter(DatabaseType type, string prefix)
		{
			var factory = new XmlInventoryAdapterFactory {DefinitionFilePath = DefinitionPath(type)};
			// The cast exposes GetDbConnection, which Execute and Scalar need.
			return (XmlInventoryAdapter) factory.GetInventoryAdapter(
				new InventoryAdapterSettings(ConnectionString(type), "lssc_=" + prefix + ";"));
		}

		public static void Create(DatabaseType type, string prefix)
		{
			// The tables are dropped first so every run starts from the same rows. The rows feed
			// edge cases: B-200 has negative stock, a zero lead time and service level 1.5, and
			// C-300 is NULL apart from its name. Orders dated 2008-12-31 and 2010-02-01 sit
			// outside a 2009 range.
			Execute(type, prefix,
				"DROP TABLE IF EXISTS {0}skus", "DROP TABLE IF EXISTS {0}orders", "DROP TABLE IF EXISTS {0}events",
				"CREATE TABLE {0}skus (sku_id varchar(40) PRIMARY KEY, sku_name varchar(100), product_name varchar(100), stock_on_hand numeric(8,2), " +
					"supplier varchar(100), lead_time_days int, service_level double precision, reorder_point double precision, tags varchar(200))",
				"CREATE TABLE {0}orders (sku_id varchar(40), order_date date, quantity numeric(8,2))",
				"CREATE TABLE {0}events (sku_id varchar(40), event_name varchar(100), starts date, duration_days int, known_since date)",
				"INSERT INTO {0}skus VALUES ('B-200', 'Gadget', 'Red gadget', -3, 'Globex', 0, 1.5, NULL, 'red'), " +
					"('A-100', 'Widget', 'Blue widget', 12, 'Acme', 7, 0.95, NULL, 'blue small'), ('C-300', 'Gizmo', NULL, NULL, NULL, NULL, NULL, NULL, NULL)",
				"INSERT INTO {0}orders VALUES ('A-100', '2009-01-05', 3), ('A-100', '2009-02-10', 5), ('B-200', '2009-01-20', 7.5), " +
					"('A-100', '2009-03-15', 2), ('C-300', '2010-02-01', 9), ('A-100', '2008-12-31', 4)",
				"INSERT INTO {0}events VALUES ('B-200', 'fair', '2009-06-10', 3, '2009-05-01'), ('A-100', 'promo', '2009-05-01', 7, '2009-04-01')");
		}

		public static void Execute(DatabaseType type, string prefix, params string[] statements)
		{
			// The prefix given to the adapter here is empty because only the definitions' own SQL
			// uses it; these statements carry their own "{0}".
			using (var connection = Adapter(type, "").GetDbConnection())
			{
				connection.Open();
				// The statements run in order on one connection with no transaction, so a failing
				// statement leaves the earlier ones applied.
				foreach (var statement in statements)
				{
					var command = connection.CreateCommand();
					// Every "{0}" becomes the prefix, so "DROP TABLE IF EXISTS {0}skus" with
					// "iatest_" runs as "DROP TABLE IF EXISTS iatest_skus".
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
				// Returns the first column of the first row, such as the reorder point of one SKU.
				return command.ExecuteScalar();
			}
		}
	}
}
