/*
 * Routes one point-of-sale request string to a handler by searching its upper-cased text for
 * request-type names, and returns the reply text built by the response builder. Init requests load
 * config, validation rules and host URLs, run key exchange, and can validate the merchant, store
 * and terminal IDs with the host. Registration requests are validated and passed to
 * ClWinRegistration, and exit requests are simply approved. Other supported types get a key check,
 * are turned into host ISO JSON, wrapped with an encryption flag and sent in a loop that answers
 * decryption failures with key exchange or a fallback. Static config in AESDK_CONFIG and GlobalVar
 * and instance counters such as INT_HOST_DEC_FAILED_COUNTER and flgUseHex carry state from one
 * call to the next.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using TransactionManager.SDKRegistration;
using TransactionManager.MessageBuilder;
using static TransactionManager.MessageBuilder.APIUtilityDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using ServiceManager.UtilityManager;
using ServiceManager.ResponseHandler;
using ServiceManager.LoggerManager;
using System.Threading;
using UtilityManager = ServiceManager.UtilityManager;
using LoggerManager = ServiceManager.LoggerManager;
using POS_MODES = global::UtilityManager.PosMode;

namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// Every path returns a reply string. Early checks return error replies, each request
        /// branch returns its own reply, and any exception caught by the outer handler ends in the
        /// generic 40002 reply at the bottom of the method.
        /// </summary>
        public string ProcessADSDKRequest(string strPOSRequest, int inThreadID)
        {
            // The log prefix uses the caller's thread number minus one, padded to five digits. For
            // example, inThreadID 3 gives "00002 - ". The host error paths below parse this prefix
            // back into a number.
            THREAD_ID = (inThreadID - 1).ToString().PadLeft(5, '0') + " - ";
            log.Info(THREAD_ID + "In ProcessADSDKRequest");

            string strResponseToSend = String.Empty;
            string strADSDKresponse = string.Empty;
            // Only this upper-cased copy is used to detect the request type, so matching ignores
            // case. The original strPOSRequest is what goes to the deserializers and response
            // builders, because XmlSerializer matches element names case-sensitively.
            string strRequest = strPOSRequest.ToUpper();
            // Local holder that records whether the request was parsed as JSON and the spec
            // version during init and registration. The transaction path below uses a separate
            // holder returned by Get_ISO_JSON_Request.
            ReturnResponseFromFunction objReturnResponseFromFunction = new ReturnResponseFromFunction();
            objReturnResponseFromFunction.IsConditionalValidRequest = true;

            try
            {
                // Until registration has been recorded in config, only registration, init and exit
                // requests get through. Every other request returns 40019 at once, before any key
                // exchange or host call.
                if (!ServiceManager.UtilityManager.AESDK_CONFIG.IS_REGISTERED && !strRequest.Contains("AESDKREGISTRATIONREQUEST") && !strRequest.Contains("INITADSDKREQUEST") && !strPOSRequest.ToUpper().Contains("EXITADSDKREQUEST"))
                {
                    log.Info(THREAD_ID + "AESDK not registered, request not allowed to process.");
                    strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40019", "AESDK NOT REGISTERED");
                    return strADSDKresponse;
                }

                // A token request is refused with 40006 unless the service URL contains UAT or
                // STG. Because the URL is upper-cased first, a URL containing "uat" also passes.
                if (strRequest.Contains("GETTOKENREQUEST") && !ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL.ToUpper().Contains("UAT") && !ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL.ToUpper().Contains("STG"))
                {
                    log.Info(THREAD_ID + "AESDK running in PROD mode, GetTokenRequest not allowed to process.");
                    strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40006", "REQUEST NOT SUPPORTED");
                    return strADSDKresponse;
                }

                if (strRequest.Contains("INITADSDKREQUEST"))
                {
                    // The serial number is set again each time an init or registration request
                    // arrives.
                    GlobalVar.SetSerialNo();
                    log.Info(THREAD_ID + "Processing INIT ADSDK Request");
                    InitAdsdkRequest objInitRequest = new InitAdsdkRequest();

                    // Config decides between JSON and XML parsing. A JSON failure is caught here
                    // and returns 40001, while an XML failure is not caught locally and ends in
                    // the outer catch and the generic reply.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        try
                        {
                            // The raw JSON is reshaped under the root name "InitAdsdkRequest" so
                            // the deserializer can map it onto the request type.
                            string strJsonRequest = GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "InitAdsdkRequest");
                            var objRequest = GlobalVar.DeSerializeJson(strJsonRequest, typeof(InitAdsdkRequest), true);
                            objInitRequest = (InitAdsdkRequest)objRequest;
                            objReturnResponseFromFunction.flgIsJsonRequest = true;
                        }
                        catch (Exception)
                        {
                            objReturnResponseFromFunction.flgIsJsonRequest = false;
                            strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40001", "REQUEST PARSING FAILED");
                            return strADSDKresponse;
                        }
                    }
                    else
                    {
                        objReturnResponseFromFunction.flgIsJsonRequest = false;
                        deserializer = new XmlSerializer(typeof(InitAdsdkRequest));
                        StringReader readerReq = new StringReader(strPOSRequest);
                        var objRequest = deserializer.Deserialize(readerReq);
                        objInitRequest = (InitAdsdkRequest)objRequest;
                    }

                    // ConfigFilePath names a folder. The older config file name is checked first,
                    // so if both files exist the older one is used and the newer file is ignored.
                    string strConfigFolderPath = objInitRequest.ConfigFilePath;
                    FileInfo fiOldDllConfig = new FileInfo(strConfigFolderPath + "\\TelbedorEnterpriseSDK.exe.config");
                    FileInfo fiioNewDllConfig = new FileInfo(strConfigFolderPath + "\\TelbedorEnterpriseSDK.config");
                    var configFileName = string.Empty;

                    // The older-config path loads values, attempts key exchange and returns
                    // approval at once. It skips the rule-set validation, batch upload and
                    // merchant validation that come later in this branch.
                    if (fiOldDllConfig.Exists)
                    {
                        configFileName = fiOldDllConfig.FullName;
                        ServiceManager.UtilityManager.AESDK_CONFIG.ReadValuesFromConfig(fiOldDllConfig.FullName);

                        // Up to three key exchanges are attempted, stopping early once
                        // gFlgKeySetForECom is set. Approval is returned even if all three
                        // attempts leave the key unset.
                        for (int Retry = 0; Retry < 3; Retry++)
                        {
                            Logger.Write_Info_Log("Key exchange attempt : " + (Retry + 1), 1, log);
                            DoKeyExchangeForADSDK(1);
                            if (GlobalVar.gFlgKeySetForECom)
                            {
                                break;
                            }
                        }

                        strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "00000", "APPROVAL");
                        return strADSDKresponse;
                    }
                    else if (fiioNewDllConfig.Exists)
                    {
                        //read from new conig and validate request with rule set
                        configFileName = fiioNewDllConfig.FullName;
                        // Logging is configured from the newer config file before the version and
                        // validation steps below write anything.
                        Logger.Configure(fiioNewDllConfig.FullName);

                        var strAesDkPath = strConfigFolderPath + @"\ADSDK.dll";
                        // The version is read from ADSDK.dll in the same folder as the config, so
                        // that file must exist there.
                        var Version = FileVersionInfo.GetVersionInfo(strAesDkPath).FileVersion;
                        log.Info(THREAD_ID);
                        log.Info(THREAD_ID + "#Version : " + Version);
                        log.Info(THREAD_ID);
                        char[] separators = new char[] { '.' };
                        string[] arrPos = Version.Split(separators);
                        if (arrPos.Length > 0)
                        {
                            GlobalVar.GstrSoftVer = arrPos[0] + "." + arrPos[1] + arrPos[2] + arrPos[3];
                        }

                        //Load validation rule set.
                        objValidationEngine.LOAD_RULE_SET(strConfigFolderPath);
                        // The rule set is loaded from the config folder just above, and that load
                        // has to happen before VALIDATE_REQUEST checks the raw request against it.
                        VALIDATION_RESULT objValidationResult = new VALIDATION_RESULT();
                        objValidationResult = objValidationEngine.VALIDATE_REQUEST(strPOSRequest, true);

                        // When validation fails, the method returns before the new config values
                        // are read. AESDK_CONFIG then keeps whatever values it held before this
                        // request.
                        if (!objValidationResult.IsValidRequest)
                        {
                            string strValidationErrores = string.Empty;
                            strValidationErrores = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, String.Empty, "40001", objValidationResult.ErrorsInRequest);
                            log.Info(THREAD_ID + "Validation failed : " + strValidationErrores);
                            return strValidationErrores;
                        }

                        // The config values, the DLL folder and the JSON ISO key mapping are all
                        // loaded before the host URLs and custom messages are resolved from the
                        // same folder.
                        ServiceManager.UtilityManager.AESDK_CONFIG.ReadValuesFromConfig(fiioNewDllConfig.FullName);
                        ServiceManager.UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH = strConfigFolderPath;
                        ServiceManager.UtilityManager.GlobalVar.LoadJsonISOAndStringKeyMappingFromFile(strConfigFolderPath);

                        gstrPrimaryURL = objHostComunicator.GetHostURL(UrlType.netReg, UrlMode.Primary);
                        gstrSecondaryURL = objHostComunicator.GetHostURL(UrlType.netReg, UrlMode.Secondary);

                        ResponseMessageCollection objResponseMessageCollection = new ResponseMessageCollection();
                        objResponseMessageCollection.LoadCustomMessages(strConfigFolderPath);

                        // Key exchange is skipped when POS_MODE is 1 or 2. In any other mode it is
                        // tried up to three times, as on the older-config path.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != 1 && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != 2)
                        {
                            for (int Retry = 0; Retry < 3; Retry++)
                            {
                                log.Info(THREAD_ID + "Key exchange attempt : " + (Retry + 1));
                                DoKeyExchangeForADSDK(1);
                                if (GlobalVar.gFlgKeySetForECom)
                                {
                                    break;
                                }
                            }
                        }
                        // This approval is only provisional. The merchant validation below can
                        // replace it with 40052.
                        strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "00000", "APPROVAL");
                    }
                    else
                    {
                        // When neither config file exists, the reply is 40005, but control still
                        // falls through to the batch upload and merchant validation steps below.
                        Logger.Configure(strConfigFolderPath);
                        strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40005", "CONFIG FILE NOT FOUND");
                    }

                    // In core mode the batch upload check runs once per process. The global flag
                    // set after the first run prevents it from starting again on later inits.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.CORE && !GlobalVar.G_FLG_INIT_DONE_FOR_BATCH_AND_LOG_UPLOAD)
                    {
                        log.Info(THREAD_ID + "Initiating Batch upload start");
                        CheckBatchUpload();
                        GlobalVar.G_FLG_INIT_DONE_FOR_BATCH_AND_LOG_UPLOAD = true;
                    }

                    /********************** DO MERCHANT VALIDATION WITH HOST********************/
                    if (!String.IsNullOrEmpty(objInitRequest.MerchantIdentifier) && !String.IsNullOrEmpty(objInitRequest.StoreId) && !String.IsNullOrEmpty(objInitRequest.TerminalId))
                    {
                        // Merchant validation runs only when the merchant, store and terminal IDs
                        // are all non-empty. It sends a fixed transaction type "133" and register
                        // type "Reg2" along with the current date and time.
                        MerchantValidationDetailsToHost objMerchantEntry = new MerchantValidationDetailsToHost();
                        objMerchantEntry.MERCHANTID = objInitRequest.MerchantIdentifier;
                        objMerchantEntry.STOREID = objInitRequest.StoreId;
                        objMerchantEntry.TERMINALID = objInitRequest.TerminalId;
                        objMerchantEntry.FORMFACTORSOURCEIPADDRESS = "0.0.0.0";
                        objMerchantEntry.REGISTERTYPE = "Reg2";
                        objMerchantEntry.TRANSACTIONTYPE = "133";
                        objMerchantEntry.TRANSACTIONDATE = DateTime.Now.ToString("MMddyyyy");
                        objMerchantEntry.TRANSACTIONTIME = DateTime.Now.ToString("hhmmss");
                        objMerchantEntry.APIVERSION = ServiceManager.UtilityManager.AESDK_CONFIG.API_VERSION;
                        objMerchantEntry.POSID = objInitRequest.POSID;
                        var strMechantDetailValidationJSonRequest = GetJsonRequestFromObject(objMerchantEntry, inThreadID);
                        // This timestamp is passed to the payload builder together with the
                        // current AES key and the terminal ID.
                        string strFieldDelemeterReplacedTime = DateTime.Now.ToString("MMddyyyyhhmmss");
                        log.Debug(THREAD_ID + "strMechantDetailValidationJSonRequest : " + strMechantDetailValidationJSonRequest);

                        HostRequest objHostRequest = new HostRequest();
                        objHostRequest = GetHostRequestWithPayload(strMechantDetailValidationJSonRequest, GlobalVar.strAESKEY, strFieldDelemeterReplacedTime, objInitRequest.TerminalId, inThreadID);
                        var strRequestJSON = GetJsonRequestFromObject(objHostRequest, inThreadID);
                        log.Debug(THREAD_ID + "strMerchantDetailsValidationPayloadRequest : " + strRequestJSON);

                        // The same JSON goes as both the primary and the secondary request, and no
                        // reversal is supplied.
                        strResponseToSend = DoHostCommunication(strRequestJSON, strRequestJSON, String.Empty, String.Empty, inThreadID);
                        // Replies holding the communication or timeout markers are treated as no
                        // response. Emptying the text makes the success check below fail, which
                        // leads to 40052.
                        if (strResponseToSend.Contains("01\u001C") || strResponseToSend.Contains("02\u001C") || strResponseToSend.Contains("03\u001C"))
                        {
                            strResponseToSend = string.Empty;
                        }
                        var objHostResponse = GetHostResponseObjectFromResponse(strResponseToSend, GlobalVar.strAESKEY, inThreadID);
                        // Success needs host response code "000" and a non-empty reply. Any other
                        // outcome replaces the reply with 40052.
                        if (objHostResponse.responseCode == "000" && !String.IsNullOrEmpty(strResponseToSend))
                        {
                            // When the host accepts IDs that differ from the config, they are
                            // saved into the config file that was found earlier, and the config is
                            // then read again.
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.MERCHANT_ID != objInitRequest.MerchantIdentifier || ServiceManager.UtilityManager.AESDK_CONFIG.STORE_ID != objInitRequest.StoreId || ServiceManager.UtilityManager.AESDK_CONFIG.TERMINAL_ID != objInitRequest.TerminalId)
                            {
                                //change merchant, store , terminal id in config.
                                ClWinRegistration objClWinRegistration = new ClWinRegistration();
                                RegisterFormfactor_ResponseData regResponse = new RegisterFormfactor_ResponseData();
                                regResponse.Merchant_Id = objInitRequest.MerchantIdentifier;
                                regResponse.Store_Id = objInitRequest.StoreId;
                                regResponse.Terminal_Id = objInitRequest.TerminalId;
                                objClWinRegistration.SaveConfigs(configFileName, regResponse, ServiceManager.UtilityManager.AESDK_CONFIG.ZIP_CODE, ServiceManager.UtilityManager.AESDK_CONFIG.CORPORATE_ID.ToString(), 1);
                                ServiceManager.UtilityManager.AESDK_CONFIG.ReadValuesFromConfig(strConfigFolderPath);
                            }
                        }
                        else
                        {
                            // This overwrites any reply set above, including the approval from the
                            // newer-config path.
                            strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40052", "Configuration mismatch, please contact help desk");
                        }
                    }
                    log.Info(THREAD_ID + "Processing INIT ADSDK request complete, Sending response : " + strADSDKresponse);
                    return strADSDKresponse;
                }
                else if (strRequest.Contains("AESDKREGISTRATIONREQUEST"))
                {
                    GlobalVar.SetSerialNo();
                    // Spec-version validation of a registration request happens only in core mode.
                    // In other modes the request goes straight to ClWinRegistration without any
                    // check here.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.CORE)
                    {
                        LoggerManager.Logger.Write_Debug_Log("In Process Request ", inThreadID, log);
                        AESDKRegistrationRequest objInitRequest = new AESDKRegistrationRequest();

                        if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                        {
                            try
                            {
                                string strJsonRequest = GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "AESDKRegistrationRequest");
                                var objRequest = GlobalVar.DeSerializeJson(strJsonRequest, typeof(AESDKRegistrationRequest), true);
                                objInitRequest = (AESDKRegistrationRequest)objRequest;
                                objReturnResponseFromFunction.flgIsJsonRequest = true;
                            }
                            catch (Exception)
                            {
                                objReturnResponseFromFunction.flgIsJsonRequest = false;
                                strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40001", "REQUEST PARSING FAILED");
                                return strADSDKresponse;
                            }
                        }
                        else
                        {
                            objReturnResponseFromFunction.flgIsJsonRequest = false;
                            deserializer = new XmlSerializer(typeof(AESDKRegistrationRequest));
                            StringReader readerReq = new StringReader(strPOSRequest);
                            var objRequest = deserializer.Deserialize(readerReq);
                            objInitRequest = (AESDKRegistrationRequest)objRequest;
                        }

                        object objRuleSet;

                        log.Info("Processing Spec version validations for Session request");
                        // The registration rule set is adjusted to the ADSDKSpecVer carried by the
                        // request before the parsed object is validated against it.
                        objRuleSet = RULE_SET.Clone(RULE_SET.AESDKRegistrationRequest);

                        objReturnResponseFromFunction.strADSDKSpecVer = objInitRequest.ADSDKSpecVer;
                        objRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objInitRequest.ADSDKSpecVer, objRuleSet);

                        VALIDATION_RESULT objValidationResult = new VALIDATION_RESULT();
                        objValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objInitRequest, objRuleSet, true);

                        if (!objValidationResult.IsValidRequest)
                        {
                            // A new XML response builder replaces the instance field before the
                            // validation-failure reply is built.
                            objRespMsgBuilder = new ClXMLRespMsgBuilder();
                            string strValidationErrores = string.Empty;
                            strValidationErrores = objRespMsgBuilder.GetResponse(false, false, strPOSRequest,
                                String.Empty, "40001", objValidationResult.ErrorsInRequest);
                            LoggerManager.Logger.Write_Info_Log("Validation failed : " + strValidationErrores, inThreadID, log);
                            return strValidationErrores;
                        }
                    }

                    strADSDKresponse = String.Empty;
                    ClWinRegistration objClWinRegistration = new ClWinRegistration();
                    // ClWinRegistration receives the raw request text and handles it. Its reply is
                    // returned unchanged.
                    strADSDKresponse = objClWinRegistration.ProcessRegistrationRequest(strPOSRequest, inThreadID);
                    objClWinRegistration = null;
                    return strADSDKresponse;
                }
                else if (strPOSRequest.ToUpper().Contains("EXITADSDKREQUEST"))
                {
                    // An exit request is approved at once, with no change to keys, config or
                    // counters.
                    LoggerManager.Logger.Write_Debug_Log("In Process Request ", inThreadID, log);
                    string strExitResponse = string.Empty;
                    strExitResponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "00000", "APPROVAL");
                    return strExitResponse;
                }

                // If the key is not set, one more exchange is attempted before a transaction,
                // except in QUICKCHIP mode and for close-transaction requests in the link POS
                // mode. A failed exchange is only logged, and processing continues either way.
                if (!GlobalVar.gFlgKeySetForECom && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.QUICKCHIP)
                {
                    if (!(ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK && strRequest.Contains("CLOSETRANSACTIONREQUEST")))
                    {
                        log.Info(THREAD_ID + "AES key not set, Retrying...");
                        DoKeyExchangeForADSDK(1, "BEFORE TRANSACTION");
                        if (!GlobalVar.gFlgKeySetForECom)
                        {
                            log.Info(THREAD_ID + "Failed to get AES key.");
                        }
                        else
                        {
                            log.Info(THREAD_ID + "AES key set successfully.");
                        }
                    }
                }

                // Only these request-type names reach the host path. Anything else falls through
                // to the 40006 reply at the end of the try block.
                if (strRequest.Contains("SESSIONREQUEST") || strRequest.Contains("GETCARDBINREQUEST") || strRequest.Contains("TRANSREQUEST") || strRequest.Contains("CLOSETRANSACTIONREQUEST") || strRequest.Contains("UPDATECARDREQUEST") || strRequest.Contains("GETTOKENREQUEST") || strRequest.Contains("INITAESDKREQUEST") || strRequest.Contains("CIVALIDATIONREQUEST") || strRequest.Contains("GETSESSIONTOKENREQUEST") || strRequest.Contains("GETBILLERTOKENREQUEST") || strRequest.Contains("ORDERREQUEST"))
                {
                    // In the link POS mode a close-transaction request is parsed and validated
                    // against its spec version, then approved locally without contacting the host.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK && strRequest.Contains("CLOSETRANSACTIONREQUEST"))
                    {
                        CloseTransactionRequest objCloseTranReq = new CloseTransactionRequest();

                        object objRequest = new object();

                        VALIDATION_RESULT objValidationResult = new VALIDATION_RESULT();
                        ClValidationEngine objValidationEngine = new ClValidationEngine();

                        try
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                            {
                                // In JSON mode strPOSRequest is replaced by its reshaped form, so
                                // the replies built below echo that form rather than the text that
                                // was received.
                                strPOSRequest = GlobalVar.GetJsonInDeserializableFormat(strPOSRequest, "CloseTransactionRequest");
                                objRequest = GlobalVar.DeSerializeJson(strPOSRequest, typeof(CloseTransactionRequest), true);
                            }
                            else
                            {
                                deserializer = new XmlSerializer(typeof(CloseTransactionRequest));
                                StringReader readerReq = new StringReader(strPOSRequest);
                                objRequest = deserializer.Deserialize(readerReq);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Info(THREAD_ID + "Error while Request parsing in ProcessADSDKRequest : " + ex.Message);
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40001", "REQUEST PARSING FAILED");
                        }

                        objCloseTranReq = (CloseTransactionRequest)objRequest;

                        //Do spec version validations.

                        log.Info("Processing Spec version validations for Session request");
                        object objRuleSet;
                        objRuleSet = RULE_SET.Clone(RULE_SET.CloseTransactionRequest);
                        objRuleSet = objValidationEngine.GetRuleSetForSpecVersion(objCloseTranReq.ADSDKSpecVer, objRuleSet);
                        objValidationResult = objValidationEngine.GET_VALIDATION_RESULT(objCloseTranReq, objRuleSet, true);

                        if (!objValidationResult.IsValidRequest)
                        {
                            return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40001", objValidationResult.ErrorsInRequest);
                        }

                        //Return client calls success response, no need to call host
                        return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "00000", "APPROVAL");
                    }
                    // The static host transaction type on the XML builder is cleared before this
                    // request's ISO conversion and reply building.
                    ClXMLRespMsgBuilder.HostTransactionType = string.Empty;

                    // The key is captured once here. strHostKey is then used for every payload and
                    // every response decryption in the retry loop below.
                    string strHostKey = GlobalVar.strAESKEY;
                    // The flag depends on the available keys and the failure counters. An AES key
                    // with a counter below 3 gives "01", a missing AES key with a default key and
                    // a default counter below 3 gives "02", and anything else gives "00".
                    if (!string.IsNullOrEmpty(GlobalVar.strAESKEY) && INT_HOST_DEC_FAILED_COUNTER < 3)
                    {
                        Encryption_Flag = "01";
                    }
                    else if (!string.IsNullOrEmpty(GlobalVar.gstrDefaultKey) && INT_HOST_DEC_FAILED_COUNTER_DEFAULT < 3)
                    {
                        Encryption_Flag = "02";
                    }
                    else
                    {
                        Encryption_Flag = "00";
                    }

                    ReturnResponseFromFunction returnResponseFromFunction = new ReturnResponseFromFunction();

                    //Save BIN range and return.
                    returnResponseFromFunction = Get_ISO_JSON_Request(strPOSRequest, inThreadID);
                    // A card BIN request ends here, and the caller gets the string
                    // Get_ISO_JSON_Request produced.
                    if (returnResponseFromFunction.isGetcardBin)
                    {
                        return returnResponseFromFunction.ReturnString;
                    }

                    // When conditional validation fails, the response code and text chosen by the
                    // ISO conversion are returned and the host is never contacted.
                    if (!returnResponseFromFunction.IsConditionalValidRequest)
                    {
                        return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, returnResponseFromFunction.ConditionalValidationFailResponseCodeToSend, returnResponseFromFunction.ConditionalValidationFailResponseToSend);
                    }

                    //Synthetic response without calling host - for processing mode : 6 as per UGP-27162
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.CORE && (returnResponseFromFunction.strProcessingMode == "6" || returnResponseFromFunction.strProcessingMode == "06"))
                    {
                        // In core mode, processing mode "6" or "06" gets a synthetic reply, built
                        // with the first builder argument set to true, instead of a host call.
                        log.Info(THREAD_ID + "Processing Mode = " + returnResponseFromFunction.strProcessingMode + ". Sending Synthetic Mode Response");
                        return objRespMsgBuilder.GetResponse(true, false, strPOSRequest, String.Empty, String.Empty, String.Empty);
                    }

                    //Sending synthetic response in traiing mode.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.TRAINING_MODE && (ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL.ToUpper().Contains("UAT") || ServiceManager.UtilityManager.AESDK_CONFIG.SERVICE_URL.ToUpper().Contains("SGND")))
                    {
                        // Training mode also gets a synthetic reply, but only when the service URL
                        // contains UAT or SGND.
                        return objRespMsgBuilder.GetResponse(true, false, strPOSRequest, String.Empty, String.Empty, String.Empty);
                    }

                    var strISOPrimaryReq = returnResponseFromFunction.ReturnString;
                    var strISOSecondaryReq = returnResponseFromFunction.SecondaryRequestFortransRequest;

                    // The hex form of the ISO request, before wrapping, is framed with the literal
                    // text STX and ETX. It is built once and later passed both to host
                    // communication and to the reversal save.
                    var requestToHost = "STX" + UtilsMethods.StringToHex(strISOPrimaryReq) + "ETX";

                    //Reversal request deatils.
                    var strReversalReqPrimary = string.Empty;
                    var strIsoReversalReqSec = string.Empty;
                    // Only TRANSREQUEST carries reversal data. For every other type both reversal
                    // strings stay empty.
                    if (strRequest.Contains("TRANSREQUEST"))
                    {
                        strReversalReqPrimary = returnResponseFromFunction.ReversalRequestForTransRequest;
                        strIsoReversalReqSec = returnResponseFromFunction.SecondaryRequestFortransRequest;
                    }

                    HostResponse objHostResponse = null;

                    //For HOSTDECFAILED Retry.
                    while (true)
                    {
                        // The ISO strings are reloaded on each pass because the steps below
                        // overwrite them with wrapped JSON. Without the reload, a retry would wrap
                        // an already wrapped request. Other request types keep their overwritten
                        // values on a retry.
                        if (strRequest.Contains("TRANSREQUEST"))
                        {
                            strISOPrimaryReq = returnResponseFromFunction.ReturnString;
                            strISOSecondaryReq = returnResponseFromFunction.SecondaryRequestFortransRequest;
                            strReversalReqPrimary = returnResponseFromFunction.ReversalRequestForTransRequest;
                            strIsoReversalReqSec = returnResponseFromFunction.SecondaryRequestFortransRequest;
                        }

                        HostRequest objHostReq = new HostRequest();
                        // The timestamp is taken fresh for each attempt, so a retry sends a new
                        // payload time.
                        var strFieldDelimeterReplacedTime = DateTime.Now.ToString("MMddyyyyhhmmss");

                        // This condition is true when POS_MODE is QUICKCHIP, EMVKEYED or the link
                        // mode. Those modes pass the chosen Encryption_Flag, while every other
                        // mode uses the overload without a flag.
                        if (!(ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.QUICKCHIP && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.EMVKEYED) || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                        {
                            objHostReq = GetHostRequestWithPayload(strISOPrimaryReq, strHostKey, strFieldDelimeterReplacedTime, returnResponseFromFunction.TerminalID, inThreadID, Encryption_Flag);
                        }
                        else
                        {
                            objHostReq = GetHostRequestWithPayload(strISOPrimaryReq, strHostKey, strFieldDelimeterReplacedTime, returnResponseFromFunction.TerminalID, inThreadID);
                        }
                        strISOPrimaryReq = GetJsonRequestFromObject(objHostReq, 1);
                        log.Debug(THREAD_ID + "Primary_ISO_JSON_Request : " + strISOPrimaryReq);

                        // A secondary request is wrapped separately only when reversal secondary
                        // data exists. Otherwise the wrapped primary is reused as the secondary.
                        if (!string.IsNullOrEmpty(strIsoReversalReqSec))
                        {
                            var strIsoReversalReqSecCopy = strIsoReversalReqSec;
                            // These masked copies exist only for the debug log. The unmasked
                            // strISOSecondaryReq is what gets wrapped and sent.
                            strIsoReversalReqSecCopy = GlobalVar.MaskingAllChar(strIsoReversalReqSecCopy, "4.4\":\"", '"');
                            strIsoReversalReqSecCopy = GlobalVar.MaskingAllChar(strIsoReversalReqSecCopy, "4.16\":\"", '"');
                            strIsoReversalReqSecCopy = GlobalVar.MaskingAllChar(strIsoReversalReqSecCopy, "4.17\":\"", '"');
                            strIsoReversalReqSecCopy = GlobalVar.MaskingAllChar(strIsoReversalReqSecCopy, "8.1\":\"", '"');
                            log.Debug(THREAD_ID + "SecondaryTrasRequest : " + strIsoReversalReqSecCopy);


                            if (!(ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.QUICKCHIP && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.EMVKEYED) || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                            {
                                objHostReq = GetHostRequestWithPayload(strISOSecondaryReq, strHostKey, strFieldDelimeterReplacedTime, returnResponseFromFunction.TerminalID, inThreadID, Encryption_Flag);
                            }
                            else
                            {
                                objHostReq = GetHostRequestWithPayload(strISOSecondaryReq, strHostKey, strFieldDelimeterReplacedTime, returnResponseFromFunction.TerminalID, inThreadID);
                            }
                            strISOSecondaryReq = GetJsonRequestFromObject(objHostReq, 1);
                        }
                        else
                        {
                            strISOSecondaryReq = strISOPrimaryReq;
                        }
                        log.Debug(THREAD_ID + "Secondary_ISO_JSON_Request : " + strISOSecondaryReq);

                        // A reversal is wrapped only when one exists. For requests other than
                        // TRANSREQUEST it stays empty, and the empty value is what goes to host
                        // communication.
                        if (!string.IsNullOrEmpty(strReversalReqPrimary))
                        {
                            var strReversalReqPrimaryCopy = strReversalReqPrimary;
                            strReversalReqPrimaryCopy = GlobalVar.MaskingAllChar(strReversalReqPrimaryCopy, "4.4\":\"", '"');
                            strReversalReqPrimaryCopy = GlobalVar.MaskingAllChar(strReversalReqPrimaryCopy, "8.1\":\"", '"');
                            log.Debug(THREAD_ID + "strReversalRequest : " + strReversalReqPrimaryCopy);

                            if (!(ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.QUICKCHIP && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.EMVKEYED) || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                            {
                                objHostReq = GetHostRequestWithPayload(strReversalReqPrimary, strHostKey, strFieldDelimeterReplacedTime, returnResponseFromFunction.TerminalID, inThreadID, Encryption_Flag);
                            }
                            else
                            {
                                objHostReq = GetHostRequestWithPayload(strReversalReqPrimary, strHostKey, strFieldDelimeterReplacedTime, returnResponseFromFunction.TerminalID, inThreadID);
                            }
                            strReversalReqPrimary = GetJsonRequestFromObject(objHostReq, 1);
                        }
                        log.Debug(THREAD_ID + "strReversalRequest : " + strReversalReqPrimary);

                        // The wrapped primary, secondary and reversal JSON and the STX/ETX hex
                        // request are all handed to host communication together.
                        strADSDKresponse = DoHostCommunication(strISOPrimaryReq, strISOSecondaryReq, strReversalReqPrimary, requestToHost, inThreadID);

                        // A reply containing "01" followed by the ASCII file-separator character
                        // means a communication error. In the link POS mode the original request
                        // is rebuilt into an offline declined reply with card type GCC, and in
                        // other modes it becomes plain 40002.
                        if (strADSDKresponse.Contains("01\u001C"))
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                            {
                                var reqObj = GlobalVar.DeSerializeJson(strISOPrimaryReq, typeof(TransactionRequestToHost), true);
                                var requestObj = (TransactionRequestToHost)reqObj;
                                requestObj.CARD_TYPE = "GCC";
                                // The numeric thread ID is recovered from the log prefix. For
                                // example, "00002 - " becomes "00002" after the replace and trim,
                                // which parses to 2.
                                string strErrorResp = BuildADSDKOfflineDeclinedTransResponse(requestObj, "40002", "COMMUNICATION ERROR", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                return objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strErrorResp, String.Empty, String.Empty);
                            }

                            strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40002", "COMMUNICATION ERROR");
                            return strADSDKresponse;
                        }
                        // Markers "02" and "03" followed by the file separator both mean a host
                        // timeout, handled the same way as above but with code 40018.
                        if (strADSDKresponse.Contains("02\u001C") || strADSDKresponse.Contains("03\u001C"))
                        {
                            if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                            {
                                var reqObj = GlobalVar.DeSerializeJson(strISOPrimaryReq, typeof(TransactionRequestToHost), true);
                                var requestObj = (TransactionRequestToHost)reqObj;
                                requestObj.CARD_TYPE = "GCC";
                                string strErrorResp = BuildADSDKOfflineDeclinedTransResponse(requestObj, "40018", "HOST TRANSACTION TIMEOUT", int.Parse(THREAD_ID.Replace(" - ", "").Trim()));
                                return objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strErrorResp, String.Empty, String.Empty);
                            }

                            strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40018", "HOST TRANSACTION TIMEOUT");
                            return strADSDKresponse;
                        }

                        objHostResponse = GetHostResponseObjectFromResponse(strADSDKresponse, strHostKey, inThreadID);

                        // Host codes "10394" and "394" are treated as a host decryption failure
                        // and may send the request again through continue.
                        if (objHostResponse.responseCode == "10394" || objHostResponse.responseCode == "394")
                        {
                            // In QUICKCHIP, EMVKEYED and link modes, starting from zero counters,
                            // the first failure raises the AES counter from 0 to 2 and retries
                            // after an exchange. The next failure takes it to 3 and moves on to
                            // the default-key counter, which allows three retries with flag "02".
                            // After that comes one retry with flag "00", and a failure after that
                            // falls through with the host reply.
                            if (!(ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.QUICKCHIP && ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE != (int)POS_MODES.EMVKEYED) || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                            {
                                INT_HOST_DEC_FAILED_COUNTER++;
                                log.Info(THREAD_ID + "HOSTDECFAILED received from host, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                
                                if (INT_HOST_DEC_FAILED_COUNTER < 3)
                                {
                                    INT_HOST_DEC_FAILED_COUNTER++;
                                    log.Info(THREAD_ID + "Going for key exchange, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                    DoKeyExchangeForADSDK(inThreadID, "ON KEY_EXCHANGE FAILED");
                                    continue;
                                }

                                // Default-key retries run only after the AES counter has reached 3
                                // or more. Each one sets the flag to "02" before the key exchange.
                                if (INT_HOST_DEC_FAILED_COUNTER_DEFAULT < 3)
                                {
                                    INT_HOST_DEC_FAILED_COUNTER_DEFAULT++;
                                    log.Info(THREAD_ID + "Going for key exchange, counter Default : " + INT_HOST_DEC_FAILED_COUNTER_DEFAULT);
                                    Encryption_Flag = "02";
                                    DoKeyExchangeForADSDK(inThreadID, "ON KEY_EXCHANGE FAILED");
                                    continue;
                                }

                                log.Info(THREAD_ID + "Maximum attempts exceeded, counter AES : " + INT_HOST_DEC_FAILED_COUNTER);
                                log.Info(THREAD_ID + "Going for key exchange, counter Default : " + INT_HOST_DEC_FAILED_COUNTER_DEFAULT);
                                // flgUseHex allows exactly one retry with flag "00". The next
                                // failure clears the flag again, so a later request can make its
                                // own fallback attempt.
                                if (flgUseHex == false)
                                {
                                    log.Info(THREAD_ID + "Going with Hex");
                                    Encryption_Flag = "00";
                                    flgUseHex = true;
                                    continue;
                                }
                                else
                                {
                                    flgUseHex = false;
                                    log.Info(THREAD_ID + "Hex also received HOSTDECFAILED... Sending response back");
                                }
                            }
                            else
                            {
                                // In other modes, the first failure (counter 1) exchanges keys and
                                // retries. The second failure sets flgUseHex and retries once
                                // more, and the third clears flgUseHex and falls through.
                                INT_HOST_DEC_FAILED_COUNTER++;
                                log.Info(THREAD_ID + "HOSTDECFAILED received from host, counter : " + INT_HOST_DEC_FAILED_COUNTER);

                                if (INT_HOST_DEC_FAILED_COUNTER < 2)
                                {
                                    log.Info(THREAD_ID + "Going for key exchange, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                    DoKeyExchangeForADSDK(inThreadID);
                                    continue;
                                }
                                else
                                {
                                    log.Info(THREAD_ID + "Maximum attempts exceeded, counter : " + INT_HOST_DEC_FAILED_COUNTER);
                                    if (flgUseHex == false)
                                    {
                                        log.Info(THREAD_ID + "Going with Hex");
                                        flgUseHex = true;
                                        continue;
                                    }
                                    else
                                    {
                                        flgUseHex = false;
                                        log.Info(THREAD_ID + "Hex also received HOSTDECFAILED... Sending response back");
                                    }
                                }
                            }
                        }

                        // These three modes leave the loop after any reply that did not trigger a
                        // retry, which skips the counter reset and the void retry below.
                        if (ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.QUICKCHIP || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.EMVKEYED || ServiceManager.UtilityManager.AESDK_CONFIG.POS_MODE == (int)POS_MODES.TELBEDOR_LINK)
                        {
                            break;
                        }

                        // For the remaining modes the decryption-failure counter returns to zero
                        // once the host gives a reply that needs no key retry.
                        INT_HOST_DEC_FAILED_COUNTER = 0;
                        // A void with host code "222" is sent again after 700 ms, at most twice.
                        // For example, three "222" replies in a row run with counts 0 and 1, and
                        // the third resets the count to 0 and leaves the loop.
                        if (!string.IsNullOrEmpty(objHostResponse.responseCode) && strRequest.Contains("TRANSREQUEST") && objReturnResponseFromFunction.strTransactionType == "5" && INT_VOID_TRANS_FAIL_COUNT < 2 && objHostResponse.responseCode == "222")
                        {
                            Thread.Sleep(700);
                            INT_VOID_TRANS_FAIL_COUNT++;
                        }
                        else
                        {
                            INT_VOID_TRANS_FAIL_COUNT = 0;
                            break;
                        }
                    }

                    // A response decryption failure returns 40004. For TRANSREQUEST a reversal is
                    // saved first, and any error in saving it is only logged so the reply is still
                    // sent.
                    if (objHostResponse.flgAESDK_DEC_FAILED)
                    {
                        log.Info(THREAD_ID + "AESDK DEC FAILED... Sending failed response");

                        if (strRequest.Contains("TRANSREQUEST"))
                        {
                            log.Info(THREAD_ID + "In Reversal handling , strHostResponse  response: - " + objHostResponse.response);

                            log.Info(THREAD_ID + "GOING FOR REVERSAL-");
                            try
                            {
                                // The STX/ETX hex request, the wrapped secondary and the wrapped
                                // reversal are what get stored for the reversal.
                                SaveReversalinDB(requestToHost, 1, strISOSecondaryReq, strReversalReqPrimary, inThreadID);
                            }
                            catch (Exception ex)
                            {
                                log.Error(THREAD_ID + "Exception in Saving Reversal in DB : " + ex.Message);
                            }
                        }

                        strResponseToSend = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, objHostResponse.response, "40004", "INVALID SERVER RESPONSE");
                    }
                    else
                    {
                        // A normal reply is built from the host response text, with the second
                        // builder argument set to true.
                        strResponseToSend = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, objHostResponse.response, String.Empty, String.Empty);
                    }
                    return strResponseToSend;
                }
                // Request types not recognised above get 40006 from a newly created XML builder,
                // leaving the instance builder untouched.
                ClXMLRespMsgBuilder objXmlMsg = new ClXMLRespMsgBuilder();
                strADSDKresponse = objXmlMsg.GetResponse(false, false, strPOSRequest, String.Empty, "40006", "REQUEST NOT SUPPORTED");
                log.Info(THREAD_ID + "Sending response : " + strADSDKresponse);
                return strADSDKresponse;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, and control then falls through to the generic
                // reply below.
                LoggerManager.Logger.Write_Fatal_Log("Exception in ProcessADSDKRequest : " + ex.Message, inThreadID, log);
            }
            strADSDKresponse = objRespMsgBuilder.GetResponse(false, false, strPOSRequest, String.Empty, "40002", "TIME OUT/INVALID SERVER RESPONE ERROR");
            objRespMsgBuilder = null;
            return strADSDKresponse;
        }
    }
}
