/*
 * Writes company files as XML for the adapter tests. Item, Line and Txn build item and transaction
 * records. Write saves them under a QBCompany root, after a host record listing the supported
 * qbXML versions, in a new temp .QBW file. Record reads one item back after an export.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Lokad.Tests.QuickBooks
{
	/// <summary>
	/// Writes the plain XML company file that the QBXMLRP2Lib stand-in serves at a .QBW path.
	/// </summary>
	static class CompanyFile
	{
		public static XElement Item(string listId, string name, string description, string vendor, double stock, double reorderPoint)
		{
			// EditSequence starts at "100", so an export that updates the item should leave "101".
			return new XElement("ItemInventoryRet", new XElement("ListID", listId), new XElement("EditSequence", "100"),
				new XElement("Name", name), new XElement("PurchaseDesc", description),
				new XElement("PrefVendorRef", new XElement("FullName", vendor)),
				new XElement("ReorderPoint", reorderPoint), new XElement("QuantityOnHand", stock));
		}

		public static XElement Line(string kind, string listId, double quantity)
		{
			// Amount is always ten times the quantity, so a quantity of 3 gets 30.
			return new XElement(kind, new XElement("ItemRef", new XElement("ListID", listId)), new XElement("Quantity", quantity),
				new XElement("Amount", quantity * 10));
		}

		public static XElement Txn(string kind, string id, string date, params object[] content)
		{
			// The id serves as both TxnID and RefNumber. The content (lines, line groups or flags)
			// follows TxnDate.
			return new XElement(kind, new XElement("TxnID", id), new XElement("RefNumber", id), new XElement("TxnDate", date), content);
		}

		public static string Write(params object[] records)
		{
			var path = Path.Combine(Path.GetTempPath(), "qbtest-" + Guid.NewGuid().ToString("N") + ".QBW");
			new XDocument(new XElement("QBCompany",
				new XElement("HostRet", new XElement("ProductName", "QuickBooks stand-in"),
					new XElement("SupportedQBXMLVersion", "3.0"), new XElement("SupportedQBXMLVersion", "5.0")),
				records)).Save(path);
			return path;
		}

		public static XElement Record(string path, string listId)
		{
			// Single throws when the ListID is missing or appears twice.
			return XDocument.Load(path).Root.Elements("ItemInventoryRet").Single(e => (string) e.Element("ListID") == listId);
		}
	}
}
