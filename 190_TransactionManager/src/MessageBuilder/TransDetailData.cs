/*
 * Maps one transaction detail record, read from or written to a TransDetailData element, for
 * XmlSerializer. Most members are strings that hold the element text unchanged. The rest are
 * nested blocks, such as EPPDetailsInfo, CheckInfo, ReceiptDetails and TenderDetails, whose
 * mappings sit alongside this one. Many such records are grouped under TransDetailsData. The class
 * has no logic: any parsing of amounts, dates or flags, and any check between related fields, is
 * left to the code that reads it.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Serialization relies on the implicit parameterless constructor and on a public getter and
    /// setter for each mapped property. Adding a constructor with parameters, without keeping a
    /// parameterless one, would make XmlSerializer reject the type.
    /// </summary>
    [XmlRoot(ElementName = "TransDetailData")]
    public class TransDetailData
    {
        /// <summary>
        /// Element names are matched case-sensitively, so an incoming cardNumber element would be
        /// ignored and this property would stay null.
        /// </summary>
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "SubCardType")]
        public string SubCardType { get; set; }
        /// <summary>
        /// TransactionTypeCode and CardEntryMode are free strings. No enum or list of allowed
        /// values restricts them here.
        /// </summary>
        [XmlElement(ElementName = "TransactionTypeCode")]
        public string TransactionTypeCode { get; set; }
        [XmlElement(ElementName = "CardEntryMode")]
        public string CardEntryMode { get; set; }
        [XmlElement(ElementName = "KI")]
        public string KI { get; set; }
        [XmlElement(ElementName = "KIType")]
        public string KIType { get; set; }
        /// <summary>
        /// Amounts are raw text: an element reading 12.50 gives the string "12.50", and nothing
        /// here checks that it is numeric.
        /// </summary>
        [XmlElement(ElementName = "TransactionAmount")]
        public string TransactionAmount { get; set; }
        /// <summary>
        /// RequestedTipAmount and TipAmount are separate elements, and this class does not derive
        /// one from the other.
        /// </summary>
        [XmlElement(ElementName = "RequestedTipAmount")]
        public string RequestedTipAmount { get; set; }
        [XmlElement(ElementName = "TipAmount")]
        public string TipAmount { get; set; }
        [XmlElement(ElementName = "DonationAmount")]
        public string DonationAmount { get; set; }
        [XmlElement(ElementName = "TransactionIdentifier")]
        public string TransactionIdentifier { get; set; }
        /// <summary>
        /// Several response code and text pairs exist: ResponseCode, ProcessorResponseCode,
        /// EcomResponseCode, ProcessorTokenRespCode and OrigResponseCode. Each maps only its own
        /// element, and none is filled from another.
        /// </summary>
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }
        [XmlElement(ElementName = "TransactionResponseText")]
        public string TransactionResponseText { get; set; }
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
        [XmlElement(ElementName = "ApprovalCode")]
        public string ApprovalCode { get; set; }
        [XmlElement(ElementName = "BalanceAmount")]
        public string BalanceAmount { get; set; }
        [XmlElement(ElementName = "AuthAVSResult")]
        public string AuthAVSResult { get; set; }
        /// <summary>
        /// TransactionSequenceNumber, ReferenceNumber, EchoReferenceNumber,
        /// ProcessorReferenceNumber and PaymentReferenceNumber are independent elements. No
        /// relationship between them is enforced.
        /// </summary>
        [XmlElement(ElementName = "TransactionSequenceNumber")]
        public string TransactionSequenceNumber { get; set; }
        /// <summary>
        /// Dates and times are kept as strings, here and in TransactionDate, TransactionTime and
        /// the benefit dates, so their format is whatever the message carries.
        /// </summary>
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "CustomerName")]
        public string CustomerName { get; set; }
        [XmlElement(ElementName = "CustomerTokenNumber")]
        public string CustomerTokenNumber { get; set; }
        [XmlElement(ElementName = "SignatureReceiptFlag")]
        public string SignatureReceiptFlag { get; set; }
        [XmlElement(ElementName = "PartialApprovedFlag")]
        public string PartialApprovedFlag { get; set; }
        [XmlElement(ElementName = "EMVFlag")]
        public string EMVFlag { get; set; }
        /// <summary>
        /// EMVData, EMVDetailsData and EMVDataInTLVFormat are three independent elements. Setting
        /// one does not populate the others.
        /// </summary>
        [XmlElement(ElementName = "EMVData")]
        public string EMVData { get; set; }
        /// <summary>
        /// Nested reference types like this one are null when the element is absent, and are left
        /// out of serialized output when null.
        /// </summary>
        [XmlElement(ElementName = "EMVDetailsData")] 
        public EMVDetailsData EMVDetailsData { get; set; }
        [XmlElement(ElementName = "AdditionalReceiptInfo")]
        public AdditionalReceiptInfo AdditionalReceiptInfo { get; set; }
        [XmlElement(ElementName = "VoidData")]
        public string VoidData { get; set; }
        [XmlElement(ElementName = "LoyaltyInfo")]
        public LoyaltyInfo LoyaltyInfo { get; set; }
        [XmlElement(ElementName = "ReferralNUM")]
        public string ReferralNUM { get; set; }
        [XmlElement(ElementName = "ReferralDialInformation")]
        public string ReferralDialInformation { get; set; }
        [XmlElement(ElementName = "OpenToPayCash")]
        public string OpenToPayCash { get; set; }
        [XmlElement(ElementName = "OpenToBuy")]
        public string OpenToBuy { get; set; }
        [XmlElement(ElementName = "LastPaymentDate")]
        public string LastPaymentDate { get; set; }
        [XmlElement(ElementName = "LastPaymentAmount")]
        public string LastPaymentAmount { get; set; }
        [XmlElement(ElementName = "ProcessorResponseCode")]
        public string ProcessorResponseCode { get; set; }
        [XmlElement(ElementName = "GiftCardTypePassCode")]
        public string GiftCardTypePassCode { get; set; }
        [XmlElement(ElementName = "ProcessorMerchantId")]
        public string ProcessorMerchantId { get; set; }
        [XmlElement(ElementName = "TelbedorProcessorId")]
        public string TelbedorProcessorId { get; set; }
        [XmlElement(ElementName = "CheckClearingStatus")]
        public string CheckClearingStatus { get; set; }
        [XmlElement(ElementName = "ForcedComplianceCode")]
        public string ForcedComplianceCode { get; set; }
        [XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }
        /// <summary>
        /// The token values each map their own element: TransactionToken, ReceiptToken,
        /// CorpCardToken, EcomToken, CRMToken, ProcessorToken, InterOperableToken and TokenId. None
        /// is derived from another.
        /// </summary>
        [XmlElement(ElementName = "TransactionToken")]
        public string TransactionToken { get; set; }
        [XmlElement(ElementName = "ReceiptToken")]
        public string ReceiptToken { get; set; }
        [XmlElement(ElementName = "CorpCardToken")]
        public string CorpCardToken { get; set; }
        [XmlElement(ElementName = "EcomToken")]
        public string EcomToken { get; set; }
        [XmlElement(ElementName = "EcomResponseCode")]
        public string EcomResponseCode { get; set; }
        [XmlElement(ElementName = "EcomResponseText")]
        public string EcomResponseText { get; set; }
        [XmlElement(ElementName = "CRMToken")]
        public string CRMToken { get; set; }
        [XmlElement(ElementName = "ProcessorToken")]
        public string ProcessorToken { get; set; }
        [XmlElement(ElementName = "ProcessorTokenRespCode")]
        public string ProcessorTokenRespCode { get; set; }
        [XmlElement(ElementName = "ProcessorTokenRespText")]
        public string ProcessorTokenRespText { get; set; }
        [XmlElement(ElementName = "InterOperableToken")]
        public string InterOperableToken { get; set; }
        [XmlElement(ElementName = "WalletIdentifier")]
        public string WalletIdentifier { get; set; }
        [XmlElement(ElementName = "TransactionDate")]
        public string TransactionDate { get; set; }
        [XmlElement(ElementName = "TransactionTime")]
        public string TransactionTime { get; set; }
        [XmlElement(ElementName = "ReferenceNumber")]
        public string ReferenceNumber { get; set; }
        /// <summary>
        /// SplitType and SplitPaymentNum are kept as text. No count or index check is made against
        /// the other records in TransDetailsData.
        /// </summary>
        [XmlElement(ElementName = "SplitType")]
        public string SplitType { get; set; }
        [XmlElement(ElementName = "SplitPaymentNum")]
        public string SplitPaymentNum { get; set; }
        [XmlElement(ElementName = "DeviceId")]
        public string DeviceId { get; set; }
        [XmlElement(ElementName = "FraudScoreInfo")]
        public FraudScoreInfo FraudScoreInfo { get; set; }
        [XmlElement(ElementName = "ECOMMInfo")]
        public ECOMMInfo ECOMMInfo { get; set; }
        [XmlElement(ElementName = "UPCDetails")]
        public UPCDetails UPCDetails { get; set; }
        [XmlElement(ElementName = "FleetPromptCode")]
        public string FleetPromptCode { get; set; }
        /// <summary>
        /// The element is named FleetPromptsData even though the property type is
        /// FleetPromptsDataFlags, because only the attribute's name reaches the XML.
        /// </summary>
        [XmlElement(ElementName = "FleetPromptsData")]
        public FleetPromptsDataFlags FleetPromptsData { get; set; }
        [XmlElement(ElementName = "DCCDetails")]
        public DCCDetails DCCDetails { get; set; }
        [XmlElement(ElementName = "CashbackAmount")]
        public string CashbackAmount { get; set; }
        [XmlElement(ElementName = "EBTType")]
        public string EBTType { get; set; }
        /// <summary>
        /// LanguageIndicator also appears inside each ReceiptData. This one is the record-level
        /// element, and the two are read separately.
        /// </summary>
        [XmlElement(ElementName = "LanguageIndicator")]
        public string LanguageIndicator { get; set; }
        /// <summary>
        /// TotalApprovedAmount is its own element. It is not computed from TransactionAmount,
        /// CashbackAmount or the approved amounts further down.
        /// </summary>
        [XmlElement(ElementName = "TotalApprovedAmount")]
        public string TotalApprovedAmount { get; set; }
        [XmlElement(ElementName = "EBTCashBalance")]
        public string EBTCashBalance { get; set; }
        [XmlElement(ElementName = "EBTFoodAvailableBalance")]
        public string EBTFoodAvailableBalance { get; set; }
        [XmlElement(ElementName = "EBTCashAvailableBalance")]
        public string EBTCashAvailableBalance { get; set; }
        [XmlElement(ElementName = "FallbackIndicator")]
        public string FallbackIndicator { get; set; }
        [XmlElement(ElementName = "StateIdentifier")]
        public string StateIdentifier { get; set; }
        [XmlElement(ElementName = "BenefitBeginningDate")]
        public string BenefitBeginningDate { get; set; }
        [XmlElement(ElementName = "BenefitExpiryDate")]
        public string BenefitExpiryDate { get; set; }
        [XmlElement(ElementName = "IssuerNumber")]
        public string IssuerNumber { get; set; }
        /// <summary>
        /// PINBlock and KSNBlock are held as strings with no formatting or transformation in this
        /// class. Whatever is set is exactly what gets serialized.
        /// </summary>
        [XmlElement(ElementName = "PINBlock")]
        public string PINBlock { get; set; }
        [XmlElement(ElementName = "KSNBlock")]
        public string KSNBlock { get; set; }
        [XmlElement(ElementName = "EMVDataInTLVFormat")]
        public string EMVDataInTLVFormat { get; set; }
        [XmlElement(ElementName = "Level3Capable")]
        public string Level3Capable { get; set; }
        [XmlElement(ElementName = "PromotionCode")]
        public string PromotionCode { get; set; }
        [XmlElement(ElementName = "CardClass")]
        public string CardClass { get; set; }
        [XmlElement(ElementName = "BillingAddress")]
        public BillingAddress BillingAddress { get; set; }
        /// <summary>
        /// Holds the nested EPPDetailsInfo block, whose own AuthorizationID is distinct from the
        /// AuthorizationID element on this record.
        /// </summary>
        [XmlElement(ElementName = "EPPDetailsInfo")]
        public EPPDetailsInfo EPPDetailsInfo { get; set; }
        /// <summary>
        /// Reserved1 and Reserved2 map to elements of those exact names, and this class only
        /// carries their text.
        /// </summary>
        [XmlElement(ElementName = "Reserved1")]
        public string Reserved1 { get; set; }
        [XmlElement(ElementName = "Reserved2")]
        public string Reserved2 { get; set; }
        [XmlElement(ElementName = "PaypageUrl")]
        public string PaypageUrl { get; set; }
        [XmlElement(ElementName = "ProcessorResponseText")]
        public string ProcessorResponseText { get; set; }
        [XmlElement(ElementName = "CheckInfo")]
        public CheckInfo CheckInfo { get; set; }
        /// <summary>
        /// ReceiptDetails and TenderDetails contain further lists, laid out as repeated
        /// ReceiptData, Line and TenderData elements under their parents.
        /// </summary>
        [XmlElement(ElementName = "ReceiptDetails")]
        public ReceiptDetails ReceiptDetails { get; set; }
        [XmlElement(ElementName = "TenderDetails")]
        public TenderDetails TenderDetails { get; set; }
        [XmlElement(ElementName = "EchoReferenceNumber")]
        public string EchoReferenceNumber { get; set; }
        [XmlElement(ElementName = "OTCAvailableBalance")]
        public string OTCAvailableBalance { get; set; }
        [XmlElement(ElementName = "OTCApprovedAmount")]
        public string OTCApprovedAmount { get; set; }
        [XmlElement(ElementName = "FoodApprovedAmount")]
        public string FoodApprovedAmount { get; set; }
        [XmlElement(ElementName = "AddressVerificationResultCode")]
        public string AddressVerificationResultCode { get; set; }
        [XmlElement(ElementName = "CVVResult")]
        public string CVVResult { get; set; }
        [XmlElement(ElementName = "PromoCode")]
        public string PromoCode { get; set; }
        [XmlElement(ElementName = "Term")]
        public string Term { get; set; }
        [XmlElement(ElementName = "AnnualPercentageRate")]
        public string AnnualPercentageRate { get; set; }
        [XmlElement(ElementName = "AnnualPercentageRateType")]
        public string AnnualPercentageRateType { get; set; }
        /// <summary>
        /// The Orig fields are separate elements from ResponseCode, ResponseText and
        /// TransactionIdentifier. Nothing here copies values between the current set and the Orig
        /// set.
        /// </summary>
        [XmlElement(ElementName = "OrigResponseCode")]
        public string OrigResponseCode { get; set; }
        [XmlElement(ElementName = "OrigResponseText")]
        public string OrigResponseText { get; set; }
        [XmlElement(ElementName = "OrigTransactionIdentifier")]
        public string OrigTransactionIdentifier { get; set; }
        [XmlElement(ElementName = "OrigGaldeNoTicketNum")]
        public string OrigGaldeNoTicketNum { get; set; }
        [XmlElement(ElementName = "ProcessorFailoverIndicator")]
        public string ProcessorFailoverIndicator { get; set; }
        /// <summary>
        /// This shares its element name with EPPDetailsInfo.AuthorizationID but sits at this
        /// record's level. XmlSerializer binds by position in the tree, so each is filled only from
        /// its own parent.
        /// </summary>
        [XmlElement(ElementName = "AuthorizationID")]
        public string AuthorizationID { get; set; }
        [XmlElement(ElementName = "QRCodeURL")]
        public string QRCodeURL { get; set; }
        /// <summary>
        /// CurrencyCode is text only, and the amounts on this record are not converted or tagged by
        /// it.
        /// </summary>
        [XmlElement(ElementName = "CurrencyCode")]
        public string CurrencyCode { get; set; }
        [XmlElement(ElementName = "ResponsePaymentId")]
        public string ResponsePaymentId { get; set; }
        [XmlElement(ElementName = "ProcessorReferenceNumber")]
        public string ProcessorReferenceNumber { get; set; }
        [XmlElement(ElementName = "PaymentReferenceNumber")]
        public string PaymentReferenceNumber { get; set; }
        [XmlElement(ElementName = "CardIndicator")]
        public string CardIndicator { get; set; }
        [XmlElement(ElementName = "TokenId")]
        public string TokenId { get; set; }
        /// <summary>
        /// As with the other nested blocks, a null value is omitted when serializing, and an absent
        /// element leaves this property null.
        /// </summary>
        [XmlElement(ElementName = "UPCDenialDetails")]
        public UPCDenialDetails UPCDenialDetails { get; set; }
    }
}
