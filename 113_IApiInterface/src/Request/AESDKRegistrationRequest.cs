/*
 * Handles a registration or deregistration request from the POS locally instead of forwarding it
 * to the device. It wraps the request, fills the caller's IdentityData, finds a config file under
 * ConfigFilePath, loads logging and config from it, then deregisters when RegistrationFlag is "0"
 * and registers otherwise. The static AesdkVariable.IsRegistrationComplete is cleared around each
 * register or deregister call so other flows see work in progress, and it is set back afterwards
 * or in the catch. BuildRequest always returns null and sets isSendResponseToPos, so the caller
 * answers the POS from strResponseCode and strResponseText. After an approved outcome, the finally
 * block may start a delayed service restart on a background thread.
 */
#region NameSpaceReferences
using static IApiInterface.Request.BeltetraJsonRequestBase;
using SecurityManager = UtilityManager.SecurityManager;
using log4net;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UtilityManager;

#endregion

namespace IApiInterface.Request
{
    /// <summary>
    /// Unlike the other request types, BuildRequest here never returns a payload, and every outcome
    /// leaves through the ref parameters.
    /// </summary>
    public class AESDKRegistrationRequest : RequestBase
    {
        #region Logging Details
        /// <summary>
        /// Decalaring logger object for logging
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region AESDKRegistrationRequest Parameters Definition
        /// <summary>
        /// Corporate ID. The administrator will be asked for validation when the registrationFlag is set to "I".
        /// </summary>
        public string CorpID { get; set; }

        /// <summary>
        /// Environment: PROD = 0 / ALL_DEV = 1 / QA = 2 / UAT = 3 / EU = 4;
        /// </summary>
        public string Environment { get; set; }

        /// <summary>
        /// RegistrationFlag = "I" for Install; "0" for Uninstall;
        /// </summary>
        public string RegistrationFlag { get; set; }

        /// <summary>
        /// Primary url to establish connection with the server
        /// </summary>
        public string PrimaryUrl { get; set; }

        /// <summary>
        /// Secondary url to establish connection with the server
        /// </summary>
        public string SecondaryUrl { get; set; }

        /// <summary>
        /// Communication way to connect with Cloud i.e Proxy or Direct
        /// </summary>
        public string CommunicationType { get; set; }

        /// <summary>
        /// ConfigFilePath to read config value from TelbedorEnterpriseSDK.exe.config to get PosMode.
        /// </summary>
        public string ConfigFilePath { get; set; }

        #endregion

        #region BuildRequest
        /// <summary>
        /// Build final request object to send to PED DLLs
        /// </summary>
        /// <param name="objRequest">Request object received from POS</param>
        /// <param name="intThreadID">local intThreadId</param>
        /// <param name="objIdentityData">IdentityData nedded to retreive Timeout based on request</param>
        /// <returns>Request object to be send to PED DLL</returns>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            // Declared outside the try because finally reads it; it becomes true only after a
            // register or deregister call returns APPROVAL.
            bool isRestartServiceRequired = false;

