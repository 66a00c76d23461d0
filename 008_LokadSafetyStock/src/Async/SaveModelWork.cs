/*
 * Saves the calculator model held by this work item as indented UTF-8 XML, at the store view's
 * last store path or, if that is null, its last asked path, and then clears the view's changed
 * flag.
 */
namespace Lokad.SafetyStock.Async
{
    using System;
    using System.Text;
    using System.Xml;
    using Lokad.SafetyStock.Serialization;
    using Lokad.SafetyStock.Common.Serialization;

    public class SaveModelWork : CalculatorWorkBase
    {
        private readonly ICalculatorWorkModel _model;
        private readonly ICalcModelStoreView _storeView;

        public SaveModelWork(ICalculatorWorkModel model, ICalcModelStoreView storeView)
            : base(model)
        {
            // The cast in DoWork depends on this check, so a model that does not implement
            // ICalculatorModel is refused here instead of failing later when the work runs.
            if(!(model is ICalculatorModel))
            {
                throw new ArgumentException("ICalculatorModel expected.", "model");
            }
            _model = model;
            _storeView = storeView;
        }

        protected override void DoWork()
        {
            var path = _storeView.LastStorePath ?? _storeView.LastAskedPath;
        
            var factory = new SerializerFactory();
            using (var xmlWriter = new XmlTextWriter(path, Encoding.UTF8))
            {
                xmlWriter.Formatting = Formatting.Indented;
                var serializer = factory.CreateSerializer<ICalculatorModel>();
                serializer.Save(xmlWriter, (ICalculatorModel)_model);
            }
            // Reached only after the writer is disposed without error, so a failed write leaves
            // the model marked as changed.
            _storeView.IsChanged = false;
        }
    }
}
