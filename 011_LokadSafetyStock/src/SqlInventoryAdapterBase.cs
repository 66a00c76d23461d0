/*
 * Reads inventory data (SKU names, product names, orders, tags, events, stocks on hand, suppliers,
 * lead times and service levels) from an ADO.NET database and writes reorder points back to it.
 * Subclasses supply the connection and the SQL text. Each read method opens its own connection
 * from GetDbConnection, runs the command text after PreProcessSqlCommand has rewritten it, and
 * skips rows whose key columns are DBNull. It converts columns with ReadAsString, ReadAsDouble or
 * ToDateTime, strips forbidden characters from SKU ids, then sorts and returns an array. The
 * availability and paging flags decide which methods may be called, and for orders, tags and
 * events the paged and unpaged overloads exclude each other.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Text;
using Npgsql;
using Lokad.Forecasting.Client;
using MySql.Data.MySqlClient;
using FirebirdSql.Data.FirebirdClient;
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Base class for ADO.Net data providers
	/// </summary>
	[Serializable]
	public abstract class SqlInventoryAdapterBase : InventoryAdapterBase
	{
		/// <summary>
		/// Create the database connection
		/// </summary>
		public abstract IDbConnection GetDbConnection();

		/// <summary>
		/// Obtain the command to retrieve the available SKU names.
		/// </summary>
		public abstract SelectSkuNamesCommand SelectSkuNamesCommand { get; }

		/// <summary>
		/// Obtain the command to retrieve the available orders.
		/// </summary>
		public abstract SelectOrdersCommand SelectOrdersCommand { get; }

		/// <summary>
		/// Obtain the command to retrieve the available product names.
		/// </summary>
		public virtual SelectProductNamesCommand SelectProductNamesCommand
		{
			// These default getters throw, so a subclass that reports a data kind as available
			// must also override the matching command property. The read methods check the flag
			// first and only then read the property.
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available tags.
		/// </summary>
		public virtual SelectTagsCommand SelectTagsCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available events.
		/// </summary>
		public virtual SelectEventsCommand SelectEventsCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available stocks on hand
		/// </summary>
		public virtual SelectStocksOnHandCommand SelectStockOnHandCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available suppliers
		/// </summary>
		public virtual SelectSuppliersCommand SelectSuppliersCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available lead times.
		/// </summary>
		public virtual SelectLeadTimesCommand SelectLeadTimesCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to retrieve the available service levels.
		/// </summary>
		public virtual SelectServiceLevelsCommand SelectServiceLevelsCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to write the specified reorder points.
		/// </summary>
		public virtual UpdateReorderPointsCommand UpdateReorderPointsCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Obtain the command to verify connectivity.
		/// </summary>
		public virtual SelectOneCommand SelectOneCommand
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// A row is kept only when column 0 (SKU id) and column 1 (name) are both non-null; other
		/// rows are skipped without error. The result is sorted with the default ordering of
		/// SkuName.
		/// </summary>
		public override SkuName[] GetSkuNames()
		{
			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				// The command text goes through PreProcessSqlCommand, so a subclass can rewrite it
				// before it runs. This query binds no parameters.
				command.CommandText = PreProcessSqlCommand(SelectSkuNamesCommand.CommandText);
				var list = new List<SkuName>();
				// The connection is opened only after the command is built. The using block
				// disposes it even when reading or conversion throws part way through.
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							// Only the SKU id is stripped of forbidden characters, and the name is
							// kept as read. For example, "[A-1]" becomes "A-1".
							string skuId = CleanForbiddenChars(ReadAsString(reader, 0));
							string name = ReadAsString(reader, 1);

							list.Add(new SkuName(skuId, name));
						}
					}
				}
				list.Sort();
				return list.ToArray();
			}
		}

		/// <summary>
		/// The IsProductNameAvailable check runs before SelectProductNamesCommand is read, so an
		/// unsupported adapter fails with a clear message instead of the property's bare exception.
		/// </summary>
		public override SkuProductName[] GetProductNames()
		{
			if (!IsProductNameAvailable)
			{
				throw new NotSupportedException("Product name retrieval is not supported.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectProductNamesCommand.CommandText);
				var list = new List<SkuProductName>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							string skuId = CleanForbiddenChars(ReadAsString(reader, 0));
							string name = ReadAsString(reader, 1);

							list.Add(new SkuProductName(skuId, name));
						}
					}
				}
				list.Sort();
				return list.ToArray();
			}
		}

		/// <summary>
		/// This paged overload may be called only when IsOrdersPagingNotSupported is false, and the
		/// unpaged overload requires the opposite. Calling the wrong one throws
		/// InvalidOperationException.
		/// </summary>
		public override SkuOrder[] GetOrders(int index, int pageSize, DateTime startTime, DateTime endTime, IScope scope)
		{
			if (IsOrdersPagingNotSupported)
			{
				throw new InvalidOperationException("Paged data retrieval must not be used.");
			}

			// Page sizes above int.MaxValue >> 1 are capped at that value. For example,
			// int.MaxValue becomes 1,073,741,823, and smaller sizes pass unchanged.
			if (pageSize > int.MaxValue >> 1)
			{
				pageSize = int.MaxValue >> 1;
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectOrdersCommand.CommandText);
				var param1 = command.CreateParameter();
				// Parameter names come from SelectOrdersCommand, so they must match the
				// placeholders written in that command's SQL.
				param1.ParameterName = SelectOrdersCommand.IndexParamName;
				param1.Value = index;

				var param2 = command.CreateParameter();
				param2.ParameterName = SelectOrdersCommand.PageSizeParamName;
				param2.Value = pageSize;

				var param3 = command.CreateParameter();
				param3.ParameterName = SelectOrdersCommand.StartDateParamName;
				// Only the date part of each bound is sent. A time of 14:30 becomes 00:00 of the
				// same day, so both bounds fall on midnight.
				param3.Value = startTime.Date;

				var param4 = command.CreateParameter();
				param4.ParameterName = SelectOrdersCommand.EndDateParamName;
				param4.Value = endTime.Date;

				command.Parameters.Add(param1);
				command.Parameters.Add(param2);
				command.Parameters.Add(param3);
				command.Parameters.Add(param4);

				var list = new List<SkuOrder>();

				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						// Column 0 is the SKU id, column 1 the date and column 2 the quantity, and
						// all three must be non-null for the row to be kept.
						if (DBNull.Value != reader[0]
							&& DBNull.Value != reader[1]
							&& DBNull.Value != reader[2])
						{
							// A value that cannot be converted throws NotSupportedException, which
							// aborts the whole call rather than skipping that row.
							var salesOrder = new SkuOrder(
								CleanForbiddenChars(ReadAsString(reader, 0)),
								ToDateTime(reader, 1),
								ReadAsDouble(reader, 2));

							list.Add(salesOrder);
						}
					}
				}
				// Orders are sorted with SkuOrderKeyComparer.Default, not with the natural
				// ordering used for SKU names.
				list.Sort(SkuOrderKeyComparer.Default);
				return list.ToArray();
			}
		}

		/// <summary>
		/// Get all orders, result is returned in a single recordset
		/// </summary>
		public override SkuOrder[] GetOrders(IScope scope)
		{
			// This overload binds no parameters and returns every row in one recordset. It may be
			// used only when the definition says orders are not paged.
			if (!IsOrdersPagingNotSupported)
			{
				throw new InvalidOperationException("Paged data retrieval must be used.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectOrdersCommand.CommandText);
				var list = new List<SkuOrder>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0]
							&& DBNull.Value != reader[1]
							&& DBNull.Value != reader[2])
						{
							var salesOrder = new SkuOrder(
								CleanForbiddenChars(ReadAsString(reader, 0)),
								ToDateTime(reader, 1),
								ReadAsDouble(reader, 2));

							list.Add(salesOrder);
						}
					}
				}
				list.Sort(SkuOrderKeyComparer.Default);
				return list.ToArray();
			}
		}

		/// <summary>
		/// Paged tag retrieval is refused with NotSupportedException when the adapter reports that
		/// tag paging is not supported. This differs from the orders methods, which throw
		/// InvalidOperationException.
		/// </summary>
		public override SkuTag[] GetTags(int index, int pageSize)
		{
			if (IsTagsPagingNotSupported)
			{
				throw new NotSupportedException("Paged data retrieval is not supported.");
			}

			if (pageSize > int.MaxValue >> 1)
			{
				pageSize = int.MaxValue >> 1;
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectTagsCommand.CommandText);
				var param1 = command.CreateParameter();
				param1.ParameterName = SelectTagsCommand.IndexParamName;
				param1.Value = index;
				var param2 = command.CreateParameter();
				param2.ParameterName = SelectTagsCommand.PageSizeParamName;
				param2.Value = pageSize;
				command.Parameters.Add(param1);
				command.Parameters.Add(param2);

				var list = new List<SkuTag>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							var skuId = CleanForbiddenChars(ReadAsString(reader, 0));
							// The tag column is stripped of forbidden characters first and then
							// split on spaces, dropping empty entries. For example, "red  big/x"
							// gives "red" and "bigx".
							var tags = CleanForbiddenChars(ReadAsString(reader, 1))
								.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);

							list.Add(new SkuTag(skuId, tags));
						}
					}
				}
				list.Sort(SkuInfoComparer<SkuTag>.Default);
				return list.ToArray();
			}
		}

		/// <summary>
		/// The event availability flag is checked before the paging flag, so an adapter without
		/// events always gets the "Events are not supported" message.
		/// </summary>
		public override SkuEvent[] GetEvents(int index, int pageSize)
		{
			if (!IsEventsAvailable)
			{
				throw new NotSupportedException("Events are not supported");
			}

			if (IsEventPagingNotSupported)
			{
				throw new NotSupportedException("Paged data retrieval is not supported.");
			}

			if (pageSize > int.MaxValue >> 1)
			{
				pageSize = int.MaxValue >> 1;
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectEventsCommand.CommandText);
				var param1 = command.CreateParameter();
				param1.ParameterName = SelectEventsCommand.IndexParamName;
				param1.Value = index;
				var param2 = command.CreateParameter();
				param2.ParameterName = SelectEventsCommand.PageSizeParamName;
				param2.Value = pageSize;
				command.Parameters.Add(param1);
				command.Parameters.Add(param2);

				// The connection is opened here and LoadEvents runs inside the using block, so the
				// reader is finished before the connection is disposed.
				conn.Open();
				return LoadEvents(command);
			}
		}

		/// <summary>
		/// This unpaged overload is the counterpart of the paged GetTags. It is allowed only when
		/// IsTagsPagingNotSupported is true.
		/// </summary>
		public override SkuTag[] GetTags()
		{
			if (!IsTagsPagingNotSupported)
			{
				throw new NotSupportedException("Use paged data retrieval instead.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectTagsCommand.CommandText);

				var list = new List<SkuTag>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							var skuId = CleanForbiddenChars(ReadAsString(reader, 0));
							var tags = CleanForbiddenChars(ReadAsString(reader, 1))
								.Split(new[] {" "}, StringSplitOptions.RemoveEmptyEntries);

							list.Add(new SkuTag(skuId, tags));
						}
					}
				}
				list.Sort(SkuInfoComparer<SkuTag>.Default);
				return list.ToArray();
			}
		}

		public override SkuEvent[] GetEvents()
		{
			if (!IsEventsAvailable)
			{
				throw new NotSupportedException("Events are not supported");
			}

			if (!IsEventPagingNotSupported)
			{
				throw new NotSupportedException("Use paged data retrieval instead.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectEventsCommand.CommandText);
				conn.Open();
				return LoadEvents(command);
			}
		}


		/// <summary>
		/// The command's connection must already be open. Only columns 0 (SKU id) and 1 (tag) are
		/// checked for DBNull. Column 2 is the event time and column 4 the known-since time, and a
		/// DBNull in either becomes DateTime.MinValue through ToDateTime. Column 3 is not read.
		/// Each row yields one SkuEvent carrying a single tag.
		/// </summary>
		private static SkuEvent[] LoadEvents(IDbCommand command)
		{

			var list = new List<SkuEvent>();
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
					{
						var value = new EventValue
							{
								Time = ToDateTime(reader, 2),
								Tags = new[] {CleanForbiddenChars(ReadAsString(reader, 1))},
								KnownSince = ToDateTime(reader, 4),
							};

						var skuEvent = new SkuEvent(CleanForbiddenChars(ReadAsString(reader, 0)), value);

						list.Add(skuEvent);
					}
				}
			}
			list.Sort(SkuInfoComparer<SkuEvent>.Default);
			return list.ToArray();
		}

		/// <summary>
		/// Obtain stocks on hand
		/// </summary>
		public override SkuQuantity[] GetStocksOnHand()
		{
			if (!IsStockOnHandAvailable)
			{
				throw new NotSupportedException("Stock on hand retrieval is not supported.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectStockOnHandCommand.CommandText);
				var list = new List<SkuQuantity>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							list.Add(new SkuQuantity(
								CleanForbiddenChars(ReadAsString(reader, 0)),
								CleanNegativeNumbers(ReadAsDouble(reader, 1))));
						}
					}
				}
				list.Sort();
				return list.ToArray();
			}
		}

		/// <summary>
		/// Obtain suppliers
		/// </summary>
		public override SkuSupplier[] GetSuppliers()
		{
			if (!IsSupplierAvailable)
			{
				throw new NotSupportedException("Supplier retrieval is not supported.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectSuppliersCommand.CommandText);
				var list = new List<SkuSupplier>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							// Only the SKU id is cleaned, and the supplier name in column 1 is
							// kept as read.
							list.Add(new SkuSupplier(
								CleanForbiddenChars(ReadAsString(reader, 0)),
								ReadAsString(reader, 1)));
						}
					}
				}
				list.Sort();
				return list.ToArray();
			}
		}

		/// <summary>
		/// Obtain lead times
		/// </summary>
		public override SkuLeadTime[] GetLeadTimes()
		{
			if (!IsLeadTimeAvailable)
			{
				throw new NotSupportedException("Lead time retrieval is not supported.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectLeadTimesCommand.CommandText);
				var list = new List<SkuLeadTime>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							list.Add(new SkuLeadTime(
								CleanForbiddenChars(ReadAsString(reader, 0)),
								TimeSpan.FromDays(CleanLowerThanOneNumbers(ReadAsDouble(reader, 1)))));
						}
					}
				}
				list.Sort();
				return list.ToArray();
			}
		}

		/// <summary>
		/// Obtain service levels
		/// </summary>
		public override SkuServiceLevel[] GetServiceLevels()
		{
			if (!IsServiceLevelAvailable)
			{
				throw new NotSupportedException("Service level retrieval is not supported.");
			}

			using (var conn = GetDbConnection())
			{
				var command = conn.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectServiceLevelsCommand.CommandText);
				var list = new List<SkuServiceLevel>();
				conn.Open();
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						if (DBNull.Value != reader[0] && DBNull.Value != reader[1])
						{
							list.Add(new SkuServiceLevel(
								CleanForbiddenChars(ReadAsString(reader, 0)),
								CleanOutsideZeroOne(ReadAsDouble(reader, 1))));
						}
					}
				}
				list.Sort();
				return list.ToArray();
			}
		}

		/// <summary>
		/// Update the reorder points of the data source
		/// </summary>
		/// <param name="reorderPoints">The specified reorder points</param>
		public override void SetReorderPoints(SkuQuantity[] reorderPoints)
		{
			// All updates run in one transaction, which is committed only after every reorder
			// point has changed at least one row. An empty array opens and commits a transaction
			// that contains no updates.
			if (!IsReorderPointWritable)
			{
				throw new NotSupportedException("Updating reorder points is not supported.");
			}

			Enforce.Argument(() => reorderPoints);

			IDbConnection connection = null;
			try
			{
				connection = GetDbConnection();
				connection.Open();

				// The transaction can only begin after Open, and the command must be attached to
				// it so that every update belongs to the same unit of work.
				var transaction = connection.BeginTransaction();
				var command = connection.CreateCommand();
				command.Transaction = transaction;
				command.CommandText = PreProcessSqlCommand(UpdateReorderPointsCommand.CommandText);

				// The two parameters are created once and reused for every row. Only their values
				// change on each iteration.
				var p1 = command.CreateParameter();
				p1.Direction = ParameterDirection.Input;
				p1.DbType = DbType.String;
				p1.ParameterName = UpdateReorderPointsCommand.SkuParamName;

				var p2 = command.CreateParameter();
				p2.Direction = ParameterDirection.Input;
				p2.DbType = DbType.Double;
				p2.ParameterName = UpdateReorderPointsCommand.QuantityParamName;

				foreach (var reorderPoint in reorderPoints)
				{
					p1.Value = reorderPoint.SkuId;
					p2.Value = reorderPoint.Quantity;
					// Clearing and re-adding the parameters means each execution carries exactly
					// these two parameters.
					command.Parameters.Clear();
					command.Parameters.Add(p1);
					command.Parameters.Add(p2);

					var rowsUpdated = command.ExecuteNonQuery();
					// If any update matches no rows, everything written so far in this call is
					// rolled back and the method throws, so either all reorder points are written
					// or none are.
					if (rowsUpdated <= 0)
					{
						transaction.Rollback();
						throw new InvalidOperationException("Update reorder point query had no effect on the database.");
					}
				}

				transaction.Commit();
			}
			finally
			{
				// The connection is disposed here instead of by a using block because it is
				// declared outside the try. The null check covers a failure inside
				// GetDbConnection.
				if (connection != null)
				{
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Perform a simple SELECT query to verify connection
		/// </summary>
		/// <returns>1 in case of success; 0 otherwise.</returns>
		public override int SelectOne()
		{
			// This availability check is outside the try, so an unsupported adapter throws instead
			// of returning 0.
			if (!IsSelectOneAvailable)
			{
				throw new NotSupportedException("SelectOne is not supported.");
			}

			try
			{
				using (var conn = GetDbConnection())
				{
					var command = conn.CreateCommand();
					command.CommandText = PreProcessSqlCommand(SelectOneCommand.CommandText);
					conn.Open();
					// The scalar's value is ignored, and success means only that the connection
					// opened and the query ran. Any exception raised inside the try is swallowed
					// and turns into a return of 0.
					command.ExecuteScalar();
					return 1;
				}
			}
			catch (Exception)
			{
			}
			return 0;
		}

		/// <summary>
		/// Override this method to customize or sanitize the SQL command.
		/// </summary>
		/// <param name="command">The SQL statement</param>
		/// <returns>By default, the command is returned without modification.</returns>
		protected virtual string PreProcessSqlCommand(string command)
		{
			// Every command text in this class passes through this hook before execution, and the
			// default returns it unchanged.
			return command;
		}

		/// <summary>
		/// Clean all the forbidden chars in an Sku Id.
		/// </summary>
		protected static string CleanForbiddenChars(string identifier)
		{
			// Eight characters are removed wherever they occur: square brackets, angle brackets,
			// both slashes, the single quote and the double quote. For example, <A'1> becomes A1.
			var cleanedIdentifier = new StringBuilder(identifier);
			string[] forbiddenChars = {"[", "]", "<", ">", "\\", "/", "'", "\""};
			foreach (var forbiddenChar in forbiddenChars)
			{
				cleanedIdentifier.Replace(forbiddenChar, string.Empty);
			}
			return cleanedIdentifier.ToString();
		}

		/// <summary>
		/// Sanitize negative numbers
		/// </summary>
		/// <param name="value">The initial value</param>
		private static double CleanNegativeNumbers(double value)
		{
			return Math.Max(0, value);
		}

		/// <summary>
		/// Sanitize numbers lower than 1
		/// </summary>
		/// <param name="value">The initial value</param>
		private static double CleanLowerThanOneNumbers(double value)
		{
			return Math.Max(1, value);
		}

		/// <summary>
		/// Sanitize numbers outside of (0,1) e.g. service levels
		/// </summary>
		/// <param name="value">The initial value</param>
		private static double CleanOutsideZeroOne(double value)
		{
			return Math.Max(0.001, Math.Min(0.999, value));
		}

		/// <summary>
		/// Read the field at the specified index as a string.
		/// </summary>
		/// <param name="reader">Data reader.</param>
		/// <param name="index">Index of the field to read.</param>
		/// <returns>The string value of reader[index]</returns>
		protected static string ReadAsString(IDataRecord reader, int index)
		{
			// Dispatch is on the runtime type name of the field. Numbers are formatted with the
			// invariant culture, so a Double 2.5 gives "2.5" in every locale, and all results are
			// trimmed. Callers check for DBNull beforehand, because DBNull, DateTime and other
			// unlisted types reach the final throw.
			switch (reader[index].GetType().Name)
			{
				case "Int32":
					return reader.GetInt32(index).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "Int64":
					return reader.GetInt64(index).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "UInt32":
					// Unsigned values are read through GetValue and unboxed because IDataRecord
					// has no unsigned getters.
					return ((uint)reader.GetValue(index)).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "UInt64":
					return ((ulong)reader.GetValue(index)).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "Single":
					return reader.GetFloat(index).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "Double":
					return reader.GetDouble(index).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "Decimal":
					return reader.GetDecimal(index).ToString(System.Globalization.CultureInfo.InvariantCulture).Trim();
				case "String":
					return reader.GetString(index).Trim();
			}

			throw new NotSupportedException("Cannot convert to string: " + reader[index].GetType());
		}

		/// <summary>
		/// Read the field at the specified index as a double.
		/// </summary>
		/// <param name="reader">Data reader.</param>
		/// <param name="index">Index of the field to read.</param>
		/// <returns>The corresponding double value</returns>
		/// <exception cref="NotSupportedException">When the field cant be converted to a double.</exception>
		protected static double ReadAsDouble(IDataRecord reader, int index)
		{
			// The FieldCount test runs first, so an out-of-range index throws
			// NotSupportedException before reader[index] is touched. DBNull is not null, so it
			// passes this test and fails later at the type switch.
			if (reader.FieldCount <= index || null == reader[index])
			{
				throw new NotSupportedException("Cannot convert null to double.");
			}

			switch (reader[index].GetType().Name)
			{
				case "Int32":
					return reader.GetInt32(index);
				case "Int64":
					return reader.GetInt64(index);
				case "UInt32":
					return (uint)reader.GetValue(index);
				case "UInt64":
					return (ulong)reader.GetValue(index);
				case "Single":
					return reader.GetFloat(index);
				case "Double":
					return reader.GetDouble(index);
				case "Decimal":
					return (double)reader.GetDecimal(index);
				case "String":
					var value = reader.GetString(index);
					double tmp;
					// The current culture is tried first and the invariant culture only if that
					// fails. For example, under a culture that uses a comma as decimal separator,
					// "2,5" yields 2.5.
					if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out tmp))
					{
						return tmp;
					}
					if (double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out tmp))
					{
						return tmp;
					}
					throw new NotSupportedException("Cannot convert string to double: " + value);
			}

			throw new NotSupportedException("Cannot convert to double: " + reader[index].GetType());
		}

		/// <summary>
		/// Read the field at the specified index as a DateTime.
		/// </summary>
		/// <param name="reader">Data reader.</param>
		/// <param name="index">Index of the field to read.</param>
		/// <returns>The corresponding DateTime value</returns>
		/// <exception cref="NotSupportedException">When the field cant be converted to a DateTime.</exception>
		private static DateTime ToDateTime(IDataRecord reader, int index)
		{
			// Unlike ReadAsDouble, this method maps DBNull to DateTime.MinValue, which is what
			// LoadEvents relies on for its unchecked time columns.
			if (reader.FieldCount <= index || null == reader[index])
			{
				throw new NotSupportedException("Cannot convert null to DateTime.");
			}

			object value = reader[index];

			switch (value.GetType().Name)
			{
				case "DBNull":
					return DateTime.MinValue;
				case "DateTime":
					return (DateTime)value;
				case "String":
					var str = (string)value;
					DateTime tmp;
					// The first attempt uses the default parsing rules. The explicit
					// current-culture attempt and then the invariant-culture attempt run only if
					// the earlier ones fail.
					if (DateTime.TryParse(str, out tmp))
					{
						return tmp;
					}
					if (DateTime.TryParse(str, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out tmp))
					{
						return tmp;
					}
					if (DateTime.TryParse(str, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out tmp))
					{
						return tmp;
					}
					throw new NotSupportedException("Cannot convert string to DateTime: " + str);
				case "Double":
					// A Double is handed to SmartConvert.ToDateTime. If that fails,
					// ExposeException raises an exception whose message includes the value.
					return SmartConvert.ToDateTime(Convert.ToDouble(value))
						.ExposeException("Failed to deduce date from double '{0}'", value);
			}

			throw new NotSupportedException("Cannot convert to DateTime: " + value.GetType());
		}
	}
}
