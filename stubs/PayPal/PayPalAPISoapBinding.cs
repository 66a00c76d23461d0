// Stands in for PayPal's SOAP API 2.0 client (namespace com.paypal.soap.api): instead of calling the
// PayPal servers, TransactionSearch and GetTransactionDetails answer from a plain file of transactions
// named by the environment variable PAYPAL_TRANSACTIONS_FILE. First line: username;password;signature
// of the one API account; then one line per item sold: transactionId;paymentDate (UTC, yyyy-MM-dd HH:mm:ss);
// itemNumber;itemName;quantity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace com.paypal.soap.api
{
	public class PayPalAPISoapBinding
	{
		const int MaxSearchResults = 100;

		/// <summary>
		/// Url is never read in this stub, which answers from the file; the real client sends its
		/// SOAP requests to this address.
		/// </summary>
		public string Url { get; set; }

		public CustomSecurityHeaderType RequesterCredentials { get; set; }

		public TransactionSearchResponseType TransactionSearch(TransactionSearchReq request)
		{
			TransactionSearchRequestType search = request.TransactionSearchRequest;
			var response = new TransactionSearchResponseType();
			List<string[]> lines;
			if (!Open(response, search.Version, out lines))
				return response;

			DateTime start = search.StartDate.ToUniversalTime();
			DateTime? end = search.EndDateSpecified ? search.EndDate.ToUniversalTime() : (DateTime?)null;
			var found = lines
				.GroupBy(l => l[0])
				.Select(g => new { Id = g.Key, Date = ParseDate(g.First()[1]) })
				.Where(t => t.Date >= start && (end == null || t.Date <= end.Value))
				.OrderByDescending(t => t.Date)
				.ToList();
			response.PaymentTransactions = found.Take(MaxSearchResults)
				.Select(t => new PaymentTransactionSearchResultType { TransactionID = t.Id })
				.ToArray();
			if (found.Count > MaxSearchResults)
			{
				response.Ack = AckCodeType.SuccessWithWarning;
				response.Errors = new[] { new ErrorType { ErrorCode = "11002", ShortMessage = "Search warning", LongMessage = "The number of results were truncated." } };
			}
			return response;
		}

		public GetTransactionDetailsResponseType GetTransactionDetails(GetTransactionDetailsReq request)
		{
			GetTransactionDetailsRequestType details = request.GetTransactionDetailsRequest;
			var response = new GetTransactionDetailsResponseType();
			List<string[]> lines;
			if (!Open(response, details.Version, out lines))
				return response;

			string[][] items = lines.Where(l => l[0] == details.TransactionID).ToArray();
			if (items.Length == 0)
				return Fail(response, "10004", "Transaction refused because of an invalid argument.", "The transaction id is not valid.");

			response.PaymentTransactionDetails = new PaymentTransactionType
			{
				PaymentInfo = new PaymentInfoType { PaymentDate = ParseDate(items[0][1]) },
				PaymentItemInfo = new PaymentItemInfoType
				{
					PaymentItem = items.Select(l => new PaymentItemType { Number = l[2], Name = l[3], Quantity = l[4] }).ToArray()
				}
			};
			return response;
		}

		/// <summary>Reads the account's transactions, or fails the response when the credentials are not the account's.</summary>
		bool Open(AbstractResponseType response, string version, out List<string[]> lines)
		{
			response.Timestamp = DateTime.UtcNow;
			response.Version = version;
			response.Ack = AckCodeType.Success;
			lines = File.ReadAllLines(Environment.GetEnvironmentVariable("PAYPAL_TRANSACTIONS_FILE"))
				.Where(l => l.Trim().Length > 0)
				.Select(l => l.Split(';'))
				.ToList();
			UserIdPasswordType user = RequesterCredentials == null ? null : RequesterCredentials.Credentials;
			string[] account = lines[0];
			lines.RemoveAt(0);
			if (user == null || user.Username != account[0] || user.Password != account[1] || user.Signature != account[2])
			{
				Fail(response, "10002", "Authentication/Authorization Failed", "You do not have permissions to make this API call");
				return false;
			}
			return true;
		}

		static T Fail<T>(T response, string code, string shortMessage, string longMessage) where T : AbstractResponseType
		{
			response.Ack = AckCodeType.Failure;
			response.Errors = new[] { new ErrorType { ErrorCode = code, ShortMessage = shortMessage, LongMessage = longMessage } };
			return response;
		}

		static DateTime ParseDate(string text)
		{
			return DateTime.SpecifyKind(DateTime.Parse(text, CultureInfo.InvariantCulture), DateTimeKind.Utc);
		}
	}
}
