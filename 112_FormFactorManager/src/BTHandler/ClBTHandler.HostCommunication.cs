/*
 * Sends a POS transaction to the host over the web-service link when HOSTCOMMUNICATIONMODE is 6,
 * and answers GetStatus requests locally. DoHostCommunicationForWebService picks an encryption
 * flag from the key fields and their failure counters, has BuildpaylodRequest wrap the request as
 * an STX…ETX payload, and sends it through objHostComunicator. Depending on the reply it may
 * resend the request, keep a running approved total in ClE355Communicator.lastResponse, or store a
 * reversal offline through SnFManager. ShowPlzWait calls ShowPleaseWait on ClE355Communicator
 * after a reply, and BuildGetStatusRequest validates an XML request and reports the battery level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Web;
using System.Xml.Serialization;
using SelnoRo;
using ServiceManager.UtilityManager;
using ServiceManager.ResponseHandler;
using TransactionManager.MessageBuilder;
using TransactionManager.TransactionHandler;
using ServiceManager.SecurityManager;
using log4net;
using Newtonsoft.Json;
using System.Xml.Schema;
using System.Threading;


using SnFManager = TransactionManager.DbManager.ClLanteZaMPOSSaFManager;
namespace FormFactorManager.BTHandler
{
    public partial class ClBTHandler
    {

        /// <summary>
        /// The hex form is computed before the try, so an exception from key building or
        /// encryption, which is only logged, still leaves a hex body. For example, flag "00" gives
        /// "STX" followed by the hex of strRequest and then "ETX". intClientNo is used only to tag
        /// that log line.
        /// </summary>
        public string BuildpaylodRequest(string strRequest, string strEncFlag, int intClientNo, string strRequestDateTime)
        {
            //---- build encrypted AES payload-------
            string payloadString = string.Empty;
            string hostRequestString = GetHexFromString(strRequest);
            try
            {
                // Flag "01" derives the key from the date-time. Flag "02" appends the date-time to
                // gstrDefaultKey. Any other flag, or an empty derived key, leaves the payload as the
                // hex form of the request.
                if (strEncFlag == "01" || strEncFlag == "1")
                {
                    // GenerateAESKey gets the same date-time string that the caller sends as
                    // txnDateTime, so the key and that request field come from one value.
                    string keyString = GlobalVar.GenerateAESKey(strRequestDateTime);

                    if (!string.IsNullOrEmpty(keyString))
                    {
                        hostRequestString = UtilsMethods.AESEncryptedText(strRequest, keyString, null);
                    }
                }
                else if (strEncFlag == "02" || strEncFlag == "2")
                {
                    // The default key is extended by the 14-character date-time, so the key
                    // changes whenever the date-time string changes.
                    string keyString = GlobalVar.gstrDefaultKey + strRequestDateTime; // With Default Key;

                    hostRequestString = UtilsMethods.AESEncryptedText(strRequest, keyString, null);
                }
            }
            catch (Exception e)
            {
                log.Error(GlobalVar.gThreadNo(intClientNo) + "Exception :- " + e.Message);
            }
            // Callers cut the body back out with GlobalVar.Between(..., "STX", "ETX"), and the
            // reversal path splits the serialized request on these markers, so every payload must
            // carry them.
            hostRequestString = "STX" + hostRequestString + "ETX";
            payloadString = hostRequestString;
            return payloadString;

        }

        /// <summary>
        /// Returns the built POS response. It returns an empty string when HOSTCOMMUNICATIONMODE is
        /// not 6 or when an exception occurs before any host reply. If an exception occurs after a
        /// reply, it returns the serialized raw host reply. isDCCTransaction only decides whether
        /// ClE355Communicator's transaction parameters are cleared.
        /// </summary>
        public string DoHostCommunicationForWebService(string strHostRequest, string strXMLRequest, int intClientNo, bool isDCCTransaction)
        {
            string strRequest = strXMLRequest;
                
            // Send host communication 
            string strResponse = string.Empty;
            try
            {
                if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    String hostRequestString = strHostRequest;

                    // While the working key still equals the default key, a key exchange runs
                    // before the flag choice below reads strAESKEY.
                    if (GlobalVar.strAESKEY == GlobalVar.gstrDefaultKey)
                    {
                        BuildKeyExchangeRequest("BEFORE TRANSACTION");
                    }
                    // to decide encryption flag
                    if (! string.IsNullOrEmpty (GlobalVar.strAESKEY) && INT_HOST_DEC_FAILED_COUNTER < 3)
                    {
                        // A key is used only while its failure counter is below 3. For example,
                        // INT_HOST_DEC_FAILED_COUNTER at 3 with a non-empty default key and
                        // INT_HOST_DEC_FAILED_COUNTER_DEFAULT at 1 picks "02", and both counters
                        // at 3 give "00", a hex payload with no encryption.
                        Encryption_Flag = "01";
                    }
                    else
                    if (!string.IsNullOrEmpty(GlobalVar.gstrDefaultKey) && INT_HOST_DEC_FAILED_COUNTER_DEFAULT < 3 )
                    {
                        Encryption_Flag = "02";
                    }
                    else
                    {
                        Encryption_Flag = "00";
                    };
 

                    // The format is 8 date digits plus 6 time digits, and "hh" is the 12-hour
                    // clock, so 15:05:09 and 03:05:09 both give "030509".
                    String strRequestDateTime = DateTime.Now.ToString("MMddyyyy") + DateTime.Now.ToString("hhmmss");
                    // build Payload
                    string payloadString = BuildpaylodRequest(strHostRequest.ToString(), Encryption_Flag, 0, strRequestDateTime);
                    CommDataLayer objCommDataLayer = new CommDataLayer();
                    objCommDataLayer.Request_Type = ClConstants.TransactionTypeCode.Transaction;

                    objCommDataLayer.Primary_URL = AESDK_CONFIG.SERVICE_URL;
                    objCommDataLayer.Secondary_URL = AESDK_CONFIG.SEC_SERVICE_URL;
                    ServiceManager.ResponseHandler.HostRequest objHostRequest = new ServiceManager.ResponseHandler.HostRequest();
                    // Encryption_Flag is a field, and the reversal path below reads it again, so a
                    // reversal is encrypted with the same flag as this first attempt.
                    objHostRequest.encryptionFlag = Encryption_Flag;
                    objHostRequest.formFactorId = AESDK_CONFIG.TERMINAL_ID;
                    objHostRequest.payload = payloadString;
                    objHostRequest.txnDateTime = strRequestDateTime;
                    
                    objCommDataLayer.Request = objHostRequest;
                    objCommDataLayer.Thread_Id = "01";
                    objCommDataLayer.POS_Name = HardwareInfo.GetMachineName();
                    objCommDataLayer.TimeOut = "60000";

                    
                    // requestString is only logged. It is rebuilt for logging when the default-key
                    // retry is sent.
                    string requestString = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, 0);
                    string subrequestString = objClADSDKHandler.GetJsonRequestFromObject(objHostRequest, 0);
                    
                    log.Info(THREAD_ID + "Request :" + requestString.ToString());

                    if (ClE355Communicator.Instance.IsPortConnected)
                    {
                        ClE355Communicator.Instance.ShowProgress();
                    }

                    // objCommDataLayerResp is reassigned by each resend below, so the status
                    // checks further down always look at the last reply received.
                    CommDataLayer objCommDataLayerResp = objHostComunicator.GetHostResponse(objCommDataLayer, "", "");

                    // This serialized reply is what the method returns if a later step throws or
                    // the reversal cannot be saved.
                    strResponse = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResp.Response, 0);
                    log.Info(THREAD_ID + "Response from Host 1 :" + strResponse);

                    //Condition to skip AES in case of transaction is EMV Plcc Balance
                    if (ServiceManager.UtilityManager.GlobalVar.Between(strXMLRequest, "<TransactionType>", "</TransactionType>") == "53")
                    {
                        // For type 53, the first reply is decrypted with its own flag and
                        // txnDateTime, and its GaldenoTicketNumber becomes the ticket of the
                        // follow-up request.
                        string parsedResponse = ParseHostResponse(objCommDataLayerResp.Response.encryptionFlag, ServiceManager.UtilityManager.GlobalVar.Between(objCommDataLayerResp.Response.response, "STX", "ETX"), objCommDataLayerResp.Response.txnDateTime); //response.HdrInfo.TxnDatetime
                        TransactionManager.MessageBuilder.ClGaldeNoResponse clGaldeNoResponse = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                        clGaldeNoResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.ClGaldeNoResponse>(parsedResponse);

                        // hostRequestString still equals strHostRequest, the plain JSON request,
                        // and its fields are overwritten below to turn it into a type 207 request.
                        TransactionRequestToHost objTransactionRequestToHost = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionRequestToHost>(hostRequestString);

                        // Change Transaction Type from PLCC(53) to ACTIVATION(207)
                        objTransactionRequestToHost.Transaction_Type = "207";
                        objTransactionRequestToHost.Card_Holder_ID_Code = "5";
                        objTransactionRequestToHost.Transaction_Sequence_Number = GetSequence(AESDK_CONFIG.TERMINAL_ID);
                        objTransactionRequestToHost.Processor_Counters = "3740";
                        objTransactionRequestToHost.Ticket_Number = clGaldeNoResponse.GaldenoTicketNumber;
                        objTransactionRequestToHost.Sub_Trans_Type = "12";
                        // PLCCBalanceDataInfo must hold all four keys read here. A missing key
                        // throws, and the outer catch then returns the first reply's serialized
                        // text.
                        objTransactionRequestToHost.Account_Data_Information = ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEnqCardData"];
                        objTransactionRequestToHost.KI_NUMBER = ClE355Communicator.PLCCBalanceDataInfo["KI"];
                        objTransactionRequestToHost.KI_TYPE = ClE355Communicator.PLCCBalanceDataInfo["KIType"];
                        objTransactionRequestToHost.Entry_Data_Source = ClE355Communicator.PLCCBalanceDataInfo["PLCCBalanceEntryMode"];
                        objHostRequest.encryptionFlag = "02"; // Always default key
                        objTransactionRequestToHost.P2PE_flag = "00";
                        string modifiedHostRequestString = objClADSDKHandler.GetJsonRequestFromObject(objTransactionRequestToHost, 0);
                        // The payload is rebuilt with flag "02" and the unchanged
                        // strRequestDateTime, so txnDateTime still matches the key. The same
                        // objHostRequest object is changed in place and sent again.
                        objHostRequest.payload = BuildpaylodRequest(modifiedHostRequestString, "02", 0, strRequestDateTime);
                        objCommDataLayer.Request = objHostRequest;
                        // Mulitple Host Communication
                        objCommDataLayerResp = objHostComunicator.GetHostResponse(objCommDataLayer, "", "");
                        strResponse = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResp.Response, 0);
                        log.Info(THREAD_ID + "Host Response Received 2 :" + strResponse);

                    }
                    // Only statuses "00" and "02" are handled separately; any other status answers
                    // "Unable To Connect".
                    if (objCommDataLayerResp.ServerStatusCode == "00")//Host Available/Processing Flow
                    {
                        // Codes 394 and 516 cause one resend of the original hostRequestString
                        // under the default key, even on the type-53 path where the 207 request
                        // was sent last. This branch returns directly and leaves
                        // ClE355Communicator.lastResponse as it was.
                        if (objCommDataLayerResp.Response.responseCode == "394" || objCommDataLayerResp.Response.responseCode == "516")
                        {
                            objHostRequest.encryptionFlag = "02";
                            objHostRequest.payload = BuildpaylodRequest(hostRequestString, "02", 0, strRequestDateTime);
                            objCommDataLayer.Request = objHostRequest;
                            
                            requestString = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayer, 0);
                            log.Info(THREAD_ID + "Response Code Received :" + objCommDataLayerResp.Response.responseCode);
                            log.Info(THREAD_ID + "Host Decryption Failed ,Sending Request in Default Key:" + requestString.ToString());
                            objCommDataLayerResp = objHostComunicator.GetHostResponse(objCommDataLayer, "", "");
                            //---- parse response-----
                            string intermediateResponse = objClADSDKHandler.GetJsonRequestFromObject(objCommDataLayerResp.Response, 0);
                            log.Info(THREAD_ID + "Host Response Received :" + intermediateResponse);
                            string parsedResponse = ParseHostResponse(objCommDataLayerResp.Response.encryptionFlag, ServiceManager.UtilityManager.GlobalVar.Between(objCommDataLayerResp.Response.response, "STX", "ETX"), objCommDataLayerResp.Response.txnDateTime); //response.HdrInfo.TxnDatetime
                            TransactionManager.MessageBuilder.ClGaldeNoResponse clGaldeNoResponse = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                            clGaldeNoResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.ClGaldeNoResponse>(parsedResponse);
                            strResponse = objRespMsgBuilder.GetResponse(false, true, strRequest, parsedResponse, string.Empty, string.Empty, null);

                            if (!isDCCTransaction)
                            {

                                log.Info(GlobalVar.gThreadNo(intClientNo) + "Clearing Transaction Parameters");
                                ClE355Communicator.ClerAll();
                                // Only this retry branch also empties OTT.
                                ClE355Communicator.OTT = string.Empty;
                            }
                            ShowPlzWait(strRequest);
                            return strResponse;
                        }
                        //---- parse response-----
                        string parsedResponse1 = ParseHostResponse(objCommDataLayerResp.Response.encryptionFlag, ServiceManager.UtilityManager.GlobalVar.Between(objCommDataLayerResp.Response.response, "STX", "ETX"), objCommDataLayerResp.Response.txnDateTime); //response.HdrInfo.TxnDatetime
                        TransactionManager.MessageBuilder.ClGaldeNoResponse clGaldeNoResponse1 = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                        clGaldeNoResponse1 = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.ClGaldeNoResponse>(parsedResponse1);
                        // parsedResponseMod keeps the reply exactly as decrypted, and the response
                        // built below uses it, so a merged total only reaches lastResponse.
                        string parsedResponseMod = parsedResponse1;
                        // For type "12", the stored response and the running total are skipped and
                        // lastResponse stays unchanged.
                        if (ServiceManager.UtilityManager.GlobalVar.Between(strXMLRequest, "<TransactionType>", "</TransactionType>") != "12") //Let Get Status Not Broken
                        {
                            if (string.IsNullOrEmpty(clGaldeNoResponse1.GaldenoTicketNumber))
                            {
                                // The ticket is taken from the request's OrigGaldeNoTicketNum tag
                                // when the reply has none.
                                clGaldeNoResponse1.GaldenoTicketNumber = ServiceManager.UtilityManager.GlobalVar.Between(strRequest, "<OrigGaldeNoTicketNum>", "</OrigGaldeNoTicketNum>");
                            }

                            if (!string.IsNullOrEmpty(ClE355Communicator.lastResponse))//if last response exist
                            {
                                TransactionManager.MessageBuilder.ClGaldeNoResponse clGaldeNoResponse2 = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                                clGaldeNoResponse2 = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionManager.MessageBuilder.ClGaldeNoResponse>(ClE355Communicator.lastResponse);

                                if (clGaldeNoResponse1.GaldenoTicketNumber == clGaldeNoResponse2.GaldenoTicketNumber)
                                {
                                    // For example, a stored 25.50 and a new 10.00 with the same
                                    // ticket give "35.50". double.Parse throws on an empty or
                                    // non-numeric amount, and the outer catch then returns the
                                    // serialized host reply.
                                    clGaldeNoResponse1.TotalApprovedAmount = (double.Parse(clGaldeNoResponse1.TotalApprovedAmount) + double.Parse(clGaldeNoResponse2.TotalApprovedAmount)).ToString("0.00");
                                    parsedResponse1 = objClADSDKHandler.GetJsonRequestFromObject(clGaldeNoResponse1, 0);

                                }
                                else
                                {
                                    // A different ticket number means the stored response is
                                    // dropped, and this response is stored in its place instead
                                    // of being carried over.
                                    parsedResponse1 = objClADSDKHandler.GetJsonRequestFromObject(clGaldeNoResponse1, 0);
                                }

                            }
                            // An empty ticket clears the stored response, so a later reply cannot
                            // be merged with it.
                            if (string.IsNullOrEmpty(clGaldeNoResponse1.GaldenoTicketNumber))
                            {
                                ClE355Communicator.lastResponse = string.Empty;
                            }
                            else
                            {
                                // When nothing was stored before, parsedResponse1 is still the
                                // decrypted text and is stored as it is.
                                ClE355Communicator.lastResponse = parsedResponse1;
                            }
                        }
                        //------Build response-------
                        strResponse = objRespMsgBuilder.GetResponse(false, true, strRequest, parsedResponseMod, string.Empty, string.Empty, null);
                        //------Build response-------
                        if (!isDCCTransaction)
                        {

                            log.Info(GlobalVar.gThreadNo(intClientNo) + "Clearing Transaction Parameters");
                            // Unlike the retry branch, this path leaves OTT set.
                            ClE355Communicator.ClerAll();
                        }
                        ShowPlzWait(strRequest);
                        return strResponse;
                    }
                    else if (objCommDataLayerResp.ServerStatusCode == "02") //Communication Failure 
                    {

                        // The reversal is built from strHostRequest, the plain JSON of the request
                        // that failed.
                        TransactionRequestToHost objTransactionRequestToHost = Newtonsoft.Json.JsonConvert.DeserializeObject<TransactionRequestToHost>(strHostRequest);

                        string strHostRequestForReversal = objClADSDKHandler.BuildReversal(objTransactionRequestToHost, strHostRequest, intClientNo);
                        // It uses the Encryption_Flag chosen for this call and the same
                        // strRequestDateTime.
                        string strPayloadForReversal = BuildpaylodRequest(strHostRequestForReversal, Encryption_Flag, 0, strRequestDateTime);

                        objHostRequest = new ServiceManager.ResponseHandler.HostRequest();
                        objHostRequest.encryptionFlag = Encryption_Flag;
                        objHostRequest.formFactorId = AESDK_CONFIG.TERMINAL_ID;
                        objHostRequest.payload = strPayloadForReversal;
                        objHostRequest.txnDateTime = strRequestDateTime;
                        string strSNFPyaloadForReversal = objClADSDKHandler.GetJsonRequestFromObject(objHostRequest, 0);
                        // The first occurrence of each marker decides the cut, so this relies on
                        // the serialized JSON having no other STX or ETX text before the payload's
                        // end.
                        string[] StrSubRequestSplit1 = strSNFPyaloadForReversal.Split(new String[] { "STX" }, StringSplitOptions.RemoveEmptyEntries);
                        string[] StrSubRequestSplit2 = strSNFPyaloadForReversal.Split(new String[] { "ETX" }, StringSplitOptions.RemoveEmptyEntries);
                        // Text before the payload's STX, the raw payload, and text after its ETX
                        // are joined, so the payload goes in as built rather than in its
                        // serialized form.
                        string requestPayload = StrSubRequestSplit1[0] + strPayloadForReversal + StrSubRequestSplit2[1];
                        SnFManager objSnFManager = new SnFManager();
                        //---- store request in snf file----
                        string reqString = "STX" + UtilsMethods.StringToHex(strHostRequest) + "ETX";
                        // This relies on the serializer writing encryptionFlag right after
                        // txnDateTime.
                        string sTxnDateTime = GlobalVar.Between(requestPayload, "\"txnDateTime\":\"", "\",\"encryptionFlag");
                        string sTxnTyp = "RV";
                        bool bSavReq = objSnFManager.SaveOfflineRequest_AES(reqString, sTxnDateTime, sTxnTyp, intClientNo, String.Empty, String.Empty, requestPayload, String.Empty);
                        // If saving fails, no branch returns here, and the method falls through to
                        // its final return with the serialized host reply.
                        if (bSavReq)
                        {
                            log.Info(GlobalVar.gThreadNo(intClientNo) + "Timeout Web Server");
                            strResponse = objRespMsgBuilder.GetResponse(false, false, strXMLRequest, string.Empty, "40001", "Timeout", null);
                            ShowPlzWait(strRequest);
                            return strResponse;
                        }
                    }
                    else
                    {
                        log.Info(GlobalVar.gThreadNo(intClientNo) + "Unable to Connect Web Server");
                        strResponse = objRespMsgBuilder.GetResponse(false, false, strXMLRequest, string.Empty, "40001", "Unable To Connect", null);
                        ShowPlzWait(strRequest);
                        return strResponse;
                    }
                    

                }
            }
            catch (Exception e)
            {
                // Logged at Info level; strResponse is returned as it stood when the exception was
                // thrown.
                log.Info(GlobalVar.gThreadNo(intClientNo) + "Error in DoHostCommunicationForWebService() : " + e.Message);
            }

            return strResponse;
        }


        public void ShowPlzWait(String strTempRequest)
        {
            // The case-insensitive match includes the closing ">", so it finds these tags only
            // when they have no attributes.
            if (strTempRequest.ToUpper().Contains("<TRANSREQUEST>") || strTempRequest.ToUpper().Contains("<CANCELLASTTRANSREQUEST>"))
            {
                if (ClE355Communicator.Instance.IsPortConnected)
                {
                    ClE355Communicator.Instance.ShowPleaseWait();
                }
            }
        }

        /// <summary>
        /// A request that fails validation gets a "40001" response listing its errors. Any
        /// exception, including bad XML or a missing battery value, gets "40001" with "ADSDK
        /// Internal Error".
        /// </summary>
        public string BuildGetStatusRequest(String strPOSRequest, int intClientNo)
        {
            try
            {
                log.Info(THREAD_ID + "IN BUILDGETSTATUSREQUEST BEFORE VALIDATION");

                deserializer = new XmlSerializer(typeof(TransactionManager.MessageBuilder.APIGetDetails.GetStatusRequest));
                Object obj = deserializer.Deserialize(new StringReader(strPOSRequest));
                TransactionManager.MessageBuilder.APIGetDetails.GetStatusRequest request = (TransactionManager.MessageBuilder.APIGetDetails.GetStatusRequest)obj;

                // The version-specific rules start from a Clone of the shared
                // RULE_SET.GetStatusRequest, not from that object itself.
                Object CurrentRequestByVersion = TransactionManager.MessageBuilder.RULE_SET.Clone<TransactionManager.MessageBuilder.APIGetDetails.GetStatusRequest>(TransactionManager.MessageBuilder.RULE_SET.GetStatusRequest);
                CurrentRequestByVersion = objValidationEngine.GetRuleSetForSpecVersion(request.ADSDKSpecVer, CurrentRequestByVersion);

                TransactionManager.MessageBuilder.VALIDATION_RESULT objValidation = new VALIDATION_RESULT();
                objValidation = objValidationEngine.GET_VALIDATION_RESULT(request, CurrentRequestByVersion, true);

                if (!objValidation.IsValidRequest)
                {
                    return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", objValidation.ErrorsInRequest, null);
                }

                log.Info(THREAD_ID + "IN BUILDGETSTATUSREQUEST AFTER VALIDATION");

                // objGaldeNoResponse is a field, and it is replaced on every call.
                objGaldeNoResponse = new TransactionManager.MessageBuilder.ClGaldeNoResponse();
                //Get Battery Level
                Dictionary<string, string> dicBatter = ClE355Communicator.Instance.GetBatteryDetails();
                objGaldeNoResponse.AESDKVersion = GlobalVar.GstrSoftVer;
                objGaldeNoResponse.BELTETRAVersion = dicBatter["BUNDLE_VERSION"];
                // The product and the division are done in int before the result becomes a double,
                // so the fraction is lost. For example, 1234 remaining of 2000 gives 123400 / 2000
                // = 61, so Math.Round has nothing left to round. A full-charge value of 0 throws
                // and ends in the internal-error response.
                double batteryLevel = int.Parse(dicBatter["BATTERY_REMAINING_CHARGE"]) * 100 / int.Parse(dicBatter["BATTERY_FULL_CHARGE"]);
                log.Info(THREAD_ID + "BELTETRAVersion : " + dicBatter["BUNDLE_VERSION"] + " batteryLevel " + batteryLevel);
                objGaldeNoResponse.POSID = request.POSID;
                objGaldeNoResponse.APPID = request.APPID;
                objGaldeNoResponse.CCTID = request.CCTID;
                objGaldeNoResponse.SystemParamters = new TransactionManager.MessageBuilder.SystemParamters();
                objGaldeNoResponse.SystemParamters.LineItem = new List<TransactionManager.MessageBuilder.SystemItemConfig>();
                TransactionManager.MessageBuilder.SystemItemConfig systemItemConfig = new TransactionManager.MessageBuilder.SystemItemConfig();
                systemItemConfig.ParameterName = "PEDBatteryLevel";
                systemItemConfig.ParameterValue = Math.Round(batteryLevel).ToString();
                objGaldeNoResponse.SystemParamters.LineItem.Add(systemItemConfig);
                string strResponse = objClADSDKHandler.GetJsonRequestFromObject(objGaldeNoResponse, 0);

                string strResponseMsg = objRespMsgBuilder.GetResponse(false, true, strPOSRequest, strResponse, string.Empty, string.Empty, null);
                // The built response is read back as a GetStatusResponse so that the code and text
                // can be forced to "00000" and "APPROVAL" before it is serialized again.
                TransactionManager.MessageBuilder.GetStatusResponse objGetStatusResponse = ServiceManager.UtilityManager.GlobalVar.Deserialize<TransactionManager.MessageBuilder.GetStatusResponse>(strResponseMsg);
                objGetStatusResponse.ResponseCode = "00000";
                objGetStatusResponse.ResponseText = "APPROVAL";
                return ServiceManager.UtilityManager.GlobalVar.Serialize<TransactionManager.MessageBuilder.GetStatusResponse>(objGetStatusResponse);
            }
            catch (Exception e)
            {
                log.Info(THREAD_ID + "Exception BuildGetStatusRequest: " + e.Message);
                return objRespMsgBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40001", "ADSDK Internal Error", null);
            }

        }



    }
}
