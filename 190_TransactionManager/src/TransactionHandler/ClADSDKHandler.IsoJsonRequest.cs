/*
 * Turns one point-of-sale request, XML or JSON depending on configuration, into the JSON request
 * the host expects, and reports the outcome in a ReturnResponseFromFunction instead of throwing.
 * Get_ISO_JSON_Request searches the uppercased text for a request marker and deserializes into the
 * matching message class. It then validates against a cloned rule set adjusted for the request's
 * spec version, copies fields onto a matching ToHost object, and serializes that with
 * GetJsonRequestFromObject. Before mapping, a transaction request may make its own get-token round
 * trip to the host, with key-exchange and hex retries, and write the token it receives back into
 * the request. The code reads and writes shared state: the process-wide spec version, the instance
 * fields isBackward, flgUseHex, INT_HOST_DEC_FAILED_COUNTER and deserializer, and the HardwareInfo
 * caches.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data.SQLite;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ServiceManager;
using TransactionManager.MessageBuilder;
using ServiceManager.ResponseHandler;
using ServiceManager.LoggerManager;
using ServiceManager.SecurityManager;
using ServiceManager.UtilityManager;

namespace TransactionManager.TransactionHandler
{
    #region ADSDKHandler
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// The caller reads the outcome from the returned object. When IsConditionalValidRequest is
        /// false, the code and text to send back are in ConditionalValidationFailResponseCodeToSend
        /// and ConditionalValidationFailResponseToSend. Otherwise ReturnString holds the host JSON
        /// and TerminalID the terminal to use, and transaction requests also carry reversal and
        /// secondary copies. inThreadID is passed through to the serialization, mapping and
        /// host-communication helpers. A request that matches no marker returns with
        /// IsConditionalValidRequest still true and ReturnString unset.
        /// </summary>
        public ReturnResponseFromFunction Get_ISO_JSON_Request(string strPOSRequest, int inThreadID)
        {
            // Every exit hands back this one object. Fields set before an early return stay set,
            // so a validation failure can still carry flgIsJsonRequest and strADSDKSpecVer.
            ReturnResponseFromFunction returnString = new ReturnResponseFromFunction();
            // The result starts out valid, and each failure path switches it off together with a
            // code and text. For that reason a request that reaches the final return without
            // matching any branch is still reported as valid.
            returnString.IsConditionalValidRequest = true;
            // The uppercased copy is used only to detect the request kind and read the spec
            // version. The original-case text is kept for deserialization, so element and property
            // names still match the message classes.
            string strPosReq = strPOSRequest.ToUpper();
            // Starts empty so that, if no lookup below finds anything, the IsNullOrEmpty test two
            // statements later chooses the configured version.
            string strADSDKSpecVersion = string.Empty;
            // In JSON mode a missing tag falls back to the configured version. In XML mode an
            // empty result is passed on, and the next statement makes the same fallback.
            if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
            {
                // The lookup reads the uppercased copy, so the tag matches whatever case the POS
                // used. The value it returns is uppercased too, before SpecVersionChanges sees it.
                strADSDKSpecVersion = ServiceManager.UtilityManager.GlobalVar.getJSONTagValue(strPosReq, "ADSDKSPECVER");
                if (string.IsNullOrEmpty(strADSDKSpecVersion))
                {
                    // This fallback happens before SpecVersionChanges, so in JSON mode the
                    // configured version goes through the same conversion as a version taken from
                    // the request.
                    strADSDKSpecVersion = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDKSPECVERSION;
                }
            }
            else
            {
                // Tag names are searched in upper case against the uppercased copy, so
                // "<adsdkspecver>" in the request matches as well.
                strADSDKSpecVersion = ServiceManager.UtilityManager.GlobalVar.Between(strPosReq, "<ADSDKSPECVER>", "</ADSDKSPECVER>");
            }
            // This sets a process-wide static. Each call overwrites it, so concurrent requests on
            // other threads see whichever version was stored last. With no version in the request,
            // the configured ADSDKSPECVERSION is used instead.
            ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion = !string.IsNullOrEmpty(strADSDKSpecVersion) ? ServiceManager.UtilityManager.GlobalVar.SpecVersionChanges(strADSDKSpecVersion) : ServiceManager.UtilityManager.GlobalVar.SpecVersionChanges(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDKSPECVERSION);
            // Apart from the transaction branch, XML deserialization has no local catch, so its
            // exceptions arrive at the outer catch. That catch reports the same 40001 "REQUEST
            // PARSING FAILED" as a local JSON parse failure, so the caller sees the same result
            // either way.
            try
            {
                // Dispatch checks whether the whole uppercased payload contains a marker, and the
                // first match wins. Field values are searched along with element names. The order
                // of these blocks therefore decides which handler runs when one marker appears
                // inside another request. For example, a session request whose data contains
                // "ORDERREQUEST" is still handled here.
                if (strPosReq.Contains("SESSIONREQUEST"))
                {
                    // This placeholder instance is always replaced by the deserialized object
                    // before it is read.
                    TransactionManager.MessageBuilder.SessionRequest objSessionReq = new TransactionManager.MessageBuilder.SessionRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // The original-case text and the root name "SessionRequest" are passed
                            // in, and the result replaces strPOSRequest. From here on, the
                            // empty-serialization fallback in this branch returns this reformatted
                            // text rather than the text as received.
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "SessionRequest");
                            // The JSON is mapped onto SessionRequest by property name. Malformed
                            // JSON throws, and the catch below turns that into a parse failure.
                            objSessionReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.SessionRequest>(strPOSRequest);
                            // The flag is set only after deserialization succeeds, so a parse
                            // failure never reports the request as JSON.
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            // The catch returns before any validation runs and gives the same code
                            // and text as the outer catch.
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The flag is cleared before the XML is parsed, so it is already false
                        // when a parse exception goes on to the outer catch.
                        returnString.flgIsJsonRequest = false;
                        // deserializer is an instance field and is replaced on every call that
                        // takes an XML branch. Any other call on the same instance shares it.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.SessionRequest));
                        // XmlSerializer throws when the root element or structure does not match
                        // SessionRequest. That exception has no local handler and ends up in the
                        // outer catch.
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objSessionReq = (TransactionManager.MessageBuilder.SessionRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////                    

                    log.Info("Processing Spec version validations for Session request");                    

                    // The shared rule set is cloned before GetRuleSetForSpecVersion adjusts it for
                    // this request's version. Adjusting RULE_SET.SessionRequest directly would
                    // change the rules for every later request.
                    object objSessionRequestRuleSet = RULE_SET.Clone<TransactionManager.MessageBuilder.SessionRequest>(RULE_SET.SessionRequest);
                    // The version is copied into the result before validation, so it is reported
                    // even when validation rejects the request.
                    returnString.strADSDKSpecVer = objSessionReq.ADSDKSpecVer;
                    // The rule set is chosen from the deserialized ADSDKSpecVer field, in the case
                    // the POS sent. The uppercased value read at the top of the method only feeds
                    // the process-wide static.
                    objSessionRequestRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objSessionReq.ADSDKSpecVer, objSessionRequestRuleSet);
                    TransactionManager.MessageBuilder.VALIDATION_RESULT objSessionValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();
                    // The request is checked against the version-adjusted clone. IsValidRequest
                    // and ErrorsInRequest are the only parts of the result this method reads.
                    objSessionValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objSessionReq, objSessionRequestRuleSet, true);
                    if (!objSessionValidationResult.IsValidRequest)
                    {
                        // Validation errors use the same code 40001 as parse failures. The
                        // response text, taken from ErrorsInRequest, is the only thing that tells
                        // them apart.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objSessionValidationResult.ErrorsInRequest;
                        return returnString;
                    }

                    /////////////////////////////////////////////////////////

                    TransactionManager.MessageBuilder.SessionRequestToHost objSessionReqToHost = new TransactionManager.MessageBuilder.SessionRequestToHost();
                    // Merchant, store and terminal come from the top level of the session request,
                    // not from an ECOMMInfo block as in most other branches.
                    objSessionReqToHost.MerchantIdentifier = objSessionReq.MerchantIdentifier;
                    objSessionReqToHost.StoreId = objSessionReq.StoreId;
                    objSessionReqToHost.TerminalId = objSessionReq.TerminalId;
                    // The host transaction type for a session request is fixed at "125", whatever
                    // the POS sends.
                    objSessionReqToHost.Transaction_Type = "125";
                    // An empty URLType defaults to "1".
                    if (string.IsNullOrEmpty(objSessionReq.URLType))
                        objSessionReqToHost.URLType = "1";
                    else
                        objSessionReqToHost.URLType = objSessionReq.URLType;
                    // DomainId and TemplateId are copied as given. If they are absent they stay
                    // null in the host object.
                    objSessionReqToHost.DomainId = objSessionReq.DomainId;
                    objSessionReqToHost.TemplateId = objSessionReq.TemplateId;
                    // Date and time come from the local clock at build time, not from the POS
                    // request. "HH" is the 24-hour hour, so 14:05:09 is written as "140509".
                    objSessionReqToHost.Transaction_Date = DateTime.Now.ToString("MMddyyyy");
                    objSessionReqToHost.Transaction_Time = DateTime.Now.ToString("HHmmss");
                    // CORPORATE_ID is converted to a string here, while API_VERSION on the next
                    // line is assigned directly.
                    objSessionReqToHost.Corporate_ID = ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID.ToString();
                    objSessionReqToHost.API_Version = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                    // Card details go across unchanged. TokenType becomes the host's
                    // SUB_SEQUENT_TRANSACTION_TYPE, which the transaction branch fills instead
                    // through a type lookup.
                    objSessionReqToHost.Card_Type = objSessionReq.CardType;
                    objSessionReqToHost.Card_Number = objSessionReq.CardNumber;
                    objSessionReqToHost.Card_Identifier = objSessionReq.CardIdentifier;
                    objSessionReqToHost.SUB_SEQUENT_TRANSACTION_TYPE = objSessionReq.TokenType;
                    // An empty language indicator defaults to "00".
                    objSessionReqToHost.Language_Indicator = string.IsNullOrEmpty(objSessionReq.LanguageIndicator) ? "00" : objSessionReq.LanguageIndicator;

                    //ECOMM FingerPrint Info
                    if (objSessionReq.ECOMMFingerPrintInfo != null)
                    {
                        // The null check above guards the whole block. Without a fingerprint
                        // block, none of these host fields is assigned and each keeps the default
                        // of a new SessionRequestToHost.
                        objSessionReqToHost.CUSTOMER_IP_ADDRESS = objSessionReq.ECOMMFingerPrintInfo.IPAddress;
                        objSessionReqToHost.DEVICE_OS = objSessionReq.ECOMMFingerPrintInfo.DeviceOS;
                        objSessionReqToHost.DEVICE_TYPE = objSessionReq.ECOMMFingerPrintInfo.DeviceType;
                        objSessionReqToHost.BROWSER_DETAIL = objSessionReq.ECOMMFingerPrintInfo.BrowserDetails;
                        objSessionReqToHost.DEVICE_SCREEN_RESOLUTION = objSessionReq.ECOMMFingerPrintInfo.DeviceScreenResolution;
                        objSessionReqToHost.REFERRAL_URL = objSessionReq.ECOMMFingerPrintInfo.ReferralURL;
                        objSessionReqToHost.BROWSER_COUNTRY = objSessionReq.ECOMMFingerPrintInfo.CountryCode;
                        objSessionReqToHost.BROWSER_STATE = objSessionReq.ECOMMFingerPrintInfo.StateName;
                        objSessionReqToHost.BROWSER_CITY = objSessionReq.ECOMMFingerPrintInfo.City;
                        objSessionReqToHost.BROWSER_LANGUAGE = objSessionReq.ECOMMFingerPrintInfo.BrowserLanguage;
                        objSessionReqToHost.MERCHANT_WEBSITE_SESSION_ID = objSessionReq.ECOMMFingerPrintInfo.WebsiteSessionID;

                        //VNEXUS UPDATES
                        objSessionReqToHost.NETWORK_TYPE = objSessionReq.ECOMMFingerPrintInfo.NetworkType;
                        // The network fields belong to the same guarded block, so they are sent
                        // only when a fingerprint block exists.
                        objSessionReqToHost.NETWORK_SUB_TYPE = objSessionReq.ECOMMFingerPrintInfo.NetworkSubType;
                        objSessionReqToHost.NETWORK_DOWNLOAD_SPEED = objSessionReq.ECOMMFingerPrintInfo.NetworkDownloadSpeed;
                        objSessionReqToHost.NETWORK_MAX_DOWNLOAD_SPEED = objSessionReq.ECOMMFingerPrintInfo.NetworkMaxDownloadSpeed;
                    }


                    //WebSDK only request paramters
                    objSessionReqToHost.CardTypeSupport = objSessionReq.CardTypeSupport;
                    // CardTypeSupport and CVVFlag are copied whether or not the fingerprint block
                    // was present.
                    objSessionReqToHost.CVVFlag = objSessionReq.CVVFlag;


                    // The finished host object is serialized once. The result is checked for null
                    // or empty just below.
                    string strSessionJSonRequest = GetJsonRequestFromObject(objSessionReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strSessionJSonRequest built");

                    // If serialization yields nothing, the raw POS request is returned as
                    // ReturnString, and IsConditionalValidRequest stays true.
                    if (string.IsNullOrEmpty(strSessionJSonRequest))
                    {
                        // The fallback still reports the request as valid. The caller receives the
                        // request text instead of host JSON and cannot tell the difference from
                        // the validity flag.
                        returnString.ReturnString = strPOSRequest;
                        returnString.TerminalID = objSessionReqToHost.TerminalId;
                        return returnString;
                    }

                    // On success ReturnString holds the host JSON and TerminalID comes from the
                    // session request's own TerminalId, with no fallback to configuration.
                    returnString.ReturnString = strSessionJSonRequest;
                    returnString.TerminalID = objSessionReqToHost.TerminalId;

                    return returnString;
                }


                // For transaction requests, the processing order is: parse, validate the rule set,
                // apply the POS-mode checks, possibly fetch a token from the host, check the
                // processor token, map, then build the primary, secondary and reversal strings.
                if (strPosReq.Contains("TRANSREQUEST"))
                {
                    // THREAD_ID prefixes log lines so interleaved requests can be told apart.
                    log.Info(THREAD_ID + "Building Host Request");

                    /*       START TransactionRequest Parsing           */
                    APITransDetails.TransRequest objTransReq = new APITransDetails.TransRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // The root name "TransRequest" is passed in original case, and
                            // strPOSRequest is replaced with the reformatted text, as in the
                            // session branch.
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "TransRequest");
                            // This branch deserializes through GlobalVar.DeSerializeJson with the
                            // target type. The session branch calls JsonConvert directly.
                            object dWrkObj = ServiceManager.UtilityManager.GlobalVar.DeSerializeJson(strPOSRequest, typeof(APITransDetails.TransRequest), true);
                            objTransReq = (APITransDetails.TransRequest)dWrkObj;
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            // Unlike the session branch, this catch logs the exception message
                            // before returning the parse failure.
                            log.Info(THREAD_ID + "Error while Request parsing in Get_ISO_JSON_Request : " + ex.Message);
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // isBackward is an instance field that this method only ever sets to true.
                        // It is set for XML requests in POS mode 21 without FLEETDATA, or for any
                        // request carrying TRACKDATADETAILS. Once set, it stays set for later
                        // requests handled by the same instance, and it selects the backward
                        // mapping further down.
                        if ((ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21 && !strPosReq.Contains("FLEETDATA")) || strPosReq.Contains("TRACKDATADETAILS"))
                        {
                            isBackward = true;
                        }
                        returnString.flgIsJsonRequest = false;
                        try
                        {
                            // The XML path has its own catch here, so an XML parse failure gets
                            // the same response as a JSON one without going through the outer
                            // catch.
                            deserializer = new XmlSerializer(typeof(APITransDetails.TransRequest));
                            object dWrkObj = deserializer.Deserialize(new StringReader(strPOSRequest));
                            objTransReq = (APITransDetails.TransRequest)dWrkObj;
                        }
                        catch (Exception ex)
                        {
                            log.Info(THREAD_ID + "Error while Request parsing in Get_ISO_JSON_Request : " + ex.Message);
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    // By this point the request is known to have parsed. isBackward may already
                    // have been set for XML input.
                    log.Info("Processing Spec version validations for Trans request");
                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////

                    object objTransReqRuleSet = RULE_SET.Clone<APITransDetails.TransRequest>(RULE_SET.TransRequest);
                    // As in the session branch, the version is recorded before validation decides
                    // anything.
                    returnString.strADSDKSpecVer = objTransReq.ADSDKSpecVer;
                    objTransReqRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objTransReq.ADSDKSpecVer, objTransReqRuleSet);

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objTransValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();
                    // TransRequest is checked against its own cloned rule set.
                    objTransValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objTransReq, objTransReqRuleSet, true);

                    if (!objTransValidationResult.IsValidRequest)
                    {
                        // The early return skips the token and mapping steps, so a rejected
                        // request never reaches the host.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objTransValidationResult.ErrorsInRequest;
                        return returnString;
                    }
                    /////////////////////////////////////////////////////////

                    log.Info(THREAD_ID + "Processing with Transaction Type received from POS : " + objTransReq.TransactionType);

                    //Send negative response for Last 4 IDTech/manual entry validation
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 5 && objTransReq.TransactionType != "20" && string.IsNullOrEmpty(objTransReq.CardNumber))
                    {
                        // This check runs after the rule set has passed, so a request can satisfy
                        // the rules and still be rejected here. Type "20" is exempt, and in POS
                        // mode 5 any other type needs a CardNumber.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = "Mandatory data not entered for CardNumber";
                        return returnString;
                    }


                    // The token lookup below is skipped entirely in POS modes 21 and 5, and for
                    // transaction types "81" and "116".
                    if (!(ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21 || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 5) && objTransReq.TransactionType != "81" && objTransReq.TransactionType != "116")
                    {
                        // Validate for pre-auth and sale
                        if ((objTransReq.TransactionType == "06" && string.IsNullOrEmpty(objTransReq.ECOMMInfo.OneOrderToken) == true && string.IsNullOrEmpty(objTransReq.ECOMMInfo.OneTimeToken) == true && string.IsNullOrEmpty(objTransReq.ProcessorToken) == true)
                            || (objTransReq.TransactionType == "04" && objTransReq.WalletIdentifier == ServiceManager.UtilityManager.WALLET_IDENTIFIER.PayPal_Wallet_Identifier && !string.IsNullOrEmpty(objTransReq.ProcessorToken))) //don't change this belongs to ecomm PPC Checkin
                        {
                            // An order token together with an original ticket or transaction
                            // identifier needs no new token, so the request continues unchanged.
                            if (!string.IsNullOrEmpty(objTransReq.ECOMMInfo.OneOrderToken) && (!string.IsNullOrEmpty(objTransReq.OrigGaldeNoTicketNum) || !string.IsNullOrEmpty(objTransReq.OrigTransactionIdentifier)))
                            {
                                // The request goes on to mapping with its OneOrderToken unchanged,
                                // and no token call is made.
                                log.Debug(THREAD_ID + "GOT OTT AND TRANSACTION IDENTIFIER OR GALDENO TICKET NUMBER FOR POST AUTH - DO NOTHING");
                            }
                            //CI base Void and refund request received - do nothing
                            else if ((objTransReq.TransactionType == "06" || objTransReq.TransactionType == "02") && (string.IsNullOrEmpty(objTransReq.ECOMMInfo.CardIdentifier) == true && string.IsNullOrEmpty(objTransReq.ProcessorToken)) && (!string.IsNullOrEmpty(objTransReq.OrigGaldeNoTicketNum) || !string.IsNullOrEmpty(objTransReq.OrigTransactionIdentifier)))
                            {
                                // The request continues to mapping without a token call. The
                                // original ticket or transaction identifier is what identifies the
                                // earlier transaction.
                                log.Info(THREAD_ID + "VOID/REFUND REQUEST WITH TRANSACTION IDENTIFIER OR TICKCET NUMBER RECEIVED - DO NOTHING");
                            }
                            else if ((objTransReq.TransactionType == "04" && (!string.IsNullOrEmpty(objTransReq.ECOMMInfo.CardIdentifier) || !string.IsNullOrEmpty(objTransReq.CRMToken))) || (objTransReq.TransactionType == "05" && (!string.IsNullOrEmpty(objTransReq.ECOMMInfo.CardIdentifier) || !string.IsNullOrEmpty(objTransReq.CRMToken)) && (!string.IsNullOrEmpty(objTransReq.OrigGaldeNoTicketNum) || !string.IsNullOrEmpty(objTransReq.OrigTransactionIdentifier))) || ((objTransReq.TransactionType == "01" || objTransReq.TransactionType == "02") && (!string.IsNullOrEmpty(objTransReq.ECOMMInfo.CardIdentifier) || !string.IsNullOrEmpty(objTransReq.CRMToken))) || (objTransReq.TransactionType == "04" && objTransReq.WalletIdentifier == ServiceManager.UtilityManager.WALLET_IDENTIFIER.PayPal_Wallet_Identifier && !string.IsNullOrEmpty(objTransReq.ProcessorToken)) //don't change this belongs to ecomm PPC Checkin
                                || ((objTransReq.TransactionType == "40") && ((objTransReq.SubTransType == "01") || (objTransReq.SubTransType == "04")))) //AVS & CVV transaction
                            {
                                // From here on a token is fetched from the host for the accepted
                                // combinations, and mapping waits until the token has been written
                                // back into the request.
                                log.Debug(THREAD_ID + "RECEIVED CARD IDENTIFIER AND TRANSACTION IDENTIFIER OR GALDENO TICKET NUMBER FOR POST AUTH - GO FOR GET TOKEN");

                                /*       START GETTOKEN         */
                                APIGetDetails.GetCardBINRequest objGetCardBINReq = new APIGetDetails.GetCardBINRequest();
                                // ECOMMInfo is created explicitly, because the new
                                // GetCardBINRequest's fields are assigned through it below.
                                objGetCardBINReq.ECOMMInfo = new APIGetDetails.ECOMMInfo();

                                // Identity and card fields are read from objTransReq.ECOMMInfo,
                                // which the entry test above already assumed was present.
                                objGetCardBINReq.ECOMMInfo.MerchantIdentifier = objTransReq.ECOMMInfo.MerchantIdentifier;
                                objGetCardBINReq.ECOMMInfo.StoreId = objTransReq.ECOMMInfo.StoreId;
                                objGetCardBINReq.ECOMMInfo.TerminalId = objTransReq.ECOMMInfo.TerminalId;
                                objGetCardBINReq.ECOMMInfo.CardIdentifier = objTransReq.ECOMMInfo.CardIdentifier;
                                objGetCardBINReq.ECOMMInfo.CardExpiry = objTransReq.ECOMMInfo.CardExpiry;
                                // Cvv takes precedence over CVV, and only one of the two is
                                // copied.
                                if (!string.IsNullOrEmpty(objTransReq.ECOMMInfo.Cvv))
                                    objGetCardBINReq.ECOMMInfo.Cvv = objTransReq.ECOMMInfo.Cvv;
                                else if (!string.IsNullOrEmpty(objTransReq.ECOMMInfo.CVV))
                                    objGetCardBINReq.ECOMMInfo.CVV = objTransReq.ECOMMInfo.CVV;

                                // CRMToken is carried as MerchantToken. The MERCHANT_TOKEN tested
                                // below is read from the object the mapper returns, not from this
                                // field.
                                objGetCardBINReq.ECOMMInfo.MerchantToken = objTransReq.CRMToken;

                                //Map to Host Parameter sdk.
                                TransactionManager.MessageBuilder.GetCardBINToHost objGetCardBINReqToHost = new TransactionManager.MessageBuilder.GetCardBINToHost();
                                // The mapper returns its own object, which replaces the empty
                                // instance created on the line above.
                                objGetCardBINReqToHost = MapGetCardBINRequestFromPOSToHostObject(objGetCardBINReq, inThreadID);

                                //onetime token
                                if (objTransReq.TransactionType == "02" && string.IsNullOrEmpty(objTransReq.OrigGaldeNoTicketNum) && string.IsNullOrEmpty(objTransReq.OrigTransactionIdentifier))
                                {
                                    // The branches are tested in order. Type "02" with neither
                                    // original ticket nor transaction identifier gets "1" here.
                                    // Type "02" with either reference falls to the next branch and
                                    // gets "3". Swapping these two would give every "02" the value
                                    // "3".
                                    objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN = "1";
                                }
                                //onetime order
                                else if ((objTransReq.TransactionType == "05" || objTransReq.TransactionType == "02") || objTransReq.TransactionType == "06")
                                {
                                    // Types "05" and "06" always get "3", and so does type "02"
                                    // when it has an original reference.
                                    objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN = "3";
                                }
                                else if (objTransReq.TransactionType == "04" || objTransReq.TransactionType == "01")
                                {
                                    // Types "04" and "01" ask for return type "1", whatever
                                    // references they carry.
                                    objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN = "1";
                                }
                                else if (objTransReq.TransactionType == "40")
                                {
                                    // Type "40" also asks for "1". Any other type keeps the value
                                    // the mapper set.
                                    objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN = "1";
                                }

                                // This is a first value. The type-"40" block further down
                                // overwrites it for sub-types "01" and "04".
                                objGetCardBINReqToHost.SUB_SEQUENT_TRANSACTION_TYPE = ServiceManager.UtilityManager.HOST_TRANSACTION_TYPE.GetHostTransactionType(objTransReq.TransactionType);

                                //Adding logic for GET_TOKEN_TYPE_IN_RETURN and SUB_SEQUENT_TRANSACTION_TYPE value change
                                if (!string.IsNullOrEmpty(objGetCardBINReqToHost.MERCHANT_TOKEN))
                                {
                                    // The four matrix blocks run in order, and each later one
                                    // overwrites the earlier ones. With both MERCHANT_TOKEN and
                                    // CARD_IDENTIFIER set, INPUT_MATRIX ends as "0100". A PayPal
                                    // processor token then sets "0001", and type "40" ends with
                                    // "0010".
                                    objGetCardBINReqToHost.INPUT_MATRIX = "0010";
                                    if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "1")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000010";
                                    else if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "3")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000001";
                                }
                                // OUTPUT_MATRIX changes only for return types "1" and "3". Any
                                // other value keeps whatever OUTPUT_MATRIX already held.
                                if (!string.IsNullOrEmpty(objGetCardBINReqToHost.CARD_IDENTIFIER))
                                {
                                    // This overwrites the merchant-token matrix whenever a card
                                    // identifier is present too.
                                    objGetCardBINReqToHost.INPUT_MATRIX = "0100";
                                    if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "1")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000010";
                                    else if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "3")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000001";
                                }

                                // This is the same PayPal test that let the request into the token
                                // branch, so such requests always end with the processor-token
                                // matrix unless they are type "40".
                                if (objTransReq.TransactionType == "04" && objTransReq.WalletIdentifier == ServiceManager.UtilityManager.WALLET_IDENTIFIER.PayPal_Wallet_Identifier && !string.IsNullOrEmpty(objTransReq.ProcessorToken))
                                {
                                    // The processor token goes into the field as it is named on
                                    // the host object.
                                    objGetCardBINReqToHost.Proessor_token_Get_session_token = objTransReq.ProcessorToken;
                                    objGetCardBINReqToHost.INPUT_MATRIX = "0001";
                                    if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "1")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000010";
                                    else if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "3")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000001";
                                }

                                //condition for avs and cvv transaction
                                if (objTransReq.TransactionType == "40"
                                    && ((objTransReq.SubTransType == "01") || (objTransReq.SubTransType == "04")))
                                {
                                    // For AVS/CVV checks, the card identifier is sent as
                                    // MERCHANT_TOKEN and CARD_IDENTIFIER is cleared. This keeps
                                    // the host fields consistent with INPUT_MATRIX "0010".
                                    objGetCardBINReqToHost.INPUT_MATRIX = "0010";
                                    if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "1")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000010";
                                    else if (objGetCardBINReqToHost.GET_TOKEN_TYPE_IN_RETURN == "3")
                                        objGetCardBINReqToHost.OUTPUT_MATRIX = "000001";

                                    // This overwrites any MERCHANT_TOKEN the mapper took from
                                    // CRMToken.
                                    objGetCardBINReqToHost.MERCHANT_TOKEN = objTransReq.ECOMMInfo.CardIdentifier;
                                    objGetCardBINReqToHost.CARD_IDENTIFIER = string.Empty;
                                    if (objTransReq.SubTransType == "01")
                                    {
                                        // Sub-type "01" maps to "1" and "04" to "3", replacing the
                                        // value from GetHostTransactionType. The entry test admits
                                        // no other sub-types for type "40".
                                        objGetCardBINReqToHost.SUB_SEQUENT_TRANSACTION_TYPE = "1";
                                    }
                                    else if (objTransReq.SubTransType == "04")
                                    {
                                        objGetCardBINReqToHost.SUB_SEQUENT_TRANSACTION_TYPE = "3";
                                    }
                                }
                                else
                                {
                                    // Only the non-"40" paths send the original transaction
                                    // identifier and ticket number.
                                    objGetCardBINReqToHost.TRANSACTION_IDENTIFIER = objTransReq.OrigTransactionIdentifier;
                                    // Empty references are copied too, and they overwrite whatever
                                    // the mapper put in these fields.
                                    objGetCardBINReqToHost.GALDENO_TICKET_NUMBER = objTransReq.OrigGaldeNoTicketNum;
                                }

                                ////////////////////////////////////////////
                                /// Host Communication for Get Token
                                ////////////////////////////////////////////                               

                                ServiceManager.ResponseHandler.HostRequest hostRequest = new ServiceManager.ResponseHandler.HostRequest();
                                // These are declared outside the loop so the values from the last
                                // attempt are still available after it ends, above all
                                // objGetTokenHostResponse.
                                string strCallStartDate;
                                string strGetTokenJSonRequest;
                                string strGetTokenJSonRequestInternal;
                                string strResponseFromHost;
                                HostResponse objGetTokenHostResponse;
                                // This loop retries on decryption failure ("10394" or "394"), and
                                // the counter is an instance field. Suppose every reply fails. The
                                // first failure sets the counter to 1 and runs a key exchange
                                // before retrying. The second sets it to 2, switches flgUseHex on,
                                // and retries. The third sets it to 3, switches flgUseHex back off
                                // and leaves the loop. The last failing response is then parsed as
                                // usual. Any other response code leaves the loop at once.
                                while (true)
                                {
                                    // The start stamp is refreshed on every attempt, so each retry
                                    // is built with a fresh time.
                                    strCallStartDate = System.DateTime.Now.ToString("MMddyyyyhhmmss");
                                    // The request is serialized again on every attempt from the
                                    // same object, so it is the same payload each time and only
                                    // the wrapping changes.
                                    strGetTokenJSonRequest = GetJsonRequestFromObject(objGetCardBINReqToHost, inThreadID);
                                    log.Debug(THREAD_ID + "GET TOKEN REQUEST built");

                                    // GlobalVar.strAESKEY is read again on each attempt, so a
                                    // retry uses whatever key is stored at that moment. The
                                    // request's own terminal id goes into the wrapper.
                                    hostRequest = GetHostRequestWithPayload(strGetTokenJSonRequest, ServiceManager.UtilityManager.GlobalVar.strAESKEY, strCallStartDate, objTransReq.ECOMMInfo.TerminalId, inThreadID);
                                    // The payload is wrapped in a HostRequest and serialized
                                    // again. Thread id 1 is passed here instead of inThreadID.
                                    strGetTokenJSonRequest = GetJsonRequestFromObject(hostRequest, 1);

                                    // The log holds the wrapped request, not the serialized
                                    // payload built just before it.
                                    log.Debug(THREAD_ID + "Get Token internal request : " + strGetTokenJSonRequest);

                                    // The same wrapped string is passed as both request arguments
                                    // to DoHostCommunication.
                                    strGetTokenJSonRequestInternal = strGetTokenJSonRequest;

                                    // The two empty strings go in the remaining positions. The
                                    // reply text is then checked for status prefixes before any
                                    // parsing.
                                    strResponseFromHost = DoHostCommunication(strGetTokenJSonRequestInternal, strGetTokenJSonRequest, string.Empty, string.Empty, inThreadID);

                                    // Host replies are checked for a status prefix followed by
                                    // ASCII 28 (file separator). "01" is treated as a
                                    // communication error (40002). "02" and "03" are treated as a
                                    // host timeout (40018). Both end the request before any
                                    // response parsing.
                                    if (strResponseFromHost.Contains("01" + ((char)28)))
                                    {
                                        // A communication error ends the request at once, with no
                                        // retry and no counter reset.
                                        log.Info(THREAD_ID + "Communication Error while getting token");
                                        returnString.IsConditionalValidRequest = false;
                                        returnString.ConditionalValidationFailResponseCodeToSend = "40002";
                                        returnString.ConditionalValidationFailResponseToSend = "COMMUNICATION ERROR";
                                        return returnString;
                                    }
                                    else if (strResponseFromHost.Contains("02" + ((char)28) + "") || strResponseFromHost.Contains("03" + ((char)28)))
                                    {
                                        // Either timeout prefix gives the same 40018 result. The
                                        // empty string added in the first test does not change the
                                        // text being searched for.
                                        log.Info(THREAD_ID + "Host timeout while getting token");
                                        returnString.IsConditionalValidRequest = false;
                                        returnString.ConditionalValidationFailResponseCodeToSend = "40018";
                                        returnString.ConditionalValidationFailResponseToSend = "HOST TRANSACTION TIMEOUT";
                                        return returnString;
                                    }

                                    //Response for Get Token
                                    objGetTokenHostResponse = GetHostResponseObjectFromResponse(strResponseFromHost, ServiceManager.UtilityManager.GlobalVar.strAESKEY, inThreadID);

                                    // Both forms of the decryption-failure code count as a
                                    // failure. Every other code ends the loop and is parsed
                                    // normally.
                                    if (objGetTokenHostResponse.responseCode == "10394" || objGetTokenHostResponse.responseCode == "394")
                                    {
                                        // The counter is an instance field, so it keeps counting
                                        // across calls on this instance until the line after the
                                        // loop resets it.
                                        INT_HOST_DEC_FAILED_COUNTER++;
                                        log.Info(THREAD_ID + "HOSTDECFAILED received from host for getting token internally, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                        // Only the first failure runs a key exchange. The loop
                                        // then repeats without an explicit continue.
                                        if (INT_HOST_DEC_FAILED_COUNTER < 2)
                                        {
                                            log.Info(THREAD_ID + "Going for key exchange for getting token internally, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                            // The empty second argument is passed as given. When
                                            // the exchange returns, the while loop starts a new
                                            // attempt.
                                            DoKeyExchangeForADSDK(inThreadID, "");
                                        }
                                        else
                                        {
                                            log.Info(THREAD_ID + "Maximum attempts exceeded for getting token internally, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                            // When the hex attempt also fails, flgUseHex is
                                            // switched back off before breaking, so the next
                                            // request starts in its normal encoding.
                                            if (flgUseHex == true)
                                            {
                                                flgUseHex = false;
                                                log.Info(THREAD_ID + "Hex also received HOSTDECFAILED... Sending response back");
                                                break;
                                            }
                                            else
                                            {
                                                log.Info(THREAD_ID + "Going with Hex for getting token internally");
                                                // flgUseHex is an instance field, so it stays on
                                                // while the retry is built, and the counter stays at
                                                // 2 for that attempt.
                                                flgUseHex = true;
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                        break;
                                }
                                // The counter is cleared only after the loop exits. The early
                                // communication and timeout returns leave it at its current value.
                                INT_HOST_DEC_FAILED_COUNTER = 0;

                                // The response to parse is taken from the last attempt. After
                                // repeated decryption failures this is the failing response.
                                TransactionManager.MessageBuilder.ClGaldeNoResponse objClGaldeNoResponseForGetToken = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                                TransactionManager.MessageBuilder.ClXMLRespMsgBuilder objClXMLRespMsgBuilder = new TransactionManager.MessageBuilder.ClXMLRespMsgBuilder();
                                // ParseResponse reads the inner response text of the host response
                                // object and exposes ResponseCode, TransactionToken and
                                // AuthorizationResponseText.
                                objClGaldeNoResponseForGetToken = objClXMLRespMsgBuilder.ParseResponse(objGetTokenHostResponse.response);

                                //Check the response and forward request / create negative request.
                                if (objClGaldeNoResponseForGetToken.ResponseCode == "00000")
                                {
                                    if (string.IsNullOrEmpty(objClGaldeNoResponseForGetToken.TransactionToken))
                                    {
                                        log.Info(THREAD_ID + "RESPONSE FOR GET TOKEN : " + objClGaldeNoResponseForGetToken.ResponseCode);
                                        log.Info(THREAD_ID + "DO NOT RECEIVE TOKEN - SENDING DECLINED RESPONSE");
                                        // A success code without a token is still a failure, and
                                        // the caller receives code "00000" with
                                        // IsConditionalValidRequest false.
                                        returnString.IsConditionalValidRequest = false;
                                        returnString.ConditionalValidationFailResponseCodeToSend = objClGaldeNoResponseForGetToken.ResponseCode;
                                        returnString.ConditionalValidationFailResponseToSend = objClGaldeNoResponseForGetToken.AuthorizationResponseText;
                                        return returnString;
                                    }
                                    else
                                    {
                                        // The token is written back into the request, so the
                                        // mapper further down picks it up without any extra
                                        // parameter.
                                        log.Info(THREAD_ID + "RECEIVED TOKEN - CONTINUE WITH SAME");
                                        // The token is written back according to the same type
                                        // mapping used for GET_TOKEN_TYPE_IN_RETURN. Later mapping
                                        // reads it from ECOMMInfo.
                                        if (objTransReq.TransactionType == "02" && string.IsNullOrEmpty(objTransReq.OrigGaldeNoTicketNum) && string.IsNullOrEmpty(objTransReq.OrigTransactionIdentifier))
                                            objTransReq.ECOMMInfo.OneTimeToken = objClGaldeNoResponseForGetToken.TransactionToken;
                                        else if ((objTransReq.TransactionType == "05" || objTransReq.TransactionType == "02") || objTransReq.TransactionType == "06")
                                            objTransReq.ECOMMInfo.OneOrderToken = objClGaldeNoResponseForGetToken.TransactionToken;
                                        else if (objTransReq.TransactionType == "04" || objTransReq.TransactionType == "01")
                                            objTransReq.ECOMMInfo.OneTimeToken = objClGaldeNoResponseForGetToken.TransactionToken;
                                        else if (objTransReq.TransactionType == "40")
                                            objTransReq.ECOMMInfo.OneTimeToken = objClGaldeNoResponseForGetToken.TransactionToken;
                                    }
                                }
                                else //Response other than 0
                                {
                                    // The host's code and text become the failure response as they
                                    // are, so no local code such as 40001 is used here.
                                    log.Info(THREAD_ID + "RESPONSE FOR GET TOKEN : " + objClGaldeNoResponseForGetToken.ResponseCode);
                                    returnString.IsConditionalValidRequest = false;
                                    returnString.ConditionalValidationFailResponseCodeToSend = objClGaldeNoResponseForGetToken.ResponseCode;
                                    returnString.ConditionalValidationFailResponseToSend = objClGaldeNoResponseForGetToken.AuthorizationResponseText;
                                    return returnString;
                                }
                                /*       END GETTOKEN         */
                            }


                            else
                            {
                                // The try block only guards the diagnostic logging. The failure
                                // response below is sent whether or not the logging throws.
                                try
                                {
                                    // The messages report only whether each field is present,
                                    // never its value.
                                    log.Info(THREAD_ID + "NOT RECEIVED SUFFICIENT PARAMETERS FOR CI BASED TRANSACTION - NEED TO SEND FAILURE RESPONSE");
                                    log.Info(THREAD_ID + "PreAuth    :- " + objTransReq.TransactionType);
                                    log.Info(THREAD_ID + ((Convert.ToString(objTransReq.ECOMMInfo.CardIdentifier) == string.Empty) ? "CardIdentifier is not present" : "CardIdentifier is present"));
                                    log.Info(THREAD_ID + ((Convert.ToString(objTransReq.CRMToken) == string.Empty) ? "CRMToken is not present" : "CRMToken is present"));
                                    log.Info(THREAD_ID + ((Convert.ToString(objTransReq.OrigGaldeNoTicketNum) == string.Empty) ? "Orignal Telbedor Pay TicketNum is not present" : "Orignal Telbedor Pay TicketNum is present"));
                                    log.Info(THREAD_ID + ((Convert.ToString(objTransReq.OrigTransactionIdentifier) == string.Empty) ? "Orig Transaction Identifier is Not present" : "Orig Transaction Identifier is present"));
                                    log.Info(THREAD_ID + ((objTransReq.WalletIdentifier == ServiceManager.UtilityManager.WALLET_IDENTIFIER.PayPal_Wallet_Identifier) ? "WalletIdentifier is present" : "WalletIdentifier is not present"));
                                    log.Info(THREAD_ID + ((Convert.ToString(objTransReq.ProcessorToken) == string.Empty) ? "Processor token is not present" : "Processor token is present"));
                                    log.Info(THREAD_ID + ((objTransReq.SubTransType == "01") ? "Sub transaction type is of sale " : "Sub transaction type is not of sale"));
                                    log.Info(THREAD_ID + ((objTransReq.SubTransType == "04") ? "Sub transaction type is of preauth " : "Sub transaction type is not of preauth"));
                                }
                                catch (Exception ex)
                                {
                                    // This logging uses gThreadNo with gintClientNo rather than
                                    // THREAD_ID.
                                    log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + ex.ToString());
                                }

                                // Requests that enter the token branch but match none of the
                                // accepted combinations are rejected with 40001.
                                returnString.IsConditionalValidRequest = false;
                                // This is the same 40001 code used for parse failures, with its
                                // own text.
                                returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                                returnString.ConditionalValidationFailResponseToSend = "Insufficient parameters for processing transaction";
                                return returnString;
                            }
                        }
                    }

                    /////////////////After getting the Token, validating and building the request for Host/////////////////


                    if (!string.IsNullOrEmpty(objTransReq.ProcessorToken) && objTransReq.WalletIdentifier != ServiceManager.UtilityManager.WALLET_IDENTIFIER.PayPal_Wallet_Identifier)
                    {
                        // For a non-PayPal processor token with an original reference, this branch
                        // only logs a line, and the request goes on to mapping.
                        if (!string.IsNullOrEmpty(objTransReq.OrigGaldeNoTicketNum) || !string.IsNullOrEmpty(objTransReq.OrigTransactionIdentifier))
                        {
                            log.Info(THREAD_ID + "RECEIVED SUFFICIENT PARAMETERS FOR PROCESSOR TOKEN BASED TRANSACTION - NEED TO SEND FAILURE RESPONSE");
                        }
                        else if (string.IsNullOrEmpty(objTransReq.CardExpiryDate) || string.IsNullOrEmpty(objTransReq.CardType))
                        {
                            // The try guards only the logging here too. The rejection below always
                            // follows.
                            try
                            {
                                log.Info(THREAD_ID + "NOT RECEIVED SUFFICIENT PARAMETERS FOR PROCESSOR TOKEN BASED TRANSACTION - NEED TO SEND FAILURE RESPONSE");
                                log.Info(THREAD_ID + ((Convert.ToString(objTransReq.CardExpiryDate) == string.Empty) ? "CardExpiryDate is not present" : "CardExpiryDate is present"));
                                log.Info(THREAD_ID + ((Convert.ToString(objTransReq.CardType) == string.Empty) ? "CardType is not present" : "CardType is present"));
                            }
                            catch (Exception ex)
                            {
                                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(ServiceManager.UtilityManager.GlobalVar.gintClientNo) + ex.ToString());
                            }
                            // A processor-token request with no original reference must carry both
                            // CardExpiryDate and CardType, or it is rejected with 40001.
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "Insufficient parameters for processing transaction";
                            return returnString;
                        }
                    }

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.TransactionRequestToHost objTransReqToHost = new TransactionManager.MessageBuilder.TransactionRequestToHost();
                    //Change Status - START
                    if (objTransReq.TransactionType == "116")       //Change Status
                    {
                        // Change-status requests are built field by field, bypassing
                        // MapTransRequestFromPOSToHostObject. Their token step was skipped earlier
                        // as well.
                        objTransReqToHost.MerchantIdentifier = objTransReq.ECOMMInfo.MerchantIdentifier;
                        objTransReqToHost.StoreID = objTransReq.ECOMMInfo.StoreId;
                        objTransReqToHost.Form_Factor_ID = objTransReq.ECOMMInfo.TerminalId;
                        objTransReqToHost.Source_Transaction_ID = objTransReq.ReferenceNumber;
                        // The POS transaction type "116" is sent as it is, with no host type
                        // lookup.
                        objTransReqToHost.Transaction_Type = objTransReq.TransactionType;
                        objTransReqToHost.API_Version = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                        // Date and time come from the request. The session branch uses the local
                        // clock instead.
                        objTransReqToHost.Transaction_Date = objTransReq.TransactionDate;
                        objTransReqToHost.Transaction_Time = objTransReq.TransactionTime;
                        // GetSequence is keyed by Form_Factor_ID, which was just set to the
                        // request's ECOMMInfo.TerminalId.
                        objTransReqToHost.Transaction_Sequence_Number = GetSequence(objTransReqToHost.Form_Factor_ID);
                    }
                    else
                    //Change Status - END
                    if (isBackward == true)
                    {
                        // The three-argument overload is used only when isBackward is set. Because
                        // that field never resets, a later JSON request on the same instance also
                        // takes this path.
                        objTransReqToHost = MapTransRequestFromPOSToHostObject(objTransReq, inThreadID, isBackward);
                    }
                    else
                    {
                        // The default mapping runs first, and the CRM cell-number rule below
                        // applies only on this path.
                        objTransReqToHost = MapTransRequestFromPOSToHostObject(objTransReq, inThreadID);
                        // When a CRM token is present the host needs a customer cell number. The
                        // billing mobile number is used if given, otherwise the fixed
                        // "5550100100".
                        if (!string.IsNullOrEmpty(objTransReq.CRMToken))
                        {
                            // The null check on BillingAddress comes first, so a request without
                            // billing details gets the fixed number instead of throwing.
                            if (objTransReq.BillingAddress != null && !string.IsNullOrEmpty(objTransReq.BillingAddress.BillingMobileNumber))
                                objTransReqToHost.CUSTOMER_CELL_NUMBER = objTransReq.BillingAddress.BillingMobileNumber;
                            else
                                objTransReqToHost.CUSTOMER_CELL_NUMBER = "5550100100";
                        }
                    }
                    // The result reports the host transaction type from the mapped object, which
                    // can differ from the POS type.
                    returnString.strTransactionType = objTransReqToHost.Transaction_Type;
                    // ProcessingMode is passed through from the POS request unchanged.
                    returnString.strProcessingMode = objTransReq.ProcessingMode;

                    // The primary request is serialized first, while FAILOVER_IDENTIFIER is still
                    // empty.
                    string strTransReqObj = GetJsonRequestFromObject(objTransReqToHost, inThreadID);

                    // The secondary copy is serialized with FAILOVER_IDENTIFIER "1". The field is
                    // then cleared again so that BuildReversal sees the object in its primary
                    // state.
                    objTransReqToHost.FAILOVER_IDENTIFIER = "1";
                    // The secondary copy differs from the primary only in FAILOVER_IDENTIFIER.
                    string strTransReqObjSL = GetJsonRequestFromObject(objTransReqToHost, inThreadID);
                    objTransReqToHost.FAILOVER_IDENTIFIER = string.Empty;

                    // BuildReversal receives both the mapped object, with FAILOVER_IDENTIFIER
                    // cleared again, and the primary JSON string.
                    string strReversalJSONReqObj = BuildReversal(objTransReqToHost, strTransReqObj, inThreadID);

                    //Masking Card Details
                    string strMaskedTransReqObj = strTransReqObj;
                    // Strings are immutable, so masking only affects this log copy.
                    // strTransReqObj, which is returned to the caller, is never masked.
                    strMaskedTransReqObj = ServiceManager.UtilityManager.GlobalVar.MaskingAllChar(strMaskedTransReqObj, "4.4\":\"", ((char)34));
                    strMaskedTransReqObj = ServiceManager.UtilityManager.GlobalVar.MaskingAllChar(strMaskedTransReqObj, "4.16\":\"", ((char)34));
                    strMaskedTransReqObj = ServiceManager.UtilityManager.GlobalVar.MaskingAllChar(strMaskedTransReqObj, "4.17\":\"", ((char)34));
                    strMaskedTransReqObj = ServiceManager.UtilityManager.GlobalVar.MaskingAllChar(strMaskedTransReqObj, "8.1\":\"", ((char)34));

                    // Only the masked copy is logged, at debug level.
                    log.Debug(THREAD_ID + "TransJSonRequest : " + strMaskedTransReqObj);

                    // Serialization is checked only after the reversal and secondary copies have
                    // been built from the same object.
                    if (string.IsNullOrEmpty(strTransReqObj))
                    {
                        // This fallback reads ECOMMInfo.TerminalId without the null check used on
                        // the success path below.
                        returnString.ReturnString = strPOSRequest;
                        returnString.TerminalID = objTransReq.ECOMMInfo.TerminalId;
                        return returnString;
                    }

                    // On success the primary, reversal and secondary strings are all handed to the
                    // caller.
                    returnString.ReturnString = strTransReqObj;
                    returnString.ReversalRequestForTransRequest = strReversalJSONReqObj;
                    returnString.SecondaryRequestFortransRequest = strTransReqObjSL;

                    // The terminal id falls back to the configured TERMINAL_ID when ECOMMInfo or
                    // its TerminalId is missing.
                    if (objTransReq.ECOMMInfo == null)
                    {
                        // Configuration supplies the terminal when ECOMMInfo is missing.
                        returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                    }
                    else
                    {
                        // An empty TerminalId falls back the same way as a missing ECOMMInfo.
                        if (string.IsNullOrEmpty(objTransReq.ECOMMInfo.TerminalId))
                            returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                        else
                            returnString.TerminalID = objTransReq.ECOMMInfo.TerminalId;
                    }
                    return returnString;
                }

                // The GetCardBIN branch can answer locally in POS mode 21. Otherwise it builds a
                // host request.
                if (strPosReq.Contains("GETCARDBINREQUEST"))
                {
                    APIGetDetails.GetCardBINRequest objGetCardBINReq = new APIGetDetails.GetCardBINRequest();
                    // In JSON mode this tag check on the uppercased text finds nothing, so only
                    // XML requests can set isBackward here.
                    if (strPosReq.Contains("<TRACKDATADETAILS>"))
                    {
                        // This marks the returned result, not the instance field isBackward, so it
                        // affects only this call.
                        returnString.isBackward = true;
                    }
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {

                        try
                        {
                            // The root name "GetCardBINRequest" is given in original case for
                            // reformatting.
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "GetCardBINRequest");
                            // A malformed body throws, and the catch below turns that into a parse
                            // failure.
                            objGetCardBINReq = Newtonsoft.Json.JsonConvert.DeserializeObject<APIGetDetails.GetCardBINRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML path here leaves flgIsJsonRequest at the value the new result
                        // object started with.
                        deserializer = new XmlSerializer(typeof(APIGetDetails.GetCardBINRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objGetCardBINReq = (APIGetDetails.GetCardBINRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////

                    log.Info("Processing Spec version validations for GetCardBinrequest");
                    // The shared GetCardBINRequest rules are cloned, so the version adjustment
                    // stays with this call.
                    object objGetCardBINReqRuleSet = RULE_SET.Clone<APIGetDetails.GetCardBINRequest>(RULE_SET.GetCardBINRequest);
                    // The version is recorded before validation, as in the other branches.
                    returnString.strADSDKSpecVer = objGetCardBINReq.ADSDKSpecVer;
                    objGetCardBINReqRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objGetCardBINReq.ADSDKSpecVer, objGetCardBINReqRuleSet);

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objGetCardBINValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();
                    objGetCardBINValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objGetCardBINReq, objGetCardBINReqRuleSet, true);

                    if (!objGetCardBINValidationResult.IsValidRequest)
                    {
                        // Rule failures return 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objGetCardBINValidationResult.ErrorsInRequest;
                        return returnString;
                    }

                    // In POS mode 21 no host request is built. The BIN request is parsed locally,
                    // and a finished response is returned with isGetcardBin set.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == 21)
                    {
                        // isGetcardBin tells the caller that ReturnString already holds a finished
                        // response, not a request for the host.
                        returnString.isGetcardBin = true;
                        GetCardBINResponse binResponse = new GetCardBINResponse();
                        // The overload is chosen from the result's own isBackward, so only an XML
                        // request with track data gets the backward parse.
                        if (returnString.isBackward)
                            binResponse = ParseBinRequest(objGetCardBINReq, returnString.isBackward);
                        else
                            binResponse = ParseBinRequest(objGetCardBINReq);
                        // BuildGenericResponse receives the uppercased request text and the
                        // argument 1. TerminalID stays unset on this path.
                        returnString.ReturnString = objRespMsgBuilder.BuildGenericResponse(binResponse, strPosReq, 1);
                        return returnString;
                    }

                    /////////////////////////////////////////////////////////

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.GetCardBINToHost objGetCardBINReqToHost = new TransactionManager.MessageBuilder.GetCardBINToHost();
                    // In every other POS mode the request goes to the mapper, and its result
                    // replaces the empty instance above.
                    objGetCardBINReqToHost = MapGetCardBINRequestFromPOSToHostObject(objGetCardBINReq, inThreadID);

                    // The serialized host request is logged in full at debug level, unmasked.
                    string strGCBJSonRequest = GetJsonRequestFromObject(objGetCardBINReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strGCBJSonRequest : " + strGCBJSonRequest);

                    if (string.IsNullOrEmpty(strGCBJSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // This fallback reads ECOMMInfo without a null check, unlike the
                        // TerminalID selection below.
                        returnString.TerminalID = objGetCardBINReq.ECOMMInfo.TerminalId;
                        return returnString;
                    }

                    // On success the host JSON is returned, and TerminalID is chosen by the same
                    // fallback used for transactions.
                    returnString.ReturnString = strGCBJSonRequest;

                    if (objGetCardBINReq.ECOMMInfo == null)
                    {
                        // ECOMMInfo absent means the configured terminal is used.
                        returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                    }
                    else
                    {
                        // An empty TerminalId also falls back to configuration.
                        if (string.IsNullOrEmpty(objGetCardBINReq.ECOMMInfo.TerminalId))
                            returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                        else
                            returnString.TerminalID = objGetCardBINReq.ECOMMInfo.TerminalId;
                    }
                    return returnString;
                }

                // Close-transaction requests are parsed, validated and mapped, with no local
                // checks beyond the rule set.
                if (strPosReq.Contains("CLOSETRANSACTIONREQUEST"))
                {
                    TransactionManager.MessageBuilder.APITransDetails.CloseTransactionRequest objCloseTransactionReq = new TransactionManager.MessageBuilder.APITransDetails.CloseTransactionRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "CloseTransactionRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "CloseTransactionRequest");
                            // A malformed body throws, and the catch below returns the parse
                            // failure.
                            objCloseTransactionReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.APITransDetails.CloseTransactionRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML parse has no local catch, so failures go to the outer catch with
                        // the same result.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.APITransDetails.CloseTransactionRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objCloseTransactionReq = (TransactionManager.MessageBuilder.APITransDetails.CloseTransactionRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////

                    log.Info("Processing Spec version validations for CloseTransRequest");
                    // The close rules are cloned from RULE_SET.CloseTransactionRequest before the
                    // version adjustment.
                    object objCloseTransReqRuleSet = RULE_SET.Clone<TransactionManager.MessageBuilder.APITransDetails.CloseTransactionRequest>(RULE_SET.CloseTransactionRequest);
                    // The version is recorded even if validation fails.
                    returnString.strADSDKSpecVer = objCloseTransactionReq.ADSDKSpecVer;
                    objCloseTransReqRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objCloseTransactionReq.ADSDKSpecVer, objCloseTransReqRuleSet);

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objCloseTransValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();
                    objCloseTransValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objCloseTransactionReq, objCloseTransReqRuleSet, true);

                    if (!objCloseTransValidationResult.IsValidRequest)
                    {
                        // A validation failure returns 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objCloseTransValidationResult.ErrorsInRequest;
                        return returnString;
                    }
                    /////////////////////////////////////////////////////////

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.CloseTransactionRequestToHost objCloseTransactionReqToHost = new TransactionManager.MessageBuilder.CloseTransactionRequestToHost();
                    // The mapper builds the whole host object. None of its fields is set in this
                    // method.
                    objCloseTransactionReqToHost = MapCloseTransactionRequestFromPOSToHostObject(objCloseTransactionReq, inThreadID);

                    string strCloseTransactionSonRequest = GetJsonRequestFromObject(objCloseTransactionReqToHost, inThreadID);

                    // The host request is logged in full at debug level.
                    log.Debug(THREAD_ID + "strCloseTransactionSonRequest : " + strCloseTransactionSonRequest);

                    if (string.IsNullOrEmpty(strCloseTransactionSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // This fallback dereferences ECOMMInfo directly.
                        returnString.TerminalID = objCloseTransactionReq.ECOMMInfo.TerminalId;
                        return returnString;
                    }

                    // On success the terminal is chosen by the null-then-empty fallback below.
                    returnString.ReturnString = strCloseTransactionSonRequest;

                    if (objCloseTransactionReq.ECOMMInfo == null)
                    {
                        // ECOMMInfo absent means the configured TERMINAL_ID is used.
                        returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                    }
                    else
                    {
                        // An empty TerminalId in the request also falls back to configuration.
                        if (string.IsNullOrEmpty(objCloseTransactionReq.ECOMMInfo.TerminalId))
                            returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                        else
                            returnString.TerminalID = objCloseTransactionReq.ECOMMInfo.TerminalId;
                    }
                    return returnString;
                }

                // Update-card requests are mapped in place, with fixed device values and no mapper
                // call.
                if (strPosReq.Contains("UPDATECARDREQUEST"))
                {
                    TransactionManager.MessageBuilder.UpdateCardRequest objUpdateCardReq = new TransactionManager.MessageBuilder.UpdateCardRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "UpdateCardRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "UpdateCardRequest");
                            // A malformed body throws, and the catch below returns the parse
                            // failure.
                            objUpdateCardReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.UpdateCardRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML parse has no local catch, so failures go to the outer catch.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.UpdateCardRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objUpdateCardReq = (TransactionManager.MessageBuilder.UpdateCardRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////                    

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objUpdateCardValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();
                    // Update card uses the shared rule set directly, with no clone and no spec
                    // version step. The version is also not copied into strADSDKSpecVer.
                    objUpdateCardValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objUpdateCardReq, TransactionManager.MessageBuilder.RULE_SET.UpdateCardRequest, true);

                    if (!objUpdateCardValidationResult.IsValidRequest)
                    {
                        // A rule-set failure returns 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objUpdateCardValidationResult.ErrorsInRequest;
                        return returnString;
                    }

                    /////////////////////////////////////////////////////////

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.UpdateCardRequestToHost objUpdateCardReqToHost = new TransactionManager.MessageBuilder.UpdateCardRequestToHost();
                    // Identity, expiry and card identifier are the only values taken from the
                    // request. Every other host field below is a constant or comes from
                    // configuration.
                    objUpdateCardReqToHost.MerchantIdentifier = objUpdateCardReq.MerchantIdentifier;
                    objUpdateCardReqToHost.StoreId = objUpdateCardReq.StoreId;
                    objUpdateCardReqToHost.TerminalId = objUpdateCardReq.TerminalId;
                    // CardExpiryDate and CardIdentifier are copied as given. Validation above is
                    // the only check on them.
                    objUpdateCardReqToHost.CardExpiryDate = objUpdateCardReq.CardExpiryDate;
                    objUpdateCardReqToHost.CardIdentifier = objUpdateCardReq.CardIdentifier;

                    // The host transaction type "126" and the other fixed device fields are
                    // constants for every update card request.
                    objUpdateCardReqToHost.SERIAL_NUMBER = "";
                    // Source IP and form factor are fixed here rather than looked up, unlike the
                    // order branch.
                    objUpdateCardReqToHost.SOURCE_IP_ADDRESS = "00.00.00.00";
                    objUpdateCardReqToHost.FORM_FACTOR_CODE = "8";
                    objUpdateCardReqToHost.LANGUAGE_INDICATOR = "00";
                    objUpdateCardReqToHost.SOFTWARE_VERSION = "1.0";
                    objUpdateCardReqToHost.SPEC_VERSION = "1.0";
                    objUpdateCardReqToHost.TIMEZONE = string.Empty;
                    // TRANSACTION_TYPE is set as a literal, not through the host type lookup.
                    objUpdateCardReqToHost.TRANSACTION_TYPE = "126";
                    objUpdateCardReqToHost.ENTRY_DATA_SOURCE = "3";
                    objUpdateCardReqToHost.CARDHOLDERID_CODE = "1";
                    // Only API_VERSION comes from configuration.
                    objUpdateCardReqToHost.API_VERSION = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;


                    // The mapped object is serialized in one pass, with no secondary or reversal
                    // copies.
                    string strUpdateCardJSonRequest = GetJsonRequestFromObject(objUpdateCardReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strUpdateCardJSonRequest : " + strUpdateCardJSonRequest);

                    if (string.IsNullOrEmpty(strUpdateCardJSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // Both the fallback and the success path take the terminal from the
                        // request's top-level TerminalId.
                        returnString.TerminalID = objUpdateCardReq.TerminalId;
                        return returnString;
                    }

                    // ReturnString gets the host JSON. No spec version is reported for this
                    // branch.
                    returnString.ReturnString = strUpdateCardJSonRequest;
                    returnString.TerminalID = objUpdateCardReq.TerminalId;

                    return returnString;
                }

                //Added CI Validation Request
                if (strPosReq.Contains("CIVALIDATIONREQUEST"))
                {
                    // CI validation follows the GetCardBIN pattern, with its own request and host
                    // classes.
                    TransactionManager.MessageBuilder.CIValidationRequest objCIValidationReq = new TransactionManager.MessageBuilder.CIValidationRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "CIValidationRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "CIValidationRequest");
                            // A malformed body throws, and the catch below returns the parse
                            // failure.
                            objCIValidationReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.CIValidationRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML parse has no local catch, so failures go to the outer catch.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.CIValidationRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objCIValidationReq = (TransactionManager.MessageBuilder.CIValidationRequest)di;
                    }

                    log.Info("Processing Spec version validations for CIvalidationsRequest [GetCardBin Applied]");
                    // CI validation is checked against a clone of the GetCardBIN rule set, because
                    // it has no rule set of its own.
                    object objCIValidationRuleSet = RULE_SET.Clone<TransactionManager.MessageBuilder.APIGetDetails.GetCardBINRequest>(RULE_SET.GetCardBINRequest);
                    // The version is still recorded from the CI request itself.
                    returnString.strADSDKSpecVer = objCIValidationReq.ADSDKSpecVer;
                    objCIValidationRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objCIValidationReq.ADSDKSpecVer, objCIValidationRuleSet);

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objCIValidationValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();

                    // A CIValidationRequest is validated against rules cloned from
                    // GetCardBINRequest.
                    objCIValidationValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objCIValidationReq, objCIValidationRuleSet, true);

                    if (!objCIValidationValidationResult.IsValidRequest)
                    {
                        // A rule failure returns 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objCIValidationValidationResult.ErrorsInRequest;
                        return returnString;
                    }

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.CIValidationRequestToHost objCIValidationReqToHost = new TransactionManager.MessageBuilder.CIValidationRequestToHost();
                    // MapCIValidationRequestFromPOSToHostObject builds all the host fields.
                    objCIValidationReqToHost = MapCIValidationRequestFromPOSToHostObject(objCIValidationReq, inThreadID);

                    string strCIValidationSonRequest = GetJsonRequestFromObject(objCIValidationReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strCIValidationSonRequest : " + strCIValidationSonRequest);

                    if (string.IsNullOrEmpty(strCIValidationSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // This fallback dereferences ECOMMInfo without a null check.
                        returnString.TerminalID = objCIValidationReq.ECOMMInfo.TerminalId;
                        return returnString;
                    }

                    // On success the terminal comes from the same fallback chain as the other
                    // ECOMMInfo-based branches.
                    returnString.ReturnString = strCIValidationSonRequest;

                    if (objCIValidationReq.ECOMMInfo == null)
                    {
                        // ECOMMInfo absent means the configured terminal is used.
                        returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                    }
                    else
                    {
                        // An empty TerminalId also uses the configured terminal.
                        if (string.IsNullOrEmpty(objCIValidationReq.ECOMMInfo.TerminalId))
                            returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                        else
                            returnString.TerminalID = objCIValidationReq.ECOMMInfo.TerminalId;
                    }

                    return returnString;
                }

                //If CI Request is Received return encrypted card detail / payment Token. 
                if (strPosReq.Contains("GETTOKENREQUEST"))
                {
                    // This is the POS-initiated get-token request, and it maps onto the same
                    // GetCardBINToHost class as the internal token call in the transaction branch.
                    TransactionManager.MessageBuilder.GetTokenRequest objGetTokenReq = new TransactionManager.MessageBuilder.GetTokenRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "GetTokenRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "GetTokenRequest");
                            // A malformed body throws, and the catch below returns the parse
                            // failure.
                            objGetTokenReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.GetTokenRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML parse has no local catch, so failures go to the outer catch.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.GetTokenRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objGetTokenReq = (TransactionManager.MessageBuilder.GetTokenRequest)di;
                    }

                    // Get token requests are neither validated nor version-checked before mapping.
                    TransactionManager.MessageBuilder.GetCardBINToHost objGetTokenReqToHost = new TransactionManager.MessageBuilder.GetCardBINToHost();
                    // MapGetTokenRequestFromPOSToHostObject fills the token fields. Nothing is
                    // overridden here, unlike the internal token call.
                    objGetTokenReqToHost = MapGetTokenRequestFromPOSToHostObject(objGetTokenReq, inThreadID);

                    // The request is only built here, with no host round trip. Sending it is left
                    // to the caller.
                    string strGetTokenJSonRequest = GetJsonRequestFromObject(objGetTokenReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strGetTokenJSonRequest : " + strGetTokenJSonRequest);

                    if (string.IsNullOrEmpty(strGetTokenJSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // This fallback dereferences ECOMMInfo directly.
                        returnString.TerminalID = objGetTokenReq.ECOMMInfo.TerminalId;
                        return returnString;
                    }

                    // On success the terminal comes from the usual null-then-empty fallback.
                    returnString.ReturnString = strGetTokenJSonRequest;

                    if (objGetTokenReq.ECOMMInfo == null)
                    {
                        // ECOMMInfo absent means the configured terminal is used.
                        returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                    }
                    else
                    {
                        // An empty TerminalId also uses the configured terminal.
                        if (string.IsNullOrEmpty(objGetTokenReq.ECOMMInfo.TerminalId))
                            returnString.TerminalID = ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID;
                        else
                            returnString.TerminalID = objGetTokenReq.ECOMMInfo.TerminalId;
                    }

                    return returnString;
                }

                if (strPosReq.Contains("GETSESSIONTOKENREQUEST"))
                {
                    // Session-token requests wrap wallet data as hex-encoded JSON inside a host
                    // request.
                    TransactionManager.MessageBuilder.APIGetDetails.GetSessionTokenRequest objGetSessionTokenReq = new TransactionManager.MessageBuilder.APIGetDetails.GetSessionTokenRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "GetSessionTokenRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "GetSessionTokenRequest");
                            // A malformed body throws, and the catch below returns the parse
                            // failure.
                            objGetSessionTokenReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.APIGetDetails.GetSessionTokenRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML parse has no local catch, so failures go to the outer catch.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.APIGetDetails.GetSessionTokenRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objGetSessionTokenReq = (TransactionManager.MessageBuilder.APIGetDetails.GetSessionTokenRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////

                    log.Info("Processing Spec version validations for GetSessionTokenRequest");
                    // The rules are cloned from RULE_SET.GetSessionTokenRequest before the version
                    // adjustment.
                    object objGetSessionTokenReqRuleSet = RULE_SET.Clone<TransactionManager.MessageBuilder.APIGetDetails.GetSessionTokenRequest>(RULE_SET.GetSessionTokenRequest);
                    returnString.strADSDKSpecVer = objGetSessionTokenReq.ADSDKSpecVer;
                    objGetSessionTokenReqRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objGetSessionTokenReq.ADSDKSpecVer, objGetSessionTokenReqRuleSet);

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objGetSessionTokenValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();

                    objGetSessionTokenValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objGetSessionTokenReq, objGetSessionTokenReqRuleSet, true);

                    if (!objGetSessionTokenValidationResult.IsValidRequest)
                    {
                        // A rule failure returns 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objGetSessionTokenValidationResult.ErrorsInRequest;
                        return returnString;
                    }


                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.GetSessionTokenRequestToHost objGetSessionTokenReqToHost = new TransactionManager.MessageBuilder.GetSessionTokenRequestToHost();
                    // This request always asks for return type "1".
                    objGetSessionTokenReqToHost.GET_TOKEN_TYPE_IN_RETURN = "1";
                    objGetSessionTokenReqToHost.PayWalletIdentifier = objGetSessionTokenReq.WalletIdentifier;
                    objGetSessionTokenReqToHost.API_VERSION = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                    // Wallet "7" sends its PaymentToken object serialized as JSON. Every other
                    // wallet sends a {cartId, walletAuthToken} object. Either way the JSON is
                    // hex-encoded with StringToHex before going to the host.
                    if (Convert.ToString(objGetSessionTokenReq.WalletIdentifier) == "7")
                    {
                        // GetJsonRequestFromObject is also used here for an inner object, and the
                        // JSON it returns is hex-encoded before being assigned.
                        objGetSessionTokenReqToHost.Cart_Id_Wallet_Token = ServiceManager.UtilityManager.UtilsMethods.StringToHex(GetJsonRequestFromObject(objGetSessionTokenReq.PaymentToken, inThreadID));
                    }
                    else
                    {
                        APIGetDetails.GetCartidWalletToken objGetCartidWalletToken = new APIGetDetails.GetCartidWalletToken();
                        // cartId and walletAuthToken are the property names of the inner JSON
                        // object sent for non-"7" wallets.
                        objGetCartidWalletToken.cartId = objGetSessionTokenReq.CartId;
                        objGetCartidWalletToken.walletAuthToken = objGetSessionTokenReq.WalletToken;
                        objGetSessionTokenReqToHost.Cart_Id_Wallet_Token = ServiceManager.UtilityManager.UtilsMethods.StringToHex(GetJsonRequestFromObject(objGetCartidWalletToken, inThreadID));
                    }
                    // ECOMMInfo is dereferenced without a check. A missing block throws, and the
                    // outer catch handles it.
                    objGetSessionTokenReqToHost.MERCHANT_ID = objGetSessionTokenReq.ECOMMInfo.MerchantIdentifier;
                    objGetSessionTokenReqToHost.STORE_ID = objGetSessionTokenReq.ECOMMInfo.StoreId;
                    objGetSessionTokenReqToHost.TERMINAL_ID = objGetSessionTokenReq.ECOMMInfo.TerminalId;
                    // The serial number is a fixed literal that is sent as it is.
                    objGetSessionTokenReqToHost.SERIAL_NUMBER = "C0N43N4U45RLN8R1";
                    // The MAC address is looked up on every call here, not taken from the
                    // HardwareInfo cache used by the order branch.
                    objGetSessionTokenReqToHost.MAC_Address = ServiceManager.UtilityManager.GlobalVar.GetMACAddress();
                    objGetSessionTokenReqToHost.FORM_FACTOR_CODE = "8";
                    objGetSessionTokenReqToHost.Source_IP = "00.00.00.00";
                    // The host transaction type is a fixed literal, not from the lookup table.
                    objGetSessionTokenReqToHost.Transaction_Type = "132";
                    // The sequence number is drawn for the configured terminal, not the request's
                    // TerminalId.
                    objGetSessionTokenReqToHost.Transaction_Sequence_Number = GetSequence(ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID);
                    objGetSessionTokenReqToHost.Language_Indicator = "00";
                    // Date and time are taken from the request, not the local clock.
                    objGetSessionTokenReqToHost.Transaction_Date = objGetSessionTokenReq.TransactionDate;
                    objGetSessionTokenReqToHost.Transaction_Time = objGetSessionTokenReq.TransactionTime;
                    objGetSessionTokenReqToHost.SOFTWARE_VERSION = "1.0";
                    objGetSessionTokenReqToHost.SPEC_VERSION = "1.0";
                    objGetSessionTokenReqToHost.TIMEZONE = string.Empty;
                    // SessionId, ThirdPartyURL and TotalRequestedAmount are passed through with no
                    // amount formatting, unlike the order branch.
                    objGetSessionTokenReqToHost.SessionId = objGetSessionTokenReq.SessionId;
                    objGetSessionTokenReqToHost.ThirdPartyURL = objGetSessionTokenReq.ThirdPartyURL;
                    objGetSessionTokenReqToHost.TotalRequestedAmount = objGetSessionTokenReq.TotalRequestedAmount;

                    // The host object is serialized once, and the wallet JSON inside it is already
                    // hex-encoded.
                    string strGetSessionTokenJSonRequest = GetJsonRequestFromObject(objGetSessionTokenReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strSessionTokenJSonRequest : " + strGetSessionTokenJSonRequest);

                    if (string.IsNullOrEmpty(strGetSessionTokenJSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // The terminal comes from the mapped object, which holds
                        // ECOMMInfo.TerminalId, with no configured fallback.
                        returnString.TerminalID = objGetSessionTokenReqToHost.TERMINAL_ID;
                        return returnString;
                    }

                    returnString.ReturnString = strGetSessionTokenJSonRequest;
                    // The success path uses that same mapped terminal id.
                    returnString.TerminalID = objGetSessionTokenReqToHost.TERMINAL_ID;

                    return returnString;
                }

                if (strPosReq.Contains("GETBILLERTOKENREQUEST"))
                {
                    // Biller-token requests copy a nested wallet object field by field into
                    // GetTokenData and send it hex-encoded.
                    TransactionManager.MessageBuilder.APIGetDetails.GetBillerTokenRequest objGetBillerTokenReq = new TransactionManager.MessageBuilder.APIGetDetails.GetBillerTokenRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "GetBillerTokenRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "GetBillerTokenRequest");
                            // A malformed body throws, and the catch below returns the parse
                            // failure.
                            objGetBillerTokenReq = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.APIGetDetails.GetBillerTokenRequest>(strPOSRequest);
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // The XML parse has no local catch, so failures go to the outer catch.
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.APIGetDetails.GetBillerTokenRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objGetBillerTokenReq = (TransactionManager.MessageBuilder.APIGetDetails.GetBillerTokenRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////

                    log.Info("Processing Spec version validations for GetBillerTokenRequest");
                    // The rules are cloned from RULE_SET.GetBillerTokenRequest.
                    object objGetBillerTokenReqRuleSet = RULE_SET.Clone<TransactionManager.MessageBuilder.APIGetDetails.GetBillerTokenRequest>(RULE_SET.GetBillerTokenRequest);
                    returnString.strADSDKSpecVer = objGetBillerTokenReq.ADSDKSpecVer;
                    objGetBillerTokenReqRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objGetBillerTokenReq.ADSDKSpecVer, objGetBillerTokenReqRuleSet);

                    TransactionManager.MessageBuilder.VALIDATION_RESULT objGetBillerTokenValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();

                    objGetBillerTokenValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objGetBillerTokenReq, objGetBillerTokenReqRuleSet, true);

                    if (!objGetBillerTokenValidationResult.IsValidRequest)
                    {
                        // A rule failure returns 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objGetBillerTokenValidationResult.ErrorsInRequest;
                        return returnString;
                    }

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.GetBillerTokenRequestToHost objGetBillerTokenReqToHost = new TransactionManager.MessageBuilder.GetBillerTokenRequestToHost();
                    // The sub-type and card-holder code are fixed literals for every biller-token
                    // request.
                    objGetBillerTokenReqToHost.Sub_Trans_Type = "33";
                    objGetBillerTokenReqToHost.CARDHOLDERID_CODE = "1";
                    objGetBillerTokenReqToHost.PayWalletIdentifier = objGetBillerTokenReq.WalletIdentifier;
                    objGetBillerTokenReqToHost.API_VERSION = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;

                    // WalletObject, shipping_address, Payer, Plan and merchant_preferences are all
                    // dereferenced without null checks. A missing block throws, which the outer
                    // catch handles.
                    APIGetDetails.GetTokenData GetTokenDataObject = new APIGetDetails.GetTokenData();
                    // Values are copied one by one into new host-side objects, so only the listed
                    // fields reach the host.
                    GetTokenDataObject.experience_profile_id = objGetBillerTokenReq.WalletObject.experience_profile_id;
                    GetTokenDataObject.shipping_address = new APIGetDetails.shipping_address();
                    // All seven address fields are copied whether or not they are empty.
                    GetTokenDataObject.shipping_address.city = objGetBillerTokenReq.WalletObject.shipping_address.city;
                    GetTokenDataObject.shipping_address.country_code = objGetBillerTokenReq.WalletObject.shipping_address.country_code;
                    GetTokenDataObject.shipping_address.state = objGetBillerTokenReq.WalletObject.shipping_address.state;
                    GetTokenDataObject.shipping_address.postal_code = objGetBillerTokenReq.WalletObject.shipping_address.postal_code;
                    GetTokenDataObject.shipping_address.recipient_name = objGetBillerTokenReq.WalletObject.shipping_address.recipient_name;
                    GetTokenDataObject.shipping_address.line2 = objGetBillerTokenReq.WalletObject.shipping_address.line2;
                    GetTokenDataObject.shipping_address.line1 = objGetBillerTokenReq.WalletObject.shipping_address.line1;

                    GetTokenDataObject.payer = new APIGetDetails.Payer();
                    // Only payment_method is taken from Payer.
                    GetTokenDataObject.payer.payment_method = objGetBillerTokenReq.WalletObject.Payer.payment_method;

                    GetTokenDataObject.plan = new APIGetDetails.Plan();
                    // The plan type and five merchant preferences are the only plan data sent.
                    GetTokenDataObject.plan.type = objGetBillerTokenReq.WalletObject.Plan.type;
                    GetTokenDataObject.plan.merchant_preferences = new APIGetDetails.merchant_preferences();
                    GetTokenDataObject.plan.merchant_preferences.skip_shipping_address = objGetBillerTokenReq.WalletObject.Plan.merchant_preferences.skip_shipping_address;
                    GetTokenDataObject.plan.merchant_preferences.return_url = objGetBillerTokenReq.WalletObject.Plan.merchant_preferences.return_url;
                    GetTokenDataObject.plan.merchant_preferences.immutable_shipping_address = objGetBillerTokenReq.WalletObject.Plan.merchant_preferences.immutable_shipping_address;
                    GetTokenDataObject.plan.merchant_preferences.cancel_url = objGetBillerTokenReq.WalletObject.Plan.merchant_preferences.cancel_url;
                    GetTokenDataObject.plan.merchant_preferences.accepted_pymt_type = objGetBillerTokenReq.WalletObject.Plan.merchant_preferences.accepted_pymt_type;


                    // The token data JSON is hex-encoded in the same way as the session token's
                    // wallet data.
                    objGetBillerTokenReqToHost.Token_Data = ServiceManager.UtilityManager.UtilsMethods.StringToHex(GetJsonRequestFromObject(GetTokenDataObject, inThreadID));
                    // ECOMMInfo is dereferenced without a check, as in the session-token branch.
                    objGetBillerTokenReqToHost.MERCHANT_ID = objGetBillerTokenReq.ECOMMInfo.MerchantIdentifier;
                    objGetBillerTokenReqToHost.STORE_ID = objGetBillerTokenReq.ECOMMInfo.StoreId;
                    objGetBillerTokenReqToHost.TERMINAL_ID = objGetBillerTokenReq.ECOMMInfo.TerminalId;

                    // The same fixed serial literal as the session-token request is sent.
                    objGetBillerTokenReqToHost.SERIAL_NUMBER = "C0N43N4U45RLN8R1";
                    objGetBillerTokenReqToHost.MAC_Address = ServiceManager.UtilityManager.GlobalVar.GetMACAddress();
                    objGetBillerTokenReqToHost.Source_IP = "00.00.00.00";
                    // The host transaction type is a fixed literal.
                    objGetBillerTokenReqToHost.Transaction_Type = "130";
                    objGetBillerTokenReqToHost.Transaction_Date = objGetBillerTokenReq.TransactionDate;
                    objGetBillerTokenReqToHost.Transaction_Time = objGetBillerTokenReq.TransactionTime;

                    // The host object is serialized once, with Token_Data already hex-encoded.
                    string strGetBillerTokenJSonRequest = GetJsonRequestFromObject(objGetBillerTokenReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strGetBillerTokenJSonRequest : " + strGetBillerTokenJSonRequest);

                    if (string.IsNullOrEmpty(strGetBillerTokenJSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // The terminal comes from the mapped object, with no configured fallback.
                        returnString.TerminalID = objGetBillerTokenReqToHost.TERMINAL_ID;
                        return returnString;
                    }

                    returnString.ReturnString = strGetBillerTokenJSonRequest;
                    // The success path uses the same mapped terminal id.
                    returnString.TerminalID = objGetBillerTokenReqToHost.TERMINAL_ID;

                    return returnString;
                }
                //  ORDER Request
                if (strPosReq.Contains("ORDERREQUEST"))
                {
                    // Order requests have two checks after the rule set, for SessionId and
                    // InvoiceNumber, and the fields they need depend on OrderTransType.
                    TransactionManager.MessageBuilder.APIGetDetails.OrderRequest objOrderReq = new TransactionManager.MessageBuilder.APIGetDetails.OrderRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON == true)
                    {
                        try
                        {
                            // Reformatted with the root name "OrderRequest".
                            strPOSRequest = ServiceManager.UtilityManager.GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "OrderRequest");
                            // This branch deserializes through GlobalVar.DeSerializeJson, as the
                            // transaction branch does.
                            object dWrkObj = ServiceManager.UtilityManager.GlobalVar.DeSerializeJson(strPOSRequest, typeof(TransactionManager.MessageBuilder.APIGetDetails.OrderRequest), true);
                            objOrderReq = (TransactionManager.MessageBuilder.APIGetDetails.OrderRequest)dWrkObj;
                            returnString.flgIsJsonRequest = true;
                        }
                        catch (Exception ex)
                        {
                            returnString.flgIsJsonRequest = false;
                            returnString.IsConditionalValidRequest = false;
                            returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                            returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";
                            return returnString;
                        }
                    }
                    else
                    {
                        // Like the session branch, the XML path clears flgIsJsonRequest before
                        // parsing.
                        returnString.flgIsJsonRequest = false;
                        deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.APIGetDetails.OrderRequest));
                        object di = deserializer.Deserialize(new StringReader(strPOSRequest));
                        objOrderReq = (TransactionManager.MessageBuilder.APIGetDetails.OrderRequest)di;
                    }

                    /////////////////////////////////////////////
                    /// SPEC VERSION VALIDATION
                    /////////////////////////////////////////////                    

                    log.Info("Processing Spec version validations for Order request");

                    // The rules are cloned from RULE_SET.OrderRequest.
                    object objOrderRequestRuleSet = RULE_SET.Clone<TransactionManager.MessageBuilder.APIGetDetails.OrderRequest>(RULE_SET.OrderRequest);
                    returnString.strADSDKSpecVer = objOrderReq.ADSDKSpecVer;
                    objOrderRequestRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objOrderReq.ADSDKSpecVer, objOrderRequestRuleSet);
                    TransactionManager.MessageBuilder.VALIDATION_RESULT objOrderValidationResult = new TransactionManager.MessageBuilder.VALIDATION_RESULT();
                    objOrderValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objOrderReq, objOrderRequestRuleSet, true);
                    if (!objOrderValidationResult.IsValidRequest)
                    {
                        // A rule failure returns 40001 with the engine's error text.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = objOrderValidationResult.ErrorsInRequest;
                        return returnString;
                    }

                    ////////////////////////////////////////////////
                    /// VALIDATING THE PARAMETERS:SESSIONID, INVOICE NUMBER
                    /// //// onwards adding conditional validations for parameters.
                    /// ///////////////////////////////////////////////////
                    if ((Convert.ToString(objOrderReq.OrderTransType) == "01" || Convert.ToString(objOrderReq.OrderTransType) == "05" || Convert.ToString(objOrderReq.OrderTransType) == "06") && string.IsNullOrEmpty(Convert.ToString(objOrderReq.SessionId)))
                    {
                        // Order types "01", "05" and "06" require SessionId. For example, type
                        // "06" with no SessionId stops here, even though it needs no invoice
                        // number.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = "Mandatory data not entered for SessionID";
                        return returnString;
                    }

                    // Order types "01" to "05" require an invoice number. Type "06" is exempt.
                    if ((Convert.ToString(objOrderReq.OrderTransType) == "01" || Convert.ToString(objOrderReq.OrderTransType) == "02"
                        || Convert.ToString(objOrderReq.OrderTransType) == "03" || Convert.ToString(objOrderReq.OrderTransType) == "04"
                        || Convert.ToString(objOrderReq.OrderTransType) == "05") && string.IsNullOrEmpty(Convert.ToString(objOrderReq.InvoiceNumber)))
                    {
                        // For example, type "02" with no InvoiceNumber is rejected here, while
                        // type "02" needs no SessionId.
                        returnString.IsConditionalValidRequest = false;
                        returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                        returnString.ConditionalValidationFailResponseToSend = "Mandatory data not entered for InvoiceNumber";
                        return returnString;
                    }

                    /////////////////////////////////////////////////////////

                    //Map to Host Parameter sdk.
                    TransactionManager.MessageBuilder.OrderRequestToHost objOrderReqToHost = new TransactionManager.MessageBuilder.OrderRequestToHost();
                    objOrderReqToHost.MerchantIdentifier = objOrderReq.MerchantIdentifier;
                    objOrderReqToHost.StoreId = objOrderReq.StoreId;
                    objOrderReqToHost.TerminalId = objOrderReq.TerminalId;
                    // The POS order type is translated by GetHostOrderTransType, while the raw
                    // OrderTransType still drives the checks and branches below.
                    objOrderReqToHost.Order_Transaction_Type = ServiceManager.UtilityManager.OrderRequestTransactionType.GetHostOrderTransType(objOrderReq.OrderTransType);
                    // An empty language indicator defaults to "00", as in the session branch.
                    objOrderReqToHost.Language_Indicator = string.IsNullOrEmpty(objOrderReq.LanguageIndicator) ? "00" : objOrderReq.LanguageIndicator;
                    objOrderReqToHost.Transaction_Date = objOrderReq.TransactionDate;
                    objOrderReqToHost.Transaction_Time = objOrderReq.TransactionTime;
                    // CommunicationType is fixed at "1".
                    objOrderReqToHost.CommunicationType = "1";                    
                    objOrderReqToHost.SessionID = objOrderReq.SessionId;
                    objOrderReqToHost.InvoiceNumber = objOrderReq.InvoiceNumber;
                    objOrderReqToHost.TIMEZONE = string.Empty;
                    objOrderReqToHost.APIVERSION = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                    // CurrencyCode is copied as given.
                    objOrderReqToHost.CURRENCY_CODE = objOrderReq.CurrencyCode;
                    // Convert.ToString of an object returns an empty string only when the object
                    // is null, so this works as a null check on TransAmountDetails.
                    if (!string.IsNullOrEmpty(Convert.ToString(objOrderReq.TransAmountDetails)))
                    {
                        // Both amounts go through GetAmountInHostFormat. Without
                        // TransAmountDetails neither amount is set.
                        objOrderReqToHost.SNAPAmount = GetAmountInHostFormat(objOrderReq.TransAmountDetails.SNAPAmount, inThreadID);
                        objOrderReqToHost.TransTotalAmount = GetAmountInHostFormat(objOrderReq.TransAmountDetails.TransTotalAmount, inThreadID);
                    }
                    // Type "06" orders do not consume a sequence or batch number.
                    if (Convert.ToString(objOrderReq.OrderTransType) != "06")
                    {
                        // Sequence and batch numbers are drawn for the request's own TerminalId,
                        // not the configured one.
                        objOrderReqToHost.TransactionSequenceNumber = GetSequence(objOrderReq.TerminalId);
                        objOrderReqToHost.Batch_Number = GetBatch(objOrderReq.TerminalId);
                    }
                    // Type "04" orders carry a full set of amount and device fields.
                    // TransTotalAmount is recomputed here with the same value set just above.
                    if (Convert.ToString(objOrderReq.OrderTransType) == "04")
                    {
                        // Only type "04" gets entry source, account data and the zero amounts.
                        // Other types leave these host fields unset.
                        objOrderReqToHost.ENTRY_DATA_SOURCE = "3";
                        objOrderReqToHost.ACCOUNT_DATA_INFORMATION = "%1D%1D";
                        if (!string.IsNullOrEmpty(Convert.ToString(objOrderReq.TransAmountDetails)))
                        {
                            // TRANSACTION_AMOUNT is filled from the total, so the transaction
                            // amount and the total are the same.
                            objOrderReqToHost.TRANSACTION_AMOUNT = GetAmountInHostFormat(objOrderReq.TransAmountDetails.TransTotalAmount, inThreadID);
                            objOrderReqToHost.TransTotalAmount = GetAmountInHostFormat(objOrderReq.TransAmountDetails.TransTotalAmount, inThreadID);
                        }
                        // Tip, tax, donation and cash-back are always "0.00" for type "04".
                        objOrderReqToHost.Tip_Amount = "0.00";
                        objOrderReqToHost.Tax_Amount = "0.00";
                        objOrderReqToHost.DonationAmount = "0.00";
                        objOrderReqToHost.CashBackAmount = "0.00";
                        // GetCardHolderID is asked with the POS order type.
                        objOrderReqToHost.Card_Holder_ID_Code = GetCardHolderID(objOrderReq.OrderTransType, inThreadID);
                        objOrderReqToHost.Spec_Version = "1.0";
                        objOrderReqToHost.SOFTWARE_VERSION = "1.0";
                        objOrderReqToHost.FORM_FACTOR_CODE = "8";
                        // The country code is a fixed literal.
                        objOrderReqToHost.Country_Code = "840";
                    }
                    try
                    {
                        // The MAC address is cached in HardwareInfo. On the first call
                        // Serial_Number gets SERIAL_NO. Once the cache is filled, later calls send
                        // the cached MAC address instead.
                        if (string.IsNullOrEmpty(HardwareInfo.GET_MAC_ADDRESS))
                        {
                            // HardwareInfo.GET_MAC_ADDRESS is shared, so one request filling it
                            // changes what later requests send in Serial_Number.
                            HardwareInfo.GET_MAC_ADDRESS = ServiceManager.UtilityManager.GlobalVar.GetMACAddress();
                            objOrderReqToHost.Serial_Number = ServiceManager.UtilityManager.GlobalVar.SERIAL_NO;
                        }
                        else
                        {
                            objOrderReqToHost.Serial_Number = HardwareInfo.GET_MAC_ADDRESS;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the lookup throws, an empty serial is sent and the order still goes
                        // ahead.
                        objOrderReqToHost.Serial_Number = string.Empty;
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("Exception in getting mac ID :" + ex.Message, inThreadID, log);
                    }

                    try
                    {

                        // The IP cache works like the MAC cache, except that the first call also
                        // sends the IP it has just fetched.
                        if (string.IsNullOrEmpty(HardwareInfo.GET_IP_ADDRESS))
                        {
                            // The chained assignment fills the IP cache and the request field from
                            // a single GetIP call.
                            HardwareInfo.GET_IP_ADDRESS = objOrderReqToHost.Source_IP = ServiceManager.UtilityManager.GlobalVar.GetIP();
                        }
                        else
                        {
                            objOrderReqToHost.Source_IP = HardwareInfo.GET_IP_ADDRESS;
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the IP lookup throws, a fixed placeholder address is sent and the
                        // error is logged.
                        objOrderReqToHost.Source_IP = "00.00.00.00";
                        ServiceManager.LoggerManager.Logger.Write_Error_Log("Exception in getting IP :" + ex.Message, inThreadID, log);
                    }

                    // Both version fields carry the same GstrSoftVer value.
                    objOrderReqToHost.BASE_SOFTWARE_VERSION = ServiceManager.UtilityManager.GlobalVar.GstrSoftVer;
                    objOrderReqToHost.ENTERPRISE_SDK_VERSION = ServiceManager.UtilityManager.GlobalVar.GstrSoftVer;

                    // The order host object is serialized once.
                    string strOrderJSonRequest = GetJsonRequestFromObject(objOrderReqToHost, inThreadID);

                    log.Debug(THREAD_ID + "strOrderJSonRequest : " + strOrderJSonRequest);

                    if (string.IsNullOrEmpty(strOrderJSonRequest))
                    {
                        returnString.ReturnString = strPOSRequest;
                        // The terminal comes from the request's top-level TerminalId, with no
                        // configured fallback.
                        returnString.TerminalID = objOrderReqToHost.TerminalId;
                        return returnString;
                    }

                    // On success ReturnString holds the order JSON.
                    returnString.ReturnString = strOrderJSonRequest;
                    returnString.TerminalID = objOrderReqToHost.TerminalId;
                    return returnString;
                }
            }
            catch (Exception ex)
            {
                // After an exception, returnString is returned marked as an invalid request,
                // with ReturnString unset.
                ServiceManager.LoggerManager.Logger.Write_Fatal_Log("Exception in Get_ISO_JSON_Request : " + ex.Message, inThreadID, log);
                // Whatever fields earlier steps had set stay on returnString when the catch marks
                // it invalid.
                returnString.IsConditionalValidRequest = false;
                returnString.ConditionalValidationFailResponseCodeToSend = "40001";
                returnString.ConditionalValidationFailResponseToSend = "REQUEST PARSING FAILED";

            }

            // This is reached only after the outer catch or when no marker matched. In the second
            // case the result is still marked valid.
            return returnString;
        }       

    }
    #endregion ADSDKHandler         
   }
