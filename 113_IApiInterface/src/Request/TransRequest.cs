/*
 * Holds one incoming transaction request, read from XML with root element TransRequest and written
 * to JSON under dotted numeric keys, and turns it into the outbound JSON wrapper. BuildRequest
 * works on the passed object itself. It fills defaults, blanks fields according to the request's
 * spec version, splits the amount, encodes the ticket products into one string and converts the
 * additional tags into a dictionary, then copies identity data out through a ref parameter. For
 * transaction type "89" it checks the approval code instead and answers at once. Every null result
 * comes with isSendResponseToPos set and a response code and text for the caller to send back.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Web;
using System.Text;
using System.Globalization;
using log4net;
using System.Text.RegularExpressions;
using UtilityManager;
using ServiceProvider;

namespace IApiInterface.Request
{
    /// <summary>
    /// A serializer reads a &lt;TransRequest&gt; element into this type using the property names as
    /// element names. Newtonsoft then writes it inside TransJsonRequest using the JsonProperty
    /// codes as keys.
    /// </summary>
    [XmlRoot(ElementName = "TransRequest")]
    public class TransRequest : RequestBase
    {
        /// <summary>
        /// One logger serves the whole class, named after the declaring type found by reflection
        /// and shared by every instance and thread. BuildRequest prefixes each message with the
        /// thread id text so lines from concurrent requests can be told apart.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructor...
        /// <summary>
        /// Pre-creates every nested object except RentalInfo and ECOMMFingerPrintInfo, so a request
        /// whose XML lacks those elements still holds empty instances after deserialization.
        /// BuildRequest relies on this when it reads TransAmountDetails.TransactionTotal and
        /// TicketProductData without null checks.
        /// </summary>
        public TransRequest()
        {
            BillingAddress = new BillingAddress();
            ShippingAddress = new ShippingAddress();
            CheckInfo = new CheckInfo();
            // The gift card list starts with one empty GiftCard, so GiftCardList.GiftCard is
            // non-null right after construction even when no gift card is sent.
            GiftCardList = new GiftCardList()
            {
                GiftCard = new GiftCard()
            };
            TransAmountDetails = new TransAmountDetails();
            FleetPromptsData = new FleetPromptsData1();
            Level3ProductsData = new Level3ProductsData();
            UPCDetails = new UPCDetails();
            FleetData = new FleetData();
            ECOMMInfo = new ECOMMInfo();
            FraudScoreInfo = new FraudScoreInfo();
            CardDataInfo = new CardDataInfo();
            TicketProductData = new TicketProductData();
            // Because AdditionalTags exists from the start, BuildRequest's dictionary step runs
            // for a freshly built request and leaves DictTags empty when no Tags element arrived.
            AdditionalTags = new AdditionalTags1();

        }
        #endregion
        #region Properties

        /// <summary>
        /// The JSON keys come only from these JsonProperty codes, while XML element names come from
        /// the property names. Renaming a property therefore changes what XML it reads but not the
        /// JSON it produces, and changing a code changes the outbound field.
        /// </summary>
        [JsonProperty("3.9")]
        public string CardToken { get; set; }

        [JsonProperty("4.43")]
        public string KI { get; set; }

        [JsonProperty("4.45")]
        public string KIType { get; set; }

        /// <summary>
        /// BuildRequest's version-based blanking compares hard-coded version keys and does not read
        /// these AdsdkSpec attributes.
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("12.114")]
        public string LoyaltyLookupFlag { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("12.63")]
        public string SessionId { get; set; }

        [JsonProperty("301.43")]
        public string CustomerInfoValidationResult { get; set; }

        [JsonProperty("71.7")]
        public string ProcessorToken { get; set; }

       
        [JsonProperty("4.70")]
        public string CardExpiryDate { get; set; }

        [JsonProperty("6.46")]
        public string CustomerIdentifier { get; set; }

        [JsonProperty("4.46")]
        public string CardPresent { get; set; }

        [JsonProperty("4.47")]
        public string PurchaserPresent { get; set; }

        [JsonProperty("4.3")]
        public string EntrySource { get; set; }

        [JsonProperty("4.57")]
        public string KeyedEntryAVSFlag { get; set; }

        [JsonProperty("4.48")]
        public string KeyedEntryReasonCode { get; set; }

        [JsonProperty("4.53")]
        public string GiftPurchaseAuthIndicator { get; set; }

        [JsonProperty("300.80")]
        public string EcommerceIndicator { get; set; }

        /// <summary>
        /// BuildRequest blanks this when the rank HtAdsdkSpecVersion gives the request's spec
        /// version is above the rank of "6.126".
        /// </summary>
        [JsonProperty("300.79")]
        public string EnableNFCReader { get; set; }

        [JsonProperty("300.58")]
        public string CashBackFlag { get; set; }

        [JsonProperty("300.59")]
        public string CVBFlag { get; set; }

        [AdsdkSpec(Version = "6.124")]
        [JsonProperty("300.61")]
        public string ProcessingMode { get; set; }

        /// <summary>
        /// Blanked by BuildRequest, together with ShippingAddress being set to null, when the
        /// request's spec version ranks above "6.127".
        /// </summary>
        [JsonProperty("300.62")]
        public string ProcessCardFlag { get; set; }

        [JsonProperty("72.1")]
        public string CardType { get; set; }

        /// <summary>
        /// Callers put the amount in TransactionTotal. BuildRequest copies it to
        /// TotalTransactionAmount, or, when it has the form "total~tender", splits it into
        /// TotalTransactionAmount and TenderAmount and nulls TransactionTotal.
        /// </summary>
        [JsonProperty("302.1")]
        public TransAmountDetails TransAmountDetails { get; set; }

        [JsonProperty("302.2")]
        public CardDataInfo CardDataInfo { get; set; }

        [JsonProperty("300.27")]
        public GiftCardList GiftCardList { get; set; }

        [JsonProperty("301.54")]
        public ECOMMInfo ECOMMInfo { get; set; }


        /// <summary>
        /// OPTIONAL. 4.4.1 <> = M Check for sensitive Data
        /// </summary>
        [JsonProperty("4.4.1")]
        public string CardNumber { get; set; }

        /// <summary>
        ///  OPTIONAL. 4.1 <04> = M Check for Transaction Type
        /// </summary>
        [JsonProperty("4.1")]
        public string TransactionType { get; set; }

        /// <summary>
        /// OPTIONAL. 5.1 <> = O InvoiceNumber, NoNeed to have value
        /// </summary>
        [JsonProperty("5.1")]
        public string InvoiceNumber { get; set; }

        /// <summary>
        /// OPTIONAL. 5.2 <> = O As of now, we don't receive.  Always empty.
        /// </summary>
        [JsonProperty("5.2")]
        public string ReceiptNumber { get; set; }

        /// <summary>
        /// OPTIONAL. 5.3 <> = O As of now, we don't receive.  Always empty.
        /// </summary>
        [JsonProperty("5.3")]
        public string ReferenceNumber { get; set; }

        /// <summary>
        /// OPTIONAL. 301.9 <30> = O PO Number, NoNeed to have value
        /// </summary>
        [JsonProperty("301.9")]
        public string PONumber { get; set; }

        [JsonProperty("300.56")]
        public string PODate { get; set; }

        [JsonProperty("300.84")]
        public string TaxExemptFlag { get; set; }

        [JsonProperty("5.6")]
        public string POSIP { get; set; }

        [JsonProperty("5.5")]
        public string POSClientName { get; set; }

        [JsonProperty("5.7")]
        public string POSVersion { get; set; }

        /// <summary>
        /// Whatever the caller sends here is overwritten in BuildRequest with the value from
        /// AesdkMethod.GetAesdkVersion().
        /// </summary>
        [JsonProperty("5.8")]
        public string ADSDKVersion { get; set; }

        /// <summary>
        /// Blanked by BuildRequest when the request's spec version ranks above "6.131".
        /// </summary>
        [JsonProperty("301.61")]
        public string CustomerCode { get; set; }

        [AdsdkSpec(Version = "6.131")]
        [JsonProperty("5.21")]
        public string ClerkName { get; set; }

        [JsonProperty("6.30")]
        public string CustomerFirstName { get; set; }

        [JsonProperty("6.32")]
        public string CustomerLastName { get; set; }

        [JsonProperty("12.89")]
        public string WalletIdentifier { get; set; }

        [JsonProperty("301.62")]
        public string DLIntellicheckFlag { get; set; }

        /// <summary>
        /// BuildRequest passes the incoming value through AesdkMethod.SetLanguageIndicator and
        /// stores the result back here, before anything else is changed.
        /// </summary>
        [JsonProperty("3.4")]
        public string LanguageIndicator { get; set; }

        [JsonProperty("4.73")]
        public string ProgramId { get; set; }

        [JsonProperty("301.63")]
        public string StoreCardFlag { get; set; }

        [JsonProperty("301.64")]
        public string PostAuthSequenceNo { get; set; }

        [JsonProperty("301.65")]
        public string PostAuthCount { get; set; }

        [JsonProperty("301.66")]
        public BillingAddress BillingAddress { get; set; }

        /// <summary>
        /// For spec versions ranked above "6.127" this is set to null rather than emptied,
        /// replacing the instance the constructor created.
        /// </summary>
        [JsonProperty("301.98")]
        public ShippingAddress ShippingAddress { get; set; }

        [JsonProperty("301.97")]
        public CheckInfo CheckInfo { get; set; }

        [JsonProperty("301.81")]
        public FraudScoreInfo FraudScoreInfo { get; set; }

        [JsonProperty("301.96")]
        public string PreSaleDate { get; set; }

        [JsonProperty("300.89")]
        public string PreApprovalRefNumber { get; set; }

        [JsonProperty("300.90")]
        public string GiftCardType { get; set; }

        [JsonProperty("300.96")]
        public string GiftCardTypePassCode { get; set; }

        /// <summary>
        /// OPTIONAL. 4.29 <20> = O GaldeNoTicket Number
        /// </summary>
        [JsonProperty("4.29")]
        public string GaldeNoTicketNum { get; set; }

        /// <summary>
        /// Together with CardNumber, TenderAmount, TransactionDate, SubTransType and ApprovalCode,
        /// this is an input to the approval-code check for transaction type "89".
        /// </summary>
        [JsonProperty("4.24")]
        public string OrigGaldeNoTicketNum { get; set; }

        [JsonProperty("4.68")]
        public string OrigTransactionIdentifier { get; set; }

        /// <summary>
        /// OPTIONAL. 72.3 <20> = O ApprovalCode is mandatory for unlinked refund (TransactionType = 89) & Current Month Return (TransactionType = 32)
        /// </summary>
        [JsonProperty("72.3")]
        public string ApprovalCode { get; set; }

        /// <summary>
        /// OPTIONAL. 4.91 <20> = O IVR Authentication Number - To be used when Approval Code is unavailable, i.e, for forcepost usecase
        /// </summary>
        [JsonProperty("4.91")]
        public string IVRAuthNumber { get; set; }

        /// <summary>
        /// OPTIONAL. 4.36 <> = O SubTransType: 0 Normal, 10 PAYMENT - To be used as payment (old return)
        /// </summary>
        [JsonProperty("4.36")]
        public string SubTransType { get; set; }

        /// <summary>
        /// OPTIONAL. 300.66 <> = O Y : Display Recipt if the transaction is approved N (Blank Default) Don’t show reciept
        /// </summary>
        [JsonProperty("300.66")]
        public string ShowResponse { get; set; }
        /// <summary>
        /// OPTIONAL. 301.87 <30> = O Referral Number to resend referral sms to cashier
        /// </summary>
        [JsonProperty("301.87")]
        public string ReferralNum { get; set; }

        /// <summary>
        /// OPTIONAL. 301.88 <10> = O Equal Pay Plan Number
        /// </summary>
        [JsonProperty("301.88")]
        public string EqualPayPlanNum { get; set; }

        // Added for DCC
        /// <summary>
        /// OPTIONAL. 4.20 = O Host Processor Currency Code
        /// </summary>
        [JsonProperty("4.20")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// OPTIONAL. 301.89 = O DCC Currency Code
        /// </summary>
        [JsonProperty("301.89")]
        public string DCCCurrencyCode { get; set; }

        /// <summary>
        /// OPTIONAL. 301.90 = O DCC Exchange Rate
        /// </summary>
        [JsonProperty("301.90")]
        public string DCCExchangeRate { get; set; }

        /// <summary>
        /// OPTIONAL. 301.91 = O DCC Foreign Currency Amount
        /// </summary>
        [JsonProperty("301.91")]
        public string DCCFgnAmount { get; set; }

        /// <summary>
        /// OPTIONAL. 301.25 <> = O DCC Offered or Not . Y- Yes N – No
        /// </summary>
        [JsonProperty("301.25")]
        public string DCCOffered { get; set; }
        /// <summary>
        ///  OPTIONAL. 4.18 <> = O TransactionDate for Offline Auth
        /// </summary>
        [JsonProperty("4.18")]
        public string TransactionDate { get; set; }

        /// <summary>
        ///  OPTIONAL. 4.19 <> = O TransactionTime for Offline Auth
        /// </summary>
        [JsonProperty("4.19")]
        public string TransactionTime { get; set; }

        [JsonProperty("92.5.1")]
        public string TipEligible { get; set; }

        // Added for AmountsInfo
        /// <summary>
        /// OPTIONAL. 300.35 <> = O Y : NO $ in market tax Receipt
        /// </summary>
        [JsonProperty("300.35")]
        public string AmountNoBar { get; set; }

        /// <summary>
        /// RETRIVE BATCH NUMBER.
        /// </summary>
        [JsonProperty("4.13")]
        public string BatchNumber { get; set; }

        /// <summary>
        /// OPTIONAL. 300.39<> = O Y : Enable Knuckle buster
        /// </summary>
        [JsonProperty("300.39")]
        public string AllowknukleBuster { get; set; }

        /// <summary>
        /// OPTIONAL. 7.5 <> = O All Ticket Product Details
        /// </summary>
        [JsonProperty("7.5")]
        public TicketProductData TicketProductData { get; set; }

        [JsonProperty("301.93")]
        public UPCDetails UPCDetails { get; set; }

        [AdsdkSpec(Version = "6.146")]
        [JsonProperty("300.91.1")]
        public FleetPromptsData1 FleetPromptsData { get; set; }

        [JsonProperty("7.9")]
        public FleetData FleetData { get; set; }

        [JsonProperty("301.16")]
        public Level3ProductsData Level3ProductsData { get; set; }

        [JsonProperty("301.94")]
        public string TenderTypeRestrictions { get; set; }

        [JsonProperty("300.36")]
        public string SignatureFlag { get; set; }

        [JsonProperty("300.38")]
        public string IsTokenizedTransaction { get; set; }

        [JsonProperty("300.91")]
        public string FleetPromptCode { get; set; }

        [JsonProperty("300.73")]
        public string AllowZipPrompt { get; set; }

        [JsonProperty("300.93")]
        public string PartialAllowed { get; set; }
        [JsonProperty("4.54")]
        public string PLCCPaymentMethod { get; set; }

        [AdsdkSpec(Version = "6.116")]
        [JsonProperty("302.29")]
        public string CRMToken { get; set; }

        [AdsdkSpec(Version = "6.12")]
        [JsonProperty("302.65")]
        public string POSType { get; set; }

        [AdsdkSpec(Version = "6.125")]
        [JsonProperty("14.14")]
        public string VoucherNumber { get; set; }

        /// <summary>
        /// Deserialization fills AdditionalTags.Tags. BuildRequest then moves each non-empty
        /// key/value pair into DictTags and nulls Tags, so the JSON carries the flat key-to-value
        /// form shown in that method's example.
        /// </summary>
        [JsonProperty("300.94")]
        [XmlElement(ElementName = "AdditionalTags")]
        public AdditionalTags1 AdditionalTags { get; set; }

        [AdsdkSpec(Version = "6.132")]
        [JsonProperty("72.21")]
        public string ProcessorResponseCode { get; set; }

        [AdsdkSpec(Version = "6.132")]
        [JsonProperty("72.26")]
        public string ProcessorResponseText { get; set; }

        /// <summary>
        ///  OPTIONAL. 12.54
        ///  Stored Value
        ///  <![CDATA[ [CustomerId] in the range of 6.132 ]]>
        /// </summary>
        [AdsdkSpec(Version = "6.132")]
        [JsonProperty("12.54")]
        public string CustomerId { get; set; }

        [AdsdkSpec(Version = "6.134")]
        [JsonProperty("5.19")]
        public string POSAccountType { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("300.65")]
        public string SubCardType { get; set; }

        [AdsdkSpec(Version = "6.124")]
        [JsonProperty("302.79")]
        public string DCCTransParentId { get; set; }

        [AdsdkSpec(Version = "6.126")]
        [JsonProperty("302.95")]
        public string FeedbackFlag { get; set; }

        [AdsdkSpec(Version = "6.126")]
        [JsonProperty("302.96")]
        public string CVVFlag { get; set; }

        [AdsdkSpec(Version = "6.126")]
        [JsonProperty("302.97")]
        public string CustomerType { get; set; }

        [AdsdkSpec(Version = "6.126")]
        [JsonProperty("302.98")]
        public string SSNFlag { get; set; }

        [AdsdkSpec(Version = "6.126")]
        [JsonProperty("6.58")]
        public string SSN { get; set; }

        /// <summary>
        /// The constructor does not create RentalInfo, so it stays null unless the request supplies
        /// it.
        /// </summary>
        [AdsdkSpec(Version = "6.126")]
        [JsonProperty("19.0")]
        public RentalInfo RentalInfo { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("12.59")]
        public string InputIdentifier { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("12.60")]
        public string OutputDataMatrix { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("12.115")]
        public string InputIdData { get; set; }

        /// <summary>
        ///  OPTIONAL. ECOMMFingerPrintInfo
        ///  Stored Value
        ///  <![CDATA[ [ECOMMFingerPrintInfo] in the range of 2.4 ]]>
        /// </summary>
        [JsonProperty("2.4")]
        public ECOMMFingerPrintInfo ECOMMFingerPrintInfo { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("6.42")]
        public string CustomerEmail { get; set; }

        [AdsdkSpec(Version = "6.129")]
        [JsonProperty("12.102")]
        public string SubWalletIdentifier { get; set; }

        [AdsdkSpec(Version = "6.131")]
        [JsonProperty("4.140")]
        public string CustomerStatus { get; set; }

        [AdsdkSpec(Version = "6.130")]
        [JsonProperty("5.9")]
        public string LaneNo { get; set; }

        [AdsdkSpec(Version = "6.130")]
        [JsonProperty("12.100")]
        public string CardTypeSupport { get; set; }

        [JsonProperty("301.44")]
        public string DeviceId { get; set; }

        [AdsdkSpec(Version = "6.116")]
        [JsonProperty("302.62")]
        public string AlternatePaymentData { get; set; }

        [AdsdkSpec(Version = "6.133")]
        [JsonProperty("5.22")]
        public string ParentInvoiceNumber { get; set; }

        [JsonProperty("4.118")]
        public string MerchantCategoryCode { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("303.39")]
        public string RegionCode { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("4.136")]
        public string ProcessorFailoverIndicator { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("12.118")]
        public string ThirdPartyTransactionID { get; set; }

        [AdsdkSpec(Version = "6.146")]
        [JsonProperty("72.74")]
        public string DCCForeignCurrencyCode { get; set; }

        [AdsdkSpec(Version = "6.144")]
        [JsonProperty("303.42")]
        public string PinPromptIndicator { get; set; }

        [AdsdkSpec(Version = "6.151")]
        [JsonProperty("12.227")]
        public string TokenId { get; set; }

        [AdsdkSpec(Version = "6.151")]
        [JsonProperty("12.87")]
        public string OptIndicator { get; set; }

        #endregion

        #region Methods...
        /// <summary>
        /// Wraps this request in a TransJsonRequest tagged with the thread id; objRequest is cast
        /// and used as the same object, not a copy. Returns the wrapper when the request should go
        /// on. Returns null when the caller is to reply to the POS with strResponseCode and
        /// strResponseText, and each null return sets isSendResponseToPos to true. objIdentityData
        /// is filled only on the path that returns the wrapper; early returns leave it as passed
        /// in.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            // Exceptions not caught by the approval-code block land in the outer catch, which
            // answers 40007 "INVALID REQUEST". This covers a null TransactionTotal, a ProductCount
            // that is not a number or exceeds the product list, and a repeated tag key.
            try
            {
                #region set as per Spec..
                // TransRequest holds the very object passed in as objRequest, so every change
                // below also alters the caller's object.
                TransJsonRequest objTransJsonRequest = new TransJsonRequest
                {
                    TransRequest = (TransRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo
                    {
                        ThreadID = intThreadID.ToString()
                    }
                };

                #region Prepare Request

                objTransJsonRequest.TransRequest.LanguageIndicator = AesdkMethod.SetLanguageIndicator(objTransJsonRequest.TransRequest.LanguageIndicator);
                // strTransType is used only for the log line. TryGetValue leaves it null for a
                // code missing from DIC_AESDK_TRAN_TYPES, and the concatenation then shows nothing
                // in its place.
                string strTransType = string.Empty;
                AesdkConstant.DIC_AESDK_TRAN_TYPES.TryGetValue(objTransJsonRequest.TransRequest.TransactionType, out strTransType);
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "~~ " + strTransType + " TRANSACTION ~~ ");
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "~~ 1. TRANTYPE : " + objTransJsonRequest.TransRequest.TransactionType);
                // This logs TransactionTotal before the "~" split below, so the log shows the raw,
                // possibly combined, amount text.
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "~~ 2. AMOUNT   : " + objTransJsonRequest.TransRequest.TransAmountDetails.TransactionTotal);
                // The version is stamped before the JSON is built, so the outbound ADSDKVersion
                // never reflects what the POS sent.
                objTransJsonRequest.TransRequest.ADSDKVersion = AesdkMethod.GetAesdkVersion();
                // Missing date and time are taken from the local clock as MMddyyyy and HHmmss.
                // This happens before the approval-code check, so that check never receives an
                // empty date.
                if (string.IsNullOrEmpty(objTransJsonRequest.TransRequest.TransactionDate))
                    objTransJsonRequest.TransRequest.TransactionDate = DateTime.Now.ToString("MMddyyyy");
                if (string.IsNullOrEmpty(objTransJsonRequest.TransRequest.TransactionTime))
                    objTransJsonRequest.TransRequest.TransactionTime = DateTime.Now.ToString("HHmmss");

                //Request clearing for version above 6.1
                string strAdsdkSpecVersion = AesdkMethod.GetAdsdkSpecVersion(objTransJsonRequest.TransRequest.ADSDKSpecVer);

                // Each block compares the integer rank stored in HtAdsdkSpecVersion for the
                // request's version with the rank of a fixed key. Fields are blanked only when the
                // request's rank is strictly greater, and the blocks are independent. Example: a
                // version ranked above "6.123", "6.126" and "6.127" but not above "6.131" or
                // "6.141" loses the three DCC fields, EnableNFCReader, ProcessCardFlag and
                // ShippingAddress, but keeps CustomerCode and AmountNoBar.
                if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[strAdsdkSpecVersion].ToString()) > int.Parse(AesdkConstant.HtAdsdkSpecVersion["6.123"].ToString()))
                {
                    objTransJsonRequest.TransRequest.DCCCurrencyCode = string.Empty;
                    objTransJsonRequest.TransRequest.DCCExchangeRate = string.Empty;
                    objTransJsonRequest.TransRequest.DCCFgnAmount = string.Empty;
                }
                // Same comparison as above against the rank of "6.126"; a request ranked equal to
                // it keeps EnableNFCReader.
                if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[strAdsdkSpecVersion].ToString()) > int.Parse(AesdkConstant.HtAdsdkSpecVersion["6.126"].ToString()))
                {
                    objTransJsonRequest.TransRequest.EnableNFCReader = string.Empty;
                }
                if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[strAdsdkSpecVersion].ToString()) > int.Parse(AesdkConstant.HtAdsdkSpecVersion["6.127"].ToString()))
                {
                    objTransJsonRequest.TransRequest.ProcessCardFlag = string.Empty;
                    objTransJsonRequest.TransRequest.ShippingAddress = null;
                }
                // CustomerCode survives for any version whose rank is at or below that of "6.131".
                if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[strAdsdkSpecVersion].ToString()) > int.Parse(AesdkConstant.HtAdsdkSpecVersion["6.131"].ToString()))
                {
                    objTransJsonRequest.TransRequest.CustomerCode = string.Empty;
                }
                // AmountNoBar survives for any version whose rank is at or below that of "6.141".
                if (int.Parse(AesdkConstant.HtAdsdkSpecVersion[strAdsdkSpecVersion].ToString()) > int.Parse(AesdkConstant.HtAdsdkSpecVersion["6.141"].ToString()))
                {
                    objTransJsonRequest.TransRequest.AmountNoBar = string.Empty;
                }

                // AmountDetails Type Case 1:- When transaction amount is IN-TACT
                // AmountDetails Type Case 2:- When transaction amount has Fractional components

                // (For two currency) AmountDetails Type Case 1:-Sale
                // (For two currency) AmountDetails Type Case 2:- Return

                string trnAmount = objTransJsonRequest.TransRequest.TransAmountDetails.TransactionTotal;

                // Example: "25.00~10.00" gives TotalTransactionAmount "25.00", TenderAmount
                // "10.00" and a null TransactionTotal. "25.00~" gives an empty TenderAmount, and
                // any parts after a second "~" are ignored. Plain "25.00" is copied to
                // TotalTransactionAmount, TransactionTotal stays, and TenderAmount keeps whatever
                // the request carried.
                if (trnAmount.Trim().Contains("~"))
                {
                    String[] strArr = trnAmount.Split('~');
                    objTransJsonRequest.TransRequest.TransAmountDetails.TotalTransactionAmount = strArr[0];
                    objTransJsonRequest.TransRequest.TransAmountDetails.TenderAmount = strArr[1];
                    objTransJsonRequest.TransRequest.TransAmountDetails.TransactionTotal = null;
                }
                else if (!trnAmount.Trim().Contains("~"))
                {
                    objTransJsonRequest.TransRequest.TransAmountDetails.TotalTransactionAmount = trnAmount;
                }

                #region Process IVR Approval Code Validation...
                // For type "89" the method never returns the wrapper. It tries the approval code
                // against up to four dates and answers 00000 "APPROVAL" on the first match, or
                // 40055 "APPROVAL CODE VALIDATION FAILED" otherwise. The ticket, tag and identity
                // steps below are then skipped.
                if (objTransJsonRequest.TransRequest.TransactionType == "89")
                {
                    try
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Checking Approval Code Validation");
                        string cardNumber = objTransJsonRequest.TransRequest.CardNumber;
                        // TenderAmount is the second part of a "~" amount split above; without a
                        // "~" it is whatever the request already carried in that field.
                        string tenderAmount = objTransJsonRequest.TransRequest.TransAmountDetails.TenderAmount;
                        string subTransType = objTransJsonRequest.TransRequest.SubTransType;
                        string transactionDate = objTransJsonRequest.TransRequest.TransactionDate;
                        string origGaldeNoTicketNum = objTransJsonRequest.TransRequest.OrigGaldeNoTicketNum;
                        string approvalCode = objTransJsonRequest.TransRequest.ApprovalCode;
                        bool isValidInput = true;

                        // ValidateApprovalCode reports through isValidInput whether the inputs
                        // were usable. Only this first call's flag is acted on: a false value ends
                        // the check with 40055 without trying other dates.
                        bool blnValidApprovalCode = AesdkMethod.ValidateApprovalCode(cardNumber, tenderAmount, transactionDate,
                            origGaldeNoTicketNum, subTransType, approvalCode, ref isValidInput);
                        if (blnValidApprovalCode)
                        {
                            isSendResponseToPos = true;
                            strResponseCode = "00000";
                            strResponseText = "APPROVAL";
                            return null;
                        }
                        else
                        {
                            if (!isValidInput)
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Inputs are not valid to validate IVR Approval Code");
                                isSendResponseToPos = true;
                                strResponseCode = "40055";
                                strResponseText = "APPROVAL CODE VALIDATION FAILED";
                                return null;
                            }

                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "IVR Approval Code Validation Failed. Retrying with previous transaction date");
                            CultureInfo culture = CultureInfo.CurrentCulture;
                            // The retries run in a fixed order: the request date, the day before
                            // it, today's date in the "Eastern Standard Time" zone, then the day
                            // before that. AddDays crosses month and year ends, so a request dated
                            // the first of a month retries with the last day of the previous
                            // month. A TransactionDate not exactly in MMddyyyy form throws here,
                            // and the inner catch answers 40055.
                            DateTime tDate = DateTime.ParseExact(transactionDate, "MMddyyyy", culture);
                            tDate = tDate.AddDays(-1);
                            string prevDayTranDate = tDate.ToString("MMddyyyy");
                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Retrying with previous day :- " + prevDayTranDate);

                            bool blnPrevDayValidApprovalCode = AesdkMethod.ValidateApprovalCode(cardNumber, tenderAmount, prevDayTranDate,
                                origGaldeNoTicketNum, subTransType, approvalCode, ref isValidInput);
                            if (blnPrevDayValidApprovalCode)
                            {
                                isSendResponseToPos = true;
                                strResponseCode = "00000";
                                strResponseText = "APPROVAL";
                                return null;
                            }

                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "IVR Approval Code Validation Failed. Retrying with Current date in EST");
                            // FindSystemTimeZoneById throws when the machine has no zone with this
                            // id, which also ends in the inner catch's 40055 reply.
                            TimeZoneInfo tzi = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
                            DateTime now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, tzi);
                            string curTranDate = now.ToString("MMddyyyy");
                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Retrying with Current EST date :- " + curTranDate);

                            bool blnCurDayValidApprovalCode = AesdkMethod.ValidateApprovalCode(cardNumber, tenderAmount, curTranDate,
                                origGaldeNoTicketNum, subTransType, approvalCode, ref isValidInput);
                            if (blnCurDayValidApprovalCode)
                            {
                                isSendResponseToPos = true;
                                strResponseCode = "00000";
                                strResponseText = "APPROVAL";
                                return null;
                            }

                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "IVR Approval Code Validation Failed. Retrying with Previous of current date in EST");
                            culture = CultureInfo.CurrentCulture;
                            // curTranDate is parsed back from its MMddyyyy text only to step one
                            // day back, giving the Eastern date minus one.
                            DateTime estDate = DateTime.ParseExact(curTranDate, "MMddyyyy", culture);
                            estDate = estDate.AddDays(-1);
                            string prevDayEstTranDate = estDate.ToString("MMddyyyy");
                            Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Retrying with previous EST date:- " + prevDayEstTranDate);

                            bool blnPrevDayEstValidApprovalCode = AesdkMethod.ValidateApprovalCode(cardNumber, tenderAmount, prevDayEstTranDate,
                                origGaldeNoTicketNum, subTransType, approvalCode, ref isValidInput);
                            if (blnPrevDayEstValidApprovalCode)
                            {
                                isSendResponseToPos = true;
                                strResponseCode = "00000";
                                strResponseText = "APPROVAL";
                                return null;
                            }

                            // Running out of dates gives the same code and text as unusable
                            // inputs, so the two cases share one reply.
                            isSendResponseToPos = true;
                            strResponseCode = "40055";
                            strResponseText = "APPROVAL CODE VALIDATION FAILED";
                            return null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure inside the approval-code steps is logged and turned into
                        // 40055 here, not into the outer 40007.
                        Log.Error(AesdkMethod.GetThreadID(intThreadID) + "Error occurred while validating IVR approval code: " + ex.Message.ToString());
                        isSendResponseToPos = true;
                        strResponseCode = "40055";
                        strResponseText = "APPROVAL CODE VALIDATION FAILED";
                        return null;
                    }
                }
                #endregion

                #region Build the Ticket Product Data in BELTETRA Format...
                // Builds one string from a single ticket. The ticket count, ticket number and
                // product count are joined by U+001C. Each product then adds U+001E and seventeen
                // "~"-separated fields, seven of them empty between Price and DepartmentID. After
                // the last product comes U+001D.
                string strTicketProductData = null;
                if (objTransJsonRequest.TransRequest.TicketProductData != null)
                {
                    // An empty TicketCount becomes "0" and leads the string; this matters only
                    // when a Ticket is present.
                    if (string.IsNullOrEmpty(objTransJsonRequest.TransRequest.TicketProductData.TicketCount))
                        objTransJsonRequest.TransRequest.TicketProductData.TicketCount = "0";

                    // Only the single Ticket object is read. Without Tickets or Ticket the string
                    // stays null and no encoded field is set.
                    if (objTransJsonRequest.TransRequest.TicketProductData.Tickets != null &&
                       objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket != null)
                    {
                        strTicketProductData = strTicketProductData +
                            objTransJsonRequest.TransRequest.TicketProductData.TicketCount +
                            "\u001C" +
                            objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.TicketNumber +
                            "\u001C" +
                            objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.ProductCount;

                        // The loop runs ProductCount times, parsed by Convert.ToInt32, where null
                        // gives 0 and so no products. It indexes Product by that count, so a
                        // ProductCount larger than the list throws and ends in the outer 40007
                        // reply. When Products is missing or empty, iterations add nothing, and
                        // the string then has no record or group separators.
                        for (int p = 0; p <= Convert.ToInt32(objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.ProductCount) - 1; p++)
                        {
                            string strProductName = string.Empty;
                            if (objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products != null &&
                               objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product != null)
                            {
                                if (objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product.Count > 0)
                                {
                                    // "&amp;" in the name is turned back into "&", so the later
                                    // URL encoding yields %26 instead of an encoded entity.
                                    if (string.IsNullOrEmpty(objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].ProductName))
                                        strProductName = string.Empty;
                                    else
                                        strProductName = objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].ProductName.Replace("&amp;", "&");

                                    strTicketProductData = strTicketProductData +
                                        "\u001E" +
                                        string.Empty;

                                    // Example: ID "P1", name "Pen", quantity "2", price "1.50" and
                                    // all other fields empty append U+001E, "P1~Pen~2~1.50" and
                                    // then thirteen tildes.
                                    strTicketProductData = strTicketProductData +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].ProductID +
                                        "~" +
                                        strProductName +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].Quantity +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].Price +
                                        "~~~~~~~~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].DepartmentID +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].DepartmentName +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].ProductShortDescription +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].ProductStatementDescriptor +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].ProductTypeFlag +
                                        "~" +
                                        objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.Products.Product[p].Tax +
                                        string.Empty;

                                    // The group separator is appended only after the record whose
                                    // index is ProductCount minus one, closing the product list.
                                    if (p == Convert.ToInt32(objTransJsonRequest.TransRequest.TicketProductData.Tickets.Ticket.ProductCount) - 1)
                                        strTicketProductData = strTicketProductData +
                                            string.Empty +
                                            "\u001D" +
                                            string.Empty;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(strTicketProductData))
                    {
                        // The whole string is uppercased before encoding, so names and every other
                        // field leave in capitals. UrlEncode turns the three separators into
                        // lowercase escapes such as %1c and spaces into '+'.
                        string strEncode = HttpUtility.UrlEncode(strTicketProductData.ToUpper(), Encoding.UTF8);
                        //As per the BELTETRA TDD
                        strEncode = strEncode.Replace(".", "%2E");
                        // These two replacements force "." into "%2E" and the apostrophe into
                        // "%27", whatever UrlEncode did with them.
                        strEncode = strEncode.Replace("'", "%27");
                        //Converting unicode to uppercase
                        strEncode = Regex.Replace(strEncode, @"%[a-f\d]{3}", m => m.Value.ToUpper());
                        // Only TicketProductDataForBeltetra carries the ticket data onward; a
                        // request without a usable ticket leaves it unset.
                        objTransJsonRequest.TransRequest.TicketProductData.TicketProductDataForBeltetra = strEncode;
                    }
                }

                // The raw ticket fields are cleared so only the encoded TicketProductDataForBeltetra
                // form goes into the JSON.
                objTransJsonRequest.TransRequest.TicketProductData.TicketCount = null;
                objTransJsonRequest.TransRequest.TicketProductData.Tickets = null;
                #endregion

                #region Prepare the Additional Tags Dictionary

                /// EX.Request creation: Original Incoming request with "AdditionTags"
                /// 
                /// <AdditionalTags>
                ///    <Tags>
                ///      <Tag Key = "TagKey1" Value="TagKeyValues1"/>
                ///      <Tag Key = "TagKey2" Value="TagKeyValues2"/>
                ///    </Tags>
                ///  </AdditionalTags>
                ///  
                /// Output Json formatting: It will send the output will convert to dictionary format with "key:value" pair.
                /// -------------------------
                /// Ex:-"AdditionalTags":
                /// {
                ///  "TagKey1":"TagKeyValues1",
                ///  "TagKey2":"TagKeyValues2"
                /// }


                if (objTransJsonRequest.TransRequest.AdditionalTags != null)
                {
                    // A new dictionary replaces any DictTags that arrived, so only pairs taken
                    // from Tags reach the JSON.
                    objTransJsonRequest.TransRequest.AdditionalTags.DictTags = new System.Collections.Generic.Dictionary<string, string>();
                    if (objTransJsonRequest.TransRequest.AdditionalTags.Tags != null)
                    {
                        foreach (Tag1 objTag in objTransJsonRequest.TransRequest.AdditionalTags.Tags.Tag)
                        {
                            // Pairs with an empty key or value are dropped silently. A repeated
                            // key makes Dictionary.Add throw, which ends in the outer 40007 reply.
                            if (!string.IsNullOrEmpty(objTag.Key) && !string.IsNullOrEmpty(objTag.Value))
                                objTransJsonRequest.TransRequest.AdditionalTags.DictTags.Add(objTag.Key.ToString(), objTag.Value.ToString());
                        }
                    }
                    //Remove the <Tags> xml structure becaues we already created the dictionary for "Tags". Because in DTO "Tags" is List::
                    objTransJsonRequest.TransRequest.AdditionalTags.Tags = null;
                }

                #endregion

                // POSID, APPID and CCTID come from the RequestBase fields of this request. The
                // timeout is looked up under the name "TransRequest", and the thread id is copied
                // as given.
                objIdentityData.POSID = objTransJsonRequest.TransRequest.POSID;
                objIdentityData.APPID = objTransJsonRequest.TransRequest.APPID;
                objIdentityData.CCTID = objTransJsonRequest.TransRequest.CCTID;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("TransRequest");
                objIdentityData.ThreadID = intThreadID;

                #endregion
                #endregion

                return objTransJsonRequest;
            }
            catch (Exception ex)
            {
                // Any unexpected failure returns null with 40007 "INVALID REQUEST" and sets
                // isSendResponseToPos, so the caller replies instead of seeing the exception. The
                // message goes through the inherited LogErrorMessage.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";

                LogErrorMessage(AesdkMethod.GetThreadID(intThreadID) + "Error in BuildRequest for TransRequest: " + ex.Message.ToString());
                return null;
            }
        }

        #endregion

    }
}
