/*
 * Reads and writes the whole calculator model as a calculator-model element holding five sections.
 * Each section is handed to the serializer that the factory returns for its type. Save writes the
 * sections in a fixed order, and Load looks for them with ReadToFollowing in the same order.
 * Because that reader only moves forward, a section placed before one already found would be
 * missed. A missing section leaves its property unset.
 */
using System.Xml;
using Lokad.CallCenter.Common.Serialization;
using Lokad.CallCenter.CallLogsAdapter;

namespace Lokad.CallCenter.Serialization
{
	[SerializationTarget(typeof(ICalculatorModel))]
	class CalculatorModelSerializer : AbstractSerializer<ICalculatorModel>
	{
		internal const string CalcModel = "calculator-model";
		const string LokadSettings = "lokad-settings";
		const string ReportSettings = "report-settings";
		const string AdapterSettings = "adapter-settings";
		const string AdapterFactory = "adapter-factory";
		const string QueueCollection = "queue-collection";

		public CalculatorModelSerializer(ISerializerFactory factory) : base(factory)
		{
		}

		public override ICalculatorModel Load(XmlReader reader)
		{
			ICalculatorModel instance = null;

			// If the root element is not calculator-model, Load returns null.
			if (reader.MoveToContent() == XmlNodeType.Element
				&& reader.Name == CalcModel)
			{
				instance = new CalculatorModel();

				if (reader.ReadToFollowing(LokadSettings))
				{
					// ReadSubtree limits the sub-serializer to this one element. Disposing it
					// leaves the outer reader at the element's end, ready for the next search.
					using (var sub = reader.ReadSubtree())
					{
						var serializer = Factory.CreateSerializer<ILokadSettings>();
						instance.LokadSettings = serializer.Load(sub);
					}
				}

				if (reader.ReadToFollowing(ReportSettings))
				{
					using (var sub = reader.ReadSubtree())
					{
						var serializer = Factory.CreateSerializer<IReportSettings>();
						instance.ReportSettings = serializer.Load(sub);
					}
				}

				// The adapter factory is searched before the adapter settings, which matches the
				// order Save writes them.
				if (reader.ReadToFollowing(AdapterFactory))
				{
					using (var sub = reader.ReadSubtree())
					{
						var serializer = Factory.CreateSerializer<ICallLogsAdapterFactory>();
						instance.AdapterFactory = serializer.Load(sub);
					}
				}

				if (reader.ReadToFollowing(AdapterSettings))
				{
					using (var sub = reader.ReadSubtree())
					{
						var serializer = Factory.CreateSerializer<CallLogsAdapterSettings>();
						instance.AdapterSettings = serializer.Load(sub);
					}
				}

				if (reader.ReadToFollowing(QueueCollection))
				{
					using (var sub = reader.ReadSubtree())
					{
						var serializer = Factory.CreateSerializer<IQueueCollection>();
						instance.Data = serializer.Load(sub);
					}
				}
			}
			return instance;
		}

		public override void Save(XmlWriter writer, ICalculatorModel obj)
		{
			// The document start and end are written even for a null model, which yields a
			// document with no root.
			writer.WriteStartDocument();

			if (obj != null)
			{
				writer.WriteStartElement(CalcModel);

				var lokadSerializer = Factory.CreateSerializer<ILokadSettings>();
				lokadSerializer.Save(writer, obj.LokadSettings);

				var reportSerializer = Factory.CreateSerializer<IReportSettings>();
				reportSerializer.Save(writer, obj.ReportSettings);

				var adapterFactorySerializer = Factory.CreateSerializer<ICallLogsAdapterFactory>();
				adapterFactorySerializer.Save(writer, obj.AdapterFactory);

				var adapterSettingsSerializer = Factory.CreateSerializer<CallLogsAdapterSettings>();
				adapterSettingsSerializer.Save(writer, obj.AdapterSettings);

				var queueCollectionSerializer = Factory.CreateSerializer<IQueueCollection>();
				queueCollectionSerializer.Save(writer, obj.Data);

				writer.WriteEndElement();
			}

			writer.WriteEndDocument();
		}
	}
}
