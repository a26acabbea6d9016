using UtilityManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using MelvoRix;
using IApiInterface;

namespace FormFactorHandler
{
    /// <summary>
    /// Maps each POS root tag to a prototype of its request type and of its paired response type.
    /// Every call shares these single instances, both to learn the type for deserializing and to
    /// build the terminal request and the response.
    /// </summary>
    public static class AesdkFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static Dictionary<string, IApiInterface.Request.IAesdkRequest> requests = new Dictionary<string, IApiInterface.Request.IAesdkRequest>();

        private static Dictionary<string, IApiInterface.Response.IAesdkResponse> responses = new Dictionary<string, IApiInterface.Response.IAesdkResponse>();

        /// <summary>
        /// Each request key must equal the root tag exactly. Its response key must be the same name
        /// with "Request" replaced by "Response". A new type needs both entries, or the lookup
        /// fails and the till gets 40006. Dictionary.Add throws on a duplicate key, and that
        /// failure makes the whole class unusable.
        /// </summary>
        static AesdkFactory()
        {
            //Request-Response collection - need to add here. 
            requests.Add("GetStatusRequest", new IApiInterface.Request.GetStatusRequest());
            responses.Add("GetStatusResponse", new IApiInterface.Response.GetStatusResponse());

            requests.Add("CloseTransactionRequest", new IApiInterface.Request.CloseTransactionRequest());
            responses.Add("CloseTransactionResponse", new IApiInterface.Response.CloseTransactionResponse());

            requests.Add("ByPassScreenRequest", new IApiInterface.Request.ByPassScreenRequest());
            responses.Add("ByPassScreenResponse", new IApiInterface.Response.ByPassScreenResponse());

            requests.Add("GetCardBINRequest", new IApiInterface.Request.GetCardBINRequest());
            responses.Add("GetCardBINResponse", new IApiInterface.Response.GetCardBINResponse());

            requests.Add("BELTETRATicketDisplayRequest", new IApiInterface.Request.BELTETRATicketDisplayRequest());
            responses.Add("BELTETRATicketDisplayResponse", new IApiInterface.Response.BELTETRATicketDisplayResponse());

            requests.Add("TransRequest", new IApiInterface.Request.TransRequest());
            responses.Add("TransResponse", new IApiInterface.Response.TransResponse());

            requests.Add("RestartBELTETRARequest", new IApiInterface.Request.RestartBELTETRARequest());
            responses.Add("RestartBELTETRAResponse", new IApiInterface.Response.RestartBELTETRAResponse());

            requests.Add("ShowScreenRequest", new IApiInterface.Request.ShowScreenRequest());
            responses.Add("ShowScreenResponse", new IApiInterface.Response.ShowScreenResponse());

            requests.Add("EmailOptionRequest", new IApiInterface.Request.EmailOptionRequest());
            responses.Add("EmailOptionResponse", new IApiInterface.Response.EmailOptionResponse());

            requests.Add("CancelLastTransRequest", new IApiInterface.Request.CancelLastTransRequest());
            responses.Add("CancelLastTransResponse", new IApiInterface.Response.CancelLastTransResponse());

            requests.Add("GetSignatureStatusRequest", new IApiInterface.Request.GetSignatureStatusRequest());
            responses.Add("GetSignatureStatusResponse", new IApiInterface.Response.GetSignatureStatusResponse());

            requests.Add("FloorLimitOverrideRequest", new IApiInterface.Request.FloorLimitOverrideRequest());
            responses.Add("FloorLimitOverrideResponse", new IApiInterface.Response.FloorLimitOverrideResponse());

            requests.Add("BELTETRAConfigurationRequest", new IApiInterface.Request.BELTETRAConfigurationRequest());
            responses.Add("BELTETRAConfigurationResponse", new IApiInterface.Response.BELTETRAConfigurationResponse());

            requests.Add("SignatureRequest", new IApiInterface.Request.SignatureRequest());
            responses.Add("SignatureResponse", new IApiInterface.Response.SignatureResponse());

            requests.Add("PosFeaturedListRequest", new IApiInterface.Request.PosFeaturedListRequest());
            responses.Add("PosFeaturedListResponse", new IApiInterface.Response.PosFeaturedListResponse());

            requests.Add("GetAccountLookupRequest", new IApiInterface.Request.GetAccountLookupRequest());
            responses.Add("GetAccountLookupResponse", new IApiInterface.Response.GetAccountLookupResponse());

            requests.Add("UploadStoredBatchRequest", new IApiInterface.Request.UploadStoredBatchRequest());
            responses.Add("UploadStoredBatchResponse", new IApiInterface.Response.UploadStoredBatchResponse());

            requests.Add("CalibrateBELTETRARequest", new IApiInterface.Request.CalibrateBELTETRARequest());
            responses.Add("CalibrateBELTETRAResponse", new IApiInterface.Response.CalibrateBELTETRAResponse());

            requests.Add("ShowListRequest", new IApiInterface.Request.ShowListRequest());
            responses.Add("ShowListResponse", new IApiInterface.Response.ShowListResponse());

            requests.Add("GetUserInputRequest", new IApiInterface.Request.GetUserInputRequest());
            responses.Add("GetUserInputResponse", new IApiInterface.Response.GetUserInputResponse());

            requests.Add("SetCashBackLimitRequest", new IApiInterface.Request.SetCashBackLimitRequest());
            responses.Add("SetCashBackLimitResponse", new IApiInterface.Response.SetCashBackLimitResponse());

            requests.Add("OtherAmountRequest", new IApiInterface.Request.OtherAmountRequest());
            responses.Add("OtherAmountResponse", new IApiInterface.Response.OtherAmountResponse());

            requests.Add("GetStoredBatchRequest", new IApiInterface.Request.GetStoredBatchRequest());
            responses.Add("GetStoredBatchResponse", new IApiInterface.Response.GetStoredBatchResponse());

            requests.Add("SessionRequest", new IApiInterface.Request.SessionRequest());
            responses.Add("SessionResponse", new IApiInterface.Response.SessionResponse());

            requests.Add("GetConfigParamRequest", new IApiInterface.Request.GetConfigParamRequest());
            responses.Add("GetConfigParamResponse", new IApiInterface.Response.GetConfigParamResponse());

            requests.Add("SetConfigParamRequest", new IApiInterface.Request.SetConfigParamRequest());
            responses.Add("SetConfigParamResponse", new IApiInterface.Response.SetConfigParamResponse());

            requests.Add("WICCardRequest", new IApiInterface.Request.WICCardRequest());
            responses.Add("WICCardResponse", new IApiInterface.Response.WICCardResponse());

            requests.Add("SetLimitRequest", new IApiInterface.Request.SetLimitRequest());
            responses.Add("SetLimitResponse", new IApiInterface.Response.SetLimitResponse());

            requests.Add("SetStaticIPAddrRequest", new IApiInterface.Request.SetStaticIPAddrRequest());
            responses.Add("SetStaticIPAddrResponse", new IApiInterface.Response.SetStaticIPAddrResponse());

            requests.Add("InitAdsdkRequest", new IApiInterface.Request.InitAdsdkRequest());
            responses.Add("InitAdsdkResponse", new IApiInterface.Response.InitAdsdkResponse());

            requests.Add("AESDKRegistrationRequest", new IApiInterface.Request.AESDKRegistrationRequest());
            responses.Add("AESDKRegistrationResponse", new IApiInterface.Response.AESDKRegistrationResponse());

            requests.Add("PLCCApplicationRequest", new IApiInterface.Request.PLCCApplicationRequest());
            responses.Add("PLCCApplicationResponse", new IApiInterface.Response.PLCCApplicationResponse());

            requests.Add("LaneRequest", new IApiInterface.Request.LaneRequest());
            responses.Add("LaneResponse", new IApiInterface.Response.LaneResponse());

            requests.Add("InitiateBeltetraLogUploadRequest", new IApiInterface.Request.InitiateBeltetraLogUploadRequest());
            responses.Add("InitiateBeltetraLogUploadResponse", new IApiInterface.Response.InitiateBeltetraLogUploadResponse());

            requests.Add("GetOLTransDetailsRequest", new IApiInterface.Request.GetOLTransDetailsRequest());
            responses.Add("GetOLTransDetailsResponse", new IApiInterface.Response.GetOLTransDetailsResponse());

            requests.Add("DeviceDataRequest", new IApiInterface.Request.DeviceDataRequest());
            responses.Add("DeviceDataResponse", new IApiInterface.Response.DeviceDataResponse());

            requests.Add("DeviceOperationRequest", new IApiInterface.Request.DeviceOperationRequest());
            responses.Add("DeviceOperationResponse", new IApiInterface.Response.DeviceOperationResponse());
        }

