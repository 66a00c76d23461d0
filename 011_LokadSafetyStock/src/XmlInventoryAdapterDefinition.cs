using System;
using System.Xml.Serialization;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Adapter definition read from XML; SQL commands and the database kind come from the file.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "InventoryAdapterDefinition")]
	public class XmlInventoryAdapterDefinition : IInventoryAdapterDefinition
	{
		public string DisplayName { get; set; }
		public string AdapterDescription { get; set; }
		public string ConnectionStringHelp { get; set; }
		public string DefaultConnectionString { get; set; }

		public bool IsConnectionOptionRequired
		{
			get { return !string.IsNullOrEmpty(ConnectionOptionHelp); }
		}

		public string ConnectionOptionHelp { get; set; }
		public string DefaultConnectionOption { get; set; }

		[XmlAttribute("Version")]
		public string Version
		{
			get { return "1.0"; }
			// The value read from XML is discarded, so Version always reports "1.0".
			set { value.GetHashCode(); }
		}

		public DatabaseType DatabaseType { get; set; }

		public long? PartnerId { get; set; }

		public SelectSkuNamesCommand SelectSkuNamesCommand { get; set; }
		public SelectProductNamesCommand SelectProductNamesCommand { get; set; }
		public SelectOrdersCommand SelectOrdersCommand { get; set; }
		public SelectTagsCommand SelectTagsCommand { get; set; }
		public SelectEventsCommand SelectEventsCommand { get; set; }
		public SelectStocksOnHandCommand SelectStocksOnHandCommand { get; set; }
		public SelectSuppliersCommand SelectSuppliersCommand { get; set; }
		public SelectLeadTimesCommand SelectLeadTimesCommand { get; set; }
		public SelectServiceLevelsCommand SelectServiceLevelsCommand { get; set; }
		public UpdateReorderPointsCommand UpdateReorderPointsCommand { get; set; }
	}
}
