/*
 * Answers a request for dummy terminal details and registers the device with the host when its
 * serial number differs from the stored one. ProcessRequest reads SerialNo and ModelName and acts
 * only when AesdkConfig.IS_REGISTERED is set. For the known serial it derives an installation type
 * from the installation matrix. For any other serial it clears the stored merchant, store,
 * terminal and ZIP values and calls DoRegisterForBELTETRA up to twice. BuildGetDummyTidResponse
 * reads those shared AesdkConfig values when it is called, so it has to run after registration has
 * refilled them. The reply is that envelope, NAK, or an empty string when nothing is produced.
 */
using System;
using SelnoRo;
using MelvoRix.AutoInstall;
using log4net;
using Newtonsoft.Json;
using UtilityManager;

namespace MelvoRix.MessageBuilder
{
    public class GetDummyTidJsonRequest : MessageBase
    {
        private static readonly ILog Log = LogManager.GetLogger("GetDummyTidRequest");
        public GetDummyTidRequest GetDummyTidRequest { get; set; }
        /// <summary>
        /// Created with every instance; registration below goes through this handler's own
        /// instance, not the deserialized request object.
        /// </summary>
        public SerialMxInstallation ObjSerialMxInstallation = new SerialMxInstallation();    

        public override string ProcessRequest(int intThreadId, string strRequest)
        {
            string strResponse = string.Empty;
            string strSerialNo = string.Empty;
            string strMatrix = string.Empty;
            string strModelName = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "In Process GetDummyTidRequest");

                // A missing GetDummyTidRequest makes the next line throw, and the caller gets NAK.
                GetDummyTidJsonRequest objGetDummyTidJsonRequest = JsonConvert.DeserializeObject<GetDummyTidJsonRequest>(strRequest);
                 strSerialNo = objGetDummyTidJsonRequest.GetDummyTidRequest.SerialNo;
                 strModelName = objGetDummyTidJsonRequest.GetDummyTidRequest.ModelName;

