/*
 * Builds fabricated device responses for training mode, so callers get fully populated answers
 * without talking to a real terminal. Each class is an XML-serializable response shape with two
 * constructors: a bare one for deserialization, and one taking the training flag that fills every
 * field with fixed sample values. GetCardBINResponse, ShowListResponse and ShowScreenResponse also
 * read a few tags from the raw request text, parsed as JSON or as XML depending on
 * AESDK_CONFIG.ISJSON. Those values pick an outcome such as a cancel, a timeout, a loyalty-pass
 * result or an approval. GetTokenResponse varies only by POS mode, and GetUserInputResponse always
 * returns the same values.
 */
using AESDK.AES;
using System;
using System.Xml.Serialization;
using System.Xml;
using ServiceManager.UtilityManager;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using PosMode = global::UtilityManager.PosMode;

namespace TransactionManager  /// TransactionManager.MessageBuilder
{

    namespace MessageBuilder
    {

        #region GetCardBINResponse...
        /// <summary>
        /// Card lookup result; the training constructor chooses among cancel, timeout, card-removed
        /// and loyalty-pass outcomes from the request's tender amount, lookup flag and merchant
        /// URL, then fills the remaining card, fleet and e-commerce fields with the same sample
        /// data in every case.
        /// </summary>
        [XmlRoot(ElementName = "GetCardBINResponse")]
        public class GetCardBINResponse : APIResponseBaseClass
        {
            [XmlElement(ElementName = "KI")]
            public string KI { get; set; }
            [XmlElement(ElementName = "KIType")]
            public string KIType { get; set; }
            [XmlElement(ElementName = "CardType")]
            public string CardType { get; set; }
            [XmlElement(ElementName = "SubCardType")]
            public string SubCardType { get; set; }
            [XmlElement(ElementName = "CardToken")]
            public string CardToken { get; set; }
            [XmlElement(ElementName = "CardEntryMode")]
            public string CardEntryMode { get; set; }
            [XmlElement(ElementName = "CardDataSource")]
            public string CardDataSource { get; set; }
            [XmlElement(ElementName = "CashBackAmount")]
            public string CashBackAmount { get; set; }
            [XmlElement(ElementName = "CardTokenDetailData")]
            public string CardTokenDetailData { get; set; }
            [XmlElement(ElementName = "FirstName")]
            public string FirstName { get; set; }
            [XmlElement(ElementName = "LastName")]
            public string LastName { get; set; }
            [XmlElement(ElementName = "CardExpiryDate")]
            public string CardExpiryDate { get; set; }
            [XmlElement(ElementName = "CustomerInfoValidationResult")]
            public string CustomerInfoValidationResult { get; set; }
            [XmlElement(ElementName = "CustomerIdentifier")]
            public string CustomerIdentifier { get; set; }
            [XmlElement(ElementName = "Level3Capable")]
            public string Level3Capable { get; set; }
            [XmlElement(ElementName = "ProcessorToken")]
            public string ProcessorToken { get; set; }
            [XmlElement(ElementName = "WICResult")]
            public string WICResult { get; set; }
            [XmlElement(ElementName = "StateIdentifier")]
            public string StateIdentifier { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            /// <summary>
            /// Nested object serialized as its own child element; it is null unless the training
            /// constructor or a deserializer creates it.
            /// </summary>
            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }
            [XmlElement(ElementName = "DCCOffered")]
            public string DCCOffered { get; set; }
            [XmlElement(ElementName = "FleetPromptCode")]
            public string FleetPromptCode { get; set; }
            [XmlElement(ElementName = "PurchaseRestrictionsCode")]
            public string PurchaseRestrictionsCode { get; set; }

            /// <summary>
            /// The JsonProperty name matches the XML element name, so Newtonsoft.Json and
            /// XmlSerializer both emit this object as FleetPromptsFlag even though the property is
            /// named FleetPromptsData.
            /// </summary>
            [JsonProperty(PropertyName = "FleetPromptsFlag")]
            [XmlElement(ElementName = "FleetPromptsFlag")]
            public FleetPromptsData FleetPromptsData { get; set; }