            // The try covers config lookup and both flows, so any exception, including a failed
            // cast, goes to the catch, which restores the flag and reloads the config URLs.
            try
            {

            // The hard cast throws InvalidCastException when objRequest is another type, and the
            // catch turns that into INVALID_REQUEST.
            AESDKRegistrationJsonRequest objAESDKRegistrationRequest = new AESDKRegistrationJsonRequest()
            {
                AESDKRegistrationRequest = (AESDKRegistrationRequest)objRequest,
                AdditionalInfo = new AdditionalInfo() { ThreadID = intThreadID.ToString() }
            };

            //To set Identity data from request
            objIdentityData.POSID = objAESDKRegistrationRequest.AESDKRegistrationRequest.POSID;
            objIdentityData.APPID = objAESDKRegistrationRequest.AESDKRegistrationRequest.APPID;
            objIdentityData.CCTID = objAESDKRegistrationRequest.AESDKRegistrationRequest.CCTID;
            // The spec version is kept in IdentityData so that response builders can filter
            // properties by version, as WICCardResponse does through
            // AdsdkSpecVersionPropertyResolver.
            objIdentityData.AdsdkSpecVersion = objAESDKRegistrationRequest.AESDKRegistrationRequest.ADSDKSpecVer;

            objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("AESDKRegistrationRequest");
            objIdentityData.ThreadID = intThreadID;
          
                // Stored in a static before any validation, so it is set even when the config file
                // lookup below fails.
                AesdkVariable.CorpIdForAesdkRegRequest = objAESDKRegistrationRequest.AESDKRegistrationRequest.CorpID;

                // Two names are tried in order under ConfigFilePath, joined with a backslash, and
                // the .exe.config name wins when both exist; a null ConfigFilePath concatenates as
                // empty and yields a path starting with a backslash.
                string strConfigFile = objAESDKRegistrationRequest.AESDKRegistrationRequest.ConfigFilePath + "\\TelbedorEnterpriseSDK.exe.config";

                string strConfigFile2 = objAESDKRegistrationRequest.AESDKRegistrationRequest.ConfigFilePath + "\\TelbedorEnterpriseSDK.config";

                string strConfigFilePath = string.Empty;

                if (File.Exists(strConfigFile))
                {
                    strConfigFilePath = strConfigFile;
                }
                else if (File.Exists(strConfigFile2))
                {
                    strConfigFilePath = strConfigFile2;
                }
                else
                {
                    // With neither file present, the request ends with 40005 before logging is
                    // reconfigured and before any registration state changes.
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "In AESDKRegistrationJsonRequest: CONFIG_FILE_NOT_FOUND");
                    isSendResponseToPos = true;
                    strResponseCode = "40005";
                    strResponseText = "CONFIG FILE NOT FOUND";
                    return null;
                }

                //To configure logger w.r.t input from POS
                LoggerHelper.Configure(strConfigFilePath);

              // Config is read from the same file that configured logging, so both always come
              // from the one path chosen above.
              AesdkConfig.ReadValuesFromConfig(strConfigFilePath);
              
                //To Check if registration is in progress
                if (AesdkVariable.IsRegistrationComplete == false)
                {
                    // Another register or deregister has cleared the flag; answer 40095 and leave
                    // the flag alone so that flow can finish it.
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "AESDK registration is in progress, Please try later");
                    isSendResponseToPos = true;
                    strResponseCode = "40095";
                    strResponseText = "SDK Registration is in progress";
                    return null;
                }

