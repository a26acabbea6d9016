/*
 * Holds the per-transaction detail fields of a response in a form that both Json.NET and
 * XmlSerializer can map. JSON keys are dotted numeric tags set by JsonProperty. XML element names
 * come from property names or from explicit XmlElement and XmlRoot names. Every scalar value stays
 * a string, so nothing here parses amounts, dates or flags. TransDetailsData carries a list of
 * TransDetailData records, and each record can nest helper objects for tenders, receipts, denied
 * UPC items, checks, a billing address and offline counts. Many members also carry an AdsdkSpec
 * version marker.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;
using UtilityManager;
namespace IApiInterface.Response
{
    /// <summary>
    /// This root name applies only when a TransDetailData is serialized on its own; inside
    /// TransDetailsData the element name comes from the XmlElement on that list instead.
    /// </summary>
    [XmlRoot(ElementName = "TransDetailData")]
    public class TransDetailData
    {
        /// <summary>
        /// Starting AdditionalReceiptInfo as an empty object means a record whose input has no
        /// "302.11" key gives readers an empty instance rather than null. With default settings
        /// Json.NET fills this existing instance instead of replacing it, but an explicit JSON null
        /// still sets the property to null. Every other nested object on the record starts as null.
        /// </summary>
        public TransDetailData()
        {
            AdditionalReceiptInfo = new AdditionalReceiptInfo();
        }
        /// <summary>
        /// Json.NET treats each key as one literal string, so a dotted tag such as "4.4.1" is
        /// matched as a whole property name, not as a path into a "4" or "4.4" object.
        /// </summary>
        [JsonProperty("4.4.1")]
        public string CardNumber { get; set; }
        [JsonProperty("72.1")]
        public string CardType { get; set; }
        [JsonProperty("4.1")]
        public string TransactionTypeCode { get; set; }
        [JsonProperty("4.3")]
        public string CardEntryMode { get; set; }
        [JsonProperty("4.43")]
        public string KI { get; set; }
        [JsonProperty("4.45")]
        public string KIType { get; set; }
        /// <summary>
        /// Amounts are kept exactly as the received text; no conversion or format check happens
        /// here, so callers that need numbers parse them themselves.
        /// </summary>
        [JsonProperty("4.5")]
        public string TransactionAmount { get; set; }
        [JsonProperty("4.6")]
        public string TipAmount { get; set; }
        [JsonProperty("4.8")]
        public string DonationAmount { get; set; }
        [JsonProperty("4.9")]
        public string CashbackAmount { get; set; }
        [JsonProperty("72.4")]
        public string TotalApprovedAmount { get; set; }
        [JsonProperty("72.9")]
        public string TransactionIdentifier { get; set; }
        [JsonProperty("72.2")]
        public string ResponseCode { get; set; }
        [JsonProperty("72.6")]
        public string ResponseText { get; set; }
        /// <summary>
        /// With no JsonProperty, Json.NET matches this one by its own name
        /// "TransactionResponseText", case-insensitively by default, unlike its numeric-tagged
        /// neighbours such as ResponseText under "72.6".
        /// </summary>
        public string TransactionResponseText { get; set; }
        [JsonProperty("72.3")]
        public string ApprovalCode { get; set; }
        [JsonProperty("72.5")]
        public string BalanceAmount { get; set; }
        [JsonProperty("4.2")]
        public string TransactionSequenceNumber { get; set; }
        [JsonProperty("4.4.2")]
        public string CardExpiryDate { get; set; }
        [JsonProperty("302.7")]
        public string AuthAVSResult { get; set; }
        [JsonProperty("302.8")]
        public string CustomerName { get; set; }
        [JsonProperty("302.9")]
        public string CustomerTokenNumber { get; set; }
        [JsonProperty("300.44")]
        public string SignatureReceiptFlag { get; set; }
        [JsonProperty("300.45")]
        public string EMVFlag { get; set; }
        [JsonProperty("300.95")]
        public string PartialApprovedFlag { get; set; }
        [JsonProperty("8.1")]
        public string EMVData { get; set; }
        [JsonProperty("302.10")]
        public string EMVDetailsData { get; set; }
        [JsonProperty("302.11")]
        public AdditionalReceiptInfo AdditionalReceiptInfo { get; set; }
        [JsonProperty("302.78")]
        public ReceiptInfo ReceiptInfo { get; set; }
        [JsonProperty("72.13")]
        public string VoidData { get; set; }
        [JsonProperty("302.14")]
        public LoyaltyInfo LoyaltyInfo { get; set; }
        [JsonProperty("301.87")]
        public string ReferralNUM { get; set; }
        [JsonProperty("302.16")]
        public string ReferralDialInformation { get; set; }
        [JsonProperty("72.23")]
        public string OpenToPayCash { get; set; }
        [JsonProperty("72.24")]
        public string OpenToBuy { get; set; }
        [JsonProperty("302.18")]
        public string LastPaymentDate { get; set; }
        [JsonProperty("302.19")]
        public string LastPaymentAmount { get; set; }
        [JsonProperty("72.21")]
        public string ProcessorResponseCode { get; set; }
        /// <summary>
        /// AdsdkSpec tags the member with a version string. Json.NET ignores that attribute on its
        /// own, so it only matters where a contract resolver reads it, such as the
        /// AdsdkSpecVersionPropertyResolver to which UploadStoredBatchResponse.BuildResponse passes
        /// the caller's version.
        /// </summary>
        [AdsdkSpec(Version = "6.132")]
        [JsonProperty("72.26")]
        public string ProcessorResponseText { get; set; }

        [JsonProperty("300.96")]
        public string GiftCardTypePassCode { get; set; }
        [JsonProperty("72.28")]
        public string ProcessorMerchantId { get; set; }
        [JsonProperty("302.23")]
        public string TelbedorProcessorId { get; set; }
        [JsonProperty("302.24")]
        public string ForcedComplianceCode { get; set; }
        [JsonProperty("72.16")]
        public string CardIdentifier { get; set; }
        [JsonProperty("71.5")]
        public string TransactionToken { get; set; }
        [JsonProperty("71.4")]
        public string ReceiptToken { get; set; }
        [JsonProperty("302.25")]
        public string CorpCardToken { get; set; }
        [JsonProperty("302.26")]
        public string EcomToken { get; set; }
        [JsonProperty("302.27")]
        public string EcomResponseCode { get; set; }
        [JsonProperty("302.28")]
        public string EcomResponseText { get; set; }
        [JsonProperty("302.29")]
        public string CRMToken { get; set; }
        [JsonProperty("71.7")]
        public string ProcessorToken { get; set; }
        [JsonProperty("75.35")]
        public string ProcessorTokenRespCode { get; set; }
        [JsonProperty("75.36")]
        public string ProcessorTokenRespText { get; set; }

        [JsonProperty("302.32")]
        public string InterOperableToken { get; set; }
        [JsonProperty("12.89")]
        public string WalletIdentifier { get; set; }
        [JsonProperty("4.18")]
        public string TransactionDate { get; set; }
        [JsonProperty("4.19")]
        public string TransactionTime { get; set; }
        [JsonProperty("301.81")]
        public FraudScoreInfo FraudScoreInfo { get; set; }
        [JsonProperty("301.54")]
        public ECOMMInfo ECOMMInfo { get; set; }
        [JsonProperty("4.71")]
        public UPCDetails UPCDetails { get; set; }
        [JsonProperty("300.91")]
        public string FleetPromptCode { get; set; }
        /// <summary>
        /// "300.91" and "300.91.1" are two sibling keys of the record, one a string and one an
        /// object; the object is not read from inside the FleetPromptCode value.
        /// </summary>
        [JsonProperty("300.91.1")]
        public FleetPromptsData FleetPromptsData { get; set; }

        [JsonProperty("302.41")]
        public DCCDetails DCCDetails { get; set; }
        [JsonProperty("14.13")]
        public string EBTType { get; set; }
        [JsonProperty("3.4")]
        public string LanguageIndicator { get; set; }
        [JsonProperty("72.40")]
        public string EBTCashBalance { get; set; }
        [JsonProperty("350.2")]
        public string FallbackIndicator { get; set; }
        [JsonProperty("350.3.1")]
        public string StateIdentifier { get; set; }
        [JsonProperty("350.3.2")]
        public string BenefitBeginningDate { get; set; }
        [JsonProperty("350.3.3")]
        public string BenefitExpiryDate { get; set; }
        [JsonProperty("350.3.4")]
        public string IssuerNumber { get; set; }
        [JsonProperty("4.16")]
        public string PINBlock { get; set; }
        [JsonProperty("4.17")]
        public string KSNBlock { get; set; }
        [JsonProperty("302.42")]
        public string EMVDataInTLVFormat { get; set; }
        [JsonProperty("301.17")]
        public string Level3Capable { get; set; }
        [JsonProperty("72.82")]
        [XmlElement(ElementName = "PromotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("72.83")]
        [XmlElement(ElementName = "CardClass")]
        public string CardClass { get; set; }
        [JsonProperty("5.3")]
        public string ReferenceNumber { get; set; }
        [JsonProperty("301.44")]
        public string DeviceId { get; set; }
        [AdsdkSpec(Version = "6.112")]
        [JsonProperty("72.87")]
        public string SubCardType { get; set; }

        [AdsdkSpec(Version = "6.112")]
        [JsonProperty("302.44")]
        public string SplitType { get; set; }

        [AdsdkSpec(Version = "6.112")]
        [JsonProperty("302.45")]
        public string SplitPaymentNum { get; set; }

        [AdsdkSpec(Version = "6.112")]
        [JsonProperty("302.46")]
        public string RequestedTipAmount { get; set; }

        [AdsdkSpec(Version = "6.123")]
        [JsonProperty("72.100.2")]
        public string EBTFoodAvailableBalance { get; set; }

        /// <summary>
        /// Cash balance arrives under two distinct keys on this record: "72.40" fills
        /// EBTCashBalance and "72.100.5" fills this property. Neither is derived from the other
        /// here, and the "72.100.x" tags are flat keys, not a nested object.
        /// </summary>
        [AdsdkSpec(Version = "6.123")]
        [JsonProperty("72.100.5")]
        public string EBTCashAvailableBalance { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("72.100.7")]
        public string OTCAvailableBalance { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("72.114.1")]
        public string OTCApprovedAmount { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("72.114.2")]
        public string FoodApprovedAmount { get; set; }

        [AdsdkSpec(Version = "6.124")]
        [JsonProperty("72.45")]
        public string CheckClearingStatus { get; set; }

        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("301.66")]
        public BillingAddress BillingAddress { get; set; }

        /// <summary>
        /// With no numeric tag, this object is read from the JSON key "OfflineCount", while its two
        /// members inside use the tags "303.8" and "303.9".
        /// </summary>
        [AdsdkSpec(Version = "6.133")]
        public OfflineCount OfflineCount { get; set; }

        /// <summary>
        /// The property itself has no AdsdkSpec marker, though each member of CheckInfo carries
        /// one, ranging from 6.129 to 6.136.
        /// </summary>
        [JsonProperty("301.97")]
        public CheckInfo CheckInfo { get; set; }

        [AdsdkSpec(Version = "6.129")]
        [JsonProperty("72.110")]
        public UPCDenialDetails UPCDenialDetails { get; set; }

        /// <summary>
        /// The XML element name comes from the property, so it reads TenderDetails even though the
        /// type is TenderDetails1.
        /// </summary>
        [AdsdkSpec(Version = "6.130")]
        [JsonProperty("12.126")]
        public TenderDetails1 TenderDetails { get; set; }

        /// <summary>
        /// Like EchoReferenceNumber below, this has no numeric tag, so its JSON key is the property
        /// name itself.
        /// </summary>
        [AdsdkSpec(Version = "6.130")]
        public ReceiptDetails ReceiptDetails { get; set; }

        [AdsdkSpec(Version = "6.130")]
        public string EchoReferenceNumber { get; set; }

        /// <summary>
        /// Although its tag begins with the ECOMMInfo tag "301.54", this is a separate top-level
        /// key of the record and is not read from inside the ECOMMInfo object.
        /// </summary>
        [AdsdkSpec(Version = "6.139")]
        [JsonProperty("301.54.9")]
        public string CVVResult { get; set; }

        [AdsdkSpec(Version = "6.139")]
        [JsonProperty("72.7")]
        public string AddressVerificationResultCode { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("4.65")]
        public string OrigResponseCode { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("4.66")]
        public string OrigResponseText { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("4.68")]
        public string OrigTransactionIdentifier { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("4.24")]
        public string OrigGaldeNoTicketNum { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("72.102")]
        public string ProcessorFailoverIndicator { get; set; }

        [AdsdkSpec(Version = "6.145")]
        [JsonProperty("72.22")]
        public string ProcessorReferenceNumber { get; set; }

        [AdsdkSpec(Version = "6.145")]
        [JsonProperty("72.109")]
        public string CardIndicator { get; set; }

        [AdsdkSpec(Version = "6.139")]
        [JsonProperty("72.95")]
        public string AuthorizationID { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("303.35")]
        public string PromoCode { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("72.51")]
        public string Term { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("72.70")]
        public string AnnualPercentageRate { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("72.120")]
        public string AnnualPercentageRateType { get; set; }

        [AdsdkSpec(Version = "6.146")]
        [JsonProperty("72.121")]
        public string QRCodeURL { get; set; }

        [AdsdkSpec(Version = "6.146")]
        [JsonProperty("4.20")]
        public string CurrencyCode { get; set; }

        [AdsdkSpec(Version = "6.146")]
        [JsonProperty("72.85")]
        public string ResponsePaymentId { get; set; }
    }
    /// <summary>
    /// XmlElement on the list makes each ReceiptData a direct repeated child with no wrapping list
    /// element, e.g. ReceiptDetails containing ReceiptData, ReceiptData. The list is not
    /// pre-created, so with Json.NET a missing ReceiptData key leaves it null.
    /// </summary>
    [XmlRoot(ElementName = "ReceiptDetails")]
    public class ReceiptDetails
    {
        [XmlElement(ElementName = "ReceiptData")]
        public List<ReceiptData> ReceiptData { get; set; }
    }
    [XmlRoot(ElementName = "ReceiptData")]
    public class ReceiptData
    {
        [XmlElement(ElementName = "LanguageIndicator")]
        public string LanguageIndicator { get; set; }
        [XmlElement(ElementName = "ReceiptInfo")]
        public ReceiptInfo1 ReceiptInfo { get; set; }
    }
    /// <summary>
    /// Each receipt line is one repeated Line element kept as plain text, and the list keeps the
    /// lines in the order they appear in the input.
    /// </summary>
    [XmlRoot(ElementName = "ReceiptInfo")]
    public class ReceiptInfo1
    {
        [XmlElement(ElementName = "Line")]
        public List<string> Line { get; set; }
    }

    /// <summary>
    /// TenderCount is kept as text as given; nothing here checks it against how many TenderData
    /// entries are present.
    /// </summary>
    [XmlRoot(ElementName = "TenderDetails")]
    public class TenderDetails1
    {
        [JsonProperty("12.126.1")]
        public string TenderCount { get; set; }
        [JsonProperty("12.126.2")]
        public TenderInfo TenderInfo { get; set; }
    }
    [XmlRoot(ElementName = "TenderInfo")]
    public class TenderInfo
    {
        /// <summary>
        /// Under the TenderInfo object, JSON key "12.126.3" holds an array of tender entries; in
        /// XML each entry is a repeated TenderData child with no wrapper. The list is not
        /// pre-created, so with Json.NET it is null when the key is absent.
        /// </summary>
        [JsonProperty("12.126.3")]
        [XmlElement(ElementName = "TenderData")]
        public List<TenderData> TenderData { get; set; }
    }
    [XmlRoot(ElementName = "TenderData")]
    public class TenderData
    {
        [JsonProperty("12.126.3.1")]
        public string OneTimeToken { get; set; }
        [JsonProperty("12.126.3.2")]
        public string MaskedCardNo { get; set; }
        [JsonProperty("12.126.3.3")]
        public string TenderAmount { get; set; }
        [JsonProperty("12.126.3.4")]
        public string TenderType { get; set; }
        [JsonProperty("12.126.3.5")]
        public string CardType { get; set; }
        [JsonProperty("12.126.3.6")]
        public string ThirdPartyToken { get; set; }
    }
    [XmlRoot(ElementName = "UPCDenialDetails")]
    public class UPCDenialDetails
    {
        /// <summary>
        /// UPCCount is separate text and is not compared with the number of UPCItem entries.
        /// </summary>
        [JsonProperty("72.110.1")]
        public string UPCCount { get; set; }
        [JsonProperty("72.110.2")]
        public UPCItems1 UPCItems { get; set; }
    }

    [XmlRoot(ElementName = "UPCItems")]
    public class UPCItems1
    {
        /// <summary>
        /// Pre-creating the list means a UPCItems object with no items yields an empty list rather
        /// than null. Json.NET by default adds the parsed items to this existing list.
        /// </summary>
        public UPCItems1()
        {
            UPCItem = new List<UPCItem1>();
        }
        [JsonProperty("72.110.3")]
        [XmlElement(ElementName = "UPCItem")]
        public List<UPCItem1> UPCItem { get; set; }
    }

    [XmlRoot(ElementName = "UPCItem")]
    public class UPCItem1
    {
        [JsonProperty("72.110.3.1")]
        public string UPCPLUData { get; set; }
        [JsonProperty("72.110.3.2")]
        public string UPCItemPrice { get; set; }
        [JsonProperty("72.110.3.3")]
        public string UPCQuantity { get; set; }
        [JsonProperty("72.110.3.4")]
        public string UPCActionItemCode { get; set; }
        /// <summary>
        /// The original price and quantity sit beside UPCItemPrice and UPCQuantity as separate text
        /// values; nothing here compares or adjusts them.
        /// </summary>
        [JsonProperty("72.110.3.5")]
        public string OriginalUPCItemPrice { get; set; }
        [JsonProperty("72.110.3.6")]
        public string OriginalUPCQuantity { get; set; }
    }

    [XmlRoot(ElementName = "CheckInfo")]
    public class CheckInfo
    {
        [AdsdkSpec(Version = "6.129")]
        [JsonProperty("72.44")]
        public string ReturnCheckFee { get; set; }
        [AdsdkSpec(Version = "6.129")]
        [JsonProperty("72.46")]
        public string BillingControlNumber { get; set; }
        [AdsdkSpec(Version = "6.129")]
        [JsonProperty("72.47")]
        public string CheckTraceId { get; set; }
        [AdsdkSpec(Version = "6.129")]
        [JsonProperty("72.48")]
        public string CheckNumber { get; set; }
        [AdsdkSpec(Version = "6.130")]
        [JsonProperty("72.49")]
        public string ReturnCheckNote { get; set; }
        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("72.52")]
        public string DenialRecordNumber { get; set; }
    }

    /// <summary>
    /// Tags come from two ranges: most fields use "6.x", while the third address line, the province
    /// and the other number use "300.x". The order of declaration does not affect matching.
    /// </summary>
    [XmlRoot(ElementName = "BillingAddress")]
    public class BillingAddress
    {
        [JsonProperty("6.1")]
        public string BillingFirstName { get; set; }
        [JsonProperty("6.2")]
        public string BillingMiddleName { get; set; }
        [JsonProperty("6.3")]
        public string BillingLastName { get; set; }
        [JsonProperty("6.4")]
        public string BillingAddressLine1 { get; set; }
        [JsonProperty("6.5")]
        public string BillingAddressLine2 { get; set; }
        [JsonProperty("300.28")]
        public string BillingAddressLine3 { get; set; }
        [JsonProperty("6.9")]
        public string BillingZip { get; set; }
        [JsonProperty("6.6")]
        public string BillingCity { get; set; }
        [JsonProperty("6.7")]
        public string BillingState { get; set; }
        [JsonProperty("300.29")]
        public string BillingProvince { get; set; }
        [JsonProperty("6.8")]
        public string BillingCountry { get; set; }
        [JsonProperty("6.10")]
        public string BillingMobileNumber { get; set; }
        [JsonProperty("300.30")]
        public string BillingOtherNumber { get; set; }
        [JsonProperty("6.11")]
        public string BillingEmailId { get; set; }
    }

    /// <summary>
    /// Wraps the repeated records: JSON key "302.4" holds an array of TransDetailData, and in XML
    /// each record is a direct TransDetailData child of TransDetailsData. The constructor's empty
    /// list means zero records come out as an empty list rather than null.
    /// </summary>
    [XmlRoot(ElementName = "TransDetailsData")]
    public class TransDetailsData
    {
        public TransDetailsData()
        {
            TransDetailData = new List<TransDetailData>();
        }
        [JsonProperty("302.4")]
        [XmlElement(ElementName = "TransDetailData")]
        public List<TransDetailData> TransDetailData { get; set; }
    }

    /// <summary>
    /// Limit and Used are kept as text; no arithmetic between them, such as a remaining count, is
    /// done here.
    /// </summary>
    [XmlRoot(ElementName = "OfflineCount")]
    public class OfflineCount
    {
        [AdsdkSpec(Version = "6.133")]
        [JsonProperty("303.8")]
        public string Limit { get; set; }

        [AdsdkSpec(Version = "6.133")]
        [JsonProperty("303.9")]
        public string Used { get; set; }
    }
}
