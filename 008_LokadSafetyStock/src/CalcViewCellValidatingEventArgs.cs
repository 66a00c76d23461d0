using System;

namespace Lokad.SafetyStock
{
    /// <summary>
    /// Contains event data for the
    /// <see cref="CalcView.CellValidating"/> event.
    /// </summary>
    [Serializable]
    public class CalcViewCellValidatingEventArgs : EventArgs
    {
        private readonly string skuIdentifier;
        private readonly string columnName;
        private readonly object value;

        /// <summary>
        /// Instantiates <see cref="CalcViewCellValidatingEventArgs"/>.
        /// </summary>
        public CalcViewCellValidatingEventArgs(string skuIdentifier, string columnName, object value)
        {
            this.skuIdentifier = skuIdentifier;
            this.columnName = columnName;
            this.value = value;
        }

        /// <summary>
        /// Id of a SKU that will be changed unless event is canceled.
        /// </summary>
        public string SkuIdentifier
        {
            get { return skuIdentifier; }
        }

        /// <summary>
        /// Name of property that will be changed unless event is canceled.
        /// </summary>
        public string ColumnName
        {
            get { return columnName; }
        }

        /// <summary>
        /// Proposed value.
        /// </summary>
        public object Value
        {
            get { return value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the edit operation should be cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets error message to be raised on <see cref="CalcView.CellValueChanged"/>
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