            /// <summary>
            /// Stays null for the cancel, timeout and card-removed outcomes; every other outcome
            /// sets it, so XmlSerializer omits the element only in those three cases.
            /// </summary>
            [XmlElement(ElementName = "LoyaltyPassData")]
            public LoyaltyPassData LoyaltyPassData { get; set; }
            [XmlElement(ElementName = "FallbackIndicator")]
            public string FallbackIndicator { get; set; }
            [XmlElement(ElementName = "EmvData")]
            public string EmvData { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "InputText")]
            public string InputText { get; set; }
            [XmlElement(ElementName = "GiftCardTypePassCode")]
            public string GiftCardTypePassCode { get; set; }
            [XmlElement(ElementName = "ProcessorFailoverIndicator")]
            public string ProcessorFailoverIndicator { get; set; }
            [XmlElement(ElementName = "AlternatePaymentData")]
            public string AlternatePaymentData { get; set; }
            [XmlElement(ElementName = "CRMToken")]
            public string CRMToken { get; set; }




            /// <summary>
            /// XmlSerializer needs a public parameterless constructor to rebuild this type from
            /// response XML; it leaves every property at its default.
            /// </summary>
            public GetCardBINResponse()
            {
                    
            }



            /// <summary>
            /// Reads TENDERAMOUNT, LOOKUPFLAG and MERCHANTURL from strRequest, picks an outcome by
            /// exact match in a fixed order, then fills the fixed sample fields. Amounts 5, 6 and 7
            /// win regardless of the other two tags; the 10.x, 11.x and 12.x amounts also need the
            /// matching lookup flag and merchant URL.
            /// </summary>
            public GetCardBINResponse(bool IsTrainingMode, string strRequest)
                : base(true)
            {
                // Stays 0 when the amount tag is absent or unparsable, and 0 matches none of the
                // outcome amounts, so the request falls through to the default empty loyalty data.
                double PaymentAmount = 0;
                // Default token returned by the loyalty branches that keep it and by the default
                // branch; the cancel-style branches and several loyalty branches replace it with
                // an empty string before it is copied to the property below.
                string CardToken = "4111111231231111";
               
                string TenderAmount = string.Empty;
                string LookUpFlag = string.Empty;
                string MerchantURL = string.Empty;


                // The JSON path returns the tag values as sent, while the XML path upper-cases the
                // whole request first so the upper-case tag names match however the request cased
                // them; the extracted values are then upper-case too.
                if (AESDK_CONFIG.ISJSON == true)
                {
                    TenderAmount = GlobalVar.getJSONTagValue(strRequest, "TENDERAMOUNT");
                    LookUpFlag = GlobalVar.getJSONTagValue(strRequest, "LOOKUPFLAG");
                    MerchantURL = GlobalVar.getJSONTagValue(strRequest, "MERCHANTURL");
                }
                else
                {
                    // Because the whole request is upper-cased, the merchant URL returned here is
                    // already upper-case; the later ToUpper comparison keeps both paths
                    // consistent.
                    TenderAmount = GlobalVar.Between(strRequest.ToUpper(), "<TENDERAMOUNT>", "</TENDERAMOUNT>");
                    LookUpFlag = GlobalVar.Between(strRequest.ToUpper(), "<LOOKUPFLAG>", "</LOOKUPFLAG>");
                    MerchantURL = GlobalVar.Between(strRequest.ToUpper(), "<MERCHANTURL>", "</MERCHANTURL>");
                }

                try
                {
                    // Parsing uses the current culture, so the decimal separator in amounts such
                    // as 10.1 must match the machine's culture for the loyalty branches to be
                    // reached.
                    PaymentAmount = Convert.ToDouble(TenderAmount);
                }
                catch (Exception)
                {
                    PaymentAmount = 0;
                }


                // Exact double comparison is reliable here because the request text and the
                // literal parse to the same double, for example "5", "5.0" and "5.00" all equal 5.
                if (PaymentAmount == Convert.ToDouble(5))
                {
                    // Cancellation outcome: the card token is blanked and no loyalty data is
                    // created.
                    this.ResponseCode = "30001";
                    this.ResponseText = "Transaction Cancelled";
                    CardToken = "";
                }
                else if (PaymentAmount == Convert.ToDouble(6))
                {
                    this.ResponseCode = "30002";
                    this.ResponseText = "Screen Time Out";
                    CardToken = "";
                }
                else if (PaymentAmount == Convert.ToDouble(7))
                {
                    this.ResponseCode = "30064";
                    this.ResponseText = "Card Removed";
                    CardToken = "";
                }
                else if (PaymentAmount == Convert.ToDouble(10.1) && LookUpFlag == "10" && MerchantURL.ToUpper() == "WS/PKPASSE/GI/URL.PHP")
                {
                    // Amount 10.1 with lookup flag 10 and the matching URL: pass data and status
                    // are returned, and the card token is blanked so only loyalty data comes back.
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = "Sybeno";
                    this.LoyaltyPassData.Status = "9000";
                    CardToken = string.Empty;
                }


                else if (PaymentAmount == Convert.ToDouble(11.1) && LookUpFlag == "11" && MerchantURL.ToUpper() == "WS/PKPASSE/GI/URL.PHP")
                {
                    // Amount 11.1 with flag 11: same pass data and status as 11.3, but the default
                    // card token is kept, giving a combined card and loyalty result.
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = "Sybeno";
                    this.LoyaltyPassData.Status = "9000";
                }

                else if (PaymentAmount == Convert.ToDouble(11.2) && LookUpFlag == "11" && MerchantURL.ToUpper() == "WS/PKPASSE/GI/URL.PHP")
                {
                    // Amounts 11.2 and 12.2 return an empty pass with a different status code and
                    // keep the default card token.
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = string.Empty;
                    this.LoyaltyPassData.Status = "6A83";
                }

                else if (PaymentAmount == Convert.ToDouble(11.3) && LookUpFlag == "11" && MerchantURL.ToUpper() == "WS/PKPASSE/GI/URL.PHP")
                {
                    // Amount 11.3 with flag 11: same loyalty data as 11.1 but with the card token
                    // blanked.
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = "Sybeno";
                    this.LoyaltyPassData.Status = "9000";
                    CardToken = string.Empty;
                }

                else if (PaymentAmount == Convert.ToDouble(12.1) && LookUpFlag == "12" && MerchantURL.ToUpper() == "WS/PKPASSE/GI/URL.PHP")
                {
                    // Amount 12.1 with flag 12: pass data and status with the card token blanked,
                    // like 10.1.
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = "Sybeno";
                    this.LoyaltyPassData.Status = "9000";
                    CardToken = string.Empty;
                }


                else if (PaymentAmount == Convert.ToDouble(12.2) && LookUpFlag == "12" && MerchantURL.ToUpper() == "WS/PKPASSE/GI/URL.PHP")
                {
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = string.Empty;
                    this.LoyaltyPassData.Status = "6A83";
                }
               
                else
                {
                    // Default when no outcome matches, including any amount when the flag or URL
                    // differs: an empty loyalty object is still created, so the element is
                    // serialized with empty children rather than omitted.
                    this.LoyaltyPassData = new LoyaltyPassData();
                    this.LoyaltyPassData.LoyaltyToken = string.Empty;
                    this.LoyaltyPassData.PASSData = string.Empty;
                    this.LoyaltyPassData.Status = string.Empty;
                }
                // Everything from here on is the same for every outcome, so only ResponseCode,
                // ResponseText, CardToken and LoyaltyPassData differ between cases.
                this.KI = string.Empty;
                this.KIType = string.Empty;
                this.CardType = "VIC";
                this.SubCardType = "CBC";
                // Copies the local token chosen above into the property; the local shadows the
                // property name, so the this qualifier is what separates them.
                this.CardToken = CardToken;
                this.CardEntryMode = "M";
                this.CardEntryMode = "M";
                this.CardTokenDetailData = string.Empty;
                this.FirstName = "Alex";
                this.LastName = "Sample";
                // Expiry is always one year after the current local date, formatted as two-digit
                // month then two-digit year, so the sample card never appears expired.
                DateTime expiryDate = DateTime.Now;
                expiryDate = expiryDate.AddYears(1);
                this.CardExpiryDate = expiryDate.ToString("MMyy");
                this.CustomerInfoValidationResult = "0101010101";
                this.CustomerIdentifier = string.Empty;
                this.Level3Capable = "Y";
                this.ProcessorToken = string.Empty;
                this.DCCOffered = "0";
                this.FleetPromptCode = string.Empty;
                this.PurchaseRestrictionsCode = string.Empty;

                // Flag fields are Y or N and pair with the value field after them; the flagged
                // values here are fixed sample numbers.
                this.FleetPromptsData = new FleetPromptsData();
                this.FleetPromptsData.OdometerFlag = "Y";
                this.FleetPromptsData.Odometer = "12786";
                this.FleetPromptsData.VehicleNumberFlag = "N";
                this.FleetPromptsData.VehicleNumber = string.Empty;
                this.FleetPromptsData.JobNumberFlag = "N";
                this.FleetPromptsData.JobNumber = string.Empty;
                this.FleetPromptsData.DriverIDNumberFlag = "N";
                this.FleetPromptsData.DriverIDNumber = string.Empty;
                this.FleetPromptsData.EmployeeIDNumberFlag = "Y";
                this.FleetPromptsData.EmployeeIDNumber = "12344";
                this.FleetPromptsData.LicenseNumberFlag = "N";
                this.FleetPromptsData.LicenseNumber = string.Empty;
                this.FleetPromptsData.JobIDFlag = "Y";
                this.FleetPromptsData.JobID = "785608";
                this.FleetPromptsData.DeptNumberFlag = "N";
                this.FleetPromptsData.DeptNumber = string.Empty;
                this.FleetPromptsData.CustomerDataFlag = "N";
                this.FleetPromptsData.CustomerData = string.Empty;
                this.FleetPromptsData.UserIDFlag = "Y";
                this.FleetPromptsData.UserID = "45679";
                this.FleetPromptsData.VehicleIDNumberFlag = "N";
                this.FleetPromptsData.VehicleIDNumber = string.Empty;
                this.FleetPromptsData.PurchaseRestrictionsCodeFlag = "N";

                // The remaining prompts are all flagged N, and all but one carry empty values.
                this.FleetPromptsData.TrailerNumberFlag = "N";
                this.FleetPromptsData.TrailerNumber = string.Empty;
                this.FleetPromptsData.ReeferHoursFlag = "N";
                this.FleetPromptsData.ReeferHours = String.Empty;
                this.FleetPromptsData.ExtendedDriverIDFlag = "N";
                this.FleetPromptsData.ExtendedDriverID = String.Empty;
                this.FleetPromptsData.UnitNumberFlag = "N";
                this.FleetPromptsData.UnitNumber = String.Empty;
                this.FleetPromptsData.FleetDriverLicenseStateFlag = "N";
                this.FleetPromptsData.FleetDriverLicenseState = String.Empty;
                this.FleetPromptsData.VehicleLicenseStateFlag = "N";
                this.FleetPromptsData.VehicleLicenseState = String.Empty;
                this.FleetPromptsData.TrailerLicenseFlag = "N";
                this.FleetPromptsData.TrailerLicense = String.Empty;
                this.FleetPromptsData.TrailerLicenseStateFlag = "N";
                this.FleetPromptsData.TrailerLicenseState = String.Empty;
                this.FleetPromptsData.FleetIDFlag = "N";
                this.FleetPromptsData.FleetID = String.Empty;
                this.FleetPromptsData.MaintainanceIDFlag = "N";
                this.FleetPromptsData.MaintainanceID = String.Empty;
                this.FleetPromptsData.HubometerFlag = "N";
                this.FleetPromptsData.Hubometer = "453323";
                this.FleetPromptsData.TripNumberFlag = "N";
                this.FleetPromptsData.TripNumber =String.Empty;
                this.FleetPromptsData.VoyagerDataFlag = "N";
                this.FleetPromptsData.VoyagerData = String.Empty;
                this.FleetPromptsData.VehicleLicenseNumberFlag = "N";
                this.FleetPromptsData.VehicleLicenseNumber = String.Empty;
                this.FleetPromptsData.PONumberFlag = "N";
                this.FleetPromptsData.PONumber = String.Empty;





                // Optional fields are set to empty strings rather than left null, so XmlSerializer
                // still writes them as empty elements.
                this.CardDataSource = string.Empty;
                this.CashBackAmount = string.Empty;
                this.WICResult = string.Empty;
                this.StateIdentifier = string.Empty;
                // Fixed sample e-commerce identifiers, identical to the ones GetTokenResponse
                // returns.
                this.ECOMMInfo = new ECOMMInfo();
                this.ECOMMInfo.MerchantIdentifier = "100000019270";
                this.ECOMMInfo.StoreId = "123456";
                this.ECOMMInfo.TerminalId = "25212886";
                this.ECOMMInfo.OneOrderToken = string.Empty;
                this.ECOMMInfo.OneTimeToken = "4111113456721111";
                this.ECOMMInfo.CardIdentifier = string.Empty;
                this.LanguageIndicator = string.Empty;
                this.InputText = string.Empty;
                this.GiftCardTypePassCode = string.Empty;
                this.ProcessorFailoverIndicator = string.Empty;
                this.AlternatePaymentData = string.Empty;
                this.CRMToken = string.Empty;
               
            }
        }

