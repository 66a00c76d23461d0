/*
 * Turns a sheet with one SKU per row and one date per column into SKU orders sorted by key. Header
 * names from column 1 onward become dates until an empty or F-prefixed name past column 1 ends the
 * list, and those dates are checked in the scope before any row is read. Each non-empty numeric
 * cell then becomes an order, and zero-quantity orders before each SKU's first nonzero order are
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Lokad.Rules;

namespace Lokad.SafetyStock
{
	/// <summary>Adapter for excel tables with dates as columns.</summary>
	sealed class HorizontalExcelAdapter : ExcelInventoryAdapter
	{
		public HorizontalExcelAdapter(XmlInventoryAdapterDefinition definition, InventoryAdapterSettings settings)
			: base(definition, settings)
		{
		}

		public override SkuOrder[] GetOrders(IScope scope)
		{
			// Only the unpaged mode is served here; otherwise the call throws.
			if (!IsOrdersPagingNotSupported)
			{
				throw new InvalidOperationException("Paged data retrieval must be used.");
			}

			var result = new List<SkuOrder>();
			using (var connection = GetDbConnection())
			{
				var command = connection.CreateCommand();
				command.CommandText = PreProcessSqlCommand(SelectOrdersCommand.CommandText);

				connection.Open();
				using (var reader = command.ExecuteReader())
				{
					var dates = new List<Pair<int, DateTime>>();
					for (var i = 1; i < reader.FieldCount; i++)
					{
						string header = reader.GetName(i);
						// The stop test only applies after column 1, so column 1's header is
						// always parsed and throws if it is not a date.
						if ((header.StartsWith("F", StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(header)) && i > 1)
						{
							break;
						}

						var date = ParseDateHeader(header, i);
						dates.AddTuple(i, date);
					}

					// The header is validated before any data is read to make sure exceptions are thrown before any lying in provided enumerable is done.
					scope.ValidateInScope(dates.ToArray(c => c.Value), ExcelProblemDetection.WarnOnMissingIntervals, ExcelProblemDetection.ErrorOnDateInconsistency);

					while (reader.Read())
					{
						// A row with an empty SKU is skipped whole.
						if (DBNull.Value == reader[0])
						{
							continue;
						}

						var skuId = CleanForbiddenChars(ReadAsString(reader, 0));
						foreach (var date in dates)
						{
							if (reader[date.Key] == DBNull.Value)
							{
								continue;
							}

							// A cell that ReadAsDouble rejects with NotSupportedException is
							// skipped, not reported.
							try
							{
								var quantity = ReadAsDouble(reader, date.Key);
								result.Add(new SkuOrder(skuId, date.Value, quantity));
							}
							catch (NotSupportedException) { }
						}
					}
				}

				// Finds each SKU's earliest nonzero order; orders on day 1 and day 2 with quantity
				// 0 and on day 3 with quantity 5 give a boundary of day 3.
				var boundaries = result.GroupBy(r => r.SkuId).Select(g => g.OrderBy(r => r.OrderDate).Where(r => r.Quantity != 0).Take(1)).SelectMany(x => x).ToDictionary(r => r.SkuId, r => r.OrderDate);
				// A SKU whose orders are all zero has no boundary and keeps every row.
				result = result.Where(r => !boundaries.ContainsKey(r.SkuId) || r.OrderDate >= boundaries[r.SkuId]).ToList();
				result.Sort(SkuOrderKeyComparer.Default);
				return result.ToArray();
			}
		}

		static DateTime ParseDateHeader(string value, int column)
		{
			double doubleValue;
			// A numeric header is read as an OLE Automation date serial.
			if (double.TryParse(value, out doubleValue))
			{
				return DateTime.FromOADate(doubleValue);
			}

			DateTime dateValue;
			if (DateTime.TryParse(value, out dateValue))
			{
				return dateValue;
			}

			if (value.StartsWith("F", StringComparison.InvariantCultureIgnoreCase))
			{
				throw Errors.InvalidOperation("Failed to get date from header of column {0}. You might need to format this cell as text.", column + 1);
			}
			
			throw Errors.InvalidOperation("Failed to get date from header of column {1}. Failing value is '{0}'.", value, column + 1);
		}
	}
}
