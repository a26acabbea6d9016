/*
 * Handles one incoming request string at a time for a payment form-factor service, alongside a
 * card device driven through the ClE355Communicator singleton. ProcessBTRequest upper-cases the
 * input and checks it for request-name substrings in a fixed order; the first match wins. The
 * matched branch either deserializes, validates and answers the request itself, or hands it to a
 * helper that talks to the host or the device and returns that helper's reply. Branches share
 * instance fields (the deserializer, THREAD_ID, IsByPass, strGCBLanguageIndicator) and static
 * state in GlobalVar, so each call depends on what earlier calls left there.
 * GetAccLookUpISORequest builds the host request for an account lookup and may read a card first.
 */
using SelnoRo;
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using ServiceManager.UtilityManager;
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Serialization;
using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APIGetDetails;
using static TransactionManager.MessageBuilder.APIPLCCDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using TransactionManager.SDKRegistration;
using TransactionManager.TransactionHandler;
using APIShowDetails = TransactionManager.MessageBuilder.APIShowDetails;
using APIGetDetails = TransactionManager.MessageBuilder.APIGetDetails;

using ECOMMInfo = TransactionManager.MessageBuilder.ECOMMInfo;
using SnFManager = TransactionManager.DbManager.ClLanteZaMPOSSaFManager;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {
        /// <summary>
        /// Host service client, created in the constructor rather than by a field initializer.
        /// </summary>
        private ClGaldeNoHostService objHostComunicator;
        /// <summary>
        /// Public socket field; nothing in the methods shown here reads or assigns it.
        /// </summary>
        public Socket m_mainSocket;
        private static int sendCount;
        /// <summary>
        /// Shared XML serializer field that is reassigned for the root type of each request kind
        /// before it deserializes.
        /// </summary>
        private XmlSerializer deserializer = null;
        private ClXMLRespMsgBuilder objRespMsgBuilder = new ClXMLRespMsgBuilder();
        private ClValidationEngine objValidationEngine = new ClValidationEngine();
        private ClADSDKHandler objClADSDKHandler = new ClADSDKHandler();
        private ClGaldeNoResponse objGaldeNoResponse = new ClGaldeNoResponse();
        private ClCommonFunctions objCF = new ClCommonFunctions();
        private SnFManager objLanteZaMPOSSaFManager = new SnFManager();
        private ClWinRegistration objWinRegistration = new ClWinRegistration();
        private GetCardBINResponse objGetCardBINResponse = new GetCardBINResponse();
        private System.Timers.Timer tmrHostConnectivityChecker = new System.Timers.Timer();
        private int intHostConnectFailuerCounter = 0;

        //BT-1220
        public static AutoResetEvent objwaitStartDownload;

        private string[] strTrack1Data;
        private string[] strTrack2Data;
        private string[] strTransactionAmt;
        public string Encryption_Flag;
        private string strTrack1 = string.Empty;
        private string strTrack2 = string.Empty;
        private string strTrackCardNumber = string.Empty;
        private string strPrintLog = string.Empty;

        /// <summary>
        /// Static, so one value is shared by every ClBTHandler instance; the TRANSREQUEST branch
        /// parses it as an integer when it picks which token field to fill.
        /// </summary>
        public static string G_strTransactionType;
        public static string G_strTransAmount;

        /// <summary>
        /// Win32 P/Invoke to query terminal-services session data; any buffer this call returns
        /// through ppBuffer must later be freed with WTSFreeMemory.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        private static extern Boolean WTSQuerySessionInformation(IntPtr hServer, Int32 sessionId, WtsInfoClass wtsInfoClass, out IntPtr ppBuffer, out Int32 pBytesReturned);

        /// <summary>
        /// Releases memory allocated by WTSQuerySessionInformation; each successful query needs
        /// exactly one matching call.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pointer);

        private string strBatchNum = string.Empty;
        private string strSqnNum = string.Empty;
        private string strCardDataInfo = string.Empty;
        private string strCardEntry = string.Empty;
        private string strCardNumber = string.Empty;
        private string strCardHolderID = string.Empty;
        private string strTransactionAmount = string.Empty;
        private string strTransactionProductAmount = string.Empty;
        private string DateFormat = string.Empty;
        private bool flgUseHex = false;
        private string gstrPrimaryURL = string.Empty;
        private string gstrSecondaryURL = string.Empty;
        private string gstrNewPrimaryURL = string.Empty;
        private string gstrNewSecondaryURL = string.Empty;
        private string strPrimaryURLisConnected = string.Empty;
        private string strSecondaryURLisConnected = string.Empty;
        /// <summary>
        /// Registered application provider identifiers for the card schemes named, written as ten
        /// hex digits (the five-byte prefix of an EMV application identifier).
        /// </summary>
        private string VISA_RID = "A000000003";
        private string VISA_COMMONDEBIT_RID = "A000000098";
        private string MASTER_CARD_RID = "A000000004";
        private string AMEX_RID = "A000000025";
        bool isDCCTransaction = false;

        /// <summary>
        /// Field initializers have already run when this body starts, so the helper objects above
        /// exist before SetGloableValue is called.
        /// </summary>
        public ClBTHandler()
        {
            this.objHostComunicator = new ClGaldeNoHostService();
            SetGloableValue();
        }

        /// <summary>
        /// Connects the device, then registers with an empty input and the flag set to true, then
        /// clears device prompts. If Connect throws, registration and prompt clearing are skipped.
        /// Any exception is logged and swallowed, so the caller gets no failure signal.
        /// </summary>
        public void StartE355Device()
        {

            try
            {
                ClE355Communicator.Instance.Connect();
                ProcessRegistration(string.Empty, true);
                ClE355Communicator.Instance.ClearPromts();
                log.Info(THREAD_ID + " Connect Completed: ");
            }
            catch (Exception ex)
            {
                log.Error(THREAD_ID + " Exception In startE355Device: " + ex.Message);
            }

        }

        /// <summary>
        /// Dispatches one request and returns the response text. If no branch matches, or an
        /// exception occurs before a response is assigned, the result is an empty string. The
        /// TRANSREQUEST branch returns early from inside the dispatch; every other branch falls
        /// through to the final return.
        /// </summary>
        public string ProcessBTRequest(string input, int intClientNo)
        {
            // Builds the log prefix from a zero-based, five-digit client number; intClientNo 3
            // gives "00002 - ".
            THREAD_ID = ((intClientNo - 1).ToString().PadLeft(5, '0')) + " - ";
            //Initialize Client No
            GlobalVar.gintClientNo = intClientNo;
            string errorFound = string.Empty;
            string strResponse = string.Empty;
            string ADSDKSpecVer = String.Empty;

            //BT-1132
            if (AESDK_CONFIG.ISJSON)
            {
                // In JSON mode the whole input is upper-cased before the tag lookup, so the tag is
                // found whatever its case in the request. When it is missing or empty, the
                // configured spec version is used.
                ADSDKSpecVer = GlobalVar.getJSONTagValue(input.ToUpper(), "ADSDKSPECVER");
                if (String.IsNullOrEmpty(ADSDKSpecVer))
                {
                    ADSDKSpecVer = AESDK_CONFIG.ADSDKSPECVERSION;
                }
            }
            else
            {
                // In XML mode the tag must match this exact case, and there is no configured
                // fallback as in the JSON path.
                ADSDKSpecVer = GlobalVar.Between(input, "<ADSDKSpecVer>", "</ADSDKSpecVer>");
            }
            // Stores the normalised spec version globally, so every later step of this call, and
            // later calls, read this value.
            GlobalVar.AESDKSpecVersion = GlobalVar.SpecVersionChanges(ADSDKSpecVer);

            try
            {
                // Order matters because checks use Contains on the upper-cased input:
                // "CANCELLASTTRANSREQUEST" also contains "TRANSREQUEST", so its branch has to stay
                // ahead of the TRANSREQUEST branch or cancel requests would be handled as
                // transactions.
                if (input.ToUpper().Contains("INITADSDKREQUEST"))
                {
                    strResponse = RegisterWCFService(input);
                }
                else if (input.ToUpper().Contains("GETCARDBINREQUEST"))
                {
                    #region CLOUD GetCardBINRequest

                    // A host communication mode of 6 sends the BIN request through the web-service
                    // parser; every other mode uses ParseBinRequest.
                    if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                    {
                        strResponse = ParseBinRequestForWebService(input, intClientNo);
                    }
                    else
                    {
                        strResponse = ParseBinRequest(input, intClientNo);
                    }

                    #endregion
                }

                else if (input.ToUpper().Contains("CLOSETRANSACTIONREQUEST"))
                {
                    // When the previous response was marked as not sent, the close request also
                    // sets the bypass flag.
                    if (GlobalVar.gstrIsResponseSend == "NO")
                        IsByPass = true;
                    //Added start - PP-899
                    CloseTransactionRequest objCTR = new CloseTransactionRequest();
                    // Deserialize throws on input that does not match this type. That is caught by
                    // the outer handler, which logs it and returns an empty response.
                    deserializer = new XmlSerializer(typeof(CloseTransactionRequest));
                    object objCatCTR = deserializer.Deserialize(new StringReader(input));
                    objCTR = (CloseTransactionRequest)objCatCTR;
                    //Added End - PP-899

                    ClE355Communicator.ClerAll();
                    // The device is cleared and the transaction-started flag reset before
                    // validation, so even an invalid close request resets device state.
                    ClE355Communicator.Instance.ClearPromts();
                    GlobalVar.gstrIsTransStarted = false;

                    // The rule set for this request type is adjusted for the request's own
                    // ADSDKSpecVer before the deserialized object is validated against it.
                    var RuleSetForReceivedSpec = RULE_SET.Clone(RULE_SET.CloseTransactionRequest);
                    RuleSetForReceivedSpec = objValidationEngine.GetRuleSetForSpecVersion(objCTR.ADSDKSpecVer, RuleSetForReceivedSpec);
                    VALIDATION_RESULT objVALIDATION_RESULT_ACTUAL = new VALIDATION_RESULT();
                    objVALIDATION_RESULT_ACTUAL = objValidationEngine.GET_VALIDATION_RESULT(objCTR, RuleSetForReceivedSpec);

                    strGCBLanguageIndicator = string.Empty;
                    // An invalid request is answered with code 40001 and the validation errors; a
                    // valid one gets 00000 APPROVAL. In both cases the response is built from the
                    // original input.
                    if (objVALIDATION_RESULT_ACTUAL.IsValidRequest == false)
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001",
                                       objVALIDATION_RESULT_ACTUAL.ErrorsInRequest);
                    }
                    else
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "00000",
                                        "APPROVAL");
                    }
                }
                else if (input.ToUpper().Contains("CCTTICKETDISPLAYREQUEST"))
                {
                    // A ticket display request is only deserialized and validated here; this
                    // branch performs no device or host action.
                    APIShowDetails.BELTETRATicketDisplayRequest objCTTR = new APIShowDetails.BELTETRATicketDisplayRequest();
                    deserializer = new XmlSerializer(typeof(APIShowDetails.BELTETRATicketDisplayRequest));
                    object objCatCTTR = deserializer.Deserialize(new StringReader(input));
                    objCTTR = (APIShowDetails.BELTETRATicketDisplayRequest)objCatCTTR;

                    var RuleSetForReceivedSpec = RULE_SET.Clone(RULE_SET.BELTETRATicketDisplayRequest);
                    RuleSetForReceivedSpec = objValidationEngine.GetRuleSetForSpecVersion(objCTTR.ADSDKSpecVer, RuleSetForReceivedSpec);
                    VALIDATION_RESULT objVALIDATION_RESULT_ACTUAL = new VALIDATION_RESULT();
                    objVALIDATION_RESULT_ACTUAL = objValidationEngine.GET_VALIDATION_RESULT(objCTTR, RuleSetForReceivedSpec);

                    if (objVALIDATION_RESULT_ACTUAL.IsValidRequest == false)
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001",
                                                                 objVALIDATION_RESULT_ACTUAL.ErrorsInRequest);
                    }
                    else
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "00000",
                                    "APPROVAL");
                    }
                }
                else if (input.ToUpper().Contains("BYPASSSCREENREQUEST"))
                {
                    // The bypass flag is set before validation, so it stays set even when the
                    // request turns out to be invalid.
                    IsByPass = true; //PT-1008
                    APIShowDetails.ByPassScreenRequest objReq = new APIShowDetails.ByPassScreenRequest();
                    deserializer = new XmlSerializer(typeof(APIShowDetails.ByPassScreenRequest));
                    object objCatReq = deserializer.Deserialize(new StringReader(input));
                    objReq = (APIShowDetails.ByPassScreenRequest)objCatReq;

                    var RuleSetForReceivedSpec = RULE_SET.Clone(RULE_SET.ByPassScreenRequest);
                    RuleSetForReceivedSpec = objValidationEngine.GetRuleSetForSpecVersion(objReq.ADSDKSpecVer, RuleSetForReceivedSpec);
                    VALIDATION_RESULT objVALIDATION_RESULT_ACTUAL = new VALIDATION_RESULT();
                    objVALIDATION_RESULT_ACTUAL = objValidationEngine.GET_VALIDATION_RESULT(objReq, RuleSetForReceivedSpec);

                    // Clearing the device and cancelling the transaction happen regardless of the
                    // validation result. The one-second sleep runs after the cancel and before the
                    // response is built.
                    ClE355Communicator.ClerAll();
                    ClE355Communicator.Instance.CancelTrans();
                    strGCBLanguageIndicator = string.Empty;
                    Thread.Sleep(1000);

                    if (objVALIDATION_RESULT_ACTUAL.IsValidRequest == false)
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001",
                                            objVALIDATION_RESULT_ACTUAL.ErrorsInRequest);
                    }
                    else
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "00000",
                                    "APPROVAL");
                    }
                }

                #region cancelLastTransRequest

                else if (input.ToUpper().Contains("CANCELLASTTRANSREQUEST"))
                {
                    // Only a valid cancel request reaches the host; its response comes entirely
                    // from BuildCancelLastTransRequest_Host.
                    CancelLastTransRequest objCancelLastTransRequest = new CancelLastTransRequest();
                    deserializer = new XmlSerializer(typeof(CancelLastTransRequest));
                    object objCancelTransactionRequest = deserializer.Deserialize(new StringReader(input));
                    objCancelLastTransRequest = (CancelLastTransRequest)objCancelTransactionRequest;
                    var RuleSetForReceivedSpec = RULE_SET.Clone(RULE_SET.CancelLastTransRequest);
                    RuleSetForReceivedSpec = objValidationEngine.GetRuleSetForSpecVersion(objCancelLastTransRequest.ADSDKSpecVer, RuleSetForReceivedSpec);
                    VALIDATION_RESULT objVALIDATION_RESULT_ACTUAL = new VALIDATION_RESULT();
                    objVALIDATION_RESULT_ACTUAL = objValidationEngine.GET_VALIDATION_RESULT(objCancelLastTransRequest, RuleSetForReceivedSpec);

                    if (objVALIDATION_RESULT_ACTUAL.IsValidRequest == false)
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001",
                                      objVALIDATION_RESULT_ACTUAL.ErrorsInRequest);
                    }
                    else
                    {
                        strResponse = errorFound = BuildCancelLastTransRequest_Host(input, intClientNo);
                    }
                }

                #endregion

                else if (input.ToUpper().Contains("TRANSREQUEST"))
                {
                    // Exceptions in this block are logged at Info level and are not rethrown. The
                    // card token is still cleared, and whatever strResponse held at that point is
                    // returned, which may be empty.
                    try
                    {
                        deserializer = new XmlSerializer(typeof(TransRequest));
                        TransRequest transRequest = (TransRequest)deserializer.Deserialize(new StringReader(input));
                        // Fills a missing ECOMMInfo with empty strings so that the CardIdentifier
                        // and token checks below never dereference null.
                        if (transRequest.ECOMMInfo == null)
                        {
                            log.Info(THREAD_ID + "Initializing ECOMMInfo object from ProcessBTRequest");
                            transRequest.ECOMMInfo = new ECOMMInfo();
                            transRequest.ECOMMInfo.MerchantIdentifier = string.Empty;
                            transRequest.ECOMMInfo.StoreId = string.Empty;
                            transRequest.ECOMMInfo.TerminalId = string.Empty;
                            transRequest.ECOMMInfo.CVV = string.Empty;
                            transRequest.ECOMMInfo.OneOrderToken = string.Empty;
                            transRequest.ECOMMInfo.OneTimeToken = string.Empty;
                            transRequest.ECOMMInfo.CardIdentifier = string.Empty;
                            transRequest.ECOMMInfo.CardExpiryDate = string.Empty;
                            transRequest.ECOMMInfo.DomainId = string.Empty;
                            transRequest.ECOMMInfo.TemplateId = string.Empty;
                            transRequest.ECOMMInfo.URLType = string.Empty;
                            transRequest.ECOMMInfo.SourcePostBackUrl = string.Empty;
                        }
                        // A token-exchange path applies only when a card identifier is present and
                        // the transaction type is not 5. int.Parse throws on a non-numeric type,
                        // which lands in the catch below.
                        if (!string.IsNullOrEmpty(transRequest.ECOMMInfo.CardIdentifier)
                            && int.Parse(transRequest.TransactionType) != 5)
                        {
                            // Because && binds tighter than ||, type 6 always takes this
                            // single-call path, while type 2 needs both OrigGaldeNoTicketNum and
                            // OrigTransactionIdentifier. For example, type 2 with a ticket number
                            // but no identifier falls to the next test.
                            if ((int.Parse(transRequest.TransactionType) == 6)
                                || (int.Parse(transRequest.TransactionType) == 2)
                                && !String.IsNullOrEmpty(transRequest.OrigGaldeNoTicketNum) && !String.IsNullOrEmpty(transRequest.OrigTransactionIdentifier))
                            {
                                log.Info(THREAD_ID + "Refund/Void Transaction. Going with OUT OTT/OOT Exchange");
                                strResponse = BuildTransRequest(input, intClientNo, false);
                                strResponse = TransRespForSignReceiptFlag(strResponse, input);//PayPal
                                //Added for CTLS Failure and User interface clear
                                ClE355Communicator.Instance.ClearPromts();
                                strGCBLanguageIndicator = string.Empty; //PP-526
                            }
                            else if (int.Parse(transRequest.TransactionType) == 2
                                && !String.IsNullOrEmpty(transRequest.OrigGaldeNoTicketNum) && !String.IsNullOrEmpty(transRequest.ECOMMInfo.OneOrderToken))
                            {
                                log.Info(THREAD_ID + "Refund/Void Transaction. Going with OUT OTT/OOT Exchange");
                                strResponse = BuildTransRequest(input, intClientNo, false);
                                strResponse = TransRespForSignReceiptFlag(strResponse, input);//PayPal
                                //Added for CTLS Failure and User interface clear
                                ClE355Communicator.Instance.ClearPromts();
                                strGCBLanguageIndicator = string.Empty; //PP-526
                            }
                            else
                            {
                                // The first call passes true and is used as the token exchange.
                                // Its reply is deserialized to look at the first TransDetailData
                                // entry.
                                strResponse = BuildTransRequest(input, intClientNo, true);
                                TransResponse ottResp = GlobalVar.Deserialize<TransResponse>(strResponse);
                                if (ottResp != null)
                                {
                                    // Only a ResponseCode of "00000" counts as approval of the
                                    // exchange. Any other code, or a null deserialization, leaves
                                    // the exchange reply as the final response.
                                    if (ottResp.TransDetailsData.TransDetailData[0].ResponseCode == "00000")
                                    {
                                        log.Info(THREAD_ID + "Received Approval for OTT/OOT Exchange Request.");
                                        // An approval with no token and an ApprovalCode containing
                                        // "OL" is treated as offline. No second call is made, and
                                        // the exchange reply is returned.
                                        if (string.IsNullOrEmpty(ottResp.TransDetailsData.TransDetailData[0].TransactionToken)
                                            && !string.IsNullOrEmpty(ottResp.TransDetailsData.TransDetailData[0].ApprovalCode)
                                            && ottResp.TransDetailsData.TransDetailData[0].ApprovalCode.Contains("OL"))
                                        {
                                            log.Info(THREAD_ID + "Found OTT/OOT Exchange request offline approval.");
                                        }
                                        else
                                        {
                                            log.Info(THREAD_ID + "Processing Auth Transaction Request");
                                            // This test uses the static G_strTransactionType, not
                                            // transRequest.TransactionType. Type 2 with an
                                            // original ticket number puts the token in
                                            // OneOrderToken; every other case puts it in
                                            // OneTimeToken.
                                            if (int.Parse(G_strTransactionType) == 2
                                                && !String.IsNullOrEmpty(transRequest.OrigGaldeNoTicketNum))
                                                transRequest.ECOMMInfo.OneOrderToken = ottResp.TransDetailsData.TransDetailData[0].TransactionToken;
                                            else
                                                transRequest.ECOMMInfo.OneTimeToken = ottResp.TransDetailsData.TransDetailData[0].TransactionToken;

                                            // Replaces input with the re-serialized request so the
                                            // second call, and TransRespForSignReceiptFlag below,
                                            // both see the request carrying the new token.
                                            input = GlobalVar.Serialize<TransRequest>(transRequest);
                                            strResponse = BuildTransRequest(input, intClientNo, false);
                                        }
                                    }
                                    else
                                    {
                                        // The unapproved exchange reply is passed on unchanged as
                                        // the transaction response.
                                        log.Info(THREAD_ID + "NOT Received Approval for OTT/OOT Exchange Request.");
                                    }
                                }
                                else
                                {
                                    log.Info(THREAD_ID + "Received NULL Response for OTT/OOT Exchange Request.");
                                }

                                // Applied to whichever reply survived the steps above: the
                                // exchange reply, or the authorisation reply from the second call.
                                strResponse = TransRespForSignReceiptFlag(strResponse, input);//PayPal 
                                //Added for CTLS Failure and User interface clear
                                ClE355Communicator.Instance.ClearPromts();
                                strGCBLanguageIndicator = string.Empty; //PP-526
                            }
                        }
                        else
                        {
                            // No card identifier, or type 5: one call without token exchange,
                            // followed by the same reply post-processing and prompt clearing.
                            strResponse = BuildTransRequest(input, intClientNo, false);
                            strResponse = TransRespForSignReceiptFlag(strResponse, input);//PayPal
                            //Added for CTLS Failure and User interface clear
                            ClE355Communicator.Instance.ClearPromts();
                            strGCBLanguageIndicator = string.Empty; //PP-526
                        }
                    }
                    catch (Exception Ex)
                    {
                        log.Info(THREAD_ID + "Error in ProcessBTRequest while processing TransRequest : " + Ex.Message);
                    }
                    //BT-954
                    ClE355Communicator.CardToken = String.Empty;
                    // Returns before the outer try ends, after the card token has been cleared
                    // even on failure.
                    return strResponse;
                }
                else if (input.ToUpper().Contains("GETSTATUSREQUEST"))
                {
                    // Status requests are built and answered by BuildGetStatusRequest with no
                    // validation in this method.
                    strResponse = errorFound = BuildGetStatusRequest(input, intClientNo);
                }
                else if (input.ToUpper().Contains("AESDKREGISTRATIONREQUEST"))
                {
                    // Uses the single-argument registration overload, unlike the device-start
                    // path, which passes an empty input and true.
                    strResponse = ProcessRegistration(input);
                }
                else if (input.ToUpper().Contains("GETACCOUNTLOOKUPREQUEST"))
                {
                    // Deserialized through GlobalVar.Deserialize rather than the shared
                    // XmlSerializer field.
                    GetAccountLookupRequest objRequest = GlobalVar.Deserialize<GetAccountLookupRequest>(input);


                    var RuleSetForReceivedSpec = RULE_SET.Clone(RULE_SET.GetAccountLookupRequest);
                    RuleSetForReceivedSpec = objValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, RuleSetForReceivedSpec);
                    VALIDATION_RESULT objVALIDATION_RESULT_ACTUAL = new VALIDATION_RESULT();
                    objVALIDATION_RESULT_ACTUAL = objValidationEngine.GET_VALIDATION_RESULT(objRequest, RuleSetForReceivedSpec);

                    // Invalid lookup requests return 30008 at once, before any device read or host
                    // call.
                    if (objVALIDATION_RESULT_ACTUAL.IsValidRequest == false)
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "30008",
                                       objVALIDATION_RESULT_ACTUAL.ErrorsInRequest);
                        return strResponse;
                    }
                    // The result is either the JSON host request, the CANCELLED or TIMEOUT
                    // card-type name, or an empty string if building failed. Only the two names
                    // are treated specially.
                    string strPLCCAccountlookRequest = GetAccLookUpISORequest(objRequest);
                    if (strPLCCAccountlookRequest != ClE355Communicator.CardTypes.CANCELLED.ToString() && strPLCCAccountlookRequest != ClE355Communicator.CardTypes.TIMEOUT.ToString())
                    {
                        // The first host attempt passes false. The reply is used only when
                        // ServerStatusCode is "00": the text between the STX and ETX markers is
                        // decoded with the reply's encryption flag and date-time, then parsed as
                        // JSON.
                        CommDataLayer objFinalResponse = GetPLCCaccountlookHostResponse(strPLCCAccountlookRequest, false);
                        ClGaldeNoResponse objHostResponse = new ClGaldeNoResponse();
                        if (objFinalResponse.ServerStatusCode == "00")
                        {
                            string hostResponse = ParseHostResponse(objFinalResponse.Response.encryptionFlag, GlobalVar.Between(objFinalResponse.Response.response, "STX", "ETX"), objFinalResponse.Response.txnDateTime);
                            objHostResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(hostResponse);
                            // Host codes 394 and 516 trigger exactly one retry with the flag set
                            // to true. The retry's reply replaces both the raw response and the
                            // parsed host object, and the code mapping below reads the retry's
                            // code.
                            if (objFinalResponse.Response.responseCode == "394" || objFinalResponse.Response.responseCode == "516")
                            {
                                objFinalResponse = GetPLCCaccountlookHostResponse(strPLCCAccountlookRequest, true);
                                hostResponse = ParseHostResponse(objFinalResponse.Response.encryptionFlag, GlobalVar.Between(objFinalResponse.Response.response, "STX", "ETX"), objFinalResponse.Response.txnDateTime);
                                objHostResponse = new ClGaldeNoResponse();
                                objHostResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(hostResponse);
                            }

                            //BT-505
                            if (objFinalResponse.Response.responseCode == "000")
                            {
                                strResponse = BuildPLCCAccountLookupPOSResponse(objHostResponse, objRequest, "00000", "APPROVAL");
                            }
                            else if (objFinalResponse.Response.responseCode == "006")
                            {
                                strResponse = BuildPLCCAccountLookupPOSResponse(objHostResponse, objRequest, "20006", "DECLINED");
                            }
                            else
                            {
                                strResponse = BuildPLCCAccountLookupPOSResponse(objHostResponse, objRequest, "10" + objFinalResponse.Response.responseCode, "DECLINED");
                            }
                        }
                        else
                        {
                            // A server status other than "00" means no usable host reply. The
                            // response is built from the empty ClGaldeNoResponse created above.
                            strResponse = BuildPLCCAccountLookupPOSResponse(objHostResponse, objRequest, "40001", "Unable To Connect");
                        }
                        // The please-wait prompt is shown after the response is built, and only
                        // when the device port is connected.
                        if (ClE355Communicator.Instance.IsPortConnected)
                        {
                            ClE355Communicator.Instance.ShowPleaseWait();
                        }
                    }
                    else if (strPLCCAccountlookRequest == ClE355Communicator.CardTypes.TIMEOUT.ToString())
                    {
                        // A card read that timed out is answered with 40002; a cancelled read
                        // falls to the next branch and is answered with 40001.
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40002", "Transaction Timeout - Scrn SCrd");
                    }
                    else
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001", "Transaction Cancelled - Scrn SCrd");
                    }
                }
                else if (input.ToUpper().Contains("PLCCAPPLICATIONREQUEST"))
                {
                    PLCCApplicationRequest objRequest = GlobalVar.Deserialize<PLCCApplicationRequest>(input);

                    var RuleSetForReceivedSpec = RULE_SET.Clone(RULE_SET.PLCCApplicationRequest);
                    RuleSetForReceivedSpec = objValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, RuleSetForReceivedSpec);
                    VALIDATION_RESULT objVALIDATION_RESULT_ACTUAL = new VALIDATION_RESULT();
                    objVALIDATION_RESULT_ACTUAL = objValidationEngine.GET_VALIDATION_RESULT(objRequest, RuleSetForReceivedSpec);

                    if (objVALIDATION_RESULT_ACTUAL.IsValidRequest == false)
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "30008", objVALIDATION_RESULT_ACTUAL.ErrorsInRequest);
                        return strResponse;
                    }
                    // Only the CANCELLED name is handled here. Any other string from
                    // GetPLCCApplicantISORequest, including an empty one, goes to the host.
                    string strPLCCAccountlookRequest = GetPLCCApplicantISORequest(objRequest);
                    if (strPLCCAccountlookRequest != ClE355Communicator.CardTypes.CANCELLED.ToString())
                    {
                        CommDataLayer objFinalResponse = GetPLCCaccountlookHostResponse(strPLCCAccountlookRequest, false);
                        ClGaldeNoResponse objHostResponse = new ClGaldeNoResponse();
                        if (objFinalResponse.ServerStatusCode == "00")
                        {
                            string hostResponse = ParseHostResponse(objFinalResponse.Response.encryptionFlag, GlobalVar.Between(objFinalResponse.Response.response, "STX", "ETX"), objFinalResponse.Response.txnDateTime);
                            objHostResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(hostResponse);
                            // Same single retry rule as the account lookup: codes 394 or 516
                            // resend once with the flag true, and the retry's reply is used.
                            if (objFinalResponse.Response.responseCode == "394" || objFinalResponse.Response.responseCode == "516")
                            {
                                objFinalResponse = GetPLCCaccountlookHostResponse(strPLCCAccountlookRequest, true);
                                hostResponse = ParseHostResponse(objFinalResponse.Response.encryptionFlag, GlobalVar.Between(objFinalResponse.Response.response, "STX", "ETX"), objFinalResponse.Response.txnDateTime);
                                objHostResponse = new ClGaldeNoResponse();
                                objHostResponse = JsonConvert.DeserializeObject<ClGaldeNoResponse>(hostResponse);

                            }
                            //BT-505
                            if (objFinalResponse.Response.responseCode == "000")
                            {
                                strResponse = BuildPLCCApplicationPOSResponse(objHostResponse, objRequest, "00000", "APPROVAL");
                            }
                            else if (objFinalResponse.Response.responseCode == "006")
                            {
                                strResponse = BuildPLCCApplicationPOSResponse(objHostResponse, objRequest, "20001", "CALL FOR AUTH");
                            }
                            else
                            {
                                strResponse = BuildPLCCApplicationPOSResponse(objHostResponse, objRequest, "10" + objFinalResponse.Response.responseCode, "DECLINED");
                            }
                        }
                        else
                        {
                            // With no "00" server status, the response is built from the empty
                            // host object with 40001.
                            strResponse = BuildPLCCApplicationPOSResponse(objHostResponse, objRequest, "40001", "Unable To Connect");
                        }
                        if (ClE355Communicator.Instance.IsPortConnected)
                        {
                            ClE355Communicator.Instance.ShowPleaseWait();
                        }
                    }
                    else
                    {
                        strResponse = objRespMsgBuilder.GetResponse(false, false, input, string.Empty, "40001", "Transaction Cancelled - Scrn SCrd");
                    }
                }

                else if (input.ToUpper().Contains("SIGNATUREREQUEST"))
                {
                    // Signature requests are deserialized and passed straight to
                    // BuildSignatureRequest without validation here.
                    APIGetDetails.SignatureRequest objReq = new APIGetDetails.SignatureRequest();
                    deserializer = new XmlSerializer(typeof(APIGetDetails.SignatureRequest));
                    object objCatReq = deserializer.Deserialize(new StringReader(input));
                    objReq = (APIGetDetails.SignatureRequest)objCatReq;
                    strResponse = BuildSignatureRequest(objReq, intClientNo);
                }
                else if (input.ToUpper().Contains("UPGRADEREQUEST"))
                {
                    // The upgrade handler receives both the deserialized object and the raw input
                    // text.
                    UpgradeRequest objReq = new UpgradeRequest();
                    deserializer = new XmlSerializer(typeof(UpgradeRequest));
                    object objCatReq = deserializer.Deserialize(new StringReader(input));
                    objReq = (UpgradeRequest)objCatReq;
                    strResponse = GetUpgradeRequest(objReq, input, intClientNo);
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception. The method then returns whatever strResponse
                // already held, usually empty.
                log.Error(THREAD_ID + "Exception In ProcessBTRequest: " + ex.Message);
            }

            return strResponse;
        }

        /// <summary>
        /// Builds the JSON host request for an account lookup from configuration, fixed field
        /// values and the request fields. It may read a card from the device first, and returns a
        /// card-type name instead of JSON when that read is cancelled or times out. A request
        /// object of any other type makes the cast throw, which is caught, so the result is an
        /// empty string.
        /// </summary>
        public string GetAccLookUpISORequest(object request)
        {
            string strRequest = string.Empty;

            try
            {
                // The parameter is typed object, so a wrong type fails only at this cast.
                GetAccountLookupRequest objAccLkUpReq = (GetAccountLookupRequest)request;

                TransactionRequestToHost objTransactionRequestToHost = new TransactionRequestToHost();

                //Get Merchant ID
                objTransactionRequestToHost.MerchantIdentifier = AESDK_CONFIG.MERCHANT_ID;

                //Get Store ID
                objTransactionRequestToHost.StoreID = AESDK_CONFIG.STORE_ID;

                //Get Form Factor ID
                objTransactionRequestToHost.Form_Factor_ID = AESDK_CONFIG.TERMINAL_ID;

                //Get Form Factor Serial Number
                objTransactionRequestToHost.Form_Factor_Serial_Number = GlobalVar.SERIAL_NO;

                //Get Form Factor MAC Address 
                objTransactionRequestToHost.Form_Factor_MAC_Address = GlobalVar.GetMACAddress();

                //Form Factor Source IP Address
                objTransactionRequestToHost.Form_Factor_Source_IP_Address = GlobalVar.GetIP();

                //Form Factor Code(FENVIVIA,VERIFONE etc)
                objTransactionRequestToHost.Form_Factor_Code = "17";

                //Get Form Factor Model
                objTransactionRequestToHost.Form_Factor_Model = "AESDK";

                //Verifone model hexadecimal representation
                objTransactionRequestToHost.DeviceID = "REG2";

                //Language_Indicator English 
                objTransactionRequestToHost.Language_Indicator = "00";

                //Get Software Version
                objTransactionRequestToHost.Software_Version = GlobalVar.GstrSoftVer;

                //Get specification Version
                objTransactionRequestToHost.Specs_Version = "1.8";

                //Form Factor OS version
                objTransactionRequestToHost.OS_Version = "RFS00190";

                //Get Time Zone
                objTransactionRequestToHost.Time_Zone = "1";

                //Device Card Swiper Type. Contactless chip and swipe reader
                objTransactionRequestToHost.Device_Card_Swiper_Type = "16";

                //Get API Version
                objTransactionRequestToHost.API_Version = AESDK_CONFIG.API_VERSION;

                //Card Holder ID Code. Not Applicable
                objTransactionRequestToHost.Card_Holder_ID_Code = "5";

                //Get Transaction Date
                objTransactionRequestToHost.Transaction_Date = DateTime.Now.ToString("MMddyyyy");

                //Get Transaction Timein 24 hrs format
                objTransactionRequestToHost.Transaction_Time = DateTime.Now.ToString("HHmmss");

                //Get Currency Code for request
                objTransactionRequestToHost.Currency_Code = "840";

                //Get Country code.. US-840
                objTransactionRequestToHost.Country_Code = "840";

                //P2PE Flag - Setting to default values
                objTransactionRequestToHost.P2PE_flag = "00";

                //P2PE Failure Code - Setting to default values
                objTransactionRequestToHost.P2PE_Failure_Code = "";

                // The PLCC sequence number comes from GetSequenceForPLCC, keyed by the terminal ID
                // and "PLC".
                objTransactionRequestToHost.PLCC_Sequence_Number = GetSequenceForPLCC(AESDK_CONFIG.TERMINAL_ID, "PLC");
                
                // Lookup flag, type and phone are copied as received; the flag also decides below
                // whether a card is read.
                objTransactionRequestToHost.LOOKUP_FLAG = objAccLkUpReq.LookUpFlag;
                objTransactionRequestToHost.LookUp_Type = objAccLkUpReq.LookupType;
                objTransactionRequestToHost.CUSTOMER_CELL_NUMBER = objAccLkUpReq.LookupPhone;

                // Flags "2" and "0" read the account from the card device, but only when its port
                // is connected. With no connection, LookupAccount keeps the value from the
                // request.
                if (objAccLkUpReq.LookUpFlag == "2" || objAccLkUpReq.LookUpFlag == "0")
                {
                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        // After this read, the device's cardType decides the outcome: 4 returns
                        // the CANCELLED name and 9 returns the TIMEOUT name, which
                        // ProcessBTRequest compares against as strings.
                        ClE355Communicator.Instance.ProcessGetcardBin("10", "Y");
                        int cardType = ClE355Communicator.Instance.cardType;
                        if (cardType == 4)
                        {
                            return ClE355Communicator.CardTypes.CANCELLED.ToString();
                        }
                        else if (cardType == 9)
                        {
                            return ClE355Communicator.CardTypes.TIMEOUT.ToString();
                        }
                        else
                        {
                            // Any other card type overwrites the request's LookupAccount with the
                            // TrackData entry of the client session. A fixed suffix is then
                            // appended when it becomes Account_Data_Information.
                            objAccLkUpReq.LookupAccount = ClientSessionManager.Instance.TokenSessionInfo["TrackData"];
                        }
                    }
                }

                //PLCC Track1/Track2/Account Number.
                objTransactionRequestToHost.Account_Data_Information = objAccLkUpReq.LookupAccount + "%1D%1D";

                //Get Transaction Type
                objTransactionRequestToHost.Transaction_Type = "208";

                //PLCC Entry Source
                objTransactionRequestToHost.Entry_Data_Source = "3";

                //Get Application Id. Not Applicable
                objTransactionRequestToHost.POS_ID = objAccLkUpReq.POSID;

                //Get POSVERSION. Not Applicable
                objTransactionRequestToHost.POSVERSION = "";

                // Both the SDK version and Software_Version above come from GlobalVar.GstrSoftVer.
                objTransactionRequestToHost.ENTERPRISE_SDK_VERSION = GlobalVar.GstrSoftVer;
                objTransactionRequestToHost.APP_ID = objAccLkUpReq.APPID;
                // The request's CCTID is sent to the host as BELTETRA_ID.
                objTransactionRequestToHost.BELTETRA_ID = objAccLkUpReq.CCTID;

                objTransactionRequestToHost.HEADER = "12345";

                // Serialization to JSON is the last step, so an exception anywhere earlier leaves
                // strRequest empty.
                strRequest = objClADSDKHandler.GetJsonRequestFromObject(objTransactionRequestToHost, 0);
            }
            catch (Exception ex)
            {
                // Logged only; the caller receives the empty string and, because it is neither
                // card-type name, still sends it to the host.
                log.Error(THREAD_ID + "Exception In GetAccLookUpISORequest: " + ex.Message);
            }
            return strRequest;
        }
    }
}
