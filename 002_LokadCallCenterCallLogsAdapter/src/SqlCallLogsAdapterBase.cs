using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Text;
using Lokad.Client;
using Lokad.Client.Events;

namespace Lokad.CallCenter.CallLogsAdapter
{
    /// <summary>
    /// Base for sql call logs.
    /// </summary>
    [Serializable]
    public abstract class SqlCallLogsAdapterBase : CallLogsAdapterBase
    {
        /// <summary>
        /// Applied as CommandTimeout, which IDbCommand measures in seconds, so queue and agent
        /// queries may run for five minutes; the event, export and test commands do not set it and
        /// keep the provider default.
        /// </summary>
        private const int SqlCommandTimeout = 300;

        #region Queue

        /// <summary>
        /// Provides all queue names.
        /// </summary>
        /// <returns>List of queue names.</returns>
        public override QueueName[] GetQueueNames()
        {
            // The using block disposes the connection on every exit, including the rethrow in the
            // catch and the return from inside the block.
            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandTimeout = SqlCommandTimeout;
                // Column 0 must hold the queue identifier and column 1 the display name; no
                // parameters are bound for this command.
                command.CommandText = PreProcessSqlCommand(SelectQueueNamesCommand.CommandText);

                var queues = new List<QueueName>();

                connection.Open();
                try
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A row with a null in either column is dropped without notice, so the
                            // result can hold fewer entries than the query returned rows.
                            if(!(DBNull.Value == reader[0] || DBNull.Value == reader[1]))
                            {
                                // Only the identifier is stripped of forbidden characters; the
                                // name is kept as read, after ToString turns a numeric column into
                                // invariant-culture text.
                                queues.Add(new QueueName(CleanForbiddenChars(ToString(reader, 0)), ToString(reader, 1)));    
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Analyze(ex);
                    // The bare throw keeps the original stack trace after ExceptionAnalysis has
                    // seen the exception.
                    throw;
                }

                // ToArray gives an empty array, not null, when no row qualifies.
                return queues.ToArray();
            }
        }

