/*
 * Configures SqlInventoryAdapterBase from an XmlInventoryAdapterDefinition and
 * InventoryAdapterSettings. The definition selects the database provider and supplies each SQL
 * command, while the settings supply the connection string and optional text substitutions. Each
 * availability flag is true exactly when the matching command in the definition is non-null, so
 * the base class's guards follow whatever the definition contains.
 */
using System;
using System.Data;
using System.Text;
using System.Xml.Serialization;

namespace Lokad.SafetyStock
{
	[Serializable]
	public class XmlInventoryAdapter : SqlInventoryAdapterBase
	{
		/// <summary>
		/// Initialize a new instance
		/// </summary>
		public XmlInventoryAdapter(XmlInventoryAdapterDefinition definition, InventoryAdapterSettings settings)
		{
			Definition = definition;
			Settings = settings;
			// PartnerId is copied from the definition once here and is not updated if Definition
			// is later replaced.
			PartnerId = definition.PartnerId;
		}

		public XmlInventoryAdapterDefinition Definition
		{
			// This gives a typed view of the base Definition. If the base holds another definition
			// type, the cast throws InvalidCastException.
			get { return (XmlInventoryAdapterDefinition) base.Definition; }
			set { base.Definition = value; }
		}

		public override IDbConnection GetDbConnection()
		{
			IDbConnection result;
			// Each call returns a new, unopened connection for the configured provider, and the
			// base class opens and disposes it. An unlisted DatabaseType throws
			// NotSupportedException.
			switch(Definition.DatabaseType)
			{
				case DatabaseType.MySQL:
				    result = new MySql.Data.MySqlClient.MySqlConnection(Settings.ConnectionString);
					break;
				case DatabaseType.MSSQL:
					result = new System.Data.SqlClient.SqlConnection(Settings.ConnectionString);
				    break;
				case DatabaseType.OleDb:
					result = new System.Data.OleDb.OleDbConnection(Settings.ConnectionString);
				    break;
				case DatabaseType.Odbc:
					result = new System.Data.Odbc.OdbcConnection(Settings.ConnectionString);
				    break;
				case DatabaseType.Oracle:
					result = new System.Data.OracleClient.OracleConnection(Settings.ConnectionString);
				    break;
				case DatabaseType.Firebird:
                    result = new FirebirdSql.Data.FirebirdClient.FbConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.PostgreSQL:
                    result = new Npgsql.NpgsqlConnection(Settings.ConnectionString);
                    break;
                default:
					throw new NotSupportedException("Database type not supported: " + Definition.DatabaseType);
			}
			return result;
		}

		public override SelectSkuNamesCommand SelectSkuNamesCommand
		{
			get { return Definition.SelectSkuNamesCommand; }
		}

		public override SelectOrdersCommand SelectOrdersCommand
		{
			get { return Definition.SelectOrdersCommand; }
		}

		public override bool IsOrdersPagingNotSupported
		{
			// This reads the flag from the orders command directly, so the definition must contain
			// a SelectOrdersCommand. The same holds for the tag and event paging flags below.
			get { return Definition.SelectOrdersCommand.IsOrdersPagingNotSupported; }
		}

		public override bool IsStockOnHandAvailable
		{
			get { return !(null == Definition.SelectStocksOnHandCommand); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available stocks on hand
		/// </summary>
		public override SelectStocksOnHandCommand SelectStockOnHandCommand
		{
			get { return Definition.SelectStocksOnHandCommand; }
		}

		public override bool IsSupplierAvailable
		{
			get { return !(null == Definition.SelectSuppliersCommand); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available suppliers
		/// </summary>
		public override SelectSuppliersCommand SelectSuppliersCommand
		{
			get { return Definition.SelectSuppliersCommand; }
		}

		public override bool IsProductNameAvailable
		{
			get { return !(null == Definition.SelectProductNamesCommand); }
		}

		public override SelectProductNamesCommand SelectProductNamesCommand
		{
			get { return Definition.SelectProductNamesCommand; }
		}

		public override bool IsTagsAvailable
		{
			get { return !(null == Definition.SelectTagsCommand); }
		}

		public override SelectTagsCommand SelectTagsCommand
		{
			get { return Definition.SelectTagsCommand; }
		}

		public override bool IsTagsPagingNotSupported
		{
			get { return Definition.SelectTagsCommand.IsTagsPagingNotSupported; }
		}

		public override bool IsEventsAvailable
		{
			get { return !(null == Definition.SelectEventsCommand); }
		}

		public override SelectEventsCommand SelectEventsCommand
		{
			get { return Definition.SelectEventsCommand; }
		}

		public override bool IsEventPagingNotSupported
		{
			get { return Definition.SelectEventsCommand.IsEventsPagingNotSupported; }
		}

		public override bool IsLeadTimeAvailable
		{
			get { return !(null == Definition.SelectLeadTimesCommand); }
		}

		public override SelectLeadTimesCommand SelectLeadTimesCommand
		{
			get { return Definition.SelectLeadTimesCommand; }
		}

		public override bool IsServiceLevelAvailable
		{
			get { return !(null == Definition.SelectServiceLevelsCommand); }
		}

		public override SelectServiceLevelsCommand SelectServiceLevelsCommand
		{
			get { return Definition.SelectServiceLevelsCommand; }
		}


		public override bool IsReorderPointWritable
		{
			get { return !(null == Definition.UpdateReorderPointsCommand); }
		}

		public override UpdateReorderPointsCommand UpdateReorderPointsCommand
		{
			get { return Definition.UpdateReorderPointsCommand; }
		}

		public override bool IsSelectOneAvailable
		{
			// This depends only on DatabaseType. MSSQL, MySQL and Oracle get a test query, and
			// every other provider gets null, which makes SelectOne throw NotSupportedException.
			get { return !(null == SelectOneCommand); }
		}

		public override SelectOneCommand SelectOneCommand
		{
			get
			{
				// Oracle needs FROM DUAL because its SELECT requires a table, while the other two
				// accept a bare SELECT 1. A new command object is built on each access.
				switch(Definition.DatabaseType)
				{
					case DatabaseType.MSSQL:
						return new SelectOneCommand("SELECT 1");
					case DatabaseType.MySQL:
						return new SelectOneCommand("SELECT 1");
					case DatabaseType.Oracle:
						return new SelectOneCommand("SELECT 1 FROM DUAL");
					default:
						return null;
				}
			}
		}

		protected override string PreProcessSqlCommand(string command)
		{
			// ConnectionOption holds pairs of the form name=value separated by semicolons, and
			// each occurrence of a name in the SQL is replaced by its value.
			if (string.IsNullOrEmpty(Settings.ConnectionOption))
			{
				return command;
			}

			var cmdBuilder = new StringBuilder(command);
			var options = Settings.ConnectionOption;
			foreach (var option in options.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries))
			{
				var pv = option.Split(new[] {'='});
				// A pair is used only when it splits into exactly two parts, so "a=b=c" is
				// ignored.
				if (pv.Length == 2)
				{
					// Single quotes in the value are doubled before substitution. For example,
					// "@shop=Main'St" turns '@shop' into 'Main''St'. Pairs are applied in order,
					// so later pairs see the text already rewritten by earlier ones.
					cmdBuilder.Replace(pv[0], pv[1].Replace("'", "''"));
				}
			}
			return cmdBuilder.ToString();
		}
	}
}