        /// <summary>
        /// Turns one raw POS request into the serialized response text. Returns an empty string
        /// when the code ends as "99999", and the caller then sends nothing. intThreadId only feeds
        /// log prefixes and downstream calls.
        /// </summary>
        public static string ProcessAesdkApi(string strRequest, int intThreadId = 0)
        {
            TcpCommunicator TcpCommunicator = new TcpCommunicator();

            // These defaults reach the till through the general catch when a step throws before
            // any call has overwritten them by ref.
            string strResponseCode = "40004";
            string strResponseText = "INVALID SERVER RESPONSE";
            string strResponse = string.Empty;
            object objResponse = null;
            bool isSendResponseToPos = false;

            try
            {
                // When POS_MODE is 1, the log context gets the terminal and store ids of the
                // terminal connected for this request's CCTID before any other step runs.
                if (AesdkConfig.POS_MODE == 1)
                {
                    // need to send gray log data of pinpad connected
                    UtilityManager.IdentityData identityData = ApiHelper.GetIdentityDataFromPosRequest(strRequest);
                    string beltetraIp = MelvoRix.BeltetraFactory.GetConnectedBeltetraIpAddress(identityData.CCTID);
                    UtilityManager.GrayLogData grayLogData = AesdkBeltetraConfig.GetGrayLogDataByBeltetraIp(beltetraIp);
                    AesdkMethod.SetGrayLogForLocalContext(grayLogData.TerminalId, grayLogData.StoreId);
                }

                string strRequestTag = UtilityManager.ApiHelper.GetRootTag(strRequest, ref strResponseCode, ref strResponseText);

                // Every occurrence of "Request" is replaced, so a tag should contain it only as
                // its suffix. For example, "GetCardBINRequest" becomes "GetCardBINResponse".
                strResponse = strRequestTag.Replace("Request", "Response");

                Log.Debug(AesdkMethod.GetThreadID(intThreadId) + "RequestName: " + strRequestTag);
                // An unregistered tag throws KeyNotFoundException here, which is answered as 40006
                // REQUEST NOT SUPPORTED. strResponse is already set by now, so that generic reply
                // carries the response name.
                var objRequest = requests[strRequestTag];
                var objResponseMetaData = responses[strResponse];
                // May yield null. The spec version then falls back to the configured default, and
                // the TransRequest defaults are skipped.
                var request = ApiHelper.DeSerializeApi(intThreadId, strRequestTag, strRequest, objRequest.GetType(), ref strResponseCode, ref strResponseText);
                string spec_version = GetAdsdkSpecVersionFromObject(request);
                // The spec version resolved from the deserialized object is attached to the
                // identity, so later building and serializing use the same version.
                UtilityManager.IdentityData identityDataFromRequest = ApiHelper.GetIdentityDataFromPosRequest(strRequest);
                identityDataFromRequest.AdsdkSpecVersion = spec_version;
                var objResponseType = responses[strResponse].GetType();


                //If the transaction date/time fields are not available in TransRequest then current date time will be assigned to it
                if (request != null && strRequestTag == "TransRequest")
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Checking whether Transaction Date/Time is received in TransRequest or not.");
                    IApiInterface.Request.TransRequest transRequest = (IApiInterface.Request.TransRequest)request;
                    string transactionDate = transRequest.TransactionDate;
                    string transactionTime = transRequest.TransactionTime;

                    if (String.IsNullOrEmpty(transactionDate) || String.IsNullOrEmpty(transactionTime))
                    {
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received Empty Date/Time in TransRequest. Updating current Date/Time in TransRequest.");
                        // Only the missing field is filled, so a supplied date with an empty time
                        // keeps its date. "MMddyyyy" gives eight digits, month first. "HHmmss" is
                        // 24-hour, so 2:05:09 PM becomes "140509".
                        if (String.IsNullOrEmpty(transactionDate))
                            transRequest.TransactionDate = DateTime.Now.ToString("MMddyyyy");

                        if (String.IsNullOrEmpty(transactionTime))
                            transRequest.TransactionTime = DateTime.Now.ToString("HHmmss");

                        request = transRequest;
                    }
                }


                // Rules are picked per spec version, so the same tag can be checked differently
                // for different tills. Validation runs after the date/time defaults, so those
                // fields are always present for the rules.
                var rulesDataObj = IApiInterface.ValidationEngine.GetValidationRulesBySpecVersion(intThreadId, strRequestTag, spec_version);
                var validationResult = IApiInterface.ValidationEngine.GetValidationResult(request, rulesDataObj, true);

                // Invalid requests get 40001 with the collected errors. This happens before
                // training mode, so malformed requests are rejected even in training.
                if (!validationResult.IsValidRequest)
                {
                    objResponse = objResponseMetaData.BuildResponse(identityDataFromRequest, intThreadId, "40001", validationResult.ErrorsInRequest);
                    return ApiHelper.SerializeApiBySpecVersion(intThreadId, objResponseType, strResponse, spec_version, objResponse);
                }


                // Training mode answers locally after validation. The terminal is never contacted,
                // and the registration check below is not applied.
                if (AesdkConfig.TRAINING_MODE)
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Sending Training Mode Response");
                    objResponse = objResponseMetaData.BuildTrainingModeResponse(request);
                    return ApiHelper.SerializeApiBySpecVersion(intThreadId, objResponseType, strResponse, spec_version, objResponse);
                }

