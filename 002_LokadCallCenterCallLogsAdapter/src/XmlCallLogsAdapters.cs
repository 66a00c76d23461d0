/*
 * Defines call-log adapters entirely by XML. A serializable definition holds the database kind, an
 * optional partner id and the SQL command objects. The adapter turns these into a
 * provider-specific connection and exposes the commands to its SQL base class. Availability flags
 * depend on whether a command is present with non-empty text. PreProcessSqlCommand, overridden for
 * the base class, substitutes values from the connection option into command text.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace Lokad.CallCenter.CallLogsAdapter
{
    /// <summary>
    /// XmlSerializer maps this class to a CallLogsAdapterDefinition root element. Only public
    /// read/write properties round-trip, so IsConnectionOptionRequired is derived on read and never
    /// written.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "CallLogsAdapterDefinition")]
    public class XmlCallLogsAdapterDefinition: ICallLogsAdapterDefinition
    {
        public string DisplayName { get; set; }
        public string AdapterDescription { get; set; }
        public string ConnectionStringHelp { get; set; }

        public bool IsConnectionOptionRequired
        {
            get { return !string.IsNullOrEmpty(ConnectionOptionHelp); }
        }

        public string ConnectionOptionHelp { get; set; }

        /// <summary>
        /// Default kept when the XML has no SuggestedPageSize element, since the serializer leaves
        /// members it does not find untouched.
        /// </summary>
        private int suggestedPageSize = 10000;
        public int SuggestedPageSize
        {
            get { return suggestedPageSize; }
            set { suggestedPageSize = value; }
        }

        /// <summary>
        /// Written as a Version attribute that always reads 1.0. The setter lets the serializer
        /// handle the property but keeps nothing it is given.
        /// </summary>
        [XmlAttribute("Version")]
        public string Version
        {
            get { return "1.0"; }
            set { value.GetHashCode(); }
        }

        public DatabaseType DatabaseType { get; set; }

        /// <summary>
        /// Copied into the adapter's PartnerId by the XmlCallLogsAdapter constructor.
        /// </summary>
        public long? PartnerId { get; set; }

        public SelectQueueNamesCommand SelectQueueNamesCommand { get; set; }

        public SelectQueueCallLogsCommand SelectQueueCallLogsCommand { get; set; }

        public SelectQueueAgentLogsCommand SelectQueueAgentLogsCommand { get; set; }

        public ExportQueueAgentsCommand ExportQueueAgentsCommand { get; set; }


        public SelectEventsCommand SelectEventsCommand { get; set; }

    }

    [Serializable]
    public class XmlCallLogsAdapter : SqlCallLogsAdapterBase
    {
        /// <summary>
        /// Requires both arguments; the definition is stored through the typed Definition property
        /// and supplies the partner id.
        /// </summary>
        public XmlCallLogsAdapter(XmlCallLogsAdapterDefinition definition, CallLogsAdapterSettings settings)
        {
            Enforce.Arguments(() => definition, () => settings);

            this.Definition = definition;
            this.Settings = settings;
            PartnerId = definition.PartnerId;
        }

        /// <summary>
        /// Hides the base Definition with the XML type. The getter's cast holds because the
        /// constructor stores an XmlCallLogsAdapterDefinition.
        /// </summary>
        public XmlCallLogsAdapterDefinition Definition
        {
            get { return (XmlCallLogsAdapterDefinition)base.Definition; }
            set { base.Definition = value; }
        }

        /// <summary>
        /// Creates a new connection for the configured database kind from the connection string on
        /// every call; the connection is not opened here. An enum value outside the seven listed
        /// kinds raises NotSupportedException.
        /// </summary>
        public override System.Data.IDbConnection GetDbConnection()
        {
            IDbConnection conn;

            switch (Definition.DatabaseType)
            {
                case DatabaseType.MySQL:
                    conn = new MySql.Data.MySqlClient.MySqlConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.MSSQL:
                    conn = new System.Data.SqlClient.SqlConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.OleDb:
                    conn = new System.Data.OleDb.OleDbConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.Odbc:
                    conn = new System.Data.Odbc.OdbcConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.Oracle:
                    conn = new System.Data.OracleClient.OracleConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.Firebird:
                    conn = new FirebirdSql.Data.FirebirdClient.FbConnection(Settings.ConnectionString);
                    break;
                case DatabaseType.PostgreSQL:
                    conn = new Npgsql.NpgsqlConnection(Settings.ConnectionString);
                    break;
                default: throw new NotSupportedException("Database type not supported: " + Definition.DatabaseType);
            }

            return conn;
        }

        public override SelectQueueNamesCommand SelectQueueNamesCommand
        {
            get { return Definition.SelectQueueNamesCommand; }
        }

        public override SelectQueueCallLogsCommand SelectQueueCallLogsCommand
        {
            get { return Definition.SelectQueueCallLogsCommand; }
        }

        public override bool IsQueueCallLogsPagingNotSupported { get { return Definition.SelectQueueCallLogsCommand.IsPagingNotSupported; } }

        /// <summary>
        /// Agent logs count as available only when the command exists and its text is non-empty;
        /// export and events use the same test.
        /// </summary>
        public override bool IsQueueAgentLogAvailable { get { return Definition.SelectQueueAgentLogsCommand != null && !string.IsNullOrEmpty(Definition.SelectQueueAgentLogsCommand.CommandText); } }

        public override SelectQueueAgentLogsCommand SelectQueueAgentLogsCommand
        {
            get { return Definition.SelectQueueAgentLogsCommand; }
        }

        public override bool IsQueueAgentLogsPagingNotSupported { get { return Definition.SelectQueueAgentLogsCommand.IsPagingNotSupported; } }

        public override bool IsExportQueueAgentsAvailable { get { return Definition.ExportQueueAgentsCommand != null && !string.IsNullOrEmpty(Definition.ExportQueueAgentsCommand.CommandText); } }

        public override ExportQueueAgentsCommand ExportQueueAgentsCommand
        {
            get { return Definition.ExportQueueAgentsCommand; }
        }

        public override bool IsTestConnectionSupported { get { return !(null == this.SelectOneCommand); } }

        /// <summary>
        /// Builds a probe query for the three kinds with known syntax; Oracle needs FROM DUAL
        /// because its SELECT requires a table. Any other kind gets null, which turns
        /// IsTestConnectionSupported off.
        /// </summary>
        public override SelectOneCommand SelectOneCommand
        {
            get {
                switch (Definition.DatabaseType)
                {
                    case DatabaseType.MSSQL: return new SelectOneCommand("SELECT 1");
                    case DatabaseType.MySQL: return new SelectOneCommand("SELECT 1");
                    case DatabaseType.Oracle: return new SelectOneCommand("SELECT 1 FROM DUAL");
                    
                    default: return null;
                }
            }
        }


        /// <summary>
        /// Treats the connection option as key=value pairs separated by semicolons. Every exact,
        /// case-sensitive occurrence of each key in the command is replaced by its value, with
        /// single quotes doubled. Example: option :site=North'Side turns WHERE s = ':site' into
        /// WHERE s = 'North''Side'. Pairs without exactly one '=' are skipped. Pairs apply in
        /// order, so a later key also matches text inserted by an earlier value.
        /// </summary>
        protected override string PreProcessSqlCommand(string command)
        {
            if (string.IsNullOrEmpty(Settings.ConnectionOption))
            {
                return command;
            }

            var sb = new System.Text.StringBuilder(command);
            var conOption = Settings.ConnectionOption;

            foreach (var keyValue in conOption.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var keyAndValue = keyValue.Split('=');
                if (keyAndValue.Length == 2)
                {
                    sb.Replace(keyAndValue[0], keyAndValue[1].Replace("'", "''"));
                }
            }

            return sb.ToString();
        }

        public override SelectEventsCommand SelectEventsCommand
        {
            get { return Definition.SelectEventsCommand; }
        }

        public override bool IsEventsAvailable
        {
            get
            {
                var cmd = Definition.SelectEventsCommand;
                return null != cmd && !string.IsNullOrEmpty(cmd.CommandText);
            }
        }

        public override bool IsEventPagingNotSupported
        {
            get { return Definition.SelectEventsCommand.IsPagingNotSupported; }
        }
    }
}
