// Stands in for the request, response and header types of PayPal's SOAP API 2.0 (namespace com.paypal.soap.api),
// the members PaypalProvider uses.
using System;

namespace com.paypal.soap.api
{
	public class CustomSecurityHeaderType
	{
		public UserIdPasswordType Credentials { get; set; }
	}

	public class UserIdPasswordType
	{
		public string Username { get; set; }
		public string Password { get; set; }
		public string Signature { get; set; }
	}

	public enum AckCodeType { Success, Failure, Warning, SuccessWithWarning, FailureWithWarning }

	public enum PaymentTransactionClassCodeType { All, Sent, Received }

	public class ErrorType
	{
		public string ShortMessage { get; set; }
		public string LongMessage { get; set; }
		public string ErrorCode { get; set; }
	}

	public abstract class AbstractResponseType
	{
		public DateTime Timestamp { get; set; }
		public ErrorType[] Errors { get; set; }
		public AckCodeType Ack { get; set; }
		public string Version { get; set; }
	}

	public class TransactionSearchReq
	{
		public TransactionSearchRequestType TransactionSearchRequest { get; set; }
	}

	public class TransactionSearchRequestType
	{
		public string Version { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		/// <summary>
		/// A plain flag that nothing reads in this stub; in the generated SOAP proxy, XmlSerializer
		/// sends EndDate only while this is true.
		/// </summary>
		public bool EndDateSpecified { get; set; }
		public PaymentTransactionClassCodeType TransactionClass { get; set; }
	}

	public class TransactionSearchResponseType : AbstractResponseType
	{
		public PaymentTransactionSearchResultType[] PaymentTransactions { get; set; }
	}

	public class PaymentTransactionSearchResultType
	{
		public string TransactionID { get; set; }
	}

	public class GetTransactionDetailsReq
	{
		public GetTransactionDetailsRequestType GetTransactionDetailsRequest { get; set; }
	}

	public class GetTransactionDetailsRequestType
	{
		public string Version { get; set; }
		public string TransactionID { get; set; }
	}

	public class GetTransactionDetailsResponseType : AbstractResponseType
	{
		public PaymentTransactionType PaymentTransactionDetails { get; set; }
	}

	public class PaymentTransactionType
	{
		public PaymentInfoType PaymentInfo { get; set; }
		public PaymentItemInfoType PaymentItemInfo { get; set; }
	}

	public class PaymentInfoType
	{
		public DateTime PaymentDate { get; set; }
	}

	public class PaymentItemInfoType
	{
		public PaymentItemType[] PaymentItem { get; set; }
	}

	public class PaymentItemType
	{
		public string Name { get; set; }
		public string Number { get; set; }
		public string Quantity { get; set; }
	}
}
