// Stands in for the QuickBooks SDK's qbXML request processor (the QBXMLRP2 COM library, QBXMLRP2Lib interop),
// which needs QuickBooks itself. This stand-in answers qbXML requests from a plain XML company file kept at the
// .QBW path: a root element holding the list and transaction records as qbXML returns them, e.g.
//   <QBCompany>
//     <HostRet><ProductName>..</ProductName><SupportedQBXMLVersion>5.0</SupportedQBXMLVersion></HostRet>
//     <ItemInventoryRet><ListID/><EditSequence/><Name/><PurchaseDesc/><PrefVendorRef><FullName/></PrefVendorRef>
//       <ReorderPoint/><QuantityOnHand/></ItemInventoryRet>
//     <InvoiceRet><TxnID/><RefNumber/><TxnDate>2009-01-31</TxnDate>
//       <InvoiceLineRet><ItemRef><ListID/><FullName/></ItemRef><Quantity/><Amount/></InvoiceLineRet></InvoiceRet>
//     <SalesReceiptRet>..</SalesReceiptRet> <InventoryAdjustmentRet>..</InventoryAdjustmentRet> <BuildAssemblyRet>..</BuildAssemblyRet>
//   </QBCompany>
// A query request <XQueryRq> answers <XQueryRs> with the <XRet> records of the file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace QBXMLRP2Lib
{
	public enum QBFileMode
	{
		qbFileOpenSingleUser = 0,
		qbFileOpenMultiUser = 1,
		qbFileOpenDoNotCare = 2
	}

	public interface RequestProcessor2
	{
		void OpenConnection(string appID, string appName);
		string BeginSession(string qbFileName, QBFileMode reqFileMode);
		string ProcessRequest(string ticket, string inputRequest);
		void EndSession(string ticket);
		void CloseConnection();
	}

	public class RequestProcessor2Class : RequestProcessor2
	{
		sealed class Session
		{
			public string Path;
			public XDocument Company;
			public readonly Dictionary<string, Queue<XElement>> Iterators = new Dictionary<string, Queue<XElement>>();
		}

		readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
		bool _connected;

		public void OpenConnection(string appID, string appName)
		{
			if (string.IsNullOrEmpty(appName))
				throw new COMException("An application name is required to open a connection.");
			_connected = true;
		}

		public string BeginSession(string qbFileName, QBFileMode reqFileMode)
		{
			if (!_connected)
				throw new COMException("OpenConnection must be called before BeginSession.");
			// An empty file name fails here, because no file has that name; the QuickBooks
			// processor takes an empty name as the company file already open in QuickBooks.
			if (!File.Exists(qbFileName))
				throw new COMException("Could not open the company file: " + qbFileName);
			var ticket = Guid.NewGuid().ToString("B");
			_sessions[ticket] = new Session {Path = qbFileName, Company = XDocument.Load(qbFileName)};
			return ticket;
		}

		public string ProcessRequest(string ticket, string inputRequest)
		{
			Session session;
			if (ticket == null || !_sessions.TryGetValue(ticket, out session))
				throw new COMException("Invalid ticket: no session is open.");
			// Neither the qbXML version nor the schema is checked here; QuickBooks rejects a
			// request that does not validate against the qbXML specification.
			var request = XDocument.Parse(inputRequest);
			var messages = request.Root.Element("QBXMLMsgsRq");
			if (messages == null)
				throw new COMException("The request holds no QBXMLMsgsRq element.");

			var responses = new XElement("QBXMLMsgsRs");
			foreach (var rq in messages.Elements())
			{
				var rs = Answer(session, rq);
				responses.Add(rs);
				if ((string) rs.Attribute("statusSeverity") == "Error" && (string) messages.Attribute("onError") == "stopOnError")
					break;
			}
			return new XDocument(new XDeclaration("1.0", null, null), new XElement("QBXML", responses)).ToString();
		}

		public void EndSession(string ticket)
		{
			if (ticket == null || !_sessions.Remove(ticket))
				throw new COMException("Invalid ticket: no session is open.");
		}

		public void CloseConnection()
		{
			_sessions.Clear();
			_connected = false;
		}

		static XElement Response(XElement rq, string name, int code, string severity, string message)
		{
			var id = rq.Attribute("requestID");
			return new XElement(name,
				id == null ? null : new XAttribute("requestID", id.Value),
				new XAttribute("statusCode", code),
				new XAttribute("statusSeverity", severity),
				new XAttribute("statusMessage", message));
		}

		static XElement Answer(Session session, XElement rq)
		{
			var name = rq.Name.LocalName;
			if (!name.EndsWith("Rq"))
				return Response(rq, name + "Rs", 3000, "Error", "Unknown request: " + name);
			var rsName = name.Substring(0, name.Length - 2) + "Rs";

			if (name.EndsWith("QueryRq"))
				return Query(session, rq, rsName, name.Substring(0, name.Length - "QueryRq".Length) + "Ret");
			if (name.EndsWith("ModRq"))
				return Modify(session, rq, rsName, name.Substring(0, name.Length - "ModRq".Length));
			// Add and Delete requests, among others, get an error status here, where QuickBooks
			// carries them out.
			return Response(rq, rsName, 3000, "Error", "The request is not supported: " + name);
		}

		static XElement Query(Session session, XElement rq, string rsName, string retName)
		{
			var iterator = (string) rq.Attribute("iterator");
			Queue<XElement> pending;
			string iteratorId = null;

			if (iterator == "Continue")
			{
				iteratorId = (string) rq.Attribute("iteratorID");
				if (iteratorId == null || !session.Iterators.TryGetValue(iteratorId, out pending))
					return Response(rq, rsName, 3170, "Error", "The iterator is unknown or has ended: " + iteratorId);
			}
			else
			{
				pending = new Queue<XElement>(Select(session.Company.Root.Elements(retName), rq)
					.Select(r => Shape(r, rq)));
				if (iterator == "Start")
				{
					iteratorId = Guid.NewGuid().ToString("B");
					session.Iterators[iteratorId] = pending;
				}
			}

			if ((string) rq.Attribute("metaData") == "MetaDataOnly")
			{
				var meta = Response(rq, rsName, 0, "Info", "Status OK");
				meta.Add(new XAttribute("retCount", pending.Count));
				return meta;
			}

			var max = rq.Element("MaxReturned") == null ? int.MaxValue : (int) rq.Element("MaxReturned");
			var records = new List<XElement>();
			while (pending.Count > 0 && records.Count < max)
				records.Add(pending.Dequeue());

			var rs = records.Count == 0
				? Response(rq, rsName, 1, "Info", "A query request did not find a matching object in QuickBooks")
				: Response(rq, rsName, 0, "Info", "Status OK");
			if (iteratorId != null)
			{
				rs.Add(new XAttribute("iteratorRemainingCount", pending.Count), new XAttribute("iteratorID", iteratorId));
				if (pending.Count == 0)
					session.Iterators.Remove(iteratorId);
			}
			rs.Add(records);
			return rs;
		}

		static IEnumerable<XElement> Select(IEnumerable<XElement> records, XElement rq)
		{
			foreach (var key in new[] {"ListID", "FullName", "TxnID", "RefNumber"})
			{
				var wanted = rq.Elements(key).Select(e => e.Value.Trim()).ToList();
				if (wanted.Count > 0)
				{
					var field = key == "FullName" ? "Name" : key;
					records = records.Where(r => wanted.Contains(((string) r.Element(key) ?? (string) r.Element(field) ?? "").Trim()));
				}
			}

			var range = rq.Element("TxnDateRangeFilter");
			if (range != null)
			{
				var from = ParseDate((string) range.Element("FromTxnDate"), DateTime.MinValue);
				var to = ParseDate((string) range.Element("ToTxnDate"), DateTime.MaxValue);
				records = records.Where(r =>
				{
					var date = ParseDate((string) r.Element("TxnDate"), DateTime.MinValue);
					return date >= from && date <= to;
				});
			}

			// Without ActiveStatus no filter applies here, so inactive records come back too;
			// QuickBooks list queries default to ActiveOnly.
			var active = (string) rq.Element("ActiveStatus");
			if (active == "ActiveOnly" || active == "InactiveOnly")
				records = records.Where(r => ((string) r.Element("IsActive") != "false") == (active == "ActiveOnly"));

			var pendingStatus = (string) rq.Element("PendingStatus");
			if (pendingStatus == "NotPendingOnly" || pendingStatus == "PendingOnly")
				records = records.Where(r => ((string) r.Element("IsPending") == "true") == (pendingStatus == "PendingOnly"));

			return records;
		}

		static XElement Shape(XElement record, XElement rq)
		{
			var copy = new XElement(record);
			Func<string, bool> asked = flag => (string) rq.Element(flag) == "1" || (string) rq.Element(flag) == "true";
			copy.Elements()
				.Where(e => e.Name.LocalName == "ComponentItemLineRet"
					? !asked("IncludeComponentLineItems")
					: (e.Name.LocalName.EndsWith("LineRet") || e.Name.LocalName.EndsWith("LineGroupRet")) && !asked("IncludeLineItems"))
				.ToList().ForEach(e => e.Remove());

			var included = rq.Elements("IncludeRetElement").Select(e => e.Value.Trim()).ToList();
			if (included.Count > 0)
				copy.Elements().Where(e => !included.Contains(e.Name.LocalName)).ToList().ForEach(e => e.Remove());
			return copy;
		}

		static XElement Modify(Session session, XElement rq, string rsName, string kind)
		{
			var mod = rq.Element(kind + "Mod");
			var id = mod == null ? null : (string) mod.Element("ListID") ?? (string) mod.Element("TxnID");
			var record = id == null
				? null
				: session.Company.Root.Elements(kind + "Ret")
					.FirstOrDefault(r => ((string) r.Element("ListID") ?? (string) r.Element("TxnID") ?? "").Trim() == id.Trim());
			if (record == null)
				return Response(rq, rsName, 500, "Error", "The object \"" + id + "\" specified in the request cannot be found.");

			var sequence = (string) record.Element("EditSequence") ?? "0";
			if (((string) mod.Element("EditSequence") ?? "").Trim() != sequence.Trim())
				return Response(rq, rsName, 3200, "Error", "The provided edit sequence \"" + (string) mod.Element("EditSequence") + "\" is out-of-date.");

			foreach (var field in mod.Elements().Where(e => e.Name.LocalName != "ListID" && e.Name.LocalName != "TxnID" && e.Name.LocalName != "EditSequence"))
			{
				var existing = record.Element(field.Name);
				if (existing != null)
					existing.ReplaceWith(new XElement(field));
				else
					record.Add(new XElement(field));
			}
			long number;
			record.SetElementValue("EditSequence",
				long.TryParse(sequence, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (number + 1).ToString(CultureInfo.InvariantCulture) : sequence + "1");
			session.Company.Save(session.Path);

			var rs = Response(rq, rsName, 0, "Info", "Status OK");
			rs.Add(Shape(record, rq));
			return rs;
		}

		static DateTime ParseDate(string text, DateTime fallback)
		{
			DateTime value;
			return text != null && DateTime.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
				? value.Date
				: fallback;
		}
	}
}