                //To set current machine name if POSID is empty from input, Only for Required and Not Required Device.             
                if (string.IsNullOrEmpty(objAESDKRegistrationRequest.AESDKRegistrationRequest?.POSID))
                {
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "POSID not received, setting current register name as POSID.");
                    // The machine name is written back into the request, so the registration call
                    // below receives it as POSID.
                    objAESDKRegistrationRequest.AESDKRegistrationRequest.POSID = SecurityManager.HardwareInfo.GetMachineName();
                }

                AesdkConfig.POSID = objAESDKRegistrationRequest.AESDKRegistrationRequest.POSID;

                //To assign current register name as POSID while reporting PosID fails in request.
                AesdkConfig.POSID = string.IsNullOrEmpty(AesdkConfig.POSID) ? objAESDKRegistrationRequest.AESDKRegistrationRequest.POSID : AesdkConfig.POSID;

                // A single registrar instance serves whichever branch runs.
                ServiceProvider.RegistrationManager.RegisterAdsdk objRegister = new ServiceProvider.RegistrationManager.RegisterAdsdk();

            //For Install/Uninstall
            if (objAESDKRegistrationRequest.AESDKRegistrationRequest.RegistrationFlag == "0")
            {
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Processing ADSDK DeRegistration");
                // The flag is false only while DeRegister runs; if DeRegister throws, the catch
                // sets it back to true.
                AesdkVariable.IsRegistrationComplete = false;
                objRegister.DeRegister(intThreadID, ref strResponseCode, ref strResponseText);
                AesdkVariable.IsRegistrationComplete = true;

                isSendResponseToPos = true;

                // A restart is scheduled only on APPROVAL, and any other code still goes back to
                // the POS.
                if (strResponseCode == AesdkResponseCode.APPROVAL)
                {
                    isRestartServiceRequired = true;
                }
            }
            else
            {
                //Only for Required and Not Required Device. As only in this scenario PosID keeps on changing.
                if (UtilityManager.AesdkConfig.IS_REGISTERED)
                {
                    // This returns before the host is contacted or URLs are loaded, and
                    // isRestartServiceRequired stays false, so no restart follows.
                    Log.Info(AesdkMethod.GetThreadID(intThreadID) + "AESDK already registered, sending Approval response");
                    isSendResponseToPos = true;
                    strResponseCode = AesdkResponseCode.APPROVAL;
                    strResponseText = AesdkResponseText.APPROVAL;
                    return null;
                }
                // Custom URLs from the request are loaded before registering, and LoadUrls below
                // puts the configured URLs back afterwards.
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Loading custom Urls for registration");
                //To load custom urls in HostCommunicator.cs
                ServiceProvider.HostCommunicator.LoadCustomFormFactorUrls(objAESDKRegistrationRequest.AESDKRegistrationRequest.PrimaryUrl, objAESDKRegistrationRequest.AESDKRegistrationRequest.SecondaryUrl); //To load custom url

                //Making 'false' to stop other flows to enter unless registration is completed.
                AesdkVariable.IsRegistrationComplete = false;
                // CorpID, POSID (possibly the machine-name fallback) and ConfigFilePath come from
                // the request, and the result arrives only through the ref code and text.
                objRegister.DoRegisterAdsdk(intThreadID, false, objAESDKRegistrationRequest.AESDKRegistrationRequest.CorpID, objAESDKRegistrationRequest.AESDKRegistrationRequest.POSID, objAESDKRegistrationRequest.AESDKRegistrationRequest.ConfigFilePath, ref strResponseCode, ref strResponseText);
                AesdkVariable.IsRegistrationComplete = true;
                // The configured URLs are restored whatever the outcome, and the catch does the
                // same if registration throws.
                ServiceProvider.HostCommunicator.LoadUrls();//To load url from config in HostCommunicator.cs
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Loading Urls from config");

                if (strResponseCode == AesdkResponseCode.APPROVAL)
                    isRestartServiceRequired = true;

                isSendResponseToPos = true;

            }

                // Both branches end with null, and the caller builds the POS reply from the ref
                // parameters.
                return null;
            }
            catch (Exception exp)
            {
                //Making 'true' to enable other flows to enter.
                AesdkVariable.IsRegistrationComplete = true;
                ServiceProvider.HostCommunicator.LoadUrls();//To load url from config in HostCommunicator.cs
                Log.Info(AesdkMethod.GetThreadID(intThreadID) + "Loading Urls from config");

                isSendResponseToPos = true;
                strResponseCode = AesdkResponseCode.INVALID_REQUEST;
                strResponseText = AesdkResponseText.INVALID_REQUEST;
                // Only the exception message is logged, not the stack trace.
                Log.Error(AesdkMethod.GetThreadID() + "Error in BuildRequest for AESDKRegistrationRequest: " + exp.Message.ToString());

                return null;
            }
            finally
            {
                // finally also runs after the early returns, but those leave
                // isRestartServiceRequired false, so only an approved register or deregister can
                // lead to a restart, and only when POS_MODE is not the excluded PosMode value.
                if (AesdkConfig.POS_MODE != PosMode.TELBEDOR_POS && isRestartServiceRequired)
                {
                    ThreadStart ts = new ThreadStart(() => { AesdkMethod.DelayedRestartTelbedorEnterpriseService(); });
                    var thread = new Thread(ts);
                    // A background thread does not keep the process alive, so the delayed restart
                    // cannot block shutdown.
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
        }
        #endregion
    }
    #region AESDKRegistrationJsonRequest
    /// <summary>
    /// The JsonProperty names fix the JSON keys, so renaming these C# properties does not change
    /// the wire format.
    /// </summary>
    public class AESDKRegistrationJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("AESDKRegistrationRequest")]
        public AESDKRegistrationRequest AESDKRegistrationRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }

    }
    #endregion
}
