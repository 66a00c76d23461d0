/*
 * Loads inventory data from the model's inventory adapter into the shared SKU collection. DoWork
 * runs fixed steps: SKU names first create the SKUs, then optional per-SKU fields are copied only
 * when the adapter reports them available, and finally paged order history is grouped per SKU into
 * past demand. Each adapter row passes through a validator; errors abort the work by throwing and
 * warnings are reported while the row is still used. Field lists must line up one to one with the
 * collection, and orders must arrive sorted by SKU id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Lokad.SafetyStock.Common;
using Lokad.SafetyStock.Validators;
using Lokad.Web.Services;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// A class to retrieve inventory data and store it in calculator model
	/// </summary>
	internal class RetrieveInventoryWork : CalculatorModelWorkBase
	{
		/// <summary>
		/// Earliest start date for the order query; a later last-demand time from the collection
		/// replaces it.
		/// </summary>
		private static readonly DateTime MinDate = new DateTime(1901, 1, 1);

		/// <summary>
		/// Decides both whether a field row belongs to the SKU at the same position and whether
		/// orders are sorted ascending by SKU id.
		/// </summary>
		private readonly IComparer<string> skuIdComparer;
		private readonly IInventoryAdapter adapter;
		/// <summary>
		/// Page length for order queries, read once from the adapter when the work is built; a page
		/// shorter than this ends paging.
		/// </summary>
		private readonly int pageSize;

		private readonly IValidator<SkuName, ValidationResultBase> skuNameValidator;
		private readonly IValidator<SkuServiceLevel, ValidationResultBase> skuServiceLevelValidator;
		private readonly IValidator<SkuSupplier, ValidationResultBase> skuSupplierValidator;
		private readonly IValidator<SkuQuantity, ValidationResultBase> skuQuantityValidator;
		private readonly IValidator<SkuLeadTime, ValidationResultBase> skuSkuLeadTimeValidator;
		private readonly IValidator<SkuProductName, ValidationResultBase> skuProductNameValidator;
		private readonly IValidator<SkuOrder, ValidationResultBase> skuOrderValidator;

		public RetrieveInventoryWork(CalculatorModel calculatorModel)
			: this(calculatorModel, SkuIdentifierValidator.Default)
		{
		}

		/// <summary>
		/// Wraps the one identifier validator in a validator per row type, so every row's SKU id is
		/// checked by the same rules.
		/// </summary>
		internal RetrieveInventoryWork(ICalculatorWorkInteraction calculatorModel,
			IValidator<string, ValidationResultBase> skuIdValidator)
			: this(calculatorModel, SkuIdComparer.Default, new SkuNameValidator(skuIdValidator),
				new SkuServiceLevelValidator(skuIdValidator), new SkuSupplierValidator(skuIdValidator),
				new SkuQuantityValidator(skuIdValidator), new SkuLeadTimeValidator(skuIdValidator),
				new SkuProductNameValidator(skuIdValidator), new SkuOrderValidator(skuIdValidator))
		{
		}

		/// <summary>
		/// The adapter and its page size are fetched from the model here, so the adapter must
		/// already be available when the work is constructed.
		/// </summary>
		internal RetrieveInventoryWork(ICalculatorWorkInteraction calculatorModel,
			IComparer<string> skuIdComparer,
			IValidator<SkuName, ValidationResultBase> skuNameValidator,
			IValidator<SkuServiceLevel, ValidationResultBase> skuServiceLevelValidator,
			IValidator<SkuSupplier, ValidationResultBase> skuSupplierValidator,
			IValidator<SkuQuantity, ValidationResultBase> skuQuantityValidator,
			IValidator<SkuLeadTime, ValidationResultBase> skuSkuLeadTimeValidator,
			IValidator<SkuProductName, ValidationResultBase> skuProductNameValidator,
			IValidator<SkuOrder, ValidationResultBase> skuOrderValidator)
			: base(calculatorModel)
		{
			this.skuNameValidator = skuNameValidator;
			this.skuServiceLevelValidator = skuServiceLevelValidator;
			this.skuSupplierValidator = skuSupplierValidator;
			this.skuQuantityValidator = skuQuantityValidator;
			this.skuSkuLeadTimeValidator = skuSkuLeadTimeValidator;
			this.skuProductNameValidator = skuProductNameValidator;
			this.skuOrderValidator = skuOrderValidator;

			this.skuIdComparer = skuIdComparer;
			var reportSettings = calculatorModel.ReportSettings;
			adapter = calculatorModel.GetInventoryAdapter();
			pageSize = adapter.SuggestedPageSize;
		}

		/// <summary>
		/// Do the work of retrieving the inventory data
		/// </summary>
		protected override void DoWork()
		{
			DoWorkMessage("Retrieving inventory data.");
			// Records which optional fields the adapter supplies before any are loaded, so the
			// collection knows which columns were retrieved.
			CalculatorWork.SkuCollection.IsLeadTimeRetrieved = adapter.IsLeadTimeAvailable;
			CalculatorWork.SkuCollection.IsProductNameRetrieved = adapter.IsProductNameAvailable;
			CalculatorWork.SkuCollection.IsServiceLevelRetrieved = adapter.IsServiceLevelAvailable;
			CalculatorWork.SkuCollection.IsStockOnHandRetrieved = adapter.IsStockOnHandAvailable;
			CalculatorWork.SkuCollection.IsSupplierRetrieved = adapter.IsSupplierAvailable;

			// Names must be loaded first: the fill steps below match their rows against the SKUs
			// created here, and order grouping looks SKUs up by id.
			UpdateSkuNames();
			DoWorkProgress(2);
			FillStockOnHandIfAvailable();
			DoWorkProgress(4);
			FillProductNamesIfAvailable();
			DoWorkProgress(6);
			FillLeadTimeIfAvailable();
			DoWorkProgress(8);
			FillSuppliersIfAvailable();
			DoWorkProgress(10);
			FillServiceLevelIfAvailable();
			DoWorkProgress(12);
			FillOrdersData();
			DoWorkProgress(95);
		}

		/// <summary>
		/// Adds SKU ids to SkuCollection
		/// </summary>
		private void UpdateSkuNames()
		{
			var skuCollection = CalculatorWork.SkuCollection;
			foreach (var skuName in adapter.GetSkuNames())
			{
				// Validation runs before the duplicate check, so a bad row throws even when its id
				// is already present; for a repeated id the first name is kept.
				Validate(skuNameValidator, skuName);
				if (!skuCollection.Contains(skuName.SkuId))
				{
					var sku = new Sku(skuName.SkuId);
					sku.Name = skuName.Name;
					skuCollection.Add(sku);
				}
			}
		}

		private void FillServiceLevelIfAvailable()
		{
			// Each optional step is skipped once cancellation is pending or when the adapter lacks
			// the field.
			if (CancellationPending) return;
			if (!adapter.IsServiceLevelAvailable) return;

			FillSkuCollection(
				adapter.GetServiceLevels(),
				skuServiceLevelValidator,
				delegate(SkuServiceLevel source, Sku target) { target.ServiceLevel = source.ServiceLevel; }
				);
		}

		private void FillSuppliersIfAvailable()
		{
			if (CancellationPending) return;
			if (!adapter.IsSupplierAvailable) return;

			FillSkuCollection(
				adapter.GetSuppliers(),
				skuSupplierValidator,
				delegate(SkuSupplier source, Sku target) { target.Supplier = source.Supplier; }
				);
		}

		/// <summary>
		/// If <see cref="IInventoryAdapter.IsStockOnHandAvailable"/> is true, Retrieves stock and stock on hand
		/// </summary>
		private void FillStockOnHandIfAvailable()
		{
			if (CancellationPending) return;
			if (!adapter.IsStockOnHandAvailable) return;
			CalculatorWork.SkuCollection.IsStockOnHandRetrieved = true;

			FillSkuCollection(
				adapter.GetStocksOnHand(),
				skuQuantityValidator,
				delegate(SkuQuantity source, Sku target) { target.StockOnHand = source.Quantity; }
				);
		}

		/// <summary>
		/// If <see cref="IInventoryAdapter.IsLeadTimeAvailable"/> is true, retrieves lead time values
		/// </summary>
		private void FillLeadTimeIfAvailable()
		{
			if (CancellationPending) return;
			if (!adapter.IsLeadTimeAvailable) return;

			FillSkuCollection(
				adapter.GetLeadTimes(),
				skuSkuLeadTimeValidator,
				delegate(SkuLeadTime source, Sku target) { target.LeadTime = source.LeadTime; }
				);
		}

		/// <summary>
		/// If <see cref="IInventoryAdapter.IsProductNameAvailable"/> is true, retrieves product names
		/// </summary>
		private void FillProductNamesIfAvailable()
		{
			if (CancellationPending) return;
			if (!adapter.IsProductNameAvailable) return;

			FillSkuCollection(
				adapter.GetProductNames(),
				skuProductNameValidator,
				delegate(SkuProductName source, Sku target) { target.ProductName = source.ProductName; }
				);
		}

		/// <summary>
		/// Retrieves orders data from the inventory adapter. Orders must be sorted by sku Id
		/// </summary>
		private void FillOrdersData()
		{
			// Cancellation is checked only here; once paging starts it runs to the end.
			if (CancellationPending) return;

			var skuList = CalculatorWork.SkuCollection;
			var fromDate = CalculatorWork.SkuCollection.GetLastPastDemandTime();

            // The query start is the later of the last stored past-demand time and MinDate.
            fromDate = fromDate > MinDate ? fromDate : MinDate;
			// The query end is the current time rounded down by PeriodOperations.Floor with the
			// report's period and period start.
			var toDate = PeriodOperations.Floor(DateTime.Now, CalculatorWork.ReportSettings.Period, CalculatorWork.ReportSettings.PeriodStart);

			// previous, timeSerie and currentSku carry across pages, so a SKU whose orders span a
			// page boundary stays one group and the sort check also spans pages.
			SkuOrder previous = null;
			SkuOrder[] result;
			var timeSerie = new List<TimeValue>();
			ISku currentSku = null;
		    int pageStart = 0;
            do
            {
                // Example with a page size of 100: 250 orders come back as 100, 100 and 50 and
                // paging stops; exactly 200 orders need a third call that returns none.
                result = adapter.GetOrders(pageStart, pageSize, fromDate, toDate);


                int iStart = 0;
                // The very first order seeds the running state since there is no previous order to
                // compare with; if the first page is empty nothing is grouped and no SKU is
                // updated.
                if(pageStart == 0 && result.Length > 0)
                {
                    previous = result[0];
                    Validate(skuOrderValidator, previous);
                    currentSku = skuList[previous.SkuId];
                    timeSerie.Add(new TimeValue(previous.OrderDate, previous.Quantity));
                    iStart = 1;
                }
                for (int i = iStart; i < result.Length; i++)
                {
                    SkuOrder current = result[i];
                    // A positive result means orders are out of order and the work fails; zero
                    // adds to the current SKU's group; negative closes the group and starts one
                    // for the new SKU.
                    int comparisonResult = skuIdComparer.Compare(previous.SkuId, current.SkuId);
                    if (comparisonResult > 0)
                    {
                        throw new ValidationException(String.Format(CultureInfo.InvariantCulture,
                                                                    "Invalid data sorting. Sku Id {0} is less than previous {1}",
                                                                    current.SkuId, previous.SkuId));
                    }
                    Validate(skuOrderValidator, current);
                    if (comparisonResult < 0)
                    {
                        // Closing a group: the raw orders are transformed by the report period and
                        // merged into the SKU's existing past demand, then future demand is pruned
                        // where it overlaps the updated past demand.
                        currentSku.PastDemand = SerieOperations.Merge(
                            currentSku.PastDemand,
                            SerieOperations.Transform(timeSerie.ToArray(), CalculatorWork.ReportSettings.Period,
                                                      CalculatorWork.ReportSettings.PeriodStart)
                        );
                        currentSku.FutureDemand = SerieOperations.PruneOverlap(
                            currentSku.PastDemand,
                            currentSku.FutureDemand
                        );
                        timeSerie.Clear();
                        currentSku = skuList[current.SkuId];
                    }
                    timeSerie.Add(new TimeValue(current.OrderDate, current.Quantity));
                    previous = result[i];
                }
                pageStart += pageSize;
            } while (result.Length == pageSize);
		    // The last group is never closed inside the loop because no later SKU id follows it,
		    // so it is flushed here.
		    if (timeSerie.Count > 0)
			{
				currentSku.PastDemand = SerieOperations.Merge(
					currentSku.PastDemand,
					SerieOperations.Transform(timeSerie.ToArray(), CalculatorWork.ReportSettings.Period,
						CalculatorWork.ReportSettings.PeriodStart));
				currentSku.FutureDemand = SerieOperations.PruneOverlap(
					currentSku.PastDemand,
					currentSku.FutureDemand);
			}
		}

		/// <summary>
		/// Utility method to retrieve data from adapter
		/// </summary>
		/// <typeparam name="TSkuInfo">Targeted type</typeparam>
		/// <param name="source">array of SKU info structures</param>
		/// <param name="validator">Item validator</param>
		/// <param name="fillAction">who fills structure with data</param>
		private void FillSkuCollection<TSkuInfo>(
			IList<TSkuInfo> source,
			IValidator<TSkuInfo, ValidationResultBase> validator,
			FillMethod<TSkuInfo, Sku> fillAction)
			where TSkuInfo : SkuIdHolder
		{
			// Rows are matched to SKUs by position, not looked up by id: the source must have
			// exactly one row per SKU in the collection's enumeration order.
			var skuCollection = CalculatorWork.SkuCollection;
			if (skuCollection.Count != source.Count)
			{
				throw new ValidationException(String.Format(CultureInfo.InvariantCulture,
					"Invalid number of rows provided. Expected {0}, actual {1}. Object targetType is {2}",
					skuCollection.Count, source.Count, typeof(TSkuInfo)));
			}

			int idx = 0;
			foreach (var sku in skuCollection)
			{
				var skuInfo = source[idx++];
				Validate(validator, skuInfo);
				// Example: SKUs A, B, C with rows A, C, B pass the count check but fail at the
				// second row, where B is expected and C is found.
				if (skuIdComparer.Compare(sku.Identifier, skuInfo.SkuId) != 0)
				{
					throw new ValidationException(String.Format(CultureInfo.InvariantCulture,
						"None expected item. Expected id  == \"{0}\", actual id == \"{1}\". ObjtargetTypetype is {2}.",
						sku.Identifier, skuInfo.SkuId, typeof(TSkuInfo)));
				}
				fillAction(skuInfo, sku);
			}
		}

		private delegate void FillMethod<TSource, TTarget>(TSource source, TTarget target);

		private void Validate<T>(IValidator<T, ValidationResultBase> validator, T item)
		{
			var valRslt = validator.Validate(item);
			// An error result throws its exception and aborts the work; a warning is reported
			// through DoWorkWarning and the row is still used; any other status passes silently.
			if (ValidationStatus.Error == valRslt.Status)
			{
				throw valRslt.Exception;
			}
			if (ValidationStatus.Warning == valRslt.Status)
			{
				DoWorkWarning(valRslt.Exception);
			}
		}
	}
}
