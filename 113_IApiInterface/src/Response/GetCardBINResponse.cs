/*
 * Defines the card-BIN reply with its fleet-prompt and e-commerce sub-objects, and the two ways
 * such a reply is built. BuildResponse deserializes JSON for return code "1", rewrites a two- or
 * three-zero ResponseCode to "00000", and returns the inner GetCardBINResponse. Other codes yield
 * a bare response carrying the code and text, and exceptions yield a generic response.
 * BuildTrainingModeResponse picks an outcome from the request's TenderAmount, LookUpFlag and
 * loyalty MerchantURL, records it on the current instance, then copies it into a new response
 * filled with fixed sample values.
 */
using IApiInterface.Request;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;
using static UtilityManager.JsonHelper;

namespace IApiInterface.Response
{
    /// <summary>
    /// XmlRoot names the element only when this type is the serialization root; Newtonsoft ignores
    /// it, so JSON names come from the members and the resolver.
    /// </summary>
    [XmlRoot(ElementName = "GetCardBINResponse")]
    public class GetCardBINResponse : ResponseBase
    {
        public string KI { get; set; }
        public string KIType { get; set; }
        public string CardType { get; set; }
        public string CardToken { get; set; }
        public string CardEntryMode { get; set; }
        public string CardTokenDetailData { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CardExpiryDate { get; set; }
        public string ProcessorToken { get; set; }
        public string CustomerInfoValidationResult { get; set; }
        public string CustomerIdentifier { get; set; }
        public string Level3Capable { get; set; }
        public string DCCOffered { get; set; }
        [AdsdkSpec(Version = "6.121")]
        public string CardDataSource { get; set; }
        [AdsdkSpec(Version = "6.121")]
        public string CashBackAmount { get; set; }
        public string WICResult { get; set; }
        [AdsdkSpec(Version = "6.115")]
        public string StateIdentifier { get; set; }
        public string FleetPromptCode { get; set; }
        public string PurchaseRestrictionsCode { get; set; }

        /// <summary>
        /// The XmlRoot names on FleetPromptsData1 and ECOMMInfo3 drop the numeric suffixes. As
        /// members here, they serialize under these property names anyway.
        /// </summary>
        public FleetPromptsData1 FleetPromptsData { get; set; }
        public ECOMMInfo3 ECOMMInfo { get; set; }
        public LoyaltyPassData LoyaltyPassData { get; set; }
        [AdsdkSpec(Version = "6.126")]
        public string SubCardType { get; set; }
        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }
        [AdsdkSpec(Version = "6.129")]
        public string FallBackIndicator { get; set; }
        [AdsdkSpec(Version = "6.130")]
        public string LanguageIndicator { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string InputData { get; set; }
        [AdsdkSpec(Version = "6.139")]
        public string ButtonSelection { get; set; }
        [AdsdkSpec(Version = "6.140")]
        public string InputText { get; set; }
        [AdsdkSpec(Version = "6.141")]
        public string GiftCardTypePassCode { get; set; }
        [AdsdkSpec(Version = "6.141")]
        public string ProcessorFailoverIndicator { get; set; }
        [AdsdkSpec(Version = "6.150")]
        public string AlternatePaymentData { get; set; }
        [AdsdkSpec(Version = "6.151")]
        public string CRMToken { get; set; }

        public override object BuildResponse(IdentityData objIdenitity, int intThreadId, string strReturnCode, string strResponse)
        {
            try
            {
                if (strReturnCode == "1")
                {
                    // objIdenitity is read here without a null check, so a null identity throws
                    // into the catch; the else branch tolerates null through ?. instead.
                    GetCardBinJsonResponse objResponse = JsonConvert.DeserializeObject<GetCardBinJsonResponse>(strResponse, new JsonSerializerSettings() { ContractResolver = new AdsdkSpecVersionPropertyResolver(objIdenitity.AdsdkSpecVersion, false) });
                    // ResponseCode must be non-null here, or the Length call throws into the
                    // catch. Codes shorter than two characters, such as "0", skip the rewrite and
                    // are returned unchanged. "00" and "000" become "00000", while "05" or "0000"
                    // match neither test and stay as they are.
                    if (objResponse.GetCardBINResponse.ResponseCode.Length >= 2)
                    {
                        if (objResponse.GetCardBINResponse.ResponseCode.ToUpper() == "00" || objResponse.GetCardBINResponse.ResponseCode.ToUpper() == "000") //Special condition added to maintain Consistency-> if "0" received fromPed/ReturnCode,
                            objResponse.GetCardBINResponse.ResponseCode = "00000"; //here updated it to "00000"
                    }

                    // A JSON body without a GetCardBINResponse key would already have thrown at
                    // the ResponseCode check above, so the value returned here is never null.
                    return objResponse.GetCardBINResponse;
                }
                else
                {
                    return new GetCardBINResponse() { POSID = objIdenitity?.POSID, APPID = objIdenitity?.APPID, CCTID = objIdenitity?.CCTID, ResponseCode = strReturnCode, ResponseText = strResponse };
                }
            }
            catch (Exception ex)
            {
                LogErrorMessage(AesdkMethod.GetThreadID(intThreadId) + "Error in building GetCardBINResponse: " + ex.Message.ToString());
                // Every failure path ends in this same generic object, and only the log line holds
                // ex.Message.
                return ApiHelper.BuildGenericResponseObject("GetCardBINResponse", "40005", "Invalid PED Response");
            }
        }
        /// <summary>
        /// As a side effect this sets ResponseCode, ResponseText and LoyaltyPassData on the current
        /// instance, then returns a new object built from them. The cast throws
        /// InvalidCastException for any other request type.
        /// </summary>
        public override object BuildTrainingModeResponse(object objRequest)
        {
            GetCardBINRequest objTMRequest = (GetCardBINRequest)objRequest;
            // This local shadows the CardToken property. Branches clear it to string.Empty when
            // the reply should carry no token, and the object initializer below reads this local.
            string CardToken = "4111111231231111";
            // TenderAmount is compared as exact text, so "5.00" selects this branch but "5" or
            // "5.0" fall through to the approved default. The first three branches leave
            // LoyaltyPassData untouched, so the reply carries whatever this instance already held.
            if (objTMRequest.TenderAmount == "5.00")
            {
                ResponseCode = "30001";
                ResponseText = "Transaction Cancelled";
                CardToken = string.Empty;
            }
            else if (objTMRequest.TenderAmount == "6.00")
            {
                ResponseCode = "30002";
                ResponseText = "Screen Time Out";
                CardToken = string.Empty;
            }
            else if (objTMRequest.TenderAmount == "7.00")
            {
                ResponseCode = "30064"; //Card Removed
                ResponseText = "Card Removed";
                CardToken = string.Empty;
            }
            else if (objTMRequest.TenderAmount == "10.10" && objTMRequest.LookUpFlag == "10" && objTMRequest.LoyaltyPassData.MerchantURL == "ws/pkpassE/gi/url.php")
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = "Sybeno";
                LoyaltyPassData.Status = "9000";
                CardToken = string.Empty;
            }
            else if (objTMRequest.TenderAmount == "11.10" && objTMRequest.LookUpFlag == "11" && objTMRequest.LoyaltyPassData.MerchantURL == "ws/pkpassE/gi/url.php")
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = "Sybeno";
                LoyaltyPassData.Status = "9000";
            }
            else if (objTMRequest.TenderAmount == "11.20" && objTMRequest.LookUpFlag == "11" && objTMRequest.LoyaltyPassData.MerchantURL == "ws/pkpassE/gi/url.php")
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = string.Empty;
                LoyaltyPassData.Status = "6A83";
            }
            else if (objTMRequest.TenderAmount == "11.30" && objTMRequest.LookUpFlag == "11" && objTMRequest.LoyaltyPassData.MerchantURL == "ws/pkpassE/gi/url.php")
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = "Sybeno";
                LoyaltyPassData.Status = "9000";
                CardToken = string.Empty;
            }
            else if (objTMRequest.TenderAmount == "12.10" && objTMRequest.LookUpFlag == "12" && objTMRequest.LoyaltyPassData.MerchantURL == "ws/pkpassE/gi/url.php")
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = "Sybeno";
                LoyaltyPassData.Status = "9000";
                CardToken = string.Empty;
            }
            else if (objTMRequest.TenderAmount == "12.20" && objTMRequest.LookUpFlag == "12" && objTMRequest.LoyaltyPassData.MerchantURL == "ws/pkpassE/gi/url.php")
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = string.Empty;
                LoyaltyPassData.Status = "6A83";
            }
            else
            {
                LoyaltyPassData = new LoyaltyPassData();
                LoyaltyPassData.LoyaltyToken = string.Empty;
                LoyaltyPassData.PASSData = string.Empty;
                LoyaltyPassData.Status = string.Empty;
                ResponseCode = "00000";
                ResponseText = "Approved - Training Mode";
            }
            // Everything except the identity fields, CardToken, LoyaltyPassData, ResponseCode and
            // ResponseText is fixed, so every training request gets the same sample card,
            // fleet-prompt and e-commerce details. CRMToken and AlternatePaymentData are not set
            // and stay null, as do the FleetPromptsData1 members after
            // PurchaseRestrictionsCodeFlag.
            return new GetCardBINResponse()
            {
                POSID = objTMRequest.POSID,
                APPID = objTMRequest.APPID,
                CCTID = objTMRequest.CCTID,
                KI = string.Empty,
                KIType = string.Empty,
                CardType = string.Empty,
                CardToken = CardToken,
                CardTokenDetailData = string.Empty,
                CardEntryMode = "M",
                CardDataSource = string.Empty,
                FirstName = "John",
                LastName = "Mathew",
                CardExpiryDate = "1217",
                CustomerInfoValidationResult = "0101010101",
                CustomerIdentifier = string.Empty,
                Level3Capable = "Y",
                CashBackAmount = string.Empty,
                DCCOffered = string.Empty,
                ProcessorToken = string.Empty,
                WICResult = string.Empty,
                SubCardType = string.Empty,
                SessionId = string.Empty,
                FallBackIndicator = string.Empty,
                LanguageIndicator = "00",
                InputData = string.Empty,
                ButtonSelection = string.Empty,
                InputText = string.Empty,
                FleetPromptCode = string.Empty,
                PurchaseRestrictionsCode = string.Empty,
                FleetPromptsData = new FleetPromptsData1()
                {
                    OdoMeter = "Y",
                    VehicleNumber = "N",
                    JobNumber = "N",
                    DriverIDNumber = "N",
                    EmployeeIDNumber = "Y",
                    LicenseNumber = "N",
                    JobID = "Y",
                    DeptNumber = "N",
                    CustomerData = "N",
                    UserID = "Y",
                    VehicleIDNumber = "N",
                    PurchaseRestrictionsCodeFlag = "Y"
                },
                ECOMMInfo = new ECOMMInfo3()
                {
                    MerchantIdentifier = "100000019270",
                    StoreId = "123456",
                    TerminalId = "25212886",
                    OneOrderToken = string.Empty,
                    OneTimeToken = "4111113456721111",
                    CardIdentifier = string.Empty,
                },
                LoyaltyPassData = LoyaltyPassData,
                StateIdentifier = string.Empty,
                ProcessorFailoverIndicator = string.Empty,
                GiftCardTypePassCode = string.Empty,
                ResponseCode = ResponseCode,
                ResponseText = ResponseText
            };
        }
    }
    /// <summary>
    /// Fleet-prompt block of the card-BIN reply. The members from TrailerNumberFlag onward come in
    /// pairs of a Flag string and its value string, and the training reply sets none of those
    /// pairs.
    /// </summary>
    [XmlRoot(ElementName = "FleetPromptsData")]
    public class FleetPromptsData1
    {
        /// <summary>
        /// The first eleven members are single flag strings; the training reply fills each with "Y"
        /// or "N".
        /// </summary>
        public string OdoMeter { get; set; }
        public string VehicleNumber { get; set; }
        public string JobNumber { get; set; }
        public string DriverIDNumber { get; set; }
        public string EmployeeIDNumber { get; set; }
        public string LicenseNumber { get; set; }
        public string JobID { get; set; }
        public string DeptNumber { get; set; }
        public string CustomerData { get; set; }
        public string UserID { get; set; }
        public string VehicleIDNumber { get; set; }
        [AdsdkSpec(Version = "6.137")]
        public string PurchaseRestrictionsCodeFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TrailerNumberFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TrailerNumber { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string ReeferHoursFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string ReeferHours { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string ExtendedDriverIDFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string ExtendedDriverID { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string UnitNumberFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string UnitNumber { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string FleetDriverLicenseStateFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string FleetDriverLicenseState { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string VehicleLicenseStateFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string VehicleLicenseState { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TrailerLicenseFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TrailerLicense { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TrailerLicenseStateFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TrailerLicenseState { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string FleetIDFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string FleetID { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string MaintainanceIDFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string MaintainanceID { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string HubometerFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string Hubometer { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TripNumberFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string TripNumber { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string VoyagerDataFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string VoyagerData { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string VehicleLicenseNumberFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string VehicleLicenseNumber { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string PONumberFlag { get; set; }
        [AdsdkSpec(Version = "6.146")]
        public string PONumber { get; set; }
    }
    /// <summary>
    /// E-commerce identifiers attached to the card-BIN reply, all strings. The training reply fills
    /// MerchantIdentifier, StoreId, TerminalId and OneTimeToken with fixed values and sets the
    /// other two to string.Empty.
    /// </summary>
    [XmlRoot(ElementName = "ECOMMInfo")]
    public class ECOMMInfo3
    {
        public string MerchantIdentifier { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string OneOrderToken { get; set; }
        public string OneTimeToken { get; set; }
        public string CardIdentifier { get; set; }
    }
}
