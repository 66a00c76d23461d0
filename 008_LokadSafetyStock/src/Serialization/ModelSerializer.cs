/*
 * Reads and writes the whole calculator model as one XML document with a calculator-model root,
 * handing each part to the serializer that the factory returns for its type. Save writes the parts
 * in a fixed order, and Load looks for them in that same order.
 */
using System;
using System.Xml;
using Lokad.SafetyStock.Common.Serialization;

namespace Lokad.SafetyStock.Serialization
{
	[SerializationTarget(typeof (ICalculatorModel))]
	class ModelSerializer : AbstractSerializer<ICalculatorModel>
	{
		internal const String CalcModel = "calculator-model";

		public ModelSerializer(ISerializerFactory factory) :
			base(factory)
		{
		}

		/// <summary>
		/// Returns null when the first content node is not a calculator-model element. Otherwise
		/// each section is optional, and a missing one leaves that property as the new
		/// CalculatorModel set it.
		/// </summary>
		public override ICalculatorModel Load(XmlReader reader)
		{
			ICalculatorModel calcModel = null;
			if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == CalcModel)
			{
				calcModel = new CalculatorModel();

				// ReadToFollowing only moves forward, so a section that comes before one already
				// read is not found. The sections must keep this order: Lokad settings, report
				// settings, adapter settings, adapter factory, SKU collection.
				if (reader.ReadToFollowing("lokad-settings"))
				{
					// Disposing the subtree reader moves the outer reader to the end of that
					// section, so the next search starts after it.
					using (XmlReader subReader = reader.ReadSubtree())
					{
						IDataSerializer<ILokadSettings> serializer = Factory.CreateSerializer<ILokadSettings>();
						calcModel.LokadSettings = serializer.Load(subReader);
					}
				}

				if (reader.ReadToFollowing("report-settings"))
				{
					using (XmlReader subReader = reader.ReadSubtree())
					{
						IDataSerializer<IReportSettings> serializer = Factory.CreateSerializer<IReportSettings>();
						calcModel.ReportSettings = serializer.Load(subReader);
					}
				}

				if (reader.ReadToFollowing("adapter-settings"))
				{
					using (XmlReader subReader = reader.ReadSubtree())
					{
						IDataSerializer<InventoryAdapterSettings> serializer =
							Factory.CreateSerializer<InventoryAdapterSettings>();
						InventoryAdapterSettings adapterSettings = serializer.Load(subReader);

						calcModel.AdapterSettings = adapterSettings;
					}
				}

				if (reader.ReadToFollowing("adapter-factory"))
				{
					using (XmlReader subReader = reader.ReadSubtree())
					{
						IDataSerializer<IInventoryAdapterFactory> serializer = Factory.CreateSerializer<IInventoryAdapterFactory>();
						IInventoryAdapterFactory adapterFactory = serializer.Load(subReader);

						calcModel.AdapterFactory = adapterFactory;
					}
				}

				if (reader.ReadToFollowing("sku-collection"))
				{
					using (XmlReader subReader = reader.ReadSubtree())
					{
						IDataSerializer<ISkuCollection> serializer = Factory.CreateSerializer<ISkuCollection>();
                        ISkuCollection skuCollection = serializer.Load(subReader);

                        calcModel.SkuCollection = skuCollection;
					}
				}
			}
			return calcModel;
		}

		public override void Save(XmlWriter writer, ICalculatorModel obj)
		{
			// A null model still produces a document, but one with no root element.
			writer.WriteStartDocument();
			if (obj != null)
			{
				writer.WriteStartElement(CalcModel);

				// Each part serializer writes inside the open root element, in the order that Load
				// expects.
				IDataSerializer<ILokadSettings> apiserializer = Factory.CreateSerializer<ILokadSettings>();
				apiserializer.Save(writer, obj.LokadSettings);

				IDataSerializer<IReportSettings> reportserializer = Factory.CreateSerializer<IReportSettings>();
				reportserializer.Save(writer, obj.ReportSettings);

				IDataSerializer<InventoryAdapterSettings> adapterserializer = Factory.CreateSerializer<InventoryAdapterSettings>();
				adapterserializer.Save(writer, obj.AdapterSettings);

				IDataSerializer<IInventoryAdapterFactory> adapterFactoryserializer = Factory.CreateSerializer<IInventoryAdapterFactory>();
				adapterFactoryserializer.Save(writer, obj.AdapterFactory);

				IDataSerializer<ISkuCollection> skucollectionserializer = Factory.CreateSerializer<ISkuCollection>();
				skucollectionserializer.Save(writer, obj.SkuCollection);

				writer.WriteEndElement();
			}
			writer.WriteEndDocument();
		}
	}
}