                // BuildRequest may set isSendResponseToPos along with a code and text. The till is
                // then answered directly and the terminal is skipped.
                var beltetraRequest = objRequest.BuildRequest(request, intThreadId, ref identityDataFromRequest, ref strResponseCode, ref strResponseText, ref isSendResponseToPos);

                // Runs after BuildRequest, so a reply that BuildRequest already decided keeps its
                // own code. Only otherwise can the registration check replace it.
                HandleConditionalScenarios(intThreadId, strRequestTag, ref strResponseCode, ref strResponseText, ref isSendResponseToPos);

                if (!isSendResponseToPos)
                {
                    string cciRequest = JsonHelper.SerializeJson(beltetraRequest, false, true);
                    LoggerHelper.Write_Encrypted_Info_Log("BELTETRA Request: ", cciRequest, intThreadId);

                    // The terminal's return code and text overwrite the codes by ref. They decide
                    // both the "99999" branch and the response content.
                    MelvoRix.BeltetraFactory.SendRequestToBeltetra(strRequestTag, cciRequest, ref strResponseCode, ref strResponseText, identityDataFromRequest);
                    LoggerHelper.Write_Encrypted_Info_Log("BELTETRA ReturnCode: " + strResponseCode + ", Response: ", strResponseText, intThreadId);
                }