        #endregion GetCardBINResponse...


        #region GetTokenResponse...

        /// <summary>
        /// Tokenization result; the training constructor ignores the request and fills fixed
        /// values, varying only the card token by POS mode.
        /// </summary>
        [XmlRoot(ElementName = "GetTokenResponse")]
        public class GetTokenResponse : APIResponseBaseClass
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }
            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }
            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }
            [XmlElement(ElementName = "KI")]
            public string KI { get; set; }
            [XmlElement(ElementName = "KIType")]
            public string KIType { get; set; }
            [XmlElement(ElementName = "CardType")]
            public string CardType { get; set; }
            [XmlElement(ElementName = "CardToken")]
            public string CardToken { get; set; }
            [XmlElement(ElementName = "CardEntryMode")]
            public string CardEntryMode { get; set; }
            [XmlElement(ElementName = "CardTokenDetailData")]
            public string CardTokenDetailData { get; set; }
            [XmlElement(ElementName = "FirstName")]
            public string FirstName { get; set; }
            [XmlElement(ElementName = "LastName")]
            public string LastName { get; set; }
            [XmlElement(ElementName = "CardExpiryDate")]
            public string CardExpiryDate { get; set; }
            [XmlElement(ElementName = "CustomerIdentifier")]
            public string CustomerIdentifier { get; set; }
            [XmlElement(ElementName = "Level3Capable")]
            public string Level3Capable { get; set; }
            [XmlElement(ElementName = "ProcessorToken")]
            public string ProcessorToken { get; set; }
            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }

            /// <summary>
            /// ResponseCode and ResponseText are declared on this class itself and are not set by
            /// the training constructor, so they keep whatever the base constructor leaves.
            /// </summary>
            [XmlElement(ElementName = "ResponseCode")]
            public string ResponseCode { get; set; }
            [XmlElement(ElementName = "ResponseText")]
            public string ResponseText { get; set; }



           /// <summary>
           /// Parameterless constructor required by XmlSerializer for deserialization.
           /// </summary>
           public GetTokenResponse()
            {
            }

           /// <summary>
           /// Builds the sample token response from fixed values; nothing in the request affects
           /// it.
           /// </summary>
           public GetTokenResponse(bool IsTrainingMode)
                : base(true)
            {

                this.KI = string.Empty;
                this.KIType = string.Empty;
                this.CardType = "VIC";
                // A masked card token is returned only in the two EMV US POS modes; in every other
                // mode the token is empty.
                if (AESDK_CONFIG.POS_MODE == (int)PosMode.EMV_US_Contact || AESDK_CONFIG.POS_MODE == (int)PosMode.EMV_US_Contactless)
                    this.CardToken = "411111XXXXXX1111";
                else
                    this.CardToken = string.Empty;

                this.CardEntryMode = "M";
                this.CardTokenDetailData = string.Empty;
                this.FirstName = "Alex";
                this.LastName = "Sample";
                // Unlike GetCardBINResponse, the expiry here is a fixed string and does not move
                // with the current date.
                this.CardExpiryDate = "1217";
                this.CustomerIdentifier = string.Empty;
                this.Level3Capable = "Y";
                this.ProcessorToken = string.Empty;
                this.ECOMMInfo = new ECOMMInfo();
                this.ECOMMInfo.MerchantIdentifier = "100000019270";
                this.ECOMMInfo.StoreId = "123456";
                this.ECOMMInfo.TerminalId = "25212886";
                this.ECOMMInfo.OneOrderToken = string.Empty;
                this.ECOMMInfo.OneTimeToken = "4111113456721111";
                this.ECOMMInfo.CardIdentifier = string.Empty;
            }


        }

        #endregion GetTokenResponse...


        #region GetUserInputResponse...
        /// <summary>
        /// Answer to a keypad or text prompt; the training constructor always returns the same
        /// input and the first button, with SessionId left null.
        /// </summary>
        [XmlRoot(ElementName = "GetUserInputResponse")]
        public class GetUserInputResponse : APIResponseBaseClass
        {
            [XmlElement(ElementName = "InputData")]
            public string InputData { get; set; }

            [XmlElement(ElementName = "ButtonSelection")]
            public string ButtonSelection { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }


            /// <summary>
            /// Parameterless constructor required by XmlSerializer for deserialization.
            /// </summary>
            public GetUserInputResponse()
            {
            }

                /// <summary>
                /// Ignores the prompt entirely, so every user-input request in training mode gets
                /// this same answer.
                /// </summary>
                public GetUserInputResponse(bool IsTrainingMode)
                : base(true)
            {
                this.InputData = "4274534680356947846970498";
                this.ButtonSelection = "01";
            }

        }
        #endregion GetUserInputResponse...



        #region ShowListResponse...
        /// <summary>
        /// Answer to a list selection screen; the training constructor always picks the first
        /// button and option, and reads SCREENTIMEOUT and HEADERTEXT from the request to decide the
        /// response code.
        /// </summary>
        [XmlRoot(ElementName = "ShowListResponse")]
        public class ShowListResponse : APIResponseBaseClass
        {
            [XmlElement(ElementName = "ButtonSelection")]
            public string ButtonSelection { get; set; }
            [XmlElement(ElementName = "OptionValue")]
            public string OptionValue { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }


            /// <summary>
            /// Parameterless constructor required by XmlSerializer for deserialization.
            /// </summary>
            public ShowListResponse()
            {
                    
            }


            /// <summary>
            /// Outcome order: a timeout of exactly 100 yields the timeout code; otherwise one of
            /// six known header texts yields an approval; any other header leaves ResponseCode and
            /// ResponseText as the base constructor set them.
            /// </summary>
            public ShowListResponse(bool IsTrainingMode, string strRequest)
                : base(true)
            {
                this.ButtonSelection = "01";
                this.OptionValue = "0";
                double screenTimeout = 0;
                string strScrrenTimeOut = string.Empty;
                string strHeaderText = string.Empty;


                
                // JSON values come back as sent and XML values come back upper-cased; the header
                // comparisons below trim and upper-case both, so either form matches.
                if (AESDK_CONFIG.ISJSON == true)
                {
                    strScrrenTimeOut = GlobalVar.getJSONTagValue(strRequest, "SCREENTIMEOUT");
                    strHeaderText = GlobalVar.getJSONTagValue(strRequest, "HEADERTEXT");
                }
                else
                {
                    strScrrenTimeOut = GlobalVar.Between(strRequest.ToUpper(), "<SCREENTIMEOUT>", "</SCREENTIMEOUT>");
                    strHeaderText = GlobalVar.Between(strRequest.ToUpper(), "<HEADERTEXT>", "</HEADERTEXT>");
                }

                // Empty or non-numeric timeout text becomes 0, which never triggers the timeout
                // branch.
                try
                {
                    // Trim removes the surrounding whitespace that whitespace-padded values can
                    // carry, so "  100 " still parses as 100.
                    screenTimeout = Convert.ToDouble(strScrrenTimeOut.Trim());
                }
                catch (Exception)
                {
                    screenTimeout = 0;
                }

                // Timeout 100 is checked first, so a request with timeout 100 and a known header
                // still gets the timeout code, never the approval.
                if (screenTimeout == Convert.ToDouble(100))
                {
                    this.ResponseCode = "30002";                   
                    this.ResponseText = "Screen Timeout";
                     
                }
                else if ((strHeaderText.Trim().ToUpper() == "CONFIRM AMOUNT" || strHeaderText.Trim().ToUpper() == "DO YOU WANT TO CANCEL" || strHeaderText.Trim().ToUpper() == "DELIVERY DATE CONFIRMATION" || strHeaderText.Trim().ToUpper() == "SPECIAL REQUEST COLOR CONTRACT" || strHeaderText.Trim().ToUpper() == "LAYAWAY CREATE TERMS" || strHeaderText.Trim().ToUpper() == "LAYAWAY PICKUP TERMS") && screenTimeout != Convert.ToDouble(100))
                {
                    // Example: header " confirm amount " with timeout 30 trims and upper-cases to
                    // CONFIRM AMOUNT and is approved.
                    this.ResponseCode = "00000";
                    this.ResponseText = "APPROVED - TRAINING MODE";
                }
            }
        }

        #endregion ShowListResponse...


        #region ShowScreenResponse
        /// <summary>
        /// Answer to a message screen; same pattern as ShowListResponse, but it reads the TIMEOUT
        /// and HEADER tags and approves only two header texts.
        /// </summary>
        [XmlRoot(ElementName = "ShowScreenResponse")]
        public class ShowScreenResponse : APIResponseBaseClass
        {
            [XmlElement(ElementName = "ButtonReturn")]
            public string ButtonReturn { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }


            /// <summary>
            /// Parameterless constructor required by XmlSerializer for deserialization.
            /// </summary>
            public ShowScreenResponse()
            {
                
            }


            /// <summary>
            /// The first button is always returned; the response code is chosen below from the
            /// timeout and header, and left as the base constructor set it when neither matches.
            /// </summary>
            public ShowScreenResponse(bool IsTrainingMode, string strRequest)
                : base(true)
            {
                // SessionId is never set here, so it stays null and XmlSerializer omits it.
                this.ButtonReturn = "01";
               
                
                double screenTimeout = 0;
                string strScrrenTimeOut = string.Empty;
                string strHeaderText = string.Empty;



                // The tag names differ from ShowListResponse, so passing a list request here finds
                // neither value, giving timeout 0 and an empty header.
                if (AESDK_CONFIG.ISJSON == true)
                {
                    strScrrenTimeOut = GlobalVar.getJSONTagValue(strRequest, "TIMEOUT");
                    strHeaderText = GlobalVar.getJSONTagValue(strRequest, "HEADER");
                }
                else
                {
                    // With an upper-cased request, a missing tag makes the extracted header empty,
                    // which matches neither approved header.
                    strScrrenTimeOut = GlobalVar.Between(strRequest.ToUpper(), "<TIMEOUT>", "</TIMEOUT>");
                    strHeaderText = GlobalVar.Between(strRequest.ToUpper(), "<HEADER>", "</HEADER>");
                }

                // Unparsable or missing timeout text falls back to 0, which can never reach the
                // timeout branch.
                try
                {
                    screenTimeout = Convert.ToDouble(strScrrenTimeOut.Trim());
                }
                catch (Exception)
                {
                    screenTimeout = 0;
                }


                // Timeout 100 takes priority over any header, matching the order in
                // ShowListResponse.
                if (screenTimeout == Convert.ToDouble(100))
                {                    
                    this.ResponseCode = "30002";
                    this.ResponseText = "Screen TimeOut";
                }
                else if ((strHeaderText.Trim().ToUpper() == "CONFIRM AMOUNT" || strHeaderText.Trim().ToUpper() == "DO YOU WANT CANCEL") && screenTimeout != Convert.ToDouble(100))
                {
                    // Only CONFIRM AMOUNT and DO YOU WANT CANCEL, after trimming and upper-casing,
                    // reach this approval; the second text is not the same as the one in
                    // ShowListResponse's list.
                    this.ResponseCode = "00000";
                    this.ResponseText = "APPROVED - TRAINING MODE";
                }
            }
        }
        #endregion ShowScreenResponse...
    }
}
