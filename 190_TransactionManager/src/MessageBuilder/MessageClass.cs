/*
 * Defines XML-serializable response messages. Each message pairs a parameterless constructor, used
 * when reading XML back into objects, with a constructor that takes a training-mode flag and fills
 * the message with fixed values. Most responses derive from APIResponseBaseClass and inherit its
 * POSID, APPID, CCTID, ResponseCode and ResponseText fields. GetBillerTokenResponse and
 * DeviceDataResponse declare their own code and text fields instead. Helper types such as
 * WalletObject, links, GetConfigParamDetails, ParamInfo and TransAmountDetails become child
 * elements, so one serializer call over a response writes the whole nested tree.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using Newtonsoft.Json;

 namespace TransactionManager.MessageBuilder
{
	[XmlRootAttribute("GetBillerTokenResponse")]
	public class GetBillerTokenResponse
	{
		[XmlElement("WalletIdentifier")]
		public string WalletIdentifier { get; set; }
		[XmlElement("RequestId")]
		public string RequestId { get; set; }
		[XmlElement("TransactionIdentifier")]
		public string TransactionIdentifier { get; set; }
		[XmlElement("ECOMMInfo")]
		public ECOMMInfo ECOMMInfo { get; set; }
		[XmlElement("WalletObject")]
		public WalletObject WalletObject { get; set; }
		[XmlElement("ResponseCode")]
		public string ResponseCode { get; set; }
		[XmlElement("ResponseText")]
		public string ResponseText { get; set; }
		[XmlElement("SessionId")]
		public string SessionId { get; set; }
		[XmlElement("TelbedorProcessorID")]
		public string TelbedorProcessorID { get; set; }
		[XmlElement("ThirdPartyURL")]
		public string ThirdPartyURL { get; set; }
		[XmlElement("RedirectCheckoutURL")]
		public string RedirectCheckoutURL { get; set; }
		[XmlElement("SubWalletIdentifier")]
		public string SubWalletIdentifier { get; set; }
		[XmlElement("ProcessorToken")]
		public string ProcessorToken { get; set; }
		[XmlElement("SubTransType")]
		public string SubTransType { get; set; }
		[XmlElement("ProcessorResponseCode")]
		public string ProcessorResponseCode { get; set; }
		[XmlElement("EcomToken")]
		public string EcomToken { get; set; }
		[XmlElement("ProcessorReferenceNumber")]
		public string ProcessorReferenceNumber { get; set; }
		[XmlElement("PaymentItemCategory")]
		public string PaymentItemCategory { get; set; }

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor. This one leaves every property
		/// null, so a serialized instance omits those elements until they are set.
		/// </summary>
		public GetBillerTokenResponse()
		{
		}

		/// <summary>
		/// Builds a fixed approved reply: store, merchant and terminal identifiers, a request id,
		/// wallet identifier 4, and a WalletObject with two links and a token id.
		/// TransactionIdentifier is set to empty rather than left null, so XmlSerializer still
		/// writes an empty element for it. The strings left unset stay null and are omitted.
		/// </summary>
		public GetBillerTokenResponse(bool IsTrainingMode, string strRequest)
		{
			ECOMMInfo = new ECOMMInfo();
			ECOMMInfo.StoreId = "123456";
			ECOMMInfo.MerchantIdentifier = "100000019270";
			ECOMMInfo.TerminalId = "25212886";
			this.RequestId = "71f34022-4a78-48bf-8858-ff4d41f6347c";
			this.TransactionIdentifier = string.Empty;
			this.WalletIdentifier = "4";
			ResponseCode = "00000";
			ResponseText = "APPROVED - TRAINING MODE";
			WalletObject = new WalletObject();
			// The list starts null after WalletObject is created, so it must be assigned before
			// the Add calls below or they would throw NullReferenceException.
			WalletObject.links = new List<links>();
			WalletObject.links.Add(new links { href = "https://www.sandbox.paypal.com/agreements/approve?ba_token=BA-7MJ81594TL318982X", rel = "approval_url", method = "POST" });
			WalletObject.links.Add(new links { href = "https://api.sandbox.paypal.com/v1/billing-agreements/BA-7MJ81594TL318982X/agreements", rel = "Self", method = "POST" });
			WalletObject.token_id = "BA-7MJ81594TL318982X";
		}
	}

	/// <summary>
	/// XmlRootAttribute names the element only when this type is serialized as the document root.
	/// Nested inside GetBillerTokenResponse, its element name comes from that property's XmlElement
	/// instead.
	/// </summary>
	[XmlRootAttribute("WalletObject")]
	public class WalletObject
	{
		/// <summary>
		/// XmlElement on a List writes each item as its own links element directly inside
		/// WalletObject, with no wrapping collection element. The two links added above produce two
		/// sibling links elements.
		/// </summary>
		[XmlElement("links")]
		public List<links> links { get; set; }
		[XmlElement("token_id")]
		public string token_id { get; set; }

	}

	/// <summary>
	/// The lower-case property names match their element names exactly, so the XML carries method,
	/// href and rel as written.
	/// </summary>
	[XmlRootAttribute("links")]
	public class links
	{
		[XmlElement("method")]
		public string method { get; set; }
		[XmlElement("href")]
		public string href { get; set; }
		[XmlElement("rel")]
		public string rel { get; set; }
	}

	[XmlRootAttribute("SetLimitResponse")]
	public class SetLimitResponse : APIResponseBaseClass
	{
		[XmlElement("ReturnAmount")]
		public string ReturnAmount { get; set; }
		[XmlElement("SessionId")]
		public string SessionId { get; set; }
		public SetLimitResponse() { }

		/// <summary>
		/// Only ReturnAmount is set here, to empty so it serializes as an empty element. SessionId
		/// stays null and is omitted, and the remaining fields come from the base constructor.
		/// </summary>
		public SetLimitResponse(bool IsTrainingMode) : base(true)
		{
			this.ReturnAmount = string.Empty;
		}
	}

	[XmlRootAttribute("SetStaticIPAddrResponse")]
	public class SetStaticIPAddrResponse : APIResponseBaseClass
	{
		public SetStaticIPAddrResponse() { }

		/// <summary>
		/// The base constructor runs before this body, so these assignments override anything it
		/// set. FileDownloaderResponse and UpgradeResponse use the same POSID, APPID and CCTID
		/// values.
		/// </summary>
		public SetStaticIPAddrResponse(bool IsTrainingMode) : base(true)
		{
			POSID = "01";
			APPID = "04";
			CCTID = "06";
			ResponseCode = "00000";
			ResponseText = "APPROVED - TRAINING MODE";
		}
	}

	[XmlRootAttribute("LaneResponse")]
	public class LaneResponse : APIResponseBaseClass
	{
		[XmlElement("SessionId")]
		public string SessionId { get; set; }

		public LaneResponse() { }

		/// <summary>
		/// Adds nothing beyond the base constructor, so SessionId stays null and is not serialized.
		/// </summary>
		public LaneResponse(bool IsTrainingMode) : base(true) { }
	}

	[XmlRootAttribute("DeviceOperationResponse")]
	public class DeviceOperationResponse : APIResponseBaseClass
	{
		[XmlElement("SessionId")]
		public string SessionId { get; set; }

		public DeviceOperationResponse() { }

		/// <summary>
		/// Unlike the static-IP, file-download and upgrade replies, this one also sets SessionId
		/// and uses the text APPROVAL rather than the training-mode text.
		/// </summary>
		public DeviceOperationResponse(bool IsTrainingMode) : base(true)
		{
			POSID = "01";
			APPID = "04";
			CCTID = "06";
			SessionId = "123456";
			ResponseCode = "00000";
			ResponseText = "APPROVAL";
		}
	}

	/// <summary>
	/// Does not derive from APIResponseBaseClass, so it declares its own ResponseCode and
	/// ResponseText and has no POSID, APPID or CCTID.
	/// </summary>
	[XmlRootAttribute("DeviceDataResponse")]
	public class DeviceDataResponse
	{
		[XmlElement("ButtonReturn")]
		public string ButtonReturn { get; set; }
		[XmlElement("ResponseCode")]
		public string ResponseCode { get; set; }
		[XmlElement("ResponseText")]
		public string ResponseText { get; set; }

		public DeviceDataResponse() { }

		public DeviceDataResponse(bool IsTrainingMode)
		{
			ButtonReturn = "01";
			ResponseCode = "00000";
			ResponseText = "APPROVAL";
		}
	}

	[XmlRootAttribute("GetConfigParamResponse")]
	public class GetConfigParamResponse : APIResponseBaseClass
	{
		[XmlElement("GetConfigParamDetails")]
		public GetConfigParamDetails GetConfigParamDetails { get; set; }

		[XmlElement("SessionId")]
		public string SessionId { get; set; }

		public GetConfigParamResponse() { }

		/// <summary>
		/// GetConfigParamDetails stays null here, so this reply carries no parameter list.
		/// </summary>
		public GetConfigParamResponse(bool IsTrainingMode) : base(true) { }
	}

	[XmlRootAttribute("GetConfigParamDetails")]
	public class GetConfigParamDetails
	{
		/// <summary>
		/// Each ParamInfo is written as a repeated ParamInfo element inside GetConfigParamDetails,
		/// with no extra collection wrapper.
		/// </summary>
		[XmlElement("ParamInfo")]
		public List<ParamInfo> ParamInfo { get; set; }

		public GetConfigParamDetails() { }
	}

	[XmlRootAttribute("ParamInfo")]
	public class ParamInfo
	{
		/// <summary>
		/// Newtonsoft.Json reads and writes these properties under the keys given in JsonProperty,
		/// while XmlSerializer uses the descriptive element names. One object therefore maps
		/// between both formats.
		/// </summary>
		[JsonProperty("302.90")]
		[XmlElement("FFIndicator")]
		public string FFIndicator { get; set; }
		[JsonProperty("302.83")]
		[XmlElement("ParameterID")]
		public string ParameterID { get; set; }
		[JsonProperty("302.84")]
		[XmlElement("ParameterValue")]
		public string ParameterValue { get; set; }

		public ParamInfo() { }
	}

	[XmlRootAttribute("SetConfigParamResponse")]
	public class SetConfigParamResponse : APIResponseBaseClass
	{
		[XmlElement("RebootFlag")]
		public string RebootFlag { get; set; }
		[XmlElement("SessionId")]
		public string SessionId { get; set; }

		public SetConfigParamResponse() { }

		/// <summary>
		/// Sets RebootFlag to N on top of the base defaults and leaves SessionId null.
		/// </summary>
		public SetConfigParamResponse(bool IsTrainingMode) : base(true)
		{
			RebootFlag = "N";
		}
	}

	[XmlRootAttribute("FileDownloaderResponse")]
	public class FileDownloaderResponse : APIResponseBaseClass
	{
		public FileDownloaderResponse() { }

		public FileDownloaderResponse(bool IsTrainingMode) : base(true)
		{
			POSID = "01";
			APPID = "04";
			CCTID = "06";
			ResponseCode = "00000";
			ResponseText = "APPROVED - TRAINING MODE";
		}
	}

	[XmlRootAttribute("OrderResponse")]
	public class OrderResponse : APIResponseBaseClass
	{
		[XmlElement("MerchantIdentifier")]
		public string MerchantIdentifier { get; set; }
		[XmlElement("StoreId")]
		public string StoreId { get; set; }
		[XmlElement("TerminalId")]
		public string TerminalId { get; set; }
		[XmlElement("TransactionDate")]
		public string TransactionDate { get; set; }
		[XmlElement("TransactionTime")]
		public string TransactionTime { get; set; }
		[XmlElement("SessionId")]
		public string SessionId { get; set; }
		[XmlElement("InvoiceNumber")]
		public string InvoiceNumber { get; set; }
		[XmlElement("RequestId")]
		public string RequestId { get; set; }
		[XmlElement("StatusCode")]
		public string StatusCode { get; set; }
		[XmlElement("EBTUsed")]
		public string EBTUsed { get; set; }
		[XmlElement("FraudScoreInfo")]
		public FraudScoreInfo FraudScoreInfo { get; set; }
		[XmlElement("TransAmountDetails")]
		public TransAmountDetails TransAmountDetails { get; set; }
		[XmlElement("CardList")]
		public CardList CardList { get; set; }

		public OrderResponse() { }

		/// <summary>
		/// Does not chain to base(true), so the base class's parameterless constructor runs first
		/// and this body fills the fields itself. ResponseText is assigned only when the flag is
		/// true; otherwise it keeps whatever the base constructor left.
		/// </summary>
		public OrderResponse(bool IsTrainingMode, string strRequest)
		{
			MerchantIdentifier = "100000019270";
			StoreId = "123456";
			TerminalId = "25212886";
			ResponseCode = "00000";
			StatusCode = "1";
			if (IsTrainingMode) { ResponseText = "APPROVED - TRAINING MODE"; }
			SessionId = "m3WfK3100001Md2521jrp";
			InvoiceNumber = "v3dW1003sjkz5";
			// Reads the local clock. The formats give an eight-digit year-month-day and a
			// six-digit 24-hour time; for example, 2:05:09 PM becomes 140509.
			TransactionDate = DateTime.Now.ToString("yyyyMMdd");
			TransactionTime = DateTime.Now.ToString("HHmmss");
			EBTUsed = string.Empty;
			// Each nested string is set to empty so XmlSerializer writes an empty element rather
			// than omitting it. This gives the reply a complete element skeleton.
			FraudScoreInfo = new FraudScoreInfo();
			FraudScoreInfo.RequestId = string.Empty;
			FraudScoreInfo.Decision = string.Empty;
			FraudScoreInfo.RequestToken = string.Empty;
			FraudScoreInfo.Score = string.Empty;
			FraudScoreInfo.ServiceIdentifier = string.Empty;
			FraudScoreInfo.ReqTypeIndicator = string.Empty;
			FraudScoreInfo.PostalCode = string.Empty;
			FraudScoreInfo.StreetAddr = string.Empty;
			FraudScoreInfo.FirstAndLastName = string.Empty;
			FraudScoreInfo.PhoneNumber = string.Empty;
			FraudScoreInfo.Email = string.Empty;
			FraudScoreInfo.ProcessorDecision = string.Empty;

			// ProductTotalAmount and TransactionTotal are not set and remain null. Only SNAPAmount
			// and TransTotalAmount appear, as empty elements.
			TransAmountDetails = new TransAmountDetails();
			TransAmountDetails.SNAPAmount = string.Empty;
			TransAmountDetails.TransTotalAmount = string.Empty;

			// The card chain is built from the outside in, with each level created before its
			// child is assigned. Assigning through a null parent would throw
			// NullReferenceException.
			CardList = new CardList();
			CardList.CardCount = string.Empty;
			CardList.CardDetails = new CardDetails();
			CardList.CardDetails.CardDetail = new CardDetail();
			CardList.CardDetails.CardDetail.AccountNickName = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress = new BillingAddress();
			CardList.CardDetails.CardDetail.BillingAddress.BillingFirstName = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingLastName = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingMiddleName = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingAddressLine1 = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingAddressLine2 = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingAddressLine3 = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingCity = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingCountry = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingEmailId = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingMobileNumber = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingState = string.Empty;
			CardList.CardDetails.CardDetail.BillingAddress.BillingZip = string.Empty;
			CardList.CardDetails.CardDetail.CardExpiryDate = string.Empty;
			CardList.CardDetails.CardDetail.CardHolderName = string.Empty;
			CardList.CardDetails.CardDetail.CardIdentifier = string.Empty;
			CardList.CardDetails.CardDetail.CardNumber = string.Empty;
			CardList.CardDetails.CardDetail.CardType = string.Empty;
			CardList.CardDetails.CardDetail.Isdeleted = string.Empty;
			CardList.CardDetails.CardDetail.PreferredFlag = string.Empty;

		}
	}

	/// <summary>
	/// Amounts are held as strings, so they pass through as text and no numeric parsing or rounding
	/// happens in these types.
	/// </summary>
	[XmlRootAttribute("TransAmountDetails")]
	public class TransAmountDetails
	{
		[XmlElement("SNAPAmount")]
		public string SNAPAmount { get; set; }
		[XmlElement("TransTotalAmount")]
		public string TransTotalAmount { get; set; }
		[XmlElement("ProductTotalAmount")]
		public string ProductTotalAmount { get; set; }
		[XmlElement("TransactionTotal")]
		public string TransactionTotal { get; set; }
	}

	[XmlRootAttribute("DeRegistrationResponse")]
	public class DeRegistrationResponse : APIResponseBaseClass
	{

		public DeRegistrationResponse() { }

		/// <summary>
		/// Sets only TerminalID, to a fixed eight-character value, on top of the base defaults.
		/// </summary>
		public DeRegistrationResponse(bool IsTrainingMode, string strRequest) : base(true)
		{
			TerminalID = "12345678";
		}

		[XmlElement("TerminalID")]
		public string TerminalID { get; set; }

	}

	[XmlRootAttribute("UpgradeResponse")]
	public class UpgradeResponse : APIResponseBaseClass
	{
		public UpgradeResponse() { }

		/// <summary>
		/// Sets the same fixed identifiers and approved code and text as SetStaticIPAddrResponse
		/// and FileDownloaderResponse, overriding anything the base constructor set.
		/// </summary>
		public UpgradeResponse(bool IsTrainingMode) : base(true)
		{
			POSID = "01";
			APPID = "04";
			CCTID = "06";
			ResponseCode = "00000";
			ResponseText = "APPROVED - TRAINING MODE";
		}
	}
}
