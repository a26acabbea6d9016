/*
 * Defines the XML message shapes for many API responses, each mapped to element names through
 * System.Xml.Serialization attributes so XmlSerializer can write or read them. Most response types
 * derive from APIResponseBaseClass and usually pair a parameterless constructor, which the
 * serializer needs, with a bool constructor that fills fixed sample values. Those bool
 * constructors never read their argument, and most chain to base(true) whatever is passed. Helper
 * types such as LineItem, Account, RewardsCardDetail and URL carry no logic and appear only as
 * nested elements or repeated list entries inside a response. Properties left null are dropped
 * from serialized output, while those set to string.Empty appear as empty elements, so the choice
 * between the two shapes the XML each constructor produces.
 */
using System;
using System.Collections.Generic;

namespace TransactionManager.MessageBuilder
{
    #region EmailOptionResponse

    /// <summary>
    /// Response carrying an email option code and a session id on top of the fields inherited from
    /// APIResponseBaseClass; the root element name is fixed by XmlRoot, not by the class name.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "EmailOptionResponse")]
    public class EmailOptionResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "EmailOptionResponseCode")]
        public string EmailOptionResponseCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild the object when
        /// deserializing; it leaves every property null, so nothing of this class's own is written
        /// until a caller sets values.
        /// </summary>
        public EmailOptionResponse()
        {
        }

        /// <summary>
        /// The bool argument is never read and the base always receives true; the code is then
        /// fixed to "01", while SessionId stays null and is therefore left out of the serialized
        /// XML.
        /// </summary>
        public EmailOptionResponse(bool IsTrainingMode)
            : base(true)
        {
            EmailOptionResponseCode = "01";
        }
    }

    #endregion

    #region CalibrateBELTETRAResponse

    /// <summary>
    /// Response whose only element of its own is SessionId; every other value comes from
    /// APIResponseBaseClass.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "CalibrateBELTETRAResponse")]
    public class CalibrateBELTETRAResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public CalibrateBELTETRAResponse()
        {
        }

        /// <summary>
        /// The body is empty, so the base(true) initialization is all that applies, and SessionId
        /// remains null and is omitted when serialized.
        /// </summary>
        public CalibrateBELTETRAResponse(bool IsTrainingMode)
            : base(true)
        {

        }
    }

    #endregion

    #region RestartBELTETRAResponse

    /// <summary>
    /// Same shape as CalibrateBELTETRAResponse, differing only in the root element name, so the two
    /// can be told apart only by that name in the XML.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "RestartBELTETRAResponse")]
    public class RestartBELTETRAResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public RestartBELTETRAResponse()
        {
        }

        public RestartBELTETRAResponse(bool IsTrainingMode)
            : base(true)
        {

        }
    }

    #endregion

    #region GetCustomerIDResponse

    /// <summary>
    /// Identification response holding KI, KIType and CustomerIdentifier; unlike most of its
    /// siblings it declares no SessionId element.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "GetCustomerIDResponse")]
    public class GetCustomerIDResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "KI")]
        public string KI { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "KIType")]
        public string KIType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CustomerIdentifier")]
        public string CustomerIdentifier { get; set; }

        public GetCustomerIDResponse()
        {
        }

        /// <summary>
        /// All three values are set to string.Empty rather than left null, so XmlSerializer writes
        /// them as empty elements and a reader always finds the tags present.
        /// </summary>
        public GetCustomerIDResponse(bool IsTrainingMode)
            : base(true)
        {
            KI = string.Empty;
            KIType = string.Empty;
            CustomerIdentifier = string.Empty;
        }
    }

    #endregion

    #region SetCashBackLimitResponse

    /// <summary>
    /// Response for a cash-back limit request; apart from the base fields it carries only
    /// SessionId.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "SetCashBackLimitResponse")]
    public class SetCashBackLimitResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public SetCashBackLimitResponse()
        {
        }

        /// <summary>
        /// Nothing beyond base(true) is set, so SessionId is null and omitted from the output.
        /// </summary>
        public SetCashBackLimitResponse(bool IsTrainingMode)
            : base(true)
        {

        }
    }

    #endregion

    #region OtherAmountResponse

    /// <summary>
    /// Response for another-amount entry; ReturnAmount is held as a string, so no numeric format is
    /// enforced here.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "OtherAmountResponse")]
    public class OtherAmountResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "ReturnAmount")]
        public string ReturnAmount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public OtherAmountResponse()
        {
        }

        /// <summary>
        /// ReturnAmount becomes an empty element, while SessionId stays null and does not appear in
        /// the XML at all.
        /// </summary>
        public OtherAmountResponse(bool IsTrainingMode)
            : base(true)
        {
            ReturnAmount = string.Empty;
        }
    }

    #endregion

    #region UploadStoredBatchResponse

    /// <summary>
    /// Batch upload result whose counts and settlement statuses are all strings, so the serializer
    /// copies them verbatim without any numeric parsing or checking.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "UploadStoredBatchResponse")]
    public class UploadStoredBatchResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "ApprovedCount")]
        public string ApprovedCount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "DeclinedCount")]
        public string DeclinedCount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "PendingCount")]
        public string PendingCount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "PendingReason")]
        public string PendingReason { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CreditSettlementStatus")]
        public string CreditSettlementStatus { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "DebitSettlementStatus")]
        public string DebitSettlementStatus { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public UploadStoredBatchResponse()
        {
        }

        /// <summary>
        /// ApprovedCount gets the fixed sample "10" and the remaining counts and statuses are empty
        /// strings so their tags still appear; SessionId is left null and is omitted.
        /// </summary>
        public UploadStoredBatchResponse(bool IsTrainingMode)
            : base(true)
        {
            ApprovedCount = "10";
            DeclinedCount = string.Empty;
            PendingCount = string.Empty;
            PendingReason = string.Empty;
            CreditSettlementStatus = string.Empty;
            DebitSettlementStatus = string.Empty;
        }
    }

    #endregion

    #region WICCardResponse

    /// <summary>
    /// Card response with processor code, token, benefit dates, ICC data and a nested
    /// PrescriptionData block; dates are plain strings with no format applied here.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "WICCardResponse")]
    public class WICCardResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "ProcessorResponseCode")]
        public string ProcessorResponseCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardToken")]
        public string CardToken { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "StateIdentifier")]
        public string StateIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "BenefitBeginningDate")]
        public string BenefitBeginningDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "BenefitExpiryDate")]
        public string BenefitExpiryDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "IssuerEntity")]
        public string IssuerEntity { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ICCData")]
        public string ICCData { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "LanguageIndicator")]
        public string LanguageIndicator { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AuthorizationDate")]
        public string AuthorizationDate { get; set; }

        /// <summary>
        /// The type comes from APIUtilityDetails and serializes as a child element named
        /// PrescriptionData containing its own nested members.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "PrescriptionData")]
        public APIUtilityDetails.PrescriptionData PrescriptionData { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "WICResult")]
        public string WICResult { get; set; }

        public WICCardResponse()
        {
        }

        /// <summary>
        /// Fills fixed sample values; only SessionId is left unset, so it is the one element of
        /// this class missing from the serialized output.
        /// </summary>
        public WICCardResponse(bool IsTrainingMode)
            : base(true)
        {
            LanguageIndicator = "00";
            ProcessorResponseCode = string.Empty;
            CardToken = string.Empty;
            // The prescription chain is built top-down, and each level must exist before its child
            // is assigned, otherwise the next line would throw a NullReferenceException.
            PrescriptionData = new APIUtilityDetails.PrescriptionData();
            // The count is a string and is set to "2" to match the two entries added to the list
            // below.
            PrescriptionData.PrescriptionDataCount = "2";
            PrescriptionData.PrescriptionItems = new APIUtilityDetails.PrescriptionItems();
            PrescriptionData.PrescriptionItems.PrescriptionItem = new List<APIUtilityDetails.PrescriptionItem>();
            // Sample item with Category "000", an empty SubCategory and Quantity "10".
            APIUtilityDetails.PrescriptionItem Itempres1 = new APIUtilityDetails.PrescriptionItem();
            Itempres1.Category = "000";
            Itempres1.SubCategory = string.Empty;
            Itempres1.Quantity = "10";
            PrescriptionData.PrescriptionItems.PrescriptionItem.Add(Itempres1);
            PrescriptionData.PrescriptionItems.PrescriptionItem.Add(Itempres1);
            StateIdentifier = string.Empty;
            BenefitBeginningDate = string.Empty;
            IssuerEntity = string.Empty;
            ICCData = string.Empty;
            BenefitExpiryDate = string.Empty;
            AuthorizationDate = string.Empty;
            WICResult = string.Empty;
        }
    }
    #endregion

    #region GetStoredBatchResponse

    /// <summary>
    /// Name/value pair for one batch statistic; its XmlRoot applies only when it is serialized on
    /// its own, and inside BatchDetails the element name comes from the XmlElement on the list
    /// instead.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "LineItem")]
    public class LineItem
    {
        [System.Xml.Serialization.XmlElement(ElementName = "BatchType")]
        public string BatchType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "BatchTypeValue")]
        public string BatchTypeValue { get; set; }
    }

    [System.Xml.Serialization.XmlRoot(ElementName = "BatchDetails")]
    public class BatchDetails
    {
        /// <summary>
        /// Because the list carries XmlElement rather than XmlArray, each entry is written as a
        /// sibling LineItem element directly under BatchDetails, with no extra wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "LineItem")]
        public List<LineItem> LineItem { get; set; }
    }

    /// <summary>
    /// Stored-batch summary that reports its figures as a list of labelled LineItem entries instead
    /// of one named property per figure.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "GetStoredBatchResponse")]
    public class GetStoredBatchResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "BatchDetails")]
        public BatchDetails BatchDetails { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public GetStoredBatchResponse()
        {
        }

        /// <summary>
        /// Builds one LineItem for each label/value pair from the two arrays below.
        /// </summary>
        public GetStoredBatchResponse(bool IsTrainingMode)
            : base(true)
        {
            // Any exception inside this block is swallowed, leaving BatchDetails holding whatever
            // items were added before the failure.
            try
            {
                BatchDetails = new BatchDetails();

                BatchDetails.LineItem = new List<LineItem>();

                // headers and data are parallel arrays paired by position, sixteen entries each;
                // for example index 4 yields "Offline Pending Reason" with "Host Connection Fail",
                // and index 8 yields "Offline Transaction Amount Limit" with "100.00".
                String[] headers = {"Offline Sale Transaction Count", 
                                 "Offline Void Transaction Count",
                                 "Offline Refund Transaction Count",
                                 "Offline Pending Transaction Count",
                                 "Offline Pending Reason",
                                 "Reversal Transaction Count",
                                 "Offline Signature Count",
                                 "Offline Transaction Count Limit",
                                 "Offline Transaction Amount Limit",
                                 "Offline Processor IVR Count",
                                 "Offline Telbedor IVR Count",
                                 "PLCC Offline Transaction Amount Limit",
                                 "Credit Settlement Status",
                                 "Debit Settlement Status",
                                 "Credit Settlement Count", 
                                 "Debit Settlement Count"};
                // Must keep the same length and order as headers, since each value is matched to
                // the label at the same index.
                String[] data = {"10", 
                                  "10", 
                                  "10", 
                                  "10",
                                  "Host Connection Fail",
                                  "5",
                                  "10",
                                  "50",
                                  "100.00",
                                  "2",
                                  "2",
                                  "600.00",
                                  "2",
                                  "2",
                                  "2",
                                  "2"};

                // The bound comes from headers alone; if data were shorter, data[i] would throw
                // IndexOutOfRangeException, which the catch below absorbs, cutting the list short
                // with no error shown.
                for (int i = 0; i < headers.Length; i++)
                {
                    // A new LineItem is created on each pass so every list entry is a distinct
                    // object with its own label and value.
                    LineItem tempLineItem = new LineItem();

                    tempLineItem.BatchType = headers[i];
                    tempLineItem.BatchTypeValue = data[i];

                    BatchDetails.LineItem.Add(tempLineItem);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    #endregion

    #region GetAccountLookupResponse

    /// <summary>
    /// Wrapper whose list is written as repeated RewardsCardDetail elements.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "RewardsCardDetails")]
    public class RewardsCardDetails
    {
        [System.Xml.Serialization.XmlElement(ElementName = "RewardsCardDetail")]
        public List<RewardsCardDetail> RewardsCardDetail { get; set; }
    }

    /// <summary>
    /// One rewards card entry; the dates, amount and redeem indicator are all strings.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "RewardsCardDetail")]
    public class RewardsCardDetail
    {
        [System.Xml.Serialization.XmlElement(ElementName = "RewardsCard")]
        public string RewardsCard { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardStartDate")]
        public string CardStartDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardAmount")]
        public string CardAmount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardRedeemIndicator")]
        public string CardRedeemIndicator { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardPostDate")]
        public string CardPostDate { get; set; }
    }

    /// <summary>
    /// Account record returned by a lookup; every value, including limits, balances and dates, is a
    /// string, and rewards cards nest under RewardsCardDetails.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Account")]
    public class Account
    {
        [System.Xml.Serialization.XmlElement(ElementName = "CardToken")]
        public string CardToken { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "KI")]
        public string KI { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "KIType")]
        public string KIType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "FirstName")]
        public string FirstName { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "MiddleName")]
        public string MiddleName { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "LastName")]
        public string LastName { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AddressLine1")]
        public string AddressLine1 { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AddressLine2")]
        public string AddressLine2 { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AddressLine3")]
        public string AddressLine3 { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "City")]
        public string City { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "StateCode")]
        public string StateCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Country")]
        public string Country { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ZipCode")]
        public string ZipCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "HomePhone")]
        public string HomePhone { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "BusinessPhone")]
        public string BusinessPhone { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Email")]
        public string Email { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CreditLimit")]
        public string CreditLimit { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "InCircleLevel")]
        public string InCircleLevel { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardLevelIndicator")]
        public string CardLevelIndicator { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "LastPaymentDate")]
        public string LastPaymentDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "LastPaymentAmount")]
        public string LastPaymentAmount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "OpenToPay")]
        public string OpenToPay { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "OpenToBuy")]
        public string OpenToBuy { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CRMToken")]
        public string CRMToken { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ProcessorToken")]
        public string ProcessorToken { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ExpiryDate")]
        public string ExpiryDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ProcessorTokenRespCode")]
        public string ProcessorTokenRespCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ProcessorTokenRespText")]
        public string ProcessorTokenRespText { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TemporaryLimit")]
        public string TemporaryLimit { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TemporaryTxnsCount")]
        public string TemporaryTxnsCount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TemporaryMaxTxnsAmount")]
        public string TemporaryMaxTxnsAmount { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CurrentPointsBalance")]
        public string CurrentPointsBalance { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "PointsToNextRewardsCard")]
        public string PointsToNextRewardsCard { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "OpenDate")]
        public string OpenDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "PreScreenId")]
        public string PreScreenId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CurrentMinAmountDue")]
        public string CurrentMinAmountDue { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "MinPaymentDueDate")]
        public string MinPaymentDueDate { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CustomerIdentifier")]
        public string CustomerIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CustomerServicePhone")]
        public string CustomerServicePhone { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CustomerServiceExt")]
        public string CustomerServiceExt { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SubCardType")]
        public string SubCardType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "RewardsCardDetails")]
        public RewardsCardDetails RewardsCardDetails { get; set; }
    }

    /// <summary>
    /// Holds the accounts of one lookup; each list entry becomes a separate Account element
    /// directly under AccountAttributes.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "AccountAttributes")]
    public class AccountAttributes
    {
        [System.Xml.Serialization.XmlElement(ElementName = "Account")]
        public List<Account> Account { get; set; }
    }

    /// <summary>
    /// Lookup response that returns one or more accounts inside AccountAttributes along with
    /// header, lookup type, processor and authorization fields.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "GetAccountLookupResponse")]
    public class GetAccountLookupResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "Header")]
        public string Header { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "LookupType")]
        public string LookupType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ProcessorResponseCode")]
        public string ProcessorResponseCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AccountAttributes")]
        public AccountAttributes AccountAttributes { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TransactionIdentifier")]
        public string TransactionIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AuthorizationID")]
        public string AuthorizationID { get; set; }

        public GetAccountLookupResponse()
        {
        }

        /// <summary>
        /// Builds a sample account graph bottom-up: the account, then its rewards details, then the
        /// AccountAttributes wrapper, which is assigned to the property last.
        /// </summary>
        public GetAccountLookupResponse(bool IsTrainingMode)
            : base(true)
        {
            // Header receives the fixed value "61", while the other top-level strings are set
            // empty so their elements are still written.
            Header = "61";
            LookupType = string.Empty;
            AuthorizationID = string.Empty;
            ProcessorResponseCode = string.Empty;
            Account objAccount = new Account();
            // Sample card token, masked except for its last four digits.
            objAccount.CardToken = "XXXXXXXXXXXX1111";
            objAccount.CardNumber = string.Empty;
            objAccount.CardType = "VIC";
            objAccount.KI = string.Empty;
            objAccount.KIType = string.Empty;
            objAccount.FirstName = string.Empty;
            objAccount.MiddleName = string.Empty;
            objAccount.LastName = string.Empty;
            objAccount.AddressLine1 = string.Empty;
            objAccount.AddressLine2 = string.Empty;
            objAccount.AddressLine3 = string.Empty;
            objAccount.City = string.Empty;
            objAccount.StateCode = string.Empty;
            objAccount.Country = string.Empty;
            objAccount.ZipCode = string.Empty;
            objAccount.HomePhone = string.Empty;
            objAccount.BusinessPhone = string.Empty;
            objAccount.Email = string.Empty;
            objAccount.CreditLimit = string.Empty;
            objAccount.InCircleLevel = string.Empty;
            objAccount.LastPaymentDate = string.Empty;
            objAccount.LastPaymentAmount = string.Empty;
            objAccount.OpenToPay = string.Empty;
            objAccount.OpenToBuy = string.Empty;
            objAccount.CRMToken = string.Empty;
            objAccount.ProcessorToken = string.Empty;
            objAccount.CardLevelIndicator = string.Empty;
            objAccount.OpenDate = string.Empty;
            objAccount.ExpiryDate = string.Empty;
            objAccount.ProcessorTokenRespCode = string.Empty;
            objAccount.ProcessorTokenRespText = string.Empty;
            // The temporary limit fields get zero values rather than empty strings, so they read
            // as numbers if parsed.
            objAccount.TemporaryLimit = "0.00";
            objAccount.TemporaryTxnsCount = "0";
            objAccount.TemporaryMaxTxnsAmount = "0.00";
            objAccount.CurrentPointsBalance = string.Empty;
            objAccount.PointsToNextRewardsCard = string.Empty;
            objAccount.PreScreenId = string.Empty;
            objAccount.CardIdentifier = string.Empty;
            // CustomerIdentifier, CustomerServicePhone, CustomerServiceExt, CurrentMinAmountDue
            // and MinPaymentDueDate are never assigned, so they stay null and are omitted from the
            // XML.
            objAccount.SubCardType = string.Empty;
            // One rewards card entry with every field empty, so the RewardsCardDetails block
            // appears with empty tags.
            RewardsCardDetails objRewardsCardDetails = new RewardsCardDetails();
            objRewardsCardDetails.RewardsCardDetail = new List<RewardsCardDetail>();
            RewardsCardDetail objRewardsCardDetail = new RewardsCardDetail();
            objRewardsCardDetail.RewardsCard = string.Empty;
            objRewardsCardDetail.CardStartDate = string.Empty;
            objRewardsCardDetail.CardExpiryDate = string.Empty;
            objRewardsCardDetail.CardAmount = string.Empty;
            objRewardsCardDetail.CardRedeemIndicator = string.Empty;
            objRewardsCardDetail.CardPostDate = string.Empty;
            objRewardsCardDetails.RewardsCardDetail.Add(objRewardsCardDetail);
            objAccount.RewardsCardDetails = objRewardsCardDetails;
            // The list is created before any Add call, since a null list would throw on Add.
            AccountAttributes objAccountAttributes = new AccountAttributes();
            objAccountAttributes.Account = new List<Account>();
            objAccountAttributes.Account.Add(objAccount);
            AccountAttributes = objAccountAttributes;
            objAccount.CardToken = "XXXXXXXXXXXX1112";
            AccountAttributes.Account.Add(objAccount);
            TransactionIdentifier = string.Empty;
        }
    }

    #endregion

    #region InitAdsdkResponse

    /// <summary>
    /// Response with no elements of its own; it reports its result only through the inherited code
    /// and text.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "InitAdsdkResponse")]
    public class InitAdsdkResponse : APIResponseBaseClass
    {
        public InitAdsdkResponse()
        {
        }

        /// <summary>
        /// These assignments run after base(true) has finished, so they override whatever the base
        /// constructor set for ResponseCode and ResponseText.
        /// </summary>
        public InitAdsdkResponse(bool IsTrainingMode)
            : base(true)
        {
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
    }

    #endregion

    #region SessionTokenResponse

    /// <summary>
    /// Container whose list is written as repeated URL elements, one per wallet.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "AlternatePaymentUrls")]
    public class AlternatePaymentUrls
    {
        [System.Xml.Serialization.XmlElement(ElementName = "URL")]
        public List<URL> URL { get; set; }
    }
    
    /// <summary>
    /// One wallet entry holding an identifier plus a primary and a secondary address string.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "URL")]
    public class URL
    {
        [System.Xml.Serialization.XmlElement(ElementName = "WalletIdentifier")]
        public string WalletIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "PrimaryUrl")]
        public string PrimaryUrl { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SecondaryUrl")]
        public string SecondaryUrl { get; set; }
    }

    /// <summary>
    /// Session response that does not derive from APIResponseBaseClass, so it declares its own
    /// ResponseCode and ResponseText elements.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "SessionResponse")]
    public class SessionResponse
    {
        [System.Xml.Serialization.XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionValidity")]
        public string SessionValidity { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "JsUrl")]
        public string JsUrl { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "IFrameUrl")]
        public string IFrameUrl { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "PaypageUrl")]
        public string PaypageUrl { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "RequestId")]
        public string RequestId { get; set; }

        /// <summary>
        /// Left null by the bool constructor, so the AlternatePaymentUrls element is omitted
        /// entirely rather than written empty.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "AlternatePaymentUrls")]
        public AlternatePaymentUrls AlternatePaymentUrls { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardTokenURL")]
        public string CardTokenURL { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "DigitalWalletJsUrl")]
        public string DigitalWalletJsUrl { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "AlternatePaymentMatrix")]
        public string AlternatePaymentMatrix { get; set; }

        public SessionResponse()
        {
        }

        /// <summary>
        /// Fills fixed sample values with no base call; CardTokenURL, DigitalWalletJsUrl and
        /// AlternatePaymentMatrix are set to "" so they appear as empty elements.
        /// </summary>
        public SessionResponse(bool IsTrainingMode)
        {
            MerchantIdentifier = "100000019270";
            StoreId = "123456";
            TerminalId = "25212886";
            ResponseCode = "00000";
            ResponseText = "APPROVAL";
            SessionId = "m3WfK3100000018vMdG22521jrpzdRJG";
            SessionValidity = "15";
            JsUrl = "https://www.paypage.example/galdeno/js?a=jdbiggi...dbk868";
            IFrameUrl = "https://www.paypage.example/galdeno/iframe?a=jdbfggi...dbk78";
            PaypageUrl = "https://www.paypage.example/galdeno/paypage?a=jdggi...dbk868";
            RequestId = "72f34022-4a78-48bf-8858-ff4d41f6343c";
            CardTokenURL = "";
            DigitalWalletJsUrl = "";
            AlternatePaymentMatrix = "";
        }
    }

    #endregion

    #region UpdateCardResponse

    /// <summary>
    /// Card update result; its ResponseCode and ResponseText are not declared here, so they come
    /// from APIResponseBaseClass.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "UpdateCardResponse")]
    public class UpdateCardResponse : APIResponseBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CardLastFour")]
        public string CardLastFour { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "TransactionIdentifier")]
        public string TransactionIdentifier { get; set; }

        public UpdateCardResponse()
        {
        }

        /// <summary>
        /// Unlike most siblings, this constructor has no base(true) call, so the base class's
        /// parameterless constructor runs first, then these fixed sample values are set.
        /// </summary>
        public UpdateCardResponse(bool IsTrainingMode)
        {
            MerchantIdentifier = "100000019270";
            StoreId = "123456";
            TerminalId = "25212886";
            ResponseCode = "00000";
            ResponseText = "APPROVAL";
            CardLastFour = "1111";
            TransactionIdentifier = "112101152101279943416";
        }
    }

    #endregion

    #region AESDKRegistrationResponse

    /// <summary>
    /// Registration result that stands alone with its own result fields and no base class.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "AESDKRegistrationResponse")]
    public class AESDKRegistrationResponse
    {
        [System.Xml.Serialization.XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CommunicationType")]
        public string CommunicationType { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "CorpID")]
        public string CorpID { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }

        public AESDKRegistrationResponse()
        {
        }

        /// <summary>
        /// CommunicationType is not assigned, so it stays null and is left out of the serialized
        /// output.
        /// </summary>
        public AESDKRegistrationResponse(bool IsTrainingMode)
        {
            POSID = "100000019270";
            CorpID = "123456";
            SessionId = "00001";
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
    }

    #endregion

    #region GetSCPDetailsResponse

    /// <summary>
    /// Derives from APIBaseClass rather than APIResponseBaseClass and declares no constructors, so
    /// only the implicit parameterless one exists and every field is null until a caller sets it.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "GetSCPDetailsResponse")]
    public class GetSCPDetailsResponse : APIBaseClass
    {
        [System.Xml.Serialization.XmlElement(ElementName = "TID")]
        public string TID { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "MID")]
        public string MID { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "SID")]
        public string SID { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ServerIP")]
        public string ServerIP { get; set; }

        /// <summary>
        /// The port is held as a string, so any conversion to a number happens wherever the value
        /// is used.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "ServerPort")]
        public string ServerPort { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "UserName")]
        public string UserName { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "Password")]
        public string Password { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "UploadPath")]
        public string UploadPath { get; set; }

    }

    #endregion

    #region ExitADSDKResponse

    /// <summary>
    /// Response with no elements of its own beyond the inherited ones.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "ExitADSDKResponse")]
    public class ExitADSDKResponse : APIResponseBaseClass
    {
        public ExitADSDKResponse()
        {
        }

        /// <summary>
        /// Only the base(true) initialization applies; the body adds nothing.
        /// </summary>
        public ExitADSDKResponse(bool IsTrainingMode)
            : base(true)
        {
        }
    }

    #endregion

    #region StatusInfo

    /// <summary>
    /// Wrapper whose list is written as repeated StatusInfo elements.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "StatusInfos")]
    public class StatusInfos
    {
        [System.Xml.Serialization.XmlElement(ElementName = "StatusInfo")]
        public List<StatusInfo> StatusInfo { get; set; }
    }

    /// <summary>
    /// Status for one entry, holding POSID and LANENO plus its own result code and text; it
    /// declares no constructors, so all fields are null until set.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "StatusInfo")]
    public class StatusInfo
    {
        [System.Xml.Serialization.XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "LANENO")]
        public string LANENO { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }

        [System.Xml.Serialization.XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
    }
    #endregion
}
