using System;

namespace Lokad.SafetyStock
{
    /// <summary>
    /// Contains event data for the
    /// <see cref="CalcView.CellValueChanged"/> event.
    /// </summary>
    [Serializable]
    public class CalcViewCellValueChangedEventArgs : EventArgs
    {
        private readonly string _skuIdentifier;
        private readonly string _columnName;
        private readonly object _value;
        private readonly string _sourceId;

        /// <summary>
        /// Instantiates <see cref="CalcViewCellValueChangedEventArgs"/>.
        /// </summary>
        public CalcViewCellValueChangedEventArgs(
			string skuIdentifier, string columnName, object value, string sourceSkuId)
        {
            _skuIdentifier = skuIdentifier;
            _columnName = columnName;
            _value = value;
            _sourceId = sourceSkuId;
        }

        /// <summary>
        /// Id of a SKU that will be changed unless event is canceled.
        /// </summary>
        public string SkuIdentifier
        {
            get { return _skuIdentifier; }
        }

        /// <summary>
        /// Name of property that will be changed unless event is canceled.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
        }

        /// <summary>
        /// Proposed value.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// String to identify the DataGridViewRow being updated
        /// </summary>
        public string SourceSkuId
        {
            get { return _sourceId; }
        }
    }
}