        /// <summary>
        /// Retrieves information logs.
        /// </summary>
        /// <param name="start">Start date, inclusive.</param>
        /// <param name="end">End date, exclusive.</param>
        /// <param name="index">0-based page index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>Array of <see cref="QueueCallLog"/></returns>
        public override QueueCallLog[] GetQueueCallLogs(int index, int pageSize, DateTime start, DateTime end)
        {
            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandTimeout = SqlCommandTimeout;
                command.CommandText = PreProcessSqlCommand(SelectQueueCallLogsCommand.CommandText);

                // setting index value
                IDbDataParameter indexParam = command.CreateParameter();
                indexParam.ParameterName = SelectQueueCallLogsCommand.IndexParamName;
                indexParam.Value = index;

                // page size
                IDbDataParameter pageSizeParam = command.CreateParameter();
                pageSizeParam.ParameterName = SelectQueueCallLogsCommand.PageSizeParamName;
                pageSizeParam.Value = pageSize;

                // start
                IDbDataParameter startParam = command.CreateParameter();
                startParam.ParameterName = SelectQueueCallLogsCommand.StartDateParamName;
                // Date drops the time of day, so a start of 14:30 on a given day is sent as
                // midnight of that day; the end below is truncated the same way.
                startParam.Value = start.Date;

                // end
                IDbDataParameter endParam = command.CreateParameter();
                endParam.ParameterName = SelectQueueCallLogsCommand.EndDateParamName;
                endParam.Value = end.Date;

                // Parameters are added as index, page size, start, end; a provider that binds by
                // position, as OleDb does with question-mark placeholders, needs the query text to
                // use them in that order.
                command.Parameters.Add(indexParam);
                command.Parameters.Add(pageSizeParam);
                command.Parameters.Add(startParam);
                command.Parameters.Add(endParam);

                var queueCalls = new List<QueueCallLog>();

                connection.Open();
                try
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns 0 to 2 are the queue identifier, the call time and the call
                            // count; a null in any of them skips the row.
                            if (!(DBNull.Value == reader[0] || DBNull.Value == reader[1] || DBNull.Value == reader[2]))
                            {
                                var info = new QueueCallLog(CleanForbiddenChars(ToString(reader, 0)), ToDateTime(reader, 1), ToDouble(reader, 2));
                                queueCalls.Add(info);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Analyze(ex);
                    throw;
                }

                return queueCalls.ToArray();
            }
        }

        /// <summary>
        /// Retrieves information logs.
        /// </summary>
        /// <returns>Array of <see cref="QueueCallLog"/></returns>
        public override QueueCallLog[] GetQueueCallLogs()
        {
            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandTimeout = SqlCommandTimeout;
                // Uses the same command text as the paged overload but binds no parameters, so the
                // text is executed exactly as PreProcessSqlCommand returns it.
                command.CommandText = PreProcessSqlCommand(SelectQueueCallLogsCommand.CommandText);

                var queueCalls = new List<QueueCallLog>();
                connection.Open();
                try
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!(DBNull.Value == reader[0] || DBNull.Value == reader[1] || DBNull.Value == reader[2]))
                            {
                                var info = new QueueCallLog(CleanForbiddenChars(ToString(reader, 0)), ToDateTime(reader, 1), ToDouble(reader, 2));
                                queueCalls.Add(info);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Analyze(ex);
                    throw;
                }

                return queueCalls.ToArray();
            }
        }

        /// <summary>
        /// Retrieves agent logs.
        /// </summary>
        /// <param name="start">Start date, inclusive.</param>
        /// <param name="end">End date, exclusive.</param>
        /// <param name="index">0-based page index.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns>Array of <see cref="QueueAgentLog"/></returns>
        public override QueueAgentLog[] GetQueueAgentLogs(int index, int pageSize, DateTime start, DateTime end)
        {
            // Checked before a connection is opened and before SelectQueueAgentLogsCommand is
            // read, since that property's default getter throws.
            if (!IsQueueAgentLogAvailable)
            {
                throw new NotSupportedException("Retrieving agent logs is not supported.");
            }

            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandTimeout = SqlCommandTimeout;
                command.CommandText = PreProcessSqlCommand(SelectQueueAgentLogsCommand.CommandText);

                // setting index value
                IDbDataParameter indexParam = command.CreateParameter();
                indexParam.ParameterName = SelectQueueAgentLogsCommand.IndexParamName;
                indexParam.Value = index;

                // page size
                IDbDataParameter pageSizeParam = command.CreateParameter();
                pageSizeParam.ParameterName = SelectQueueAgentLogsCommand.PageSizeParamName;
                pageSizeParam.Value = pageSize;

                // start
                IDbDataParameter startParam = command.CreateParameter();
                startParam.ParameterName = SelectQueueAgentLogsCommand.StartDateParamName;
                startParam.Value = start.Date;

                // end
                IDbDataParameter endParam = command.CreateParameter();
                endParam.ParameterName = SelectQueueAgentLogsCommand.EndDateParamName;
                endParam.Value = end.Date;

                command.Parameters.Add(indexParam);
                command.Parameters.Add(pageSizeParam);
                command.Parameters.Add(startParam);
                command.Parameters.Add(endParam);

                var queueAgents = new List<QueueAgentLog>();

                connection.Open();
                try
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!(DBNull.Value == reader[0] || DBNull.Value == reader[1] || DBNull.Value == reader[2]))
                            {
                                // Column 2 becomes the agent count as a double; it stays
                                // fractional here and is only rounded up when exported.
                                var info = new QueueAgentLog(CleanForbiddenChars(ToString(reader, 0)), ToDateTime(reader, 1),
                                                             ToDouble(reader, 2));
                                queueAgents.Add(info);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Analyze(ex);
                    throw;
                }

                return queueAgents.ToArray();
            }
        }

        /// <summary>
        /// Retrieves agent logs.
        /// </summary>
        /// <returns>Array of <see cref="QueueAgentLog"/></returns>
        public override QueueAgentLog[] GetQueueAgentLogs()
        {
            if (!IsQueueAgentLogAvailable)
            {
                throw new NotSupportedException("Retrieving agent logs is not supported.");
            }

            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandTimeout = SqlCommandTimeout;
                command.CommandText = PreProcessSqlCommand(SelectQueueAgentLogsCommand.CommandText);

                var queueAgents = new List<QueueAgentLog>();

                connection.Open();
                try
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!(DBNull.Value == reader[0] || DBNull.Value == reader[1] || DBNull.Value == reader[2]))
                            {
                                var info = new QueueAgentLog(CleanForbiddenChars(ToString(reader, 0)), ToDateTime(reader, 1),
                                                             ToDouble(reader, 2));
                                queueAgents.Add(info);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Analyze(ex);
                    throw;
                }

                return queueAgents.ToArray();
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Returns all events.
        /// </summary>
        /// <returns>Array of <see cref="QueueEvent"/></returns>
        public override QueueEvent[] GetEvents(int index, int pageSize, DateTime start, DateTime end)
        {
            // IsEventPagingNotSupported enables exactly one of the two GetEvents overloads: this
            // one when it is false, the parameterless one when it is true.
            if (IsEventPagingNotSupported)
            {
                throw new NotSupportedException("Paged data retrieval is not supported.");
            }

            // Caps the page size at half of int.MaxValue: a request for 2147483647 rows is sent as
            // 1073741823, while smaller values pass unchanged.
            if (pageSize > int.MaxValue/2)
            {
                pageSize = int.MaxValue/2;
            }

            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandText = PreProcessSqlCommand(SelectEventsCommand.CommandText);

                // setting index value
                IDbDataParameter indexParam = command.CreateParameter();
                indexParam.ParameterName = SelectEventsCommand.IndexParamName;
                indexParam.Value = index;

                // page size
                IDbDataParameter pageSizeParam = command.CreateParameter();
                pageSizeParam.ParameterName = SelectEventsCommand.PageSizeParamName;
                pageSizeParam.Value = pageSize;

                // start
                IDbDataParameter startParam = command.CreateParameter();
                startParam.ParameterName = SelectEventsCommand.StartDateParamName;
                startParam.Value = start.Date;

                // end
                IDbDataParameter endParam = command.CreateParameter();
                endParam.ParameterName = SelectEventsCommand.EndDateParamName;
                endParam.Value = end.Date;

                command.Parameters.Add(indexParam);
                command.Parameters.Add(pageSizeParam);
                command.Parameters.Add(startParam);
                command.Parameters.Add(endParam);

                connection.Open();

                // The connection is opened just above and LoadEvents runs on it; the using block
                // disposes it once LoadEvents has returned or thrown.
                return LoadEvents(command);
            }
        }

        /// <summary>
        /// Returns all events.
        /// </summary>
        /// <returns>Array of <see cref="QueueEvent"/></returns>
        public override QueueEvent[] GetEvents()
        {
            if (!IsEventPagingNotSupported)
            {
                throw new NotSupportedException("Use paged data retrieval instead.");
            }
            using (IDbConnection connection = GetDbConnection())
            {
                IDbCommand command = connection.CreateCommand();
                command.CommandText = PreProcessSqlCommand(SelectEventsCommand.CommandText);
                connection.Open();

                return LoadEvents(command);
            }
        }

        /// <summary>
        /// Expects the command's connection to be open already; it executes the reader, builds one
        /// QueueEvent per usable row and returns them sorted.
        /// </summary>
        private static QueueEvent[] LoadEvents(IDbCommand command)
        {
            var queueEvents = new List<QueueEvent>();
            try
            {
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!(DBNull.Value == reader[0] || DBNull.Value == reader[1]))
                        {
                            // Passes column 2 as a DateTime, the cleaned column 1 text, column 3
                            // as a double, column 4 as a DateTime and an empty string array, in
                            // that constructor order.
                            var eventModel = new EventModel(ToDateTime(reader, 2), CleanForbiddenChars(ToString(reader, 1)),
                                                            ToDouble(reader, 3), ToDateTime(reader, 4), new string[0]);
                            var queueEvent = new QueueEvent(CleanForbiddenChars(ToString(reader, 0)), eventModel);

                            queueEvents.Add(queueEvent);
                        }
                    }
                }
                // Sort uses QueueEvent's default comparison, so the order comes from that type and
                // not from the query; it sits inside the try, so a comparison failure is analyzed
                // like a read failure.
                queueEvents.Sort();
            }
            catch (Exception ex)
            {
                Analyze(ex);
                throw;
            }

            return queueEvents.ToArray();
        }
        #endregion

        #region Export

        /// <summary>
        /// Used to export agent levels to a database.
        /// </summary>
        /// <param name="agents">Agent levels to export.</param>
        public override void ExportQueueAgents(QueueAgentLog[] agents)
        {
            // Checked before the argument and before ExportQueueAgentsCommand is read, whose
            // default getter throws.
            if (!IsExportQueueAgentsAvailable) throw new NotSupportedException("Exporting staff levels is not supported.");

            // The agents argument is validated through Enforce.Argument before any connection is
            // opened.
            Enforce.Argument(() => agents);

            using (IDbConnection connection = GetDbConnection())
            {
                connection.Open();
                // All rows are written in one transaction on this connection, and the single
                // command is enlisted in it so every statement belongs to that transaction.
                IDbTransaction transaction = connection.BeginTransaction();
                IDbCommand command = connection.CreateCommand();
                command.Transaction = transaction;
                command.CommandText = PreProcessSqlCommand(ExportQueueAgentsCommand.CommandText);

                // The three parameters are created once with fixed types; only their values change
                // for each row.
                IDbDataParameter queueParam = command.CreateParameter();
                queueParam.Direction = ParameterDirection.Input;
                queueParam.DbType = DbType.String;
                queueParam.ParameterName = ExportQueueAgentsCommand.QueueParamName;
                IDbDataParameter timeParam = command.CreateParameter();
                timeParam.Direction = ParameterDirection.Input;
                // The time parameter's type is set through SetParameterToDateTime, so OleDb
                // connections get OleDbType.Date.
                SetParameterToDateTime(timeParam);
                timeParam.ParameterName = ExportQueueAgentsCommand.TimeParamName;
                IDbDataParameter agentCountParam = command.CreateParameter();
                agentCountParam.Direction = ParameterDirection.Input;
                agentCountParam.DbType = DbType.Int32;
                agentCountParam.ParameterName = ExportQueueAgentsCommand.AgentCountParamName;

                foreach (QueueAgentLog agentLevel in agents)
                {
                    queueParam.Value = agentLevel.Identifier;
                    timeParam.Value = agentLevel.CallTime;
                    // Fractional agent counts are rounded up: 2.1 becomes 3, 3.0 stays 3 and 0.4
                    // becomes 1; Convert.ToInt32 throws OverflowException for a result outside the
                    // Int32 range.
                    agentCountParam.Value = Convert.ToInt32(Math.Ceiling(agentLevel.AgentCount));

                    // Clearing and re-adding the same three parameter objects keeps the collection
                    // at exactly three entries, in queue, time, count order, for every execution.
                    command.Parameters.Clear();
                    command.Parameters.Add(queueParam);
                    command.Parameters.Add(timeParam);
                    command.Parameters.Add(agentCountParam);

                    try
                    {
                        int affectedRows = command.ExecuteNonQuery();
                        // A statement that touches no row fails the whole batch: the transaction
                        // is rolled back and the InvalidOperationException passes through the
                        // catch below, so it is also analyzed before it propagates.
                        if (affectedRows <= 0)
                        {
                            transaction.Rollback();
                            throw new InvalidOperationException("Export agent count query had no effect on the database.");
                        }
                    }
                    catch (Exception ex)
                    {
                        Analyze(ex);
                        throw;
                    }
                }

                // Commit is reached only after every statement changed at least one row; an empty
                // array commits a transaction with no statements.
                transaction.Commit();
            }
        }
        #endregion

        /// <summary>
        /// Tests the connection.
        /// </summary>
        /// <returns>True if connection was successful.</returns>
        public override bool TestConnection()
        {
            // This check sits outside the try, so an unsupported test throws instead of returning
            // false.
            if (!IsTestConnectionSupported) throw new NotSupportedException("TestConnection is not supported.");

            // Any failure inside, including the NotSupportedException from a SelectOneCommand that
            // was not overridden, is analyzed and reported as false.
            try
            {
                using (IDbConnection connection = GetDbConnection())
                {
                    IDbCommand cmd = connection.CreateCommand();
                    cmd.CommandText = PreProcessSqlCommand(SelectOneCommand.CommandText);
                    connection.Open();
                    // The scalar value is ignored; success only means the statement ran without
                    // throwing.
                    cmd.ExecuteScalar();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Analyze(ex);
                return false;
            }
        }

        /// <summary>
        /// Provides an opportunity to fix given command before the execution.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>Preprocessed command.</returns>
        protected virtual string PreProcessSqlCommand(string command)
        {
            // Hook for subclasses to rewrite every query text before it is assigned to a command;
            // the default returns it unchanged.
            return command;
        }

        /// <summary>
        /// Returns a <see cref="IDbConnection"/>.
        /// </summary>
        public abstract IDbConnection GetDbConnection();

        #region Queries

        /// <summary>
        /// Command for getting queue calls information.
        /// </summary>
        public abstract SelectQueueCallLogsCommand SelectQueueCallLogsCommand { get; }

        /// <summary>
        /// Command for select queue names.
        /// </summary>
        public abstract SelectQueueNamesCommand SelectQueueNamesCommand { get; }

        /// <summary>
        /// Command that exports agent counts per queue per time period.
        /// </summary>
        public virtual ExportQueueAgentsCommand ExportQueueAgentsCommand
        {
            // These default getters throw, so a subclass that enables export, agent logs, events
            // or connection testing must override the matching command property.
            get { throw new NotSupportedException("This method must be overriden in the base class."); }
        }

        /// <summary>
        /// Gets the select queue agent logs command.
        /// </summary>
        /// <value>The select queue agent logs command.</value>
        public virtual SelectQueueAgentLogsCommand SelectQueueAgentLogsCommand
        {
            get { throw new NotSupportedException("This method must be overridden in the base class."); }
        }

        /// <summary>
        /// Gets the select events command.
        /// </summary>
        /// <value>The select events command.</value>
        public virtual SelectEventsCommand SelectEventsCommand
        {
            get { throw new NotSupportedException("This method must be overridden in the base class."); }
        }

        /// <summary>
        /// Overriden with a minimal statement that that should succeed for teting purposes.
        /// </summary>
        public virtual SelectOneCommand SelectOneCommand
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Shared by every catch block; it only hands the exception to ExceptionAnalysis.Run and
        /// does not catch it itself, so rethrowing is left to the callers.
        /// </summary>
        private static void Analyze(Exception exception)
        {
            ExceptionAnalysis.Run(exception);
        }

        private static string ToString(IDataRecord reader, int index)
        {
            // Dispatches on the runtime type name of the column value, so the result follows what
            // the provider returns rather than the declared column type; numbers use the invariant
            // culture, so a decimal 12.5 becomes 12.5 with a dot under any current culture.
            switch (reader[index].GetType().Name)
            {
                case "Int32":
                    return reader.GetInt32(index).ToString(CultureInfo.InvariantCulture);
                case "Int64":
                    return reader.GetInt64(index).ToString(CultureInfo.InvariantCulture);
                case "UInt32":
                    return ((UInt32) reader.GetValue(index)).ToString(CultureInfo.InvariantCulture);
                case "UInt64":
                    return ((UInt64) reader.GetValue(index)).ToString(CultureInfo.InvariantCulture);
                case "Single":
                    return reader.GetFloat(index).ToString(CultureInfo.InvariantCulture);
                case "Double":
                    return reader.GetDouble(index).ToString(CultureInfo.InvariantCulture);
                case "Decimal":
                    return reader.GetDecimal(index).ToString(CultureInfo.InvariantCulture);
                case "String":
                    return reader.GetString(index);
                // DBNull and types such as DateTime or Guid land here and throw, so callers filter
                // nulls before calling.
                default:
                    throw new NotSupportedException("Cannot convert to string: " + reader[index].GetType());
            }
        }

        /// <summary>
        /// Removes every occurrence of the eight characters listed below; for example [Sales]/EU
        /// becomes SalesEU.
        /// </summary>
        private static string CleanForbiddenChars(string identifier)
        {
            var sb = new StringBuilder(identifier);
            string[] forbidden = new[] {"[", "]", "<", ">", "\\", "/", "'", "\""};

            foreach (string s in forbidden)
            {
                sb.Replace(s, string.Empty);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Integer and fractional numeric types are widened or cast to double; UInt64 and Decimal
        /// values can lose precision in that conversion.
        /// </summary>
        private static double ToDouble(IDataRecord reader, int index)
        {
            string stringValue;
            double result;
            switch (reader[index].GetType().Name)
            {
                case "Int32":
                    return reader.GetInt32(index);
                case "Int64":
                    return reader.GetInt64(index);
                case "UInt32":
                    return (UInt32) reader.GetValue(index);
                case "UInt64":
                    return (UInt64) reader.GetValue(index);
                case "Single":
                    return reader.GetFloat(index);
                case "Double":
                    return reader.GetDouble(index);
                case "Decimal":
                    return (double) reader.GetDecimal(index);
                case "String":
                    stringValue = reader.GetString(index);
                    // The current culture is tried first and the invariant culture second;
                    // NumberStyles.Number allows thousands separators, so where the group
                    // separator is a comma, 1,5 parses as 15 rather than failing.
                    if (Double.TryParse(stringValue, NumberStyles.Number, CultureInfo.CurrentCulture, out result))
                    {
                        return result;
                    }
                    if (Double.TryParse(stringValue, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
                    {
                        return result;
                    }
                    throw new NotSupportedException("Cannot convert string to double: " + stringValue);
                default:
                    throw new NotSupportedException("Cannot convert to double: " + reader[index].GetType());
            }
        }

        private static DateTime ToDateTime(IDataRecord reader, int index)
        {
            string stringValue;
            DateTime result;
            switch (reader[index].GetType().Name)
            {
                case "DBNull":
                    return DateTime.MinValue;
                case "DateTime":
                    return (DateTime) reader[index];
                // Strings are parsed with the current culture first and then with the invariant
                // culture; other types, such as integers, throw.
                case "String":
                    stringValue = (string) reader[index];
                    if (DateTime.TryParse(stringValue, out result))
                    {
                        return result;
                    }

                    if (DateTime.TryParse(stringValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
                    {
                        return result;
                    }

                    if (DateTime.TryParse(stringValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                    {
                        return result;
                    }

                    throw new NotSupportedException("Cannot convert string to DateTime: " + stringValue);

                default:
                    throw new NotSupportedException("Cannot convert to DateTime: " + reader[index].GetType());
            }
        }

        private static void SetParameterToDateTime(IDataParameter parameter)
        {
            // For OleDb parameters the OleDbType is set to Date directly; parameters of other
            // providers get DbType.DateTime.
            if (parameter is OleDbParameter)
            {
                ((OleDbParameter) parameter).OleDbType = OleDbType.Date;
            }
            else
            {
                parameter.DbType = DbType.DateTime;
            }
        }
        #endregion
    }
}
