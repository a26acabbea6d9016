/*
 * Defines the account-lookup reply and the account, attribute and rewards-card shapes nested in
 * it, marked for both XML serialization and JSON deserialization. BuildResponse deserializes JSON
 * when the return code is "1", unwraps GetAccountLookupResponse from its
 * GetAccountLookupJsonResponse envelope and returns it. Other codes become a bare response holding
 * the code and text, and any exception becomes a generic response. BuildTrainingModeResponse
 * deserializes nothing: it fills the current instance with fixed placeholder values and returns
 * that same instance.
 */
using IApiInterface.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// XmlRoot names the element only when this type is the root of an XmlSerializer run;
    /// Newtonsoft ignores it, so the JSON path is unaffected.
    /// </summary>
    [XmlRoot(ElementName = "GetAccountLookupResponse")]
    public class GetAccountLookupResponse : ResponseBase
    {
        public string Header { get; set; }
        public string LookupType { get; set; }
        public string ProcessorResponseCode { get; set; }
        [AdsdkSpec(Version = "6.140")]
        public string TransactionIdentifier { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        [AdsdkSpec(Version = "6.151")]
        public string AuthorizationID { get; set; }

        /// <summary>
        /// Under XmlSerializer this becomes one AccountAttributes element whose Account children
        /// come from the list inside it.
        /// </summary>
        [XmlElement(ElementName = "AccountAttributes")]
        public AccountAttributes AccountAttributes { get; set; }

        /// <summary>
        /// strReturnCode decides how strResponse is read. With "1" it is JSON in an envelope;
        /// otherwise it is copied verbatim, so code "2" with text "Timeout" gives a response with
        /// ResponseCode "2" and ResponseText "Timeout".
        /// </summary>
        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // The resolver is built from objIdenitity.AdsdkSpecVersion with no null guard,
                    // so a null identity throws here and the catch returns the generic object. The
                    // else branch uses ?. instead, so a null identity there only leaves POSID,
                    // APPID and CCTID null.
                    GetAccountLookupJsonResponse objResponse = JsonConvert.DeserializeObject<GetAccountLookupJsonResponse>(strResponse, new JsonSerializerSettings() { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion, false) });
                    // If the JSON has no GetAccountLookupResponse key this returns null rather
                    // than throwing. If deserialization itself yields null, the member access
                    // throws and the catch handles it.
                    return objResponse.GetAccountLookupResponse;
                }
                else
                {
                    return new GetAccountLookupResponse() { POSID = objIdenitity?.POSID, APPID = objIdenitity?.APPID, CCTID = objIdenitity?.CCTID, ResponseCode = strReturnCode, ResponseText = strResponse };
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetAccountLookupResponse: " + ex.Message.ToString());
                // Malformed JSON and null dereferences above all end in this same generic object,
                // and only the log line carries ex.Message.
                return ApiHelper.BuildGenericResponseObject("GetAccountLookupResponse", "40005", "Invalid PED Response");
            }
        }
        /// <summary>
        /// Unlike BuildResponse, this mutates the current instance and returns it, so calling it on
        /// a shared instance overwrites that instance's fields. The cast requires objRequest to be
        /// a GetAccountLookupRequest, otherwise it throws InvalidCastException.
        /// </summary>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            GetAccountLookupRequest objTMRequest = (GetAccountLookupRequest)objRequest;
            Header = "61";
            LookupType = string.Empty;
            ProcessorResponseCode = string.Empty;
            SessionId = string.Empty;
            ResponseText = "APPROVED - TRAINING MODE";
            ResponseCode = "00000";
            // Only the three identity fields come from the request. Everything else is fixed, so
            // the reply is the same whatever was looked up.
            POSID = objTMRequest.POSID;
            APPID = objTMRequest.APPID;
            CCTID = objTMRequest.CCTID;

            // Every shown account field is set explicitly, most to string.Empty rather than left
            // null, so XmlSerializer writes them as empty elements instead of omitting them.
            // CardToken and CardType get fixed strings, and the three Temporary fields get "0.00",
            // "0" and "0.00".
            Account objAccount = new Account { CardToken = "XXXXXXXXXXXX1111", CardNumber = string.Empty, CardType = "VIC", KI = string.Empty, KIType = string.Empty, FirstName = string.Empty, MiddleName = string.Empty, LastName = string.Empty, AddressLine1 = string.Empty, AddressLine2 = string.Empty, AddressLine3 = string.Empty, City = string.Empty, StateCode = string.Empty, Country = string.Empty, ZipCode = string.Empty, HomePhone = string.Empty, BusinessPhone = string.Empty, Email = string.Empty, CreditLimit = string.Empty, InCircleLevel = string.Empty, LastPaymentDate = string.Empty, LastPaymentAmount = string.Empty, OpenToPay = string.Empty, OpenToBuy = string.Empty, CRMToken = string.Empty, ProcessorToken = string.Empty, ExpiryDate = string.Empty, OpenDate = string.Empty, PreScreenId = string.Empty, ProcessorTokenRespCode = string.Empty, ProcessorTokenRespText = string.Empty, TemporaryLimit = "0.00", TemporaryTxnsCount = "0", TemporaryMaxTxnsAmount = "0.00", CurrentPointsBalance = string.Empty, PointsToNextRewardsCard = string.Empty, CardLevelIndicator = string.Empty };

            // The rewards-card list is created holding a single all-empty RewardsCardDetail, so
            // the account built here serializes with exactly one RewardsCardDetail element.
            RewardsCardDetails objRewardsCardDetails = new RewardsCardDetails();
            objRewardsCardDetails.RewardsCardDetail = new List<RewardsCardDetail>();
            RewardsCardDetail objRewardsCardDetail = new RewardsCardDetail { RewardsCard = string.Empty, CardStartDate = string.Empty, CardExpiryDate = string.Empty, CardAmount = string.Empty, CardRedeemIndicator = string.Empty, CardPostDate = string.Empty };
            objRewardsCardDetails.RewardsCardDetail.Add(objRewardsCardDetail);
            objAccount.RewardsCardDetails = objRewardsCardDetails;

            // AccountAttributes is assigned only after the account is fully built, and its list
            // starts with that account as its one entry.
            AccountAttributes objAccountAttributes = new AccountAttributes { Account = new List<Account>() { objAccount } };
            this.AccountAttributes = objAccountAttributes;

            objAccount.CardToken = "XXXXXXXXXXXX1112";
            this.AccountAttributes.Account.Add(objAccount);

            return this;
        }
    }

    /// <summary>
    /// Because XmlElement sits on the list, XmlSerializer writes each entry as a repeated
    /// RewardsCardDetail element directly inside one RewardsCardDetails element, with no extra
    /// array wrapper.
    /// </summary>
    [XmlRoot(ElementName = "RewardsCardDetails")]
    public class RewardsCardDetails
    {
        [XmlElement(ElementName = "RewardsCardDetail")]
        public List<RewardsCardDetail> RewardsCardDetail { get; set; }
    }

    /// <summary>
    /// Every member is a plain string, so dates and amounts stay in whatever text form the sender
    /// used; nothing here parses them.
    /// </summary>
    [XmlRoot(ElementName = "RewardsCardDetail")]
    public class RewardsCardDetail
    {
        [XmlElement(ElementName = "RewardsCard")]
        public string RewardsCard { get; set; }
        [XmlElement(ElementName = "CardStartDate")]
        public string CardStartDate { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "CardAmount")]
        public string CardAmount { get; set; }
        [XmlElement(ElementName = "CardRedeemIndicator")]
        public string CardRedeemIndicator { get; set; }
        [XmlElement(ElementName = "CardPostDate")]
        public string CardPostDate { get; set; }
    }

    [XmlRoot(ElementName = "Account")]
    public class Account
    {
        [XmlElement(ElementName = "CardToken")]
        public string CardToken { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "KI")]
        public string KI { get; set; }
        [XmlElement(ElementName = "KIType")]
        public string KIType { get; set; }
        [XmlElement(ElementName = "FirstName")]
        public string FirstName { get; set; }
        [XmlElement(ElementName = "MiddleName")]
        public string MiddleName { get; set; }
        [XmlElement(ElementName = "LastName")]
        public string LastName { get; set; }
        [XmlElement(ElementName = "AddressLine1")]
        public string AddressLine1 { get; set; }
        [XmlElement(ElementName = "AddressLine2")]
        public string AddressLine2 { get; set; }
        [XmlElement(ElementName = "AddressLine3")]
        public string AddressLine3 { get; set; }
        [XmlElement(ElementName = "City")]
        public string City { get; set; }
        [XmlElement(ElementName = "StateCode")]
        public string StateCode { get; set; }
        [XmlElement(ElementName = "Country")]
        public string Country { get; set; }
        [XmlElement(ElementName = "ZipCode")]
        public string ZipCode { get; set; }
        [XmlElement(ElementName = "HomePhone")]
        public string HomePhone { get; set; }
        [XmlElement(ElementName = "BusinessPhone")]
        public string BusinessPhone { get; set; }
        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }
        [XmlElement(ElementName = "CreditLimit")]
        public string CreditLimit { get; set; }
        [XmlElement(ElementName = "InCircleLevel")]
        public string InCircleLevel { get; set; }
        [XmlElement(ElementName = "LastPaymentDate")]
        public string LastPaymentDate { get; set; }
        [XmlElement(ElementName = "LastPaymentAmount")]
        public string LastPaymentAmount { get; set; }
        [XmlElement(ElementName = "OpenToPay")]
        public string OpenToPay { get; set; }
        [XmlElement(ElementName = "OpenToBuy")]
        public string OpenToBuy { get; set; }
        [XmlElement(ElementName = "CRMToken")]
        public string CRMToken { get; set; }
        [XmlElement(ElementName = "ProcessorToken")]
        public string ProcessorToken { get; set; }
        [XmlElement(ElementName = "ExpiryDate")]
        public string ExpiryDate { get; set; }
        [XmlElement(ElementName = "ProcessorTokenRespCode")]
        public string ProcessorTokenRespCode { get; set; }
        [XmlElement(ElementName = "ProcessorTokenRespText")]
        public string ProcessorTokenRespText { get; set; }
        /// <summary>
        /// Apart from CardToken and CardType, these three Temporary fields are the only ones the
        /// training reply sets to non-empty values.
        /// </summary>
        [XmlElement(ElementName = "TemporaryLimit")]
        public string TemporaryLimit { get; set; }
        [XmlElement(ElementName = "TemporaryTxnsCount")]
        public string TemporaryTxnsCount { get; set; }
        [XmlElement(ElementName = "TemporaryMaxTxnsAmount")]
        public string TemporaryMaxTxnsAmount { get; set; }
        [XmlElement(ElementName = "CurrentPointsBalance")]
        public string CurrentPointsBalance { get; set; }
        [XmlElement(ElementName = "PointsToNextRewardsCard")]
        public string PointsToNextRewardsCard { get; set; }
        [AdsdkSpec(Version = "6.113")]
        [XmlElement(ElementName = "CardLevelIndicator")]
        public string CardLevelIndicator { get; set; }

        [AdsdkSpec(Version = "6.115")]
        [XmlElement(ElementName = "OpenDate")]
        public string OpenDate { get; set; }
        [AdsdkSpec(Version = "6.129")]
        public string PreScreenId { get; set; }
        /// <summary>
        /// The training reply never sets CurrentMinAmountDue through CVC2. They stay null there,
        /// and XmlSerializer leaves them out of the XML.
        /// </summary>
        [AdsdkSpec(Version = "6.139")]
        public string CurrentMinAmountDue { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string MinPaymentDueDate { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string CustomerIdentifier { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string CustomerServicePhone { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string CustomerServiceExt { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string CardIdentifier { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string SubCardType { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string ExpirationType { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string ExpirationValue { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string CVC2 { get; set; }
        [XmlElement(ElementName = "RewardsCardDetails")]
        public RewardsCardDetails RewardsCardDetails { get; set; }
    }

    /// <summary>
    /// Under XmlSerializer each list entry becomes a repeated Account element directly inside
    /// AccountAttributes.
    /// </summary>
    [XmlRoot(ElementName = "AccountAttributes")]
    public class AccountAttributes
    {
        [XmlElement(ElementName = "Account")]
        public List<Account> Account { get; set; }
    }

    /// <summary>
    /// Mirrors the JSON shape: the reply object sits under a GetAccountLookupResponse key beside an
    /// AdditionalInfo object, and BuildResponse returns only the former.
    /// </summary>
    public class GetAccountLookupJsonResponse : BeltetraJsonResponseBase
    {
        [JsonProperty("GetAccountLookupResponse")]
        public GetAccountLookupResponse GetAccountLookupResponse { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }
}
