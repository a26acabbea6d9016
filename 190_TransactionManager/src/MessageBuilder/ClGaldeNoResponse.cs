/*
 * Holds one message's fields as a flat set of string properties plus a few object-valued ones,
 * which Newtonsoft.Json fills from a JSON object or writes back out. Properties with a
 * JsonProperty attribute bind to dotted numeric keys such as "72.2" or "4.4.1". Every other public
 * property binds to its own C# name, so look-alike members such as Header and HEADER, or OpenToBuy
 * and OpentoBuy, read different keys. The class has no logic beyond Dispose, holds no state apart
 * from its properties, and needs no particular order of calls. Object-valued members such as
 * FleetPromptsData, GetUPCDetails and ReceiptDetails pass their nested JSON to their own types.
 */
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{

    /// <summary>
    /// Every property here is a public auto-property with a getter and a setter, except
    /// strFeatureListText. No constructor is declared, so Json.NET creates instances with the
    /// implicit parameterless constructor and assigns only the properties whose keys appear in the
    /// input. Any key that is absent leaves its string or sub-object property null, so readers of
    /// an instance must expect null for any member.
    /// </summary>
    public class ClGaldeNoResponse : System.IDisposable
    {
        /// <summary>
        /// Dispose frees no resources and changes no property. It only asks the garbage collector
        /// to skip finalization, and the class declares no finalizer. Wrapping an instance in a
        /// using block therefore leaves all its values readable until the instance itself goes out
        /// of reach.
        /// </summary>
        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This first run of properties has no JsonProperty attribute, so each one binds to a JSON
        /// key spelled exactly like the C# name. When reading, Json.NET falls back to a
        /// case-insensitive match. Renaming one of these properties changes the key it reads and
        /// writes, unlike the attributed members, whose keys are fixed by the attribute text.
        /// </summary>
        public string CardBrandIndicator { get; set; }
        /// <summary>
        /// Header binds to the key "Header", while HEADER further down is bound to "12.24". The two
        /// therefore never share a value, and code must pick the one whose key the message actually
        /// carries.
        /// </summary>
        public string Header { get; set; }
        public string WhizTicketNum { get; set; }
        public string LastPaymentDate { get; set; }
        public string LastPaymentAmount { get; set; }
        /// <summary>
        /// OpenToPay binds to "OpenToPay", which is separate from OpentoPayAmount under "72.23".
        /// OpenToBuy below is likewise separate from OpentoBuy under "72.24", so a value sent under
        /// the numeric key does not appear in the plainly named property.
        /// </summary>
        public string OpenToPay { get; set; }
        public string CardNumber { get; set; }
        public string TransactionId { get; set; }
        public string InvoiceID { get; set; }
        public string Status { get; set; }
        public string StatusCode { get; set; }
        /// <summary>
        /// A JsonProperty name is one literal member name, not a path. "72.28" matches a top-level
        /// JSON member whose name is exactly that text, and the dots never descend into nested
        /// objects. "72.28" and "72.2" are two unrelated keys, even though one looks like the other
        /// with an extra digit.
        /// </summary>
        [JsonProperty("72.28")]
        public string ProcessorMerchantId { get; set; }
        public string CustomerTokenNumber { get; set; }
        public string VoidData { get; set; }
        public string EmvFlag { get; set; }
        public string CrmToken { get; set; }
        public string CurrentMinAmountDue { get; set; }
        public string MinPaymentDueDate { get; set; }
        public string CustomerServicePhone { get; set; }
        public string CustomerServiceExt { get; set; }
        [JsonProperty("71.10")]
        public string EcomToken { get; set; }
        public string CorpCardToken { get; set; }
        [JsonProperty("4.43")]
        public string KI { get; set; }
        public string TransactionResponseText { get; set; }
        public string Usepoints { get; set; }
        public string BalancePoint { get; set; }
        public string Expiry { get; set; }
        public string LoyaltyLevel { get; set; }
        public string ReferralDialInformation { get; set; }
        public string OpenToPayCash { get; set; }
        public string OpenToBuy { get; set; }
        public string Reserved1 { get; set; }
        public string Reserved2 { get; set; }
        public string ResponseText { get; set; }
        public string Type { get; set; }
        public string ListItem { get; set; }
        public string CardLastFour { get; set; }
        public string PLCCResultCode { get; set; }
        public string PLCCResultMessage { get; set; }
        public string CustomerInfoValidationResult { get; set; }
        public string CardTokenDetailData { get; set; }
        public string ButtonSelection { get; set; }
        public string InputData { get; set; }
        public string CustName { get; set; }
        public string AccountType { get; set; }
        public string LookupType { get; set; }
        public string AddressLine3 { get; set; }
        public string Country { get; set; }
        public string HomePhone { get; set; }
        public string BusinessPhone { get; set; }
        public string Email { get; set; }
        public string ElbeLiaLevel { get; set; }
        public string TipAmount { get; set; }
        /// <summary>
        /// Amounts, counts and dates throughout the class are stored as strings, and this class
        /// does no parsing or range checking. A value arrives exactly as the message wrote it, for
        /// example "12.50" or an empty string, and any numeric handling falls to the code that
        /// reads these properties.
        /// </summary>
        public string sTransAmount { get; set; }
        public string ForcedComplianceCode { get; set; }
        public string ReturnAmount { get; set; }
        public string BatchDetails { get; set; }
        public string ApprovedCount { get; set; }
        public string DeclinedCount { get; set; }
        public string PendingCount { get; set; }
        public string PendingReason { get; set; }
        public string CreditSettlementStatus { get; set; }
        public string DebitSettlementStatus { get; set; }
        public string ApplicantID { get; set; }
        public string AESDKVersion { get; set; }
        public string BELTETRAVersion { get; set; }
        public string BELTETRAScreenName { get; set; }
        public string StatusType { get; set; }
        public string CreditLimit { get; set; }
        public string EmailOptionResponse { get; set; }
        [JsonProperty("4.1")]
        public string TransactionTypeCode { get; set; }
        [JsonProperty("302.21")]
        public string GiftCardTypePassCode { get; set; }
        public string PartialFlag { get; set; }
        [JsonProperty("75.26")]
        public string EcomResponseCode { get; set; }
        [JsonProperty("75.27")]
        public string EcomResponseText { get; set; }
        public string TransactionIdentifier { get; set; }
        public string ReferenceNum { get; set; }
        public string UploadPath { get; set; }
        /// <summary>
        /// This property is private and has no JsonProperty attribute. Json.NET's default contract
        /// includes only public members, or members marked with an attribute, so this property
        /// neither receives a value from JSON nor appears in serialized output.
        /// </summary>
        private string strFeatureListText { get; set; }
        public string ProfileId { get; set; }
        public string MerchantSessionId { get; set; }
        public string CartId { get; set; }
        /// <summary>
        /// Keys in the "3." family are spread through the class: DeviceId "3.3", SoftwareVersion
        /// "3.5", OSVersion "3.7" and POSCapability "3.46". Matching is by key, so where a property
        /// sits in the file has no effect on which value it receives.
        /// </summary>
        [JsonProperty("3.3")]
        public string DeviceId { get; set; }
        public string ProcessorPayerId { get; set; }
        [JsonProperty("300.91")]
        public string FleetPromptCode { get; set; }
        /// <summary>
        /// FleetPromptCode and FleetPromptsData bind to "300.91" and "300.91.1", two separate
        /// top-level keys. The second expects a JSON object, or null, that Json.NET maps onto
        /// FleetPromptsDataFlags. A plain string under that key cannot be converted to that type
        /// and makes deserialization fail.
        /// </summary>
        [JsonProperty("300.91.1")]
        public FleetPromptsDataFlags FleetPromptsData { get; set; }
        [JsonProperty("302.43")]
        public string WICResult { get; set; }
        [JsonProperty("302.63")]
        public string ADSDKSpecVer { get; set; }
        [JsonProperty("72.95")]
        public string AuthorizationID { get; set; }
        [JsonProperty("3.46")]
        public string POSCapability { get; set; }
        [JsonProperty("72.101")]
        public string STAN { get; set; }
        [JsonProperty("4.129")]
        public string AmountDue { get; set; }
        [JsonProperty("72.96")]
        public string TermsConditionsResponseData { get; set; }
        [JsonProperty("4.89")]
        public string TermsVersion { get; set; }
        [JsonProperty("72.97")]
        public string ProductDescription { get; set; }
        [JsonProperty("72.98")]
        public string CardStatus { get; set; }
        [JsonProperty("72.99")]
        public string DigitalDelivery { get; set; }
        [JsonProperty("7.4")]
        public string Level3ProductCount { get; set; }
        [JsonProperty("72.45")]
        public string ECA_STATUS_CODE { get; set; }
        [JsonProperty("12.62")]
        public string EPP_Details_Info { get; set; }
        /// <summary>
        /// GetUPCDetails and GetUPCDenialDetails are ordinary properties despite their names. They
        /// receive the nested objects under "4.71" and "72.110" and convert them to UPCDetails and
        /// UPCDenialDetails.
        /// </summary>
        [JsonProperty("4.71")]
        public UPCDetails GetUPCDetails { get; set; }
        [JsonProperty("72.110")]
        public UPCDenialDetails GetUPCDenialDetails { get; set; }
        [JsonProperty("12.89")]
        public string PayWalletIdentifier { get; set; }
        [JsonProperty("4.93")]
        public string Proessor_token_Get_session_token { get; set; }
        [JsonProperty("12.95")]
        public string ValletData { get; set; }
        /// <summary>
        /// AdditionalReceiptInfo and the four object-valued properties after it carry no attribute.
        /// Each binds to a key spelled like its C# name and expects a JSON object shaped for its
        /// own type.
        /// </summary>
        public AdditionalReceiptInfo AdditionalReceiptInfo { get; set; }
        
        /// <summary>
        /// SystemParamters and SystemParameters are separate properties bound to the keys
        /// "SystemParamters" and "SystemParameters". A message that uses one spelling fills only
        /// the matching property, and the other stays null.
        /// </summary>
        public SystemParamters SystemParamters { get; set; }
        public SystemParameters SystemParameters { get; set; }
        public DiagnosticsStatus DiagnosticsStatus { get; set; }
        public GetConfigParamDetails GetConfigParamDetails { get; set; }
        /// <summary>
        /// Expiry values live under several keys: CardExp "75.13", VC_CardExpiry "72.78",
        /// CardExpiryDate "4.70", Expiry_Date "4.4.2" and the unattributed Expiry. Filling one of
        /// these never fills another, so code that needs an expiry must read the property whose key
        /// the message uses.
        /// </summary>
        [JsonProperty("75.13")]
        public string CardExp { get; set; }
        [JsonProperty("72.78")]
        public string VC_CardExpiry { get; set; }
        [JsonProperty("4.3")]
        public string CardEntryMode { get; set; }
        [JsonProperty("4.56")]
        public string PLCC_Pass_Code { get; set; }
        [JsonProperty("75.28")]
        public string SignatureReceiptFlag { get; set; }
        [JsonProperty("12.30")]
        public string ReferenceId { get; set; }
        [JsonProperty("12.31")]
        public string ReferralNUM { get; set; }
        /// <summary>
        /// CardToken "350.3.10" belongs with StateIdentifier through KSN, which use "350.3.1" to
        /// "350.3.7" further down. FallBackIndicator's "350.2" shares the prefix but is also a
        /// separate flat key.
        /// </summary>
        [JsonProperty("350.3.10")]
        public string CardToken { get; set; }
        [JsonProperty("4.70")]
        public string CardExpiryDate { get; set; }
        [JsonProperty("12.64")]
        public string TelbedorProcessorId { get; set; }
        [JsonProperty("301.24")]
        public string OptionValue { get; set; }
        /// <summary>
        /// The temporary-limit keys "72.73" down to "72.70" are declared in descending order.
        /// Reading ignores declaration order, but by default Json.NET writes properties in
        /// declaration order, so serialized output lists "72.73" before "72.70".
        /// </summary>
        [JsonProperty("72.73")]
        public string TemporaryMaxTxnsAmount { get; set; }
        [JsonProperty("72.72")]
        public string TemporaryTxnsCount { get; set; }
        [JsonProperty("72.71")]
        public string TemporaryLimit { get; set; }
        [JsonProperty("72.70")]
        public string AnnualPercentRate { get; set; }
        [JsonProperty("6.40")]
        public string ApplicantMobileNumber { get; set; }
        [JsonProperty("6.41")]
        public string ApplicantOtherNumber { get; set; }
        [JsonProperty("6.42")]
        public string EmailId { get; set; }
        [JsonProperty("4.9")]
        public string CashBackAmount { get; set; }
        [JsonProperty("14.13")]
        public string EBTTypeIndicator { get; set; }
        [JsonProperty("72.40")]
        public string EBTCashBalance { get; set; }
        [JsonProperty("350.2")]
        public string FallBackIndicator { get; set; }
        /// <summary>
        /// EMVDataInTLVFormat "8.2", EmvData "8.1" and ICCData "300.77" are three separate keys.
        /// None of them is derived from another here.
        /// </summary>
        [JsonProperty("8.2")]
        public string EMVDataInTLVFormat { get; set; }
        /// <summary>
        /// JParamData has no attribute, so it binds to the key "JParamData" rather than to a
        /// numeric one.
        /// </summary>
        public string JParamData { get; set; }
        [JsonProperty("300.60")]
        public string LanguageIndicator { get; set; }
        [JsonProperty("4.8")]
        public string DonationAmount { get; set; }
        /// <summary>
        /// The DCC values use "72.56" to "72.65", plus "72.74", "72.79", "72.82" and "301.28".
        /// "72.62" is declared before "72.61", which only affects the order of serialized output,
        /// not which value each property receives.
        /// </summary>
        [JsonProperty("72.74")]
        public string DCCCurrencyCode { get; set; }
        [JsonProperty("72.79")]
        public string DCCForeignCurrencyName { get; set; }
        [JsonProperty("72.82")]
        public string DCCAlphaCurrencyCode { get; set; }
        [JsonProperty("301.28")]
        public string DCCCurrencyName { get; set; }
        [JsonProperty("72.56")]
        public string DCCExchangeRate { get; set; }
        [JsonProperty("72.57")]
        public string DCCFgnAmount { get; set; }
        [JsonProperty("72.58")]
        public string DCCOffered { get; set; }
        [JsonProperty("72.59")]
        public string DCCValidHours { get; set; }
        [JsonProperty("72.60")]
        public string DCCMarginRatePercent { get; set; }
        [JsonProperty("72.62")]
        public string DCCCommissionPercent { get; set; }
        [JsonProperty("72.61")]
        public string DCCExchRateSrcName { get; set; }
        [JsonProperty("72.63")]
        public string DCCExchRateSrcTime { get; set; }
        [JsonProperty("72.64")]
        public string DCCMinorUnits { get; set; }
        [JsonProperty("72.65")]
        public string DCCResponseCode { get; set; }
        /// <summary>
        /// Merchant, store and terminal identifiers use "1.1", "1.2" and "1.3". Each is matched as
        /// a whole key, so "1.1" will not pick up "1.10" or any longer key.
        /// </summary>
        [JsonProperty("1.1")]
        public string MerchantIdentifier { get; set; }
        [JsonProperty("1.2")]
        public string StoreIdentifier { get; set; }
        [JsonProperty("1.3")]
        public string TerminalID { get; set; }
        [JsonProperty("71.1")]
        public string ConfigSignUpFlag { get; set; }
        [JsonProperty("71.2")]
        public string AutoDownloadFlag { get; set; }
        /// <summary>
        /// The download settings "71.3.1" to "71.3.14" are declared in key order, each as its own
        /// flat key with no containing object. For example, DownloadTime reads "71.3.3" and
        /// ImageExpiryDate reads "71.3.14".
        /// </summary>
        [JsonProperty("71.3.1")]
        public string DownloadMode { get; set; }
        [JsonProperty("71.3.2")]
        public string DownloadDate { get; set; }
        [JsonProperty("71.3.3")]
        public string DownloadTime { get; set; }
        [JsonProperty("71.3.4")]
        public string ApplicationName { get; set; }
        [JsonProperty("71.3.5")]
        public string ApplicationID { get; set; }
        [JsonProperty("71.3.6")]
        public string DownloadServerIP { get; set; }
        [JsonProperty("71.3.7")]
        public string Downloadport { get; set; }
        [JsonProperty("71.3.8")]
        public string ApplicationPath { get; set; }
        [JsonProperty("71.3.9")]
        public string DownloadType { get; set; }
        [JsonProperty("71.3.10")]
        public string UserName { get; set; }
        [JsonProperty("71.3.11")]
        public string Password { get; set; }
        [JsonProperty("71.3.12")]
        public string FileSize { get; set; }
        [JsonProperty("71.3.13")]
        public string SupportImageExpiry { get; set; }
        [JsonProperty("71.3.14")]
        public string ImageExpiryDate { get; set; }
        [JsonProperty("3.5")]
        public string SoftwareVersion { get; set; }
        [JsonProperty("4.13")]
        public string BatchNumber { get; set; }
        [JsonProperty("4.2")]
        public string TransactionSequenceNumber { get; set; }
        [JsonProperty("4.18")]
        public string TransactionDate { get; set; }
        [JsonProperty("4.19")]
        public string TransactionTime { get; set; }
        /// <summary>
        /// Ticket numbers appear under three keys: GaldenoTicketNumber "4.29", OrigGaldeNoTicketNum
        /// "4.24" and the unattributed WhizTicketNum. They are stored independently of each other.
        /// </summary>
        [JsonProperty("4.29")]
        public string GaldenoTicketNumber { get; set; }
        /// <summary>
        /// CardHolderName "4.4.4" pairs by key prefix with AccountNumber "4.4.1" and Expiry_Date
        /// "4.4.2", which are declared much further down. No property claims "4.4.3", and with
        /// default settings Json.NET skips any key that no property claims, without raising an
        /// error.
        /// </summary>
        [JsonProperty("4.4.4")]
        public string CardHolderName { get; set; }
        [JsonProperty("4.45")]
        public string KIType { get; set; }
        [JsonProperty("5.13")]
        public string POSID { get; set; }
        [JsonProperty("5.14")]
        public string APPID { get; set; }
        [JsonProperty("5.15")]
        public string CCTID { get; set; }
        [JsonProperty("5.16")]
        public string POSTID { get; set; }
        /// <summary>
        /// Reference values appear under several keys: ReferenceNumber "5.3", ReferenceId "12.30",
        /// ProcessorReferenceNumber "72.22" and the unattributed ReferenceNum. Each property is
        /// filled only from its own key.
        /// </summary>
        [JsonProperty("5.3")]
        public string ReferenceNumber { get; set; }
        [JsonProperty("5.4")]
        public string ClerkID { get; set; }
        [JsonProperty("6.46")]
        public string CustomerIdentifier { get; set; }
        [JsonProperty("6.47")]
        public string Customer_Info_Validation { get; set; }
        [JsonProperty("71.4")]
        public string ReceiptToken { get; set; }
        [JsonProperty("71.5")]
        public string TransactionToken { get; set; }
        [JsonProperty("71.7")]
        public string ProcessorToken { get; set; }
        /// <summary>
        /// Keys "72.1" through "72.24" run here in order. Other "72." keys, such as "72.40",
        /// "72.55" and "72.100.2", appear elsewhere in the class and are matched just as
        /// independently.
        /// </summary>
        [JsonProperty("72.1")]
        public string CardType { get; set; }
        [JsonProperty("72.2")]
        public string ResponseCode { get; set; }
        [JsonProperty("72.3")]
        public string ApprovalCode { get; set; }
        [JsonProperty("72.4")]
        public string TotalApprovedAmount { get; set; }
        [JsonProperty("72.5")]
        public string BalanceAmount { get; set; }
        [JsonProperty("72.6")]
        public string AuthorizationResponseText { get; set; }
        [JsonProperty("72.7")]
        public string AddressVerificationResultCode { get; set; }
        [JsonProperty("72.8")]
        public string ProcessorSequenceCounter { get; set; }
        /// <summary>
        /// Transaction identifiers are spread across GaldeNoTransactionID "72.9",
        /// OrigTransactionIdentifier "4.68", SOURCE_TRANSACTION_ID "12.1", and the unattributed
        /// TransactionId, TransactionIdentifier and TransactionIdentifierPLCC. None of these is
        /// copied into another.
        /// </summary>
        [JsonProperty("72.9")]
        public string GaldeNoTransactionID { get; set; }
        [JsonProperty("72.10")]
        public string PartialTenderFlag { get; set; }
        [JsonProperty("72.11")]
        public string PartialTenderAmount { get; set; }
        [JsonProperty("72.12")]
        public string CardList { get; set; }
        [JsonProperty("72.13")]
        public string VoidTransDetails { get; set; }
        [JsonProperty("72.14")]
        public string PartialCard { get; set; }
        [JsonProperty("72.15")]
        public string ProcessorInfo { get; set; }
        [JsonProperty("72.16")]
        public string CardIdentifier { get; set; }
        [JsonProperty("72.17")]
        public string HsmFlag { get; set; }
        [JsonProperty("72.18")]
        public string MaskedCardNumber { get; set; }
        [JsonProperty("72.19")]
        public string OriginalTransactionAmount { get; set; }
        [JsonProperty("72.20")]
        public string OriginalTransactionType { get; set; }
        [JsonProperty("72.21")]
        public string ProcessorResponseCode { get; set; }
        [JsonProperty("72.22")]
        public string ProcessorReferenceNumber { get; set; }
        [JsonProperty("72.23")]
        public string OpentoPayAmount { get; set; }
        [JsonProperty("72.24")]
        public string OpentoBuy { get; set; }
        [JsonProperty("72.41")]
        public string ProcessorKeyFlag { get; set; }
        [JsonProperty("73.2")]
        public string RegistrationPromptDetails { get; set; }
        [JsonProperty("74.1")]
        public string LoyaltyMessage { get; set; }
        [JsonProperty("74.2")]
        public string LoyaltyAmount { get; set; }
        [JsonProperty("74.3")]
        public string LoyaltyPoint { get; set; }
        /// <summary>
        /// Keys "75.1" to "75.7" hold key material, key expiry and flag values as plain strings. No
        /// decoding or format check happens in this class.
        /// </summary>
        [JsonProperty("75.1")]
        public string ProcessorPINKey { get; set; }
        [JsonProperty("75.2")]
        public string ProcessorMACKey { get; set; }
        [JsonProperty("75.3")]
        public string ProcessorFieldEncryptionKey { get; set; }
        [JsonProperty("75.4")]
        public string GaldeNoAESKey { get; set; }
        [JsonProperty("75.5")]
        public string GaldeNoRSAKey { get; set; }
        [JsonProperty("75.6")]
        public string RSAKeyExpirationDate { get; set; }
        [JsonProperty("75.7")]
        public string RSAExpiryFlag { get; set; }
        [JsonProperty("8.1")]
        public string EmvData { get; set; }
        [JsonProperty("4.4.1")]
        public string AccountNumber { get; set; }
        [JsonProperty("4.4.2")]
        public string Expiry_Date { get; set; }
        /// <summary>
        /// Customer name and address fields use "6.30" to "6.39". AddressLine3 has no attribute and
        /// binds to "AddressLine3", while CustomerAddressLine3 reads "6.35", so the third address
        /// line can arrive under either key.
        /// </summary>
        [JsonProperty("6.30")]
        public string FirstName { get; set; }
        [JsonProperty("6.31")]
        public string MiddleName { get; set; }
        [JsonProperty("6.32")]
        public string LastName { get; set; }
        [JsonProperty("6.33")]
        public string AddressLine1 { get; set; }
        [JsonProperty("6.34")]
        public string AddressLine2 { get; set; }
        [JsonProperty("6.35")]
        public string CustomerAddressLine3 { get; set; }
        [JsonProperty("6.36")]
        public string City { get; set; }
        [JsonProperty("6.37")]
        public string StateCode { get; set; }
        [JsonProperty("6.38")]
        public string ZipCode { get; set; }
        [JsonProperty("6.39")]
        public string CustomerCountry { get; set; }
        [JsonProperty("71.11")]
        public string SessionID { get; set; }
        [JsonProperty("71.12")]
        public string SessionValidity { get; set; }
        [JsonProperty("11.1")]
        public string RequestId { get; set; }
        [JsonProperty("12.1")]
        public string SOURCE_TRANSACTION_ID { get; set; }
        [JsonProperty("71.13")]
        public string URL_FROM_HOST { get; set; }
        [JsonProperty("72.55")]
        public string CVV_RESULT { get; set; }
        [JsonProperty("72.67")]
        public string TELBEDOR_AVS_RESULT { get; set; }
        [JsonProperty("72.66")]
        public string TELBEDOR_CVV_RESULT { get; set; }
        [JsonProperty("12.71")]
        public string URLType { get; set; }
        [JsonProperty("302.47")]
        public string HeaderText { get; set; }
        [JsonProperty("302.48")]
        public string ButtonText1 { get; set; }
        [JsonProperty("302.49")]
        public string ButtonText2 { get; set; }
        [JsonProperty("302.50")]
        public string ButtonText3 { get; set; }
        [JsonProperty("302.51")]
        public string FooterText { get; set; }
        [JsonProperty("9.1")]
        public string SignatureData { get; set; }
        [JsonProperty("302.52")]
        public string SignatureType { get; set; }
        [JsonProperty("302.53")]
        public string ButtonSizeFlag { get; set; }
        [JsonProperty("302.54")]
        public string Button1Text { get; set; }
        [JsonProperty("302.55")]
        public string Button2Text { get; set; }
        [JsonProperty("302.56")]
        public string Button3Text { get; set; }
        [JsonProperty("302.57")]
        public string ButtonReturn { get; set; }
        [JsonProperty("302.44")]
        public string SplitType { get; set; }
        [JsonProperty("302.45")]
        public string SplitPaymentNum { get; set; }
        [JsonProperty("302.46")]
        public string RequestedTipAmount { get; set; }
        [JsonProperty("350.3.1")]
        public string StateIdentifier { get; set; }
        [JsonProperty("350.3.2")]
        public string BenefitBeginningDate { get; set; }
        [JsonProperty("350.3.3")]
        public string BenefitExpiryDate { get; set; }
        [JsonProperty("350.3.4")]
        public string IssuerNumber { get; set; }
        /// <summary>
        /// PrescriptionData's type is nested inside APIUtilityDetails, and it expects a JSON object
        /// under "300.57".
        /// </summary>
        [JsonProperty("300.57")]
        public APIUtilityDetails.PrescriptionData PrescriptionData { get; set; }
        [JsonProperty("350.3.6")]
        public string PIN { get; set; }
        [JsonProperty("350.3.7")]
        public string KSN { get; set; }
        [JsonProperty("300.77")]
        public string ICCData { get; set; }
        [JsonProperty("300.78")]
        public string IssuerEntity { get; set; }
        [JsonProperty("302.99")]
        public string AuthorizationDate { get; set; }
        [JsonProperty("301.17")]
        public string Level3Capable { get; set; }
        [JsonProperty("302.32")]
        public string InterOperableToken { get; set; }
        [JsonProperty("6.50")]
        public string WalletIdentifier { get; set; }
        [JsonProperty("75.35")]
        public string ProcessorTokenRespCode { get; set; }
        [JsonProperty("75.36")]
        public string ProcessorTokenRespText { get; set; }
        /// <summary>
        /// Benefit balances come from separate keys: EBTCashBalance "72.40",
        /// EBT_FOOD_AVAILABLE_BALANCE "72.100.2", EBT_CASH_AVAILABLE_BALANCE "72.100.5" and
        /// OTCAvailableBalance "72.100.7". A cash balance may therefore sit in either of two
        /// properties.
        /// </summary>
        [JsonProperty("72.100.2")]
        public string EBT_FOOD_AVAILABLE_BALANCE { get; set; }
        [JsonProperty("72.100.5")]
        public string EBT_CASH_AVAILABLE_BALANCE { get; set; }
        [JsonProperty("12.24")]
        public string HEADER { get; set; }
        [JsonProperty("12.25")]
        public string ApprovedCreditLimit { get; set; }
        [JsonProperty("12.26")]
        public string SecondaryCardValidationResultCode { get; set; }
        [JsonProperty("303.35")]
        public string PromoCode { get; set; }
        [JsonProperty("72.51")]
        public string Term { get; set; }
        [JsonProperty("72.120")]
        public string AnnualPercentageRateType { get; set; }
        /// <summary>
        /// This run of properties has no attribute, so each reads a key spelled like its own C#
        /// name.
        /// </summary>
        public string TransactionIdentifierPLCC { get; set; }
        public string CurrentPointsBalance { get; set; }
        public string PointsToNextRewardsCard { get; set; }
        public string RewardsCardDetails { get; set; }
        public string RewardsCard { get; set; }
        public string CardStartDate { get; set; }
        public string CardAmount { get; set; }
        public string CardPostDate { get; set; }
        public string CardRedeemIndicator { get; set; }
        public string BrandDivisionNNumber { get; set; }
        public string RestartResponseData { get; set; }
        public string CalibResponseData { get; set; }
        public string ConfirmEmailData { get; set; }
        public string POSFeatureListFlags { get; set; }
        public string OpenDate { get; set; }
        [JsonProperty("72.26")]
        public string ProcessorResponseText { get; set; }
        [JsonProperty("75.30")]
        public string EcomRequestID { get; set; }
        [JsonProperty("75.31")]
        public string EcomDecision { get; set; }
        [JsonProperty("75.32")]
        public string FraudScore { get; set; }
        [JsonProperty("75.39")]
        public string ProcessorDecision { get; set; }
        /// <summary>
        /// The "72.93.1" to "72.93.7" keys carry card-member details as separate flat strings. They
        /// are not grouped into a sub-object.
        /// </summary>
        [JsonProperty("72.93.1")]
        public string ServiceIdentifier { get; set; }
        [JsonProperty("72.93.2")]
        public string ReqTypeIndicator { get; set; }
        [JsonProperty("72.93.3")]
        public string CardMemberPostalCode { get; set; }
        [JsonProperty("72.93.4")]
        public string CardMemberStreetAddress { get; set; }
        [JsonProperty("72.93.5")]
        public string CardMemberFirstandLastName { get; set; }
        [JsonProperty("72.93.6")]
        public string CardMemberPhoneNumber { get; set; }
        [JsonProperty("72.93.7")]
        public string CardMemberEmailAddress { get; set; }
        [JsonProperty("71.9")]
        public string MERCHANT_TOKEN { get; set; }
        public string OrderID { get; set; }
        [JsonProperty("302.72")]
        public string LoyaltyToken { get; set; }
        [JsonProperty("302.73")]
        public string PASSData { get; set; }
        [JsonProperty("302.74")]
        public string LoyaltyStatus { get; set; }
        /// <summary>
        /// Fleet values "14.1" to "14.12" pair with the flags "303.11" to "303.22" declared below,
        /// with the second part offset by 10. For example, Odometer "14.1" pairs with OdometerFlag
        /// "303.11", and PurchaseRestrictionsCode "14.12" pairs with "303.22".
        /// </summary>
        [JsonProperty("14.1")]
        public string Odometer { get; set; }
        [JsonProperty("14.2")]
        public string VehicleNumber { get; set; }
        [JsonProperty("14.3")]
        public string JobNumber { get; set; }
        [JsonProperty("14.4")]
        public string DriverIDNumber { get; set; }
        [JsonProperty("14.5")]
        public string EmployeeIDNumber { get; set; }
        [JsonProperty("14.6")]
        public string LicenseNumber { get; set; }
        [JsonProperty("14.7")]
        public string JobID { get; set; }
        [JsonProperty("14.8")]
        public string DeptNumber { get; set; }
        [JsonProperty("14.9")]
        public string CustomerData { get; set; }
        [JsonProperty("14.10")]
        public string UserID { get; set; }
        [JsonProperty("14.11")]
        public string VehicleIDNumber { get; set; }
        [JsonProperty("14.12")]
        public string PurchaseRestrictionsCode { get; set; }
        [JsonProperty("72.84")]
        public string InvoiceNumber { get; set; }
        [JsonProperty("12.108")]
        public string OrderStatusCode { get; set; }
        /// <summary>
        /// Billing fields use "6.1" to "6.11", but BillingZip "6.9" is declared before BillingCity
        /// "6.6". BillingAddressLine3, BillingProvince and BillingOtherNumber carry no attribute
        /// and bind to their own names.
        /// </summary>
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
        public string BillingAddressLine3 { get; set; }
        [JsonProperty("6.9")]
        public string BillingZip { get; set; }
        [JsonProperty("6.6")]
        public string BillingCity { get; set; }
        [JsonProperty("6.7")]
        public string BillingState { get; set; }
        public string BillingProvince { get; set; }
        [JsonProperty("6.8")]
        public string BillingCountry { get; set; }
        [JsonProperty("6.10")]
        public string BillingMobileNumber { get; set; }
        public string BillingOtherNumber { get; set; }
        [JsonProperty("6.11")]
        public string BillingEmailId { get; set; }
        [JsonProperty("72.87")]
        public string SubCardType { get; set; }
        [JsonProperty("12.107")]
        public string CUSTOM_FIELD_1 { get; set; }
        [JsonProperty("17.7")]
        public string DISCLAIMER_DATA { get; set; }
        [JsonProperty("17.8")]
        public string DONATION_DATA { get; set; }
        [JsonProperty("3.7")]
        public string OSVersion { get; set; }
        [JsonProperty("302.94")]
        public string RebootFlag { get; set; }
        [JsonProperty("72.104")]
        public string Discount { get; set; }
        [JsonProperty("71.15")]
        public string OneTimeToken { get; set; }
        [JsonProperty("72.44")]
        public string RETURN_CHECK_FEE { get; set; }
        [JsonProperty("72.49")]
        public string ReturnCheckNote { get; set; }
        [JsonProperty("72.46")]
        public string BILLING_CONTROL_NUMBER { get; set; }
        [JsonProperty("72.47")]
        public string CHECK_TRACE_ID { get; set; }
        [JsonProperty("72.48")]
        public string RESPONSE_CHECK_NUMBER { get; set; }
        [JsonProperty("72.52")]
        public string DenialRecordNumber { get; set; }
        [JsonProperty("12.121")]
        public string PreScreenId { get; set; }
        [JsonProperty("12.122")]
        public string EBTUsed { get; set; }
        /// <summary>
        /// ReceiptDetails has no attribute, so it expects a JSON object under the key
        /// "ReceiptDetails".
        /// </summary>
        public ReceiptDetails ReceiptDetails { get; set; }
        [JsonProperty("12.126")]
        public string MULTI_TENDER_DETAILS { get; set; }
        [JsonProperty("74.4")]
        public string LoyaltyTransId { get; set; }
        [JsonProperty("74.5")]
        public string RewardId { get; set; }
        [JsonProperty("74.6")]
        public string LoyaltyPromotionId { get; set; }
        [JsonProperty("303.8")]
        public string Limit { get; set; }
        [JsonProperty("303.9")]
        public string Used { get; set; }
        /// <summary>
        /// These flag keys "303.11" to "303.22" follow the same order as the fleet values "14.1" to
        /// "14.12", so the nth flag pairs with the nth value.
        /// </summary>
        [JsonProperty("303.11")]
        public string OdometerFlag { get; set; }
        [JsonProperty("303.12")]
        public string VehicleNumberFlag { get; set; }
        [JsonProperty("303.13")]
        public string JobNumberFlag { get; set; }
        [JsonProperty("303.14")]
        public string DriverIDNumberFlag { get; set; }
        [JsonProperty("303.15")]
        public string EmployeeIDNumberFlag { get; set; }
        [JsonProperty("303.16")]
        public string LicenseNumberFlag { get; set; }
        [JsonProperty("303.17")]
        public string JobIDFlag { get; set; }
        [JsonProperty("303.18")]
        public string DeptNumberFlag { get; set; }
        [JsonProperty("303.19")]
        public string CustomerDataFlag { get; set; }
        [JsonProperty("303.20")]
        public string UserIDFlag { get; set; }
        [JsonProperty("303.21")]
        public string VehicleIDNumberFlag { get; set; }
        [JsonProperty("303.22")]
        public string PurchaseRestrictionsCodeFlag { get; set; }
        /// <summary>
        /// Over-the-counter and food amounts sit under "72.100.7", "72.114.1" and "72.114.2".
        /// Matching "72.114.1" never fills "72.114.2", because each key is compared as whole text.
        /// </summary>
        [JsonProperty("72.100.7")]
        public string OTCAvailableBalance { get; set; }
        [JsonProperty("72.114.1")]
        public string OTCApprovedAmount { get; set; }
        [JsonProperty("72.114.2")]
        public string FoodApprovedAmount { get; set; }
        [JsonProperty("303.33")]
        public string InputText { get; set; }
        [JsonProperty("303.25")]
        public string BackgroundImage { get; set; }
        /// <summary>
        /// The "Orig" properties read "4.65", "4.66", "4.68" and "4.24". They are kept apart from
        /// the current ResponseCode "72.2" and from the unattributed ResponseText.
        /// </summary>
        [JsonProperty("4.65")]
        public string OrigResponseCode { get; set; }
        [JsonProperty("4.66")]
        public string OrigResponseText { get; set; }
        [JsonProperty("4.68")]
        public string OrigTransactionIdentifier { get; set; }
        [JsonProperty("4.24")]
        public string OrigGaldeNoTicketNum { get; set; }
        [JsonProperty("72.102")]
        public string ProcessorFailoverIndicator { get; set; }
        public string DigitalWalletJsUrl { get; set; }
        public string AlternatePaymentMatrix { get; set; }
        [JsonProperty("72.121")]
        public string QRCodeURL { get; set; }
        [JsonProperty("4.20")]
        public string CurrencyCode { get; set; }
        [JsonProperty("72.85")]
        public string ResponsePaymentId { get; set; }
        [JsonProperty("72.109")]
        public string CardIndicator { get; set; }
        /// <summary>
        /// From here the fleet fields alternate flag and value, pairing "303.46" to "303.59" with
        /// "14.16" to "14.29", an offset of 30 in the second part. For example, TrailerNumberFlag
        /// "303.46" pairs with TrailerNumber "14.16". PONumberFlag "303.60" sits next to PONumber,
        /// whose key "18.24" is outside the "14." family.
        /// </summary>
        [JsonProperty("303.46")]
        public string TrailerNumberFlag { get; set; }
        [JsonProperty("14.16")]
        public string TrailerNumber { get; set; }
        [JsonProperty("303.47")]
        public string ReeferHoursFlag { get; set; }
        [JsonProperty("14.17")]
        public string ReeferHours { get; set; }
        [JsonProperty("303.48")]
        public string ExtendedDriverIDFlag { get; set; }
        [JsonProperty("14.18")]
        public string ExtendedDriverID { get; set; }
        [JsonProperty("303.49")]
        public string UnitNumberFlag { get; set; }
        [JsonProperty("14.19")]
        public string UnitNumber { get; set; }
        [JsonProperty("303.50")]
        public string FleetDriverLicenseStateFlag { get; set; }
        [JsonProperty("14.20")]
        public string FleetDriverLicenseState { get; set; }
        [JsonProperty("303.51")]
        public string VehicleLicenseStateFlag { get; set; }
        [JsonProperty("14.21")]
        public string VehicleLicenseState { get; set; }
        [JsonProperty("303.52")]
        public string TrailerLicenseFlag { get; set; }
        [JsonProperty("14.22")]
        public string TrailerLicense { get; set; }
        [JsonProperty("303.53")]
        public string TrailerLicenseStateFlag { get; set; }
        [JsonProperty("14.23")]
        public string TrailerLicenseState { get; set; }
        [JsonProperty("303.54")]
        public string FleetIDFlag { get; set; }
        [JsonProperty("14.24")]
        public string FleetID { get; set; }
        [JsonProperty("303.55")]
        public string MaintainanceIDFlag { get; set; }
        [JsonProperty("14.25")]
        public string MaintainanceID { get; set; }
        [JsonProperty("303.56")]
        public string HubometerFlag { get; set; }
        [JsonProperty("14.26")]
        public string Hubometer { get; set; }
        [JsonProperty("303.57")]
        public string TripNumberFlag { get; set; }
        [JsonProperty("14.27")]
        public string TripNumber { get; set; }
        [JsonProperty("303.58")]
        public string VoyagerDataFlag { get; set; }
        [JsonProperty("14.28")]
        public string VoyagerData { get; set; }
        [JsonProperty("303.59")]
        public string VehicleLicenseNumberFlag { get; set; }
        [JsonProperty("14.29")]
        public string VehicleLicenseNumber { get; set; }
        [JsonProperty("303.60")]
        public string PONumberFlag { get; set; }
        [JsonProperty("18.24")]
        public string PONumber { get; set; }
        /// <summary>
        /// RulesTripped "12.212" is declared before Remarks "12.211". Reading matches by key, so
        /// only the order of written output is affected.
        /// </summary>
        [JsonProperty("12.212")]
        public string RulesTripped { get; set; }
        [JsonProperty("12.211")]
        public string Remarks { get; set; }
        [JsonProperty("302.62")]
        public string AlternatePaymentData { get; set; }
        /// <summary>
        /// Json.NET refuses to build a contract when two properties on this class resolve to the
        /// same key. Any property added here needs a key, or an unattributed name, that no existing
        /// member already uses.
        /// </summary>
        [JsonProperty("12.227")]
        public string TokenId { get; set; }
    }
}