                // When not registered, the host is not contacted and the method returns an empty
                // string after logging.
                if (AesdkConfig.IS_REGISTERED)
                {
                    if (string.IsNullOrEmpty(strSerialNo))
                    {
                        
                        Log.Info(AesdkMethod.GetThreadID(intThreadId) + "Received Empty Serial Number from BELTETRA =>> " );
                        // An empty or null serial gets NAK only after this pause, and the stored
                        // configuration is left unchanged.
                        System.Threading.Thread.Sleep(Constants.INTERVAL_200);
                        strResponse = "{\"NAK\":{}}";
                        
                    }
                    else
                    {
                        // A serial equal to the stored BELTETRA_SERIAL_NUMBER skips registration
                        // and reuses the stored dummy values in the reply.
                        if (AesdkConfig.BELTETRA_SERIAL_NUMBER == strSerialNo)
                        {
                           
                            strMatrix = objGetDummyTidJsonRequest.GetInstallationMatrixForSerial(string.Empty, strSerialNo, intThreadId);
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "strMatrix :=> " + strMatrix);
                          
                            // The fourth character of the matrix picks the type: a matrix
                            // "ABC2..." gives "2", and any other character gives "1". A null
                            // matrix or one shorter than four characters throws and yields NAK.
                            var charDummy = strMatrix.Substring(3, 1);
                            Log.Info(AesdkMethod.GetThreadID(intThreadId) + "CharDummy :=> " + charDummy);
                            if (charDummy == "2")
                            {
                                strResponse = BuildGetDummyTidResponse("2", intThreadId);

                            }
                            else
                            {
                                strResponse = BuildGetDummyTidResponse("1", intThreadId);
                            }
                        }
                        else
                        {
                            //------------- Changes to Delete AutoDownload Status File --------------//

                            string strAutoDownloadStatusFile = AppDomain.CurrentDomain.BaseDirectory + "AutoDownloadStatus.dat";
                            if (System.IO.File.Exists(strAutoDownloadStatusFile))
                            {
                                System.IO.File.Delete(strAutoDownloadStatusFile);
                            }

                            //Before trigger registration flow on every XVER cycle all old SPIs need to be cleared
                            AesdkConfig.BELTETRA_MERCHANT_ID = string.Empty;
                            AesdkConfig.BELTETRA_STORE_ID = string.Empty;
                            // Clearing BELTETRA_TERMINAL_ID before registering lets the checks
                            // below work, because a non-empty value can then only have been set by
                            // this registration and not by an earlier device.
                            AesdkConfig.BELTETRA_TERMINAL_ID = string.Empty;
                            AesdkConfig.BELTETRA_ZIP_CODE = string.Empty;

                            // Success is judged only by whether BELTETRA_TERMINAL_ID in
                            // AesdkConfig is non-empty after the call.
                            ObjSerialMxInstallation.DoRegisterForBELTETRA(strSerialNo, "2", strModelName ,string.Empty);

                            if (!string.IsNullOrEmpty(AesdkConfig.BELTETRA_TERMINAL_ID))
                            {
                                strResponse = BuildGetDummyTidResponse("2", intThreadId);

                            }
                            else
                            {
                                Log.Info(AesdkMethod.GetThreadID(intThreadId) + "AutoInstall Details not received from host, retrying count : " + 1);
                                // One retry with the same arguments; if the terminal ID is still
                                // empty, the method returns an empty string rather than NAK.
                                ObjSerialMxInstallation.DoRegisterForBELTETRA(strSerialNo, "2", strModelName, string.Empty);

                                if (!string.IsNullOrEmpty(AesdkConfig.BELTETRA_TERMINAL_ID))
                                {
                                    strResponse = BuildGetDummyTidResponse("2", intThreadId);
                                }
                                else
                                {
                                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "AutoInstall details not received from host, Will be retrying on next XVER interval");
                                }
                            }
                        }
                    }
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadId) + "AESDK is not registered yet or Get Auto-install details is failed");

                }
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in ProcessGetDummyTidRequest: " + ex.Message);
                strResponse = "{\"NAK\":{}}";
            }
            return strResponse;
        }

        /// <summary>
        /// Reads the four BELTETRA values from AesdkConfig at call time, so in the new-serial
        /// branch they are the freshly registered ones. A serialization failure is logged, and an
        /// empty string is returned.
        /// </summary>
        public string BuildGetDummyTidResponse(string installationType, int intThreadId)
        {
            string strResponse = string.Empty;
            try
            {
                GetDummyTidJsonResponse objGetDummyTidResponse = new GetDummyTidJsonResponse();
                objGetDummyTidResponse.GetDummyTidResponse = new GetDummyTidResponse();
                objGetDummyTidResponse.GetDummyTidResponse.StoreID = AesdkConfig.BELTETRA_STORE_ID;
                objGetDummyTidResponse.GetDummyTidResponse.ZIPCode = AesdkConfig.BELTETRA_ZIP_CODE;
                objGetDummyTidResponse.GetDummyTidResponse.DummyTID = AesdkConfig.BELTETRA_TERMINAL_ID;
                objGetDummyTidResponse.GetDummyTidResponse.DummyMID = AesdkConfig.BELTETRA_MERCHANT_ID;
                objGetDummyTidResponse.GetDummyTidResponse.InstallationType = installationType;
                strResponse = JsonHelper.SerializeJson(objGetDummyTidResponse, false, false);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID(intThreadId) + "Error in BuildGetDummyTidResponse : " + ex.Message);
            }
            return strResponse;
        }

    }
    public class GetDummyTidRequest
    {
        public string SerialNo { get; set; }
        public string ModelName { get; set; }
    }
    public class GetDummyTidResponse
    {
        public string StoreID { get; set; }
        public string ZIPCode { get; set; }
        public string DummyTID { get; set; }
        public string DummyMID { get; set; }
        public string InstallationType { get; set; }

    }

    /// <summary>
    /// Unlike GetDummyTemplateParametersJsonResponse, this envelope has no AdditionalInfo member.
    /// </summary>
    public class GetDummyTidJsonResponse
    {
        public GetDummyTidResponse GetDummyTidResponse { get; set; }
    }

}
