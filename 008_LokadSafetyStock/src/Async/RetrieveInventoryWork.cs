/*
 * Loads inventory data from the inventory adapter into the shared SKU collection as one step of
 * the calculator's work. DoWork first registers SKUs returned by GetSkuNames. It then applies each
 * optional attribute (stock on hand, product names, lead times, suppliers, service levels, tags,
 * events) only when the adapter reports it available, and sets the matching Is...Retrieved flag
 * only when that fetch succeeds. Orders are then merged into each SKU's past demand, and
 * CheckForSuggestions compares the length of history with the forecast horizon. Runs lasting
 * thirty minutes or more are reported as a problem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lokad.Api.Legacy;
using Lokad.Rules;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock.Async
{
	/// <summary>Loads inventory data from the current Inventory Adapter</summary>
	internal sealed class RetrieveInventoryWork : CalculatorWorkBase
	{
		/// <summary>
		/// Lower bound for the start date of the paged orders query, used when the last known past
		/// demand time is earlier than this.
		/// </summary>
		private static readonly DateTime MinDate = new DateTime(1901, 1, 1);
		private readonly IInventoryAdapter _adapter;
		private readonly int _pageSize;
		/// <summary>
		/// Copies one attribute from an adapter record onto the matching SKU; used by
		/// FillSkuCollection.
		/// </summary>
		private delegate void FillMethod<TSource, TTarget>(TSource source, TTarget target);

		public RetrieveInventoryWork(ICalculatorWorkModel calculatorModel) : base(calculatorModel)
		{
			_adapter = calculatorModel.GetInventoryAdapter();
			// Cached once here and used for orders paging, while the tag and event loops read
			// SuggestedPageSize again on every call.
			_pageSize = _adapter.SuggestedPageSize;
		}

		protected override void DoWork()
		{
			DoWorkMessage("Retrieving inventory data.");
			var start = SystemUtil.UtcNow;

			// Must run first: the fill methods only update SKUs already in the collection, so
			// records for unregistered IDs would be dropped and their orders would only raise
			// warnings.
			UpdateSkuNames();

			FillStockOnHandIfAvailable();
			FillProductNamesIfAvailable();
			FillLeadTimeIfAvailable();
			FillSuppliersIfAvailable();
			FillServiceLevelIfAvailable();
			FillTagsIfAvailable();
			FillEventsIfAvailable();
			// Unlike the optional fills above, this is not wrapped in a try, so a failure while
			// loading orders aborts the whole work.
			FillOrdersData();

			// Runs after orders are merged, so the history lengths it checks include the newly
			// loaded demand.
			CheckForSuggestions();

			var duration = SystemUtil.UtcNow - start;
			ReportProblemIfNeeded(duration);
		}

		private void CheckForSuggestions()
		{
			if (CalculatorWork.SkuCollection.Count == 0)
				return;

			var reportSettings = CalculatorWork.ReportSettings;
			var period = reportSettings.Period;
			int futurePeriods = reportSettings.FuturePeriods;

			// Horizon in days: for example, a period converting to 7 days with 4 future periods
			// gives 28.
			double horizon = PeriodOperations.ToTimeSpan(period).TotalDays * futurePeriods;

			// SKUs whose span is 0 (no data, or every point on one date) are dropped here, so they
			// never trigger either warning.
			var notLongEnough = CalculatorWork.SkuCollection.Select(s =>
				{
					double diff = CalculateDifference(s.PastDemand);
					return new { Diff = diff, Sku = s };
				})
				.Where(d => d.Diff != 0)
				.ToArray();

			if (notLongEnough.Length == 0)
				return;

			var longest = notLongEnough.Max(x => x.Diff);
			// If even the longest history is shorter than one horizon, forecasting is refused: a
			// warning is raised and the throw aborts the work.
			if (longest < horizon)
			{
				DoWorkWarning(new RuleException(
					"Forecasting interval is significantly larger than the amount of data available. "
					+ "This can affect the accuracy of forecasts. Please, consider either reducing or adding more data."));
				throw Errors.InvalidOperation("Forecasting interval is too large.");
			}

			foreach (var da in notLongEnough)
			{
				// we want at least two full horizon sizes
				if (da.Diff >= horizon * 2)
					continue;

				// With a 28-day horizon, a SKU spanning 40 days gets this warning, while one
				// spanning 56 days or more does not.
				string msg = string.Format("SKU '{0}' ({1}) does not have enough data for accurate forecasts. "
                                   + "Consider adding more data or shortening the forecast horizon.",
				                   da.Sku.Name, da.Sku.ProductName);
				DoWorkWarning(new RuleException(msg));
				// we don't throw, the forecasts are mostly fine
			}
		}

		/// <summary>
		/// Returns the span in days between the earliest and latest timestamps, computed from OLE
		/// Automation dates; gives 0 for null, empty, or single-date input.
		/// </summary>
		private static double CalculateDifference(ICollection<Forecasting.Client.TimeValue> values)
		{
			if (values == null || values.Count == 0)
				return 0L;
			var lo = values.Min(v => v.Time);
			var hi = values.Max(v => v.Time);

			if (lo == hi)
				return 0L;

			return hi.ToOADate() - lo.ToOADate();
		}

		private void UpdateSkuNames()
		{
			var collection = CalculatorWork.SkuCollection;

			foreach (var skuName in _adapter.GetSkuNames())
			{
				// Validate throws on error-level rule messages, which aborts the whole work here;
				// warning-level messages are only reported.
				Validate(skuName, ClientRules.ValidSkuName);

				// Existing entries are left untouched, so a SKU already in the collection keeps
				// its current name.
				if (!collection.Contains(skuName.SkuId))
				{
					var sku = new Sku(skuName.SkuId) {Name = skuName.Name};
					// collection does validation on its own
					collection.Add(sku);
				}
			}
		}

		private void FillServiceLevelIfAvailable()
		{
			// Reset before the availability check so a value from an earlier run cannot survive an
			// unavailable or failed fetch.
			CalculatorWork.SkuCollection.IsServiceLevelRetrieved = false;
			if (!_adapter.IsServiceLevelAvailable)
				return;

			// A validation error or adapter failure is downgraded to a warning; SKUs filled before
			// the failure keep their new values, but the flag stays false.
			try
			{
				FillSkuCollection(_adapter.GetServiceLevels(), ClientRules.ValidSkuServiceLevel,
					(source, target) => target.ServiceLevel = source.ServiceLevel);
				CalculatorWork.SkuCollection.IsServiceLevelRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Service Levels.", ex));
			}
		}

		private void FillSuppliersIfAvailable()
		{
			CalculatorWork.SkuCollection.IsSupplierRetrieved = false;
			if (!_adapter.IsSupplierAvailable)
				return;

			try
			{
				FillSkuCollection(_adapter.GetSuppliers(), ClientRules.ValidSkuSupplier,
					(source, target) => target.Supplier = source.Supplier);
				CalculatorWork.SkuCollection.IsSupplierRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Suppliers.", ex));
			}
		}

		private void FillStockOnHandIfAvailable()
		{
			CalculatorWork.SkuCollection.IsStockOnHandRetrieved = false;
			if (!_adapter.IsStockOnHandAvailable)
				return;

			try
			{
				FillSkuCollection(_adapter.GetStocksOnHand(), ClientRules.ValidSkuQuantity,
					(source, target) => target.StockOnHand = source.Quantity);
				CalculatorWork.SkuCollection.IsStockOnHandRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Stock on Hand.", ex));
			}
		}

		private void FillLeadTimeIfAvailable()
		{
			CalculatorWork.SkuCollection.IsLeadTimeRetrieved = false;
			if (!_adapter.IsLeadTimeAvailable)
				return;

			try
			{
				FillSkuCollection(_adapter.GetLeadTimes(), ClientRules.ValidSkuLeadTime,
					(source, target) => target.LeadTime = source.LeadTime);
				CalculatorWork.SkuCollection.IsLeadTimeRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Lead Times.", ex));
			}
		}

		private void FillProductNamesIfAvailable()
		{
			CalculatorWork.SkuCollection.IsProductNameRetrieved = false;
			if (!_adapter.IsProductNameAvailable)
				return;

			try
			{
				FillSkuCollection(_adapter.GetProductNames(), ClientRules.ValidSkuProductName,
					(source, target) => target.ProductName = source.ProductName);
				CalculatorWork.SkuCollection.IsProductNameRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Product Names.", ex));
			}
		}

		private void FillTagsIfAvailable()
		{
			CalculatorWork.SkuCollection.IsTagsRetrieved = false;
			if (!_adapter.IsTagsAvailable)
				return;

			try
			{
				var tags = new List<SkuTag>();
				if (_adapter.IsTagsPagingNotSupported)
				{
					tags.AddRange(_adapter.GetTags());
				}
				else
				{
					// Requests pages at increasing offsets until an empty page comes back; a short
					// page does not end the loop, so one extra empty request is always made.
					int index = 0;
					while (true)
					{
						var t = _adapter.GetTags(index, _adapter.SuggestedPageSize);
						tags.AddRange(t);
						if (t.Length == 0)
							break;
						index += _adapter.SuggestedPageSize;
					}
				}

				FillSkuCollection(tags, ClientRules.ValidSkuTag,
					(tag, target) => target.Tags = tag.Tag);
				CalculatorWork.SkuCollection.IsTagsRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Tags.", ex));
			}
		}

		private void FillEventsIfAvailable()
		{
			CalculatorWork.SkuCollection.IsEventsRetrieved = false;
			if (!_adapter.IsEventsAvailable)
				return;

			try
			{
				var events = new List<SkuEvent>();
				if (_adapter.IsEventPagingNotSupported)
				{
					events.AddRange(_adapter.GetEvents());
				}
				else
				{
					int index = 0;
					while (true)
					{
						var e = _adapter.GetEvents(index, _adapter.SuggestedPageSize);
						events.AddRange(e);
						if (e.Length == 0)
							break;
						index += _adapter.SuggestedPageSize;
					}
				}

				var collection = CalculatorWork.SkuCollection;

				// Unlike FillSkuCollection, all events of a SKU are kept and none are validated;
				// SKUs with no events keep whatever Events they already had.
				var lookup = events.ToLookup(s => s.SkuId, SkuIdComparer.Default);
				foreach (var sku in collection)
				{
					if (lookup.Contains(sku.Identifier))
					{
						var e = lookup[sku.Identifier];
						sku.Events = e.Select(se => se.Event).ToArray();
					}
				}

				CalculatorWork.SkuCollection.IsEventsRetrieved = true;
			}
			catch (Exception ex)
			{
				DoWorkWarning(new Exception("Problem encountered while retrieving Events.", ex));
			}
		}

		private void FillOrdersData()
		{
			var skus = CalculatorWork.SkuCollection;

			DateTime fromDate = CalculatorWork.SkuCollection.GetLastPastDemandTime();
			// 1) we don't demand anything
			// 2) if something goes wrong it's better to choke at least not too much
			fromDate = fromDate > MinDate ? fromDate : MinDate;

			// only data before this period is demanded
			DateTime start = PeriodOperations.Floor(DateTime.Now, CalculatorWork.ReportSettings.Period, CalculatorWork.ReportSettings.PeriodStart);

			var orders = new List<SkuOrder>();
			// Adapter messages pass through Messenger, so an error-level message from the adapter
			// throws and aborts the work.
			var scope = new SimpleScope("Retrieve", Messenger);
			if (_adapter.IsOrdersPagingNotSupported)
			{
				// This path passes no date range, so every order the adapter returns is merged.
				orders.AddRange(_adapter.GetOrders(scope));
			}
			else
			{
				int index = 0;
				SkuOrder[] o;
				// Stops at the first page shorter than _pageSize: with a page size of 1000, pages
				// of 1000, 1000 and 350 mean three calls and 2350 orders.
				do
				{
					o = _adapter.GetOrders(index, _pageSize, fromDate, start, scope);
					index += _pageSize;
					orders.AddRange(o);
				} while (o.Length >= _pageSize);
			}

			var lookup = orders.ToLookup(d => d.SkuId, SkuIdComparer.Default);
			// Orders for an unregistered SkuId raise one warning per distinct ID and are skipped.
			foreach (var skuBatch in lookup)
			{
				if (!skus.Contains(skuBatch.Key))
				{
					DoWorkWarning(new WorkFailedException("Incorrect SkuId amoung orders: " + skuBatch.Key));
					continue;
				}

				// Sorted by order date before being converted into time values for the demand
				// merge.
				var values = skuBatch
					.OrderBy(s => s.OrderDate)
					.ToArray(s =>
						new Forecasting.Client.TimeValue
							{
								Time = s.OrderDate,
								Value = s.Quantity
							});

				UpdatePastAndFutureDemand(skus[skuBatch.Key], values);
			}
		}

		/// <summary>
		/// Maps rule levels onto work reporting: None becomes a progress message, Warn a warning,
		/// Error an exception; any other level throws ArgumentOutOfRangeException.
		/// </summary>
		private void Messenger(string path, RuleLevel level, string message)
		{
			switch (level)
			{
				case RuleLevel.None:
					DoWorkMessage(string.Format("{0}-{1}", path, message));
					break;
				case RuleLevel.Warn:
					DoWorkWarning(Errors.InvalidOperation("{0}: {1}", path, message));
					break;
				case RuleLevel.Error:
					throw Errors.InvalidOperation("{0}: {1}", path, message);
				default:
					throw new ArgumentOutOfRangeException("level");
			}
		}

		/// <summary>
		/// Groups the records by SkuId with SkuIdComparer, then for each SKU in the collection
		/// validates and applies only the first matching record; later duplicates and records for
		/// unknown SKUs are ignored.
		/// </summary>
		private void FillSkuCollection<TSkuInfo>(IEnumerable<TSkuInfo> source, Rule<TSkuInfo> rule, FillMethod<TSkuInfo, ISku> fillAction)
			where TSkuInfo : SkuIdHolder
		{
			var collection = CalculatorWork.SkuCollection;
			var lookup = source.ToLookup(s => s.SkuId, SkuIdComparer.Default);
			foreach (var sku in collection)
			{
				if (lookup.Contains(sku.Identifier))
				{
					TSkuInfo si = lookup[sku.Identifier].First();
					Validate(si, rule);
					fillAction(si, sku);
				}
			}
		}

		/// <summary>
		/// Collects rule messages under the type's name as the path; errors throw RuleException,
		/// and warnings are reported while the work goes on.
		/// </summary>
		private void Validate<T>(T item, Rule<T> rules)
		{
			var msgs = Scope.GetMessages(item, typeof (T).Name, rules);
			if (msgs.IsError)
			{
				throw new RuleException(msgs);
			}
			if (msgs.IsWarn)
			{
				DoWorkWarning(new RuleException(msgs));
			}
		}

		private void UpdatePastAndFutureDemand(ISku sku, IEnumerable<Forecasting.Client.TimeValue> pastDemands)
		{
			var skuSku = sku;
			// The raw orders are transformed into report periods and merged into the existing past
			// demand, then future demand is pruned where it overlaps the updated past.
			skuSku.PastDemand = skuSku.PastDemand.Merge(pastDemands.ToArray().Transform(CalculatorWork.ReportSettings.Period, CalculatorWork.ReportSettings.PeriodStart));
			skuSku.FutureDemand = skuSku.PastDemand.PruneOverlap(skuSku.FutureDemand);
		}

		private void ReportProblemIfNeeded(TimeSpan duration)
		{
			// Only runs lasting 30 minutes or longer are reported.
			if (duration < 30.Minutes())
				return;

			var sb = new StringBuilder();
			sb.AppendFormat("Duration: {0}", duration);
			sb.AppendLine();
			sb.AppendFormat("Adapter: {0}", _adapter.GetType());
			sb.AppendLine();
			sb.AppendFormat("Display name: {0}", _adapter.Definition.DisplayName);
			sb.AppendLine();

			// XML adapters add their version and database type to the report.
			if (_adapter is XmlInventoryAdapter)
			{
				var xml = (XmlInventoryAdapter) _adapter;
				sb.AppendFormat("Version: {0}", xml.Definition.Version);
				sb.AppendLine();
				sb.AppendFormat("Database: {0}", xml.Definition.DatabaseType);
				sb.AppendLine();
			}

			var path = Scope.ComposePath(GetType().Name, "Long queue retrieval");
			// Sent at Error level under a path built from this class name.
			var rm = new RuleMessage(path, RuleLevel.Error, sb.ToString());
			CalculatorWork.ReportProblem(rm);
		}
	}
}
