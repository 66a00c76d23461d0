/*
 * Writes reorder points to an Excel workbook through a database connection, reusing the XML
 * adapter's definition and settings; each SKU's values are substituted into the update command
 * text, and all updates run in one transaction.
 */
using System;
using System.Data;
using System.Globalization;

namespace Lokad.SafetyStock
{
    /// <summary>
    /// An inventory adapter that reads and writes to an Excel file.
    /// </summary>
    [Serializable]
    public class ExcelInventoryAdapter : XmlInventoryAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelInventoryAdapter"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="settings">The settings.</param>
        public ExcelInventoryAdapter(XmlInventoryAdapterDefinition definition, InventoryAdapterSettings settings) : base(definition, settings)
        {
        }

        public override void SetReorderPoints(SkuQuantity[] reorderPoints)
        {
            // Checked before the argument, so an adapter that cannot write reports that even when
            // the array is null.
            if (!this.IsReorderPointWritable)
            {
                throw new NotSupportedException("Updating reorder points is not supported.");
            }

            Enforce.Argument(() => reorderPoints);

            using (IDbConnection connection = GetDbConnection())
            {
                connection.Open();

                IDbTransaction transaction = connection.BeginTransaction();
                IDbCommand command = connection.CreateCommand();
                command.Transaction = transaction;

                string commandText = this.PreProcessSqlCommand(this.UpdateReorderPointsCommand.CommandText);

                foreach (SkuQuantity reorderPoint in reorderPoints)
                {
                    // Doubling single quotes keeps the SKU inside a quoted literal; a null SKU
                    // makes Replace drop the parameter name entirely.
                    string skuId = reorderPoint.SkuId == null ? null : reorderPoint.SkuId.Replace("'", "''");

                    // Each pass starts again from the same template, so earlier substitutions
                    // never carry over.
                    command.CommandText = commandText
                        .Replace(this.UpdateReorderPointsCommand.SkuParamName, skuId)
                        .Replace(this.UpdateReorderPointsCommand.QuantityParamName, reorderPoint.Quantity.ToString(CultureInfo.InvariantCulture));

                    int rowsAffected = command.ExecuteNonQuery();
                    // One SKU matching no row rolls back every earlier update in this call.
                    if (rowsAffected <= 0)
                    {
                        transaction.Rollback();
                        throw new InvalidOperationException("Update reorder point query had no effect on the database.");
                    }
                }

                // Reached only once every SKU has changed a row; an empty array commits no
                // changes.
                transaction.Commit();
            }
        }
    }
}