                // "99999" means no response goes back to the till. Any other code, including
                // success, is wrapped into the paired response type.
                if (strResponseCode != "99999")
                {
                    objResponse = objResponseMetaData.BuildResponse(identityDataFromRequest, intThreadId, strResponseCode, strResponseText);
                    return ApiHelper.SerializeApiBySpecVersion(intThreadId, objResponseType, strResponse, spec_version, objResponse);
                }
                else
                    return string.Empty;
            }
            catch (KeyNotFoundException ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessAesdkApi: " + ex.Message.ToString());
                // strResponse is still empty if the failure came before the tag was read.
                return ApiHelper.BuildGenericResponse(strRequest, strResponse, "40006", "REQUEST NOT SUPPORTED");
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessAesdkApi: " + ex.Message.ToString());
                return ApiHelper.BuildGenericResponse(strRequest, strResponse, strResponseCode, strResponseText);
            }
        }

        /// <summary>
        /// Method to handle conditional scenarios - if required
        /// </summary>
        /// <param name="strRequestName"></param>
        private static void HandleConditionalScenarios(int intThreadId, string strRequestName, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            // Exceptions are logged and swallowed, leaving the codes and flag as they were on
            // entry.
            try
            {
                //AESDK is not registered and AESDK RegistrationMode is POS driven
                if (AesdkConfig.SDKREGMODE == AesdkConstant.SDK_REGISTRATION_MODE.POSDriven && !AesdkConfig.IS_REGISTERED && !isSendResponseToPos)
                {
                    isSendResponseToPos = true;
                    strResponseCode = "40019";
                    strResponseText = "AESDK NOT REGISTERED";
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Declined: Adsdk is not registered and Adsdk registration mode is PosDrven");
                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in HandleConditionalScenarios: " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reads the ADSDKSpecVer property by reflection. A missing property gives null through ?.
        /// and falls back to the configured version. A null value or a null request throws, and the
        /// catch applies the same fallback.
        /// </summary>
        public static string GetAdsdkSpecVersionFromObject(Object objRequest)
        {
            string spec_version = string.Empty;

            try
            {
                spec_version = objRequest.GetType().GetProperty("ADSDKSpecVer")?.GetValue(objRequest, null).ToString();
                return (!string.IsNullOrEmpty(spec_version)) ? AesdkMethod.GetAdsdkSpecVersion(spec_version) : AesdkMethod.GetAdsdkSpecVersion(AesdkConfig.ADSDKSPECVERSION);
            }
            catch (Exception)
            {
                return (!string.IsNullOrEmpty(spec_version)) ? AesdkMethod.GetAdsdkSpecVersion(spec_version) : AesdkMethod.GetAdsdkSpecVersion(AesdkConfig.ADSDKSPECVERSION);
            }
        }
    }


}
