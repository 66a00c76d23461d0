/*
 * Writes each SKU's reorder point back through the inventory adapter in pages of 100, running as
 * DoWork on the base class's worker thread; it only raises a warning when the adapter cannot take
 * reorder points.
 */
using System.Collections.Generic;
using log4net;
using Lokad.SafetyStock.Common;

namespace Lokad.SafetyStock
{
    internal class ExportInventoryWork : CalculatorModelWorkBase
    {
        const int PageSize = 100;

        public ExportInventoryWork(ICalculatorWorkInteraction calculatorModel)
            : base(calculatorModel)
        {
        }
        
        public ExportInventoryWork(ICalculatorWorkInteraction calculatorModel, ILog log)
            : base(calculatorModel, log)
        {
        }

        protected override void DoWork()
        {
	        IInventoryAdapter adapter = CalculatorWork.GetInventoryAdapter();

            if (!adapter.IsReorderPointWritable)
            {
                DoWorkWarning(new WorkFailedException("Inventory adapter does not support export."));
                DoWorkProgress(PageSize);
                return;
            }
            
            WriteReorderPoints();
        }

        internal void WriteReorderPoints()
        {
            IInventoryAdapter adapter = CalculatorWork.GetInventoryAdapter();

            var skuIdQuantityPairs = new List<SkuQuantity>();
            int i = 0;
            foreach (ISku sku in CalculatorWork.SkuCollection)
            {
                // On cancellation the method returns at once, so the pairs gathered since the last
                // full page are not sent.
                if (CancellationPending)
                    return;
                if (sku.ReorderPoint.HasValue)
                    skuIdQuantityPairs.Add(new SkuQuantity(sku.Identifier, sku.ReorderPoint.Value));

                if (skuIdQuantityPairs.Count >= PageSize)
                {
                    adapter.SetReorderPoints(skuIdQuantityPairs.ToArray());
                    skuIdQuantityPairs.Clear();

                    // The result is a percentage because PageSize is 100: with 1000 SKUs, the page
                    // sent at i = 199 reports 199*100/1000 = 19.
                    DoWorkProgress(i*PageSize/CalculatorWork.SkuCollection.Count);
                }

                i++;
            }
            // Sends the last partial page; this runs even when no pairs remain, and then passes an
            // empty array.
            adapter.SetReorderPoints(skuIdQuantityPairs.ToArray());
        }
    }
}
