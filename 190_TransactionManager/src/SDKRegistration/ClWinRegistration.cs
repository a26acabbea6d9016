/*
 * Registers or deregisters this SDK installation with a remote host on behalf of a POS request,
 * and records the result in a database and a config file. ProcessRegistrationRequest parses a JSON
 * or XML request, loads the config, chooses deregistration or registration, and guards that work
 * with the shared GlobalVar.IsRegistrationComplete flag. Registration takes two host calls:
 * DoRegister sends getAutoInstallationDetails, then Process_GetAutoInstallation_Response feeds the
 * returned identifiers into a registerFormfactor call, and SaveRegistration writes the TID setup
 * row, the config values and the error-code rows. Every host payload is JSON passed through
 * StringToHex, framed between the texts STX and ETX, and embedded in an outer JSON envelope;
 * replies are unwrapped in the reverse order. The host base URLs pass from
 * ProcessRegistrationRequest to DoHostCommunication through instance fields, and a private static
 * flag lets a background thread restart the service after a successful run.
 */
using System;
using System.IO;
using System.Threading;
using log4net;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;
using ServiceManager.SecurityManager;
using ServiceManager.ResponseHandler;
using Newtonsoft.Json;
using TransactionManager.StateManager;
using TransactionManager.MessageBuilder;
using System.Text.RegularExpressions;
using TransactionManager.TransactionHandler;
using static TransactionManager.MessageBuilder.APIUtilityDetails;
using LoggerManager = ServiceManager.LoggerManager;


namespace TransactionManager.SDKRegistration
{
    /// <summary>
    /// Every outcome, including failures, is returned as a response string from ClXMLRespMsgBuilder
    /// rather than thrown. Each method catches its own exceptions and turns them into an error
    /// code, an empty string or false, so callers branch on returned values and never on
    /// exceptions.
    /// </summary>
    public class ClWinRegistration
    {
        #region Fields
        /// <summary>
        /// One logger for the whole class. It is passed into the LoggerManager.Logger helpers
        /// together with the client id.
        /// </summary>
        private readonly static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Created once per instance in the constructor. It resolves host URLs, checks DNS and
        /// performs every HTTP or web-service exchange used by both registration calls.
        /// </summary>
        private ClGaldeNoHostService objHostComunicator;
        private ClXMLRespMsgBuilder objRespBuilder = new ClXMLRespMsgBuilder();
        /// <summary>
        /// Reassigned on every XML request in ProcessRegistrationRequest and not read anywhere
        /// else. Nothing from one request carries over to the next through it.
        /// </summary>
        private XmlSerializer deserializer = null;
        /// <summary>
        /// Initialization-service base URLs. ProcessRegistrationRequest sets them through
        /// GetUpdatedHostURL, and DoHostCommunication appends "/" plus the method name. Calling
        /// DoHostCommunication before they are set would target just "/getAutoInstallationDetails".
        /// </summary>
        private string strPrimaryUrl = string.Empty;
        private string strSecondaryUrl = string.Empty;
        /// <summary>
        /// Private and static, and only ever assigned true in this class. Once any instance
        /// completes a registration or deregistration successfully, every later
        /// ProcessRegistrationRequest whose POS_MODE is not 4 starts a thread that goes on to
        /// restart the service.
        /// </summary>
        private static Boolean adsdkregs=false;

        #endregion

        #region Constructor
        public ClWinRegistration()
        {
            // The communicator lives as long as this instance and serves both host calls of one
            // registration.
            objHostComunicator = new ClGaldeNoHostService();
        }
        #endregion

        #region Process Request
        /// <summary>
        /// Process POS Request for SDK Registration
        /// </summary>
        /// <param name="strRequest"></param>
        /// <param name="intClientId"></param>
        /// <returns></returns>
        public string ProcessRegistrationRequest(string strRequest, int intClientId)
        {
            string strResponse = string.Empty;
            // The upper-cased copy is used only to detect the format and the success code. The
            // original strRequest is what gets deserialized and what is handed to every
            // GetResponse call.
            string strReqType = strRequest.ToUpper();
            try
            {
                LoggerManager.Logger.Write_Info_Log("Parse and Validate Request.", intClientId, log);
                AESDKRegistrationRequest objRequest = new AESDKRegistrationRequest();
                // Format detection: text that names the request type but has no closing XML tag is
                // treated as JSON. For example, {"AESDKRegistrationRequest":{...}} takes the JSON
                // branch, while <AESDKRegistrationRequest>...</AESDKRegistrationRequest> takes the
                // XML branch. Text that matches neither goes to XmlSerializer, which throws, and
                // the outer catch returns 40020.
                if (!strReqType.Contains("</AESDKREGISTRATIONREQUEST>") && strReqType.Contains("AESDKREGISTRATIONREQUEST"))
                {
                    string strRequestdata = GlobalVar.GetJsonInDeserializableFormat(strRequest, "AESDKRegistrationRequest");
                    objRequest = Newtonsoft.Json.JsonConvert.DeserializeObject<AESDKRegistrationRequest>(strRequestdata);
                }
                else
                {
                    deserializer = new XmlSerializer(typeof(AESDKRegistrationRequest));
                    var obj_Deserialize = deserializer.Deserialize(new StringReader(strRequest));
                    objRequest = (AESDKRegistrationRequest)obj_Deserialize;
                }

                // Two candidate config files sit under the folder supplied in the request. The
                // first name wins when both exist, and when neither exists the method returns
                // 40005 before touching the host.
                string strConfig_FilePath = objRequest.ConfigFilePath + @"\TelbedorEnterpriseSDK.exe.config";
                string strConfig_FilePath1 = objRequest.ConfigFilePath + @"\TelbedorEnterpriseSDK.config";  //TCPIP Client Mode Config File

                string strfilepath = string.Empty;
                if (File.Exists(strConfig_FilePath))
                    strfilepath = strConfig_FilePath;
                else if (File.Exists(strConfig_FilePath1))
                    strfilepath = strConfig_FilePath1;
                else
                {
                    strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40005", "CONFIG FILE NOT FOUND");
                    return strResponse;
                }

                // Logging and AESDK_CONFIG are reloaded from the chosen file before the
                // in-progress check. Even a rejected request therefore reconfigures the process
                // from this path, and every config value read below reflects this file.
                LoggerManager.Logger.Configure(strfilepath);
                AESDK_CONFIG.ReadValuesFromConfig(strfilepath);

                // IsRegistrationComplete is false only while DeRegister or DoRegister runs. A
                // second request that arrives during that window is turned away with 40095 instead
                // of starting a parallel registration.
                if (!GlobalVar.IsRegistrationComplete)
                {
                    LoggerManager.Logger.Write_Info_Log("AESDK registration is in progress, Please try later.", intClientId, log);
                    strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40095", "SDK Registration Is In Progress");
                    return strResponse;
                }

                // A missing POSID falls back to the machine name. The value then travels to
                // DoRegister as the store identifier and later as Registry_Name.
                if (objRequest.POSID == null || string.IsNullOrEmpty(objRequest.POSID))
                {
                    log.Info(GlobalVar.gThreadNo(intClientId) + "POSID not received, setting current register name as POSID.");
                    objRequest.POSID = HardwareInfo.GetMachineName();
                }
                // Both URLs must be stored before DoRegister runs, because DoHostCommunication
                // reads them from the fields rather than from its parameters. DeRegister makes no
                // host call and does not use them.
                strPrimaryUrl = objHostComunicator.GetUpdatedHostURL(UrlType.AuthorizationRequestInitialization, UrlMode.Primary, objRequest.PrimaryUrl);
                strSecondaryUrl = objHostComunicator.GetUpdatedHostURL(UrlType.AuthorizationRequestInitialization, UrlMode.Secondary, objRequest.SecondaryUrl);

                // Only the exact string "0" deregisters; any other value, including null, goes to
                // registration. The flag is cleared around the call and restored afterwards.
                // DeRegister and DoRegister catch their own exceptions, so the flag is always set
                // back to true.
                if (objRequest.RegistrationFlag == "0")
                {
                    GlobalVar.IsRegistrationComplete = false;
                    LoggerManager.Logger.Write_Info_Log("Processing ADSDK DeRegistration", intClientId, log);
                    strResponse = DeRegister(strRequest, objRequest, intClientId);
                    GlobalVar.IsRegistrationComplete = true;
                    // Success is detected by searching the built response for the code 00000.
                    // DeRegister produces it directly, and registration produces it as "00" +
                    // "000" in Process_GetAutoInstallation_Response.
                    if (strResponse.ToUpper().Contains("<RESPONSECODE>00000</RESPONSECODE>"))
                    {
                        adsdkregs = true;
                    }
                }
                else
                {
                    // An existing registration is accepted without a host call unless POS_MODE is
                    // 4 or CLIENT_MODE is 3 and the stored MACHINESERIALNUMBER is empty or differs
                    // from GlobalVar.SERIAL_NO. In that case the code falls through to a fresh
                    // registration. This early approval does not set adsdkregs.
                    if (AESDK_CONFIG.IS_REGISTERED)
                    {
                        log.Info(GlobalVar.gThreadNo(1) + "Global Serial Number Found while Registration Check :- " + GlobalVar.SERIAL_NO);
                        log.Info(GlobalVar.gThreadNo(1) + "Config Serial Number Found while Registration Check :- " + AESDK_CONFIG.MACHINESERIALNUMBER);

                        if ((AESDK_CONFIG.POS_MODE == 4 || AESDK_CONFIG.CLIENT_MODE == 3) && (string.IsNullOrEmpty(AESDK_CONFIG.MACHINESERIALNUMBER) || AESDK_CONFIG.MACHINESERIALNUMBER != GlobalVar.SERIAL_NO))
                        {
                            LoggerManager.Logger.Write_Info_Log("Found difference in Current Serial Number and Serial Number from Config. Going for Fresh ADSDK Registration.", intClientId, log);
                        }
                        else
                        {
                            LoggerManager.Logger.Write_Info_Log("AESDK already registered, sending Approval response.", intClientId, log);
                            strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "00000", "APPROVAL");
                            return strResponse;
                        }
                    }
                    // Same in-progress window as the deregistration path. DoRegister cannot throw,
                    // so the flag is always restored to true.
                    GlobalVar.IsRegistrationComplete = false;
                    strResponse = DoRegister(strRequest, objRequest, intClientId);
                    GlobalVar.IsRegistrationComplete = true;
                    if (strResponse.ToUpper().Contains("<RESPONSECODE>00000</RESPONSECODE>"))
                    {
                        adsdkregs = true;
                    }
                }
                return strResponse;
            }
            catch (Exception ex)
            {
                // Reached by parse failures, a null deserialized request (for example from
                // ConfigFilePath access), or failures in config loading or URL resolution. Every
                // such case returns the generic code 40020.
                LoggerManager.Logger.Write_Error_Log("Exception in processRegistrationRequest :=>" + ex, intClientId, log);
                strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40020", "AESDK REG FAILED");
                return strResponse;
            }
            finally
            {
                // The finally block runs on every exit, including the early returns for a missing
                // config, a request still in progress and an already-registered device. It reads
                // POS_MODE as it stands after the try block.
                if (!(AESDK_CONFIG.POS_MODE == 4))
                {
                    // A background thread keeps the restart from blocking the response and does
                    // not keep the process alive on shutdown. ADSDKDelayReboot itself decides from
                    // adsdkregs whether to restart.
                    ThreadStart startaddFunc = delegate { ADSDKDelayReboot(); };
                    Thread updatetick = new Thread(startaddFunc);
                    updatetick.IsBackground = true;
                    updatetick.Start();
                }
               
            }
           

        }

        /// <summary>
        /// Perform deregistration
        /// </summary>
        /// <param name="strRequest"></param>
        /// <param name="objRequest"></param>
        /// <param name="intClientID"></param>
        /// <returns></returns>
        private string DeRegister(string strRequest, AESDKRegistrationRequest objRequest, int intClientID)
        {
            string strResponse = string.Empty;
            // Keys are added once each, because Hashtable.Add throws on a duplicate key. They are
            // the same keys that SaveConfigs later fills with the host's values.
            Hashtable htFields = new Hashtable();
            try
            {
                LoggerManager.Logger.Write_Info_Log("In DeRegister", intClientID, log);

                // Deregistration only rewrites local config. It marks the device unregistered and
                // overwrites the identifiers with fixed digit strings, and no host is contacted.
                htFields.Add("ISREGISTERED", "N");
                htFields.Add("MERCHANTID", "111111111111");
                htFields.Add("STOREID", "11111");
                htFields.Add("TERMINALID", "11111111");
                htFields.Add("ZIPCODE", "11111");
                htFields.Add("ISCCTREGISTERED", "N");
                htFields.Add("CCTSERIALNUMBER", "111111111");
                //Clear POSID on deregistration
                if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven)
                {
                    // POSID is cleared only in POS-driven registration mode. This mirrors
                    // SaveConfigs, which writes POSID from Registry_Name only in that same mode.
                    htFields.Add("POSID", string.Empty);
                }
                // Uses the overload without a path, unlike SaveConfigs, which passes the path when
                // the client-mode config file is in use.
                AESDK_CONFIG.UpdateConfigValues(htFields);

                // An approval is returned unless building the table or updating the config throws,
                // in which case the catch returns 40001.
                strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "00000", "APPROVAL");
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in DeRegister :=>" + ex, intClientID, log);
                strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40001", "REQUEST VALIDATION FAILED");
            }
            return strResponse;
        }
        #endregion

        #region Registration
        /// <summary>
        /// Perform Registration
        /// </summary>
        /// <param name="strRequest"></param>
        /// <param name="objRequest"></param>
        /// <param name="intClientID"></param>
        /// <returns></returns>
        private string DoRegister(string strRequest, AESDKRegistrationRequest objRequest, int intClientID)
        {
            string strResponse = string.Empty;
            string strGetAutoInstallationRequest = string.Empty;

            try
            {
                LoggerManager.Logger.Write_Info_Log("In DoRegister", intClientID, log);

                // The builder returns an empty string when it fails, and that is the only failure
                // signal checked here.
                strGetAutoInstallationRequest = Build_GetAutoInstallation_Request(objRequest, intClientID);

                if (!string.IsNullOrEmpty(strGetAutoInstallationRequest))
                {
                    string strReply = DoHostCommunication(strGetAutoInstallationRequest, "getAutoInstallationDetails", intClientID);
                    // A reply of three characters or fewer counts as a communication error. That
                    // includes the empty string DoHostCommunication returns after three
                    // unsuccessful attempts.
                    if (!string.IsNullOrEmpty(strReply) && strReply.Length > 3)
                    {
                        // POSID is passed on as the registry name. ConfigFilePath and CorpID are
                        // passed on so SaveRegistration can locate the config file and store the
                        // corporate id.
                        strResponse = Process_GetAutoInstallation_Response(strRequest, strReply, objRequest.POSID, objRequest.ConfigFilePath, objRequest.CorpID, intClientID);
                    }
                    else
                    {
                        strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40002", "COMMUNICATION ERROR");
                    }

                }
                else
                {
                    strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40020", "AESDK REG FAILED");
                }

                return strResponse;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in DoRegister :=>" + ex, intClientID, log);
                strResponse = objRespBuilder.GetResponse(false, false, strRequest, string.Empty, "40020", "AESDK REG FAILED");
                return strResponse;
            }
        }

        #region Request Builder
        /// <summary>
        /// Build getAutoInstallationDetails request
        /// </summary>
        /// <param name="objRequest"></param>
        /// <returns></returns>
        private string Build_GetAutoInstallation_Request(AESDKRegistrationRequest objRequest, int intClientID)
        {
            string strRequest = string.Empty;
            string strhexformFactorInstallationRequest = string.Empty;

            try
            {
                LoggerManager.Logger.Write_Info_Log("In build_GetAutoInstallation_Request", intClientID, log);
                // Builds the inner getAutoInstallationDetails payload from the request, the
                // configured mode and machine identity.
                formFactorInstallation_RequestData objFormFactorData = new formFactorInstallation_RequestData();

                // CorpID is sent as the client identifier. The store identifier falls back to the
                // machine name when POSID is empty.
                objFormFactorData.Client_Identifier = objRequest.CorpID;
                if (string.IsNullOrEmpty(objRequest.POSID))
                {
                    objFormFactorData.Store_Identifier = HardwareInfo.GetMachineName();
                    LoggerManager.Logger.Write_Info_Log("POSID not received in request, continue with Machine name : " + objFormFactorData.Store_Identifier, intClientID, log);
                }
                else
                    objFormFactorData.Store_Identifier = objRequest.POSID;

                // POS_MODE 4 and every other mode send different installation and form-factor
                // codes. The same mode test reappears in Build_RegisterFormFactor_Request and
                // SaveRegistration, so all three must agree.
                if (AESDK_CONFIG.POS_MODE == 4)
                {
                    objFormFactorData.Installation_Type = 3.ToString();//MPOS
                    objFormFactorData.FormFactor_Type = 12.ToString(); //MPOS
                }
                else
                {
                    objFormFactorData.Installation_Type = 4.ToString(); //TCPIP
                    objFormFactorData.FormFactor_Type = 6.ToString(); //TCPIP
                }

                string strMACAddress = GlobalVar.GetMACAddress();


                objFormFactorData.Serial_Number = GlobalVar.SERIAL_NO;
                objFormFactorData.MAC_Address = strMACAddress;
                objFormFactorData.API_Version = AESDK_CONFIG.API_VERSION;

                // SerializeJsonData drops null properties. The JSON text is then passed through
                // StringToHex and wrapped in the literal texts STX and ETX.
                // Process_GetAutoInstallation_Response reverses exactly these steps on the reply.
                strRequest = SerializeJsonData(objFormFactorData);

                strRequest = "STX" + strRequest.StringToHex() + "ETX";


                // Added for WebRef Communication --- Start
                if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                {
                    // HOSTCOMMUNICATIONMODE 6 wraps the payload in HostRequest, and other modes
                    // use ClGetAutoInstallationRequest. Both envelopes carry the method name and
                    // the framed payload. DoHostCommunication uses the same mode value to pick the
                    // web-service path or the HTTP path.
                    HostRequest objHostRequest = new HostRequest();
                    objHostRequest.methodName = "getAutoInstallationDetails";
                    objHostRequest.formFactorInstallation = strRequest;

                    strhexformFactorInstallationRequest = SerializeJsonData(objHostRequest);
                }
                // Added for WebRef Communication --- End

                else //Http Post
                {
                    ClGetAutoInstallationRequest obj_GetAutoInstallation_Request = new ClGetAutoInstallationRequest();
                    obj_GetAutoInstallation_Request.MethodName = "getAutoInstallationDetails";
                    obj_GetAutoInstallation_Request.FormFactorInstallation = strRequest;

                    strhexformFactorInstallationRequest = SerializeJsonData(obj_GetAutoInstallation_Request);
                }

                LoggerManager.Logger.Write_Info_Log("strGet_AutoInstallation_Request:=> " + strhexformFactorInstallationRequest, intClientID, log);
                return strhexformFactorInstallationRequest;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in build_GetAutoInstallation_Request :=>" + ex, intClientID, log);
                // The result variable is assigned only at the end of the try block, so any
                // exception returns an empty string. DoRegister treats that as a failed build.
                return strhexformFactorInstallationRequest;
            }

        }

        /// <summary>
        /// Build registerFormFactor request
        /// </summary>
        /// <param name="objRequest"></param>
        /// <param name="strRegistryName"></param>
        /// <param name="intClientID"></param>
        /// <returns></returns>
        private string Build_RegisterFormFactor_Request(formFactorInstallation_ResponseData objRequest, string strRegistryName, int intClientID)
        {
            string strRequest = string.Empty;
            string strRegisterFormFactorRequest = string.Empty;

            try
            {
                LoggerManager.Logger.Write_Info_Log("In build_RegisterFormFactor_Request", intClientID, log);
                // Copies merchant, store, terminal and zip values from the successful
                // getAutoInstallationDetails reply, so the host receives the identifiers it just
                // issued.
                RegisterFormfactor_RequestData objRegisterFormfactorRequest = new RegisterFormfactor_RequestData();
                objRegisterFormfactorRequest.Merchant_Id = objRequest.Merchant_Id;
                objRegisterFormfactorRequest.Store_Id = objRequest.Store_Id;
                objRegisterFormfactorRequest.Terminal_Id = objRequest.Terminal_Id;
                objRegisterFormfactorRequest.Zip_Code = objRequest.Zip_Code;
                string strMACAddress = GlobalVar.GetMACAddress();

                objRegisterFormfactorRequest.Serial_Number = GlobalVar.SERIAL_NO;
                objRegisterFormfactorRequest.MAC_Address = strMACAddress;
                // POS_MODE 4 adds a device type and the configured device serial number. The other
                // modes send only a code and a model name.
                if (AESDK_CONFIG.POS_MODE == 4)
                {
                    objRegisterFormfactorRequest.FormFactor_Code = 16.ToString(); //MPOS
                    objRegisterFormfactorRequest.FormFactor_Model_Name = "E355"; //ConfigFile isAPIV3 --MPOS
                    objRegisterFormfactorRequest.Selected_Device_Type = "308";
                    objRegisterFormfactorRequest.E335_Serial_Number = AESDK_CONFIG.BELTETRA_SERIAL_NUMBER; //MPOS
                }
                else
                {
                    objRegisterFormfactorRequest.FormFactor_Code = 13.ToString(); //TCPIP
                    objRegisterFormfactorRequest.FormFactor_Model_Name = "AESDK";
                }
                // Empty strings are sent instead of nulls so that these fields still appear in the
                // JSON. SerializeJsonData omits only null values.
                objRegisterFormfactorRequest.Registry_Type = string.Empty;
                objRegisterFormfactorRequest.Formfactor_Software_Version = string.Empty;
                objRegisterFormfactorRequest.FormFactor_OS_Version = string.Empty;
                objRegisterFormfactorRequest.FormFactor_Part_Hash = string.Empty;
                objRegisterFormfactorRequest.FormFactor_Total_Memory = string.Empty;
                objRegisterFormfactorRequest.Formfactor_Available_Memory = string.Empty;
                objRegisterFormfactorRequest.AESDK_Software_Version = GlobalVar.GetAESDKVersion();
                objRegisterFormfactorRequest.E335_Software_Version = string.Empty;
                objRegisterFormfactorRequest.Installation_Type = 2.ToString();
                // The registry name is the POSID, or the machine name, that
                // ProcessRegistrationRequest settled on.
                objRegisterFormfactorRequest.Registry_Name = strRegistryName;
                objRegisterFormfactorRequest.Registry_Id = string.Empty;
                objRegisterFormfactorRequest.Override_Lane = string.Empty;
                objRegisterFormfactorRequest.Lane_Number = string.Empty;
                objRegisterFormfactorRequest.API_Version = AESDK_CONFIG.API_VERSION;

                strRequest = SerializeJsonData(objRegisterFormfactorRequest);

                strRequest = "STX" + strRequest.StringToHex() + "ETX";

                // This envelope type is used regardless of HOSTCOMMUNICATIONMODE, unlike the
                // getAutoInstallationDetails request, which switches to HostRequest in mode 6.
                ClRegisterFormfactorRequest obj_RegisterFormfactor_Request = new ClRegisterFormfactorRequest();
                obj_RegisterFormfactor_Request.MethodName = "registerFormfactor";
                obj_RegisterFormfactor_Request.FormFactorInstallation = strRequest;


                strRegisterFormFactorRequest = SerializeJsonData(obj_RegisterFormfactor_Request);

                LoggerManager.Logger.Write_Info_Log("strGet_registerFormfactor_Request:=> " + strRegisterFormFactorRequest, intClientID, log);
                return strRegisterFormFactorRequest;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in build_RegisterFormFactor_Request :=>" + ex, intClientID, log);
                // Returns an empty string on any exception, because the result is assigned only
                // after serialization succeeds.
                return strRegisterFormFactorRequest;
            }


        }
        #endregion

        #region Response Parse
        /// <summary>
        /// Process getAutoInstallationDetails response
        /// </summary>
        /// <param name="strPOSRequest"></param>
        /// <param name="strResponse"></param>
        /// <param name="strRegistryName"></param>
        /// <param name="strConfigFilePath"></param>
        /// <param name="strCorpID"></param>
        /// <param name="intClientId"></param>
        /// <returns></returns>
        private string Process_GetAutoInstallation_Response(string strPOSRequest, string strResponse, string strRegistryName, string strConfigFilePath, string strCorpID, int intClientId)
        {
            string strResult = string.Empty;
            try
            {
                LoggerManager.Logger.Write_Info_Log("In Process_GetAutoInstallation_Response:=>", intClientId, log);
                // A null envelope, or one with no FormFactorInstallation field, yields 40004
                // without further parsing.
                ClGetAutoInstallationResponse objGetAutoInstallationResponse = DeserializeAutoInstallationData(strResponse);
                if (objGetAutoInstallationResponse != null && objGetAutoInstallationResponse.FormFactorInstallation != null)
                {
                    // Unwraps the payload by removing the STX and ETX texts, converting with
                    // HexToString and deserializing the JSON inside.
                    string strhexformFactorInstallationResp = objGetAutoInstallationResponse.FormFactorInstallation.Replace("STX", string.Empty);
                    strhexformFactorInstallationResp = strhexformFactorInstallationResp.Replace("ETX", string.Empty);
                    strhexformFactorInstallationResp = strhexformFactorInstallationResp.HexToString();
                    formFactorInstallation_ResponseData objformFactorInstallation_Response = DeserializeformFactorInstallationData(strhexformFactorInstallationResp);
                    LoggerManager.Logger.Write_Info_Log("Response Code:=>" + objformFactorInstallation_Response.Response_Code, intClientId, log);
                    // Only the host code "000" continues to the second call. Any other code ends
                    // registration here with no database or config change.
                    if (objformFactorInstallation_Response.Response_Code == "000")
                    {
                        string strRegisterFormFactorRequest = Build_RegisterFormFactor_Request(objformFactorInstallation_Response, strRegistryName, intClientId);

                        if (!string.IsNullOrEmpty(strRegisterFormFactorRequest))
                        {
                            string strReply1 = DoHostCommunication(strRegisterFormFactorRequest, "registerFormfactor", intClientId);
                            if (!string.IsNullOrEmpty(strReply1) && strReply1.Length > 3)
                            {
                                LoggerManager.Logger.Write_Info_Log("Parse Register formFactorData", intClientId, log);
                                // This reply is unwrapped the same way as the first, but without a
                                // null check. A missing envelope or field throws, and the catch
                                // turns that into 40020.
                                ClRegisterFormfactorResponse RegisterFormfactorResponse = DeserializeRegisterformFactorResponseData(strReply1);
                                string strhexformFactorInstallationResp1 = RegisterFormfactorResponse.FormFactorInstallation.Replace("STX", string.Empty);
                                strhexformFactorInstallationResp1 = strhexformFactorInstallationResp1.Replace("ETX", string.Empty);
                                strhexformFactorInstallationResp1 = strhexformFactorInstallationResp1.HexToString();
                                RegisterFormfactor_ResponseData objformFactorAutoDownloadDetails_Response = DeserializeRegisterformFactorData(strhexformFactorInstallationResp1);
                                LoggerManager.Logger.Write_Info_Log("Response Code:=>" + objformFactorAutoDownloadDetails_Response.Response_Code, intClientId, log);

                                if (objformFactorAutoDownloadDetails_Response.Response_Code == "000")
                                {
                                    // The zip code comes from the first reply, not the second.
                                    // Both the database row and the config must be saved before
                                    // success is reported.
                                    bool bSave = SaveRegistration(objformFactorAutoDownloadDetails_Response, objformFactorInstallation_Response.Zip_Code, strConfigFilePath, strCorpID, intClientId);

                                    if (bSave)
                                    {
                                        // Set only after both database and config writes succeed.
                                        GlobalVar.isRegistrationDone = true;
                                        // The host code is prefixed with "00": "000" becomes
                                        // "00000", the code ProcessRegistrationRequest looks for
                                        // to schedule the restart.
                                        strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "00" + objformFactorAutoDownloadDetails_Response.Response_Code, objformFactorAutoDownloadDetails_Response.Response_Text);
                                        return strResult;
                                    }
                                    else
                                    {
                                        strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40020", "AESDK REG FAILED");
                                        return strResult;
                                    }
                                }
                                else
                                {
                                    // Host rejections are passed through with a "10" prefix; for
                                    // example, a host code "051" becomes "1051".
                                    strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "10" + objformFactorAutoDownloadDetails_Response.Response_Code, objformFactorAutoDownloadDetails_Response.Response_Text);
                                    return strResult;
                                }
                            }
                            else
                            {
                                strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40002", "COMMUNICATION ERROR");
                                return strResult;
                            }

                        }
                        else
                        {
                            strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40020", "AESDK REG FAILED");
                            return strResult;
                        }
                    }
                    else
                    {
                        // Same "10" prefix rule for a rejection of the first call.
                        strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "10" + objformFactorInstallation_Response.Response_Code, objformFactorInstallation_Response.Response_Text);
                        return strResult;
                    }
                }
                else
                {
                    strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40004", "INVALID SERVER RESPONSE");
                    return strResult;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in Process_GetAutoInstallation_Response :=>" + ex, intClientId, log);
                strResult = objRespBuilder.GetResponse(false, false, strPOSRequest, string.Empty, "40020", "AESDK REG FAILED");
                return strResult;
            }
        }
        #endregion

        #region Method for Serialize and De-Serialize Json Data
        /// <summary>
        /// This function will be used when serializing json in side json string
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string SerializeJsonData(object obj)
        {
            // Null properties are left out of the output. Builders that need a field to be present
            // assign string.Empty instead of leaving it null.
            JsonSerializerSettings jss = new JsonSerializerSettings();
            jss.NullValueHandling = NullValueHandling.Ignore;
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj, jss);
        }
        /// <summary>
        /// This function will be used for deserializing the getAutoInstallationDetails response
        /// </summary>
        /// <param name="JsonData"></param>
        /// <returns></returns>
        public ClGetAutoInstallationResponse DeserializeAutoInstallationData(string JsonData)
        {
            // With NullValueHandling.Ignore, explicit JSON nulls leave the target property at its
            // default instead of being assigned. The three deserializers below use the same
            // setting.
            JsonSerializerSettings jss = new JsonSerializerSettings();
            jss.NullValueHandling = NullValueHandling.Ignore;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ClGetAutoInstallationResponse>(JsonData, jss);
        }
        public ClRegisterFormfactorResponse DeserializeRegisterformFactorResponseData(string JsonData)
        {
            JsonSerializerSettings jss = new JsonSerializerSettings();
            jss.NullValueHandling = NullValueHandling.Ignore;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ClRegisterFormfactorResponse>(JsonData, jss);
        }
        public RegisterFormfactor_ResponseData DeserializeRegisterformFactorData(string JsonData)
        {
            JsonSerializerSettings jss = new JsonSerializerSettings();
            jss.NullValueHandling = NullValueHandling.Ignore;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterFormfactor_ResponseData>(JsonData, jss);
        }
        public formFactorInstallation_ResponseData DeserializeformFactorInstallationData(string JsonData)
        {
            JsonSerializerSettings jss = new JsonSerializerSettings();
            jss.NullValueHandling = NullValueHandling.Ignore;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<formFactorInstallation_ResponseData>(JsonData, jss);
        }
        #endregion

        #region Host Communication
        public string DoHostCommunication(string strRequest, string strMethodName, int intClientID)
        {
            string strResponse = string.Empty;
            string strPrimaryServiceUrl = string.Empty;
            string strSecondaryServiceUrl = string.Empty;
            string[] strSplitResponse = new string[] { };
            // REGISTRATION_TIME_OUT is in seconds and is converted to milliseconds; for example,
            // 60 becomes 60000. This is the whole budget shared by a primary attempt and its
            // secondary fallback within one round.
            int intsocketTimeout = AESDK_CONFIG.REGISTRATION_TIME_OUT * 1000;

            try
            {
                strPrimaryServiceUrl = strPrimaryUrl + "/" + strMethodName;
                strSecondaryServiceUrl = strSecondaryUrl + "/" + strMethodName;

                // Up to three rounds. Each round yields a reply of the form status, then the
                // U+001C separator, then payload. Status "00" ends the loop, and every other
                // status waits 4000 ms, including after the last round.
                for (int iLoopCtr = 0; iLoopCtr < 3; iLoopCtr++)
                {
                    LoggerManager.Logger.Write_Info_Log("Counter=>>" + (iLoopCtr + 1), intClientID, log);
                    // Added for WebRef Communication -- Start
                    if (AESDK_CONFIG.HOSTCOMMUNICATIONMODE == 6)
                    {
                        // Mode 6 hands both URLs to the web-service call, which handles any
                        // fallback itself. The reply is split on the same U+001C separator as on
                        // the HTTP path.
                        strResponse = objHostComunicator.GetResponseFromWebService(strRequest, strPrimaryServiceUrl, strSecondaryServiceUrl);
                        strSplitResponse = strResponse.Split('\u001C');
                    }
                    // Added for WebRef Communication -- End
                    else
                    {
                        string strURL = string.Empty;
                        // CheckDNSServer must answer "YES" before a URL is used. It also returns,
                        // in strURL, the address actually posted to.
                        if (objHostComunicator.CheckDNSServer(strPrimaryServiceUrl, out strURL, intClientID) == "YES")
                        {
                            DateTime dtTime1 = DateTime.Now;
                            strResponse = objHostComunicator.ProcessHostRequest(strRequest, strURL, intsocketTimeout, 1, 0);
                            DateTime dtTime2 = DateTime.Now;
                            TimeSpan span1 = dtTime2.Subtract(dtTime1);
                            strSplitResponse = strResponse.Split('\u001C');
                            // The secondary host is tried in the same round only when the primary
                            // failed within 30000 ms. For example, a failure after 12000 ms falls
                            // back, while a failure after 35000 ms just moves on to the next
                            // round.
                            if (strSplitResponse[0] != "00" && span1.TotalMilliseconds < 30000)
                            {
                                LoggerManager.Logger.Write_Info_Log("Primary host not reachable, retrying on secondary server... ", intClientID, log);
                                if (objHostComunicator.CheckDNSServer(strSecondaryServiceUrl, out strURL, intClientID) == "YES")
                                {
                                    // The secondary host gets only what is left of the budget:
                                    // with a 60000 ms timeout and 12000 ms spent on the primary,
                                    // it gets 48000 ms.
                                    strResponse = objHostComunicator.ProcessHostRequest(strRequest, strURL, Convert.ToInt32(intsocketTimeout - span1.TotalMilliseconds), 1, 0);
                                    strSplitResponse = strResponse.Split('\u001C');
                                }
                            }
                        }
                        else if (objHostComunicator.CheckDNSServer(strSecondaryServiceUrl, out strURL, intClientID) == "YES")
                        {
                            LoggerManager.Logger.Write_Info_Log("Primary host not reachable, retrying on secondary server... ", intClientID, log);
                            strResponse = objHostComunicator.ProcessHostRequest(strRequest, strURL, intsocketTimeout, 1, 0);
                            strSplitResponse = strResponse.Split('\u001C');
                        }
                        else
                        {
                            if (iLoopCtr < 4)
                                LoggerManager.Logger.Write_Info_Log("Both primary and secondary server not reachable,will retry on next interval.", intClientID, log);
                            else
                                LoggerManager.Logger.Write_Info_Log("Both primary and secondary server not reachable.", intClientID, log);
                            // When neither host resolves, the round records status "01" with an
                            // empty payload. After three such rounds the method returns an empty
                            // string.
                            strResponse = "01\u001C";
                            strSplitResponse = strResponse.Split('\u001C');
                        }
                    }
                    if (strSplitResponse[0] == "00")
                        break;
                    else
                        Thread.Sleep(4000);
                }

                // Index 1 is the payload after the first separator. Callers treat an empty or very
                // short payload as a communication error.
                strResponse = strSplitResponse[1];
                return strResponse;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in DoHostCommunication :=>" + ex, intClientID, log);
                // Returns whatever strResponse held when the exception occurred: empty if no host
                // call had completed, otherwise the last raw reply.
                return strResponse;
            }
        }
        #endregion

        #region Save Registration
        /// <summary>
        /// Save Registration Details
        /// </summary>
        /// <param name="objResponse"></param>
        /// <param name="strZip"></param>
        /// <param name="strCorpID"></param>
        /// <param name="intClientId"></param>
        /// <returns></returns>
        private bool SaveRegistration(RegisterFormfactor_ResponseData objResponse, string strZip, string strConfigFilePath, string strCorpID, int intClientId)
        {
            try
            {
                // The database row is written first. If it fails, the config file is left
                // untouched, so the device's configured registration state does not change.
                string strMACAddress = GlobalVar.GetMACAddress();
                LoggerManager.Logger.Write_Info_Log("Database Saving Started For AESDK", intClientId, log);
                //Create entry in TIDSetup
                ClTIDSetup objTIDSetup = new ClTIDSetup();
                objTIDSetup.MID = objResponse.Merchant_Id;
                objTIDSetup.SID = objResponse.Store_Id;
                objTIDSetup.TID = objResponse.Terminal_Id;
                objTIDSetup.OfflineAllowed = objResponse.Allow_SnF;
                int iTransLimit = 0;
                // TryParse leaves the limit at 0 for a null or non-numeric value; "25" gives 25,
                // "abc" gives 0.
                int.TryParse(objResponse.SnF_Transaction_Limit, out iTransLimit);
                objTIDSetup.TransCountLimit = iTransLimit;
                objTIDSetup.SerialID = GlobalVar.SERIAL_NO;
                objTIDSetup.SMAllowed = objResponse.Allow_SM;

                // POS_MODE 4 marks the row as a payment TID of type 1, and every other mode uses
                // type 0, consistent with the mode branches in both request builders.
                if (AESDK_CONFIG.POS_MODE == 4)
                {
                    objTIDSetup.IsPaymentTID = "Y";
                    objTIDSetup.TIDType = "1";
                }
                else
                {
                    objTIDSetup.IsPaymentTID = "N";
                    objTIDSetup.TIDType = "0";
                }
                objTIDSetup.SMDeviceCode = "WIN";
                objTIDSetup.CurrentApplicationVersion = GlobalVar.GetAESDKVersion();
                objTIDSetup.MacAddress = strMACAddress;
                objTIDSetup.ApplicationName = "AESDK";
                objTIDSetup.OSVersion = Convert.ToString(Environment.OSVersion.Version);
                objTIDSetup.ConnectionType = "Self";
                objTIDSetup.MachineName = HardwareInfo.GetMachineName();

                DbHandler objDBHandler = new DbHandler();
                // Only a true result from SaveTIDSetup lets the config be written.
                bool bTIDSave = objDBHandler.SaveTIDSetup(objTIDSetup, 1, "AESDK");

                if (bTIDSave)
                {
                    string strConfig_FilePath = strConfigFilePath + @"\TelbedorEnterpriseSDK.exe.config";
                    string strConfig_FilePath1 = strConfigFilePath + @"\TelbedorEnterpriseSDK.config";  //TCPIP ClientMode Config File

                    string strfilepath = string.Empty;
                    // Same two config candidates as ProcessRegistrationRequest, but with a
                    // fallback to the executable-config name in the application base directory
                    // instead of failing.
                    if (File.Exists(strConfig_FilePath))
                        strfilepath = strConfig_FilePath;
                    else if (File.Exists(strConfig_FilePath1))
                        strfilepath = strConfig_FilePath1;
                    else
                        strfilepath = AppDomain.CurrentDomain.BaseDirectory + @"\TelbedorEnterpriseSDK.exe.config"; //Default

                    LoggerManager.Logger.Write_Info_Log("Config File Path:" + strfilepath, intClientId, log);
                    bool bCfg = SaveConfigs(strfilepath, objResponse, strZip, strCorpID, intClientId);
                    if (bCfg)
                    {
                        // After the config is written it is reloaded, so AESDK_CONFIG reflects the
                        // new registration, such as IS_REGISTERED and the rewritten service URLs,
                        // for later requests.
                        AESDK_CONFIG.ReadValuesFromConfig(strfilepath);
                        // Any failure inside AddErrorDetails is only logged, so registration still
                        // counts as successful.
                        AddErrorDetails(objResponse.Terminal_Id, intClientId);
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("Database saving failed.", intClientId, log);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("In SaveRegistration - Exception : " + ex.Message, intClientId, log);
                return false;
            }
        }
        /// <summary>
        /// Update the FileData
        /// </summary>
        /// <param name="strFilePath"></param>
        /// <param name="objResponse"></param>
        /// <param name="strZip"></param>
        /// <param name="strCorpID"></param>
        /// <param name="intClientId"></param>
        /// <returns></returns>
        public bool SaveConfigs(string strFilePath, RegisterFormfactor_ResponseData objResponse, string strZip, string strCorpID, int intClientId)
        {
            // Builds one table of config keys and writes it in a single UpdateConfigValues call;
            // keys whose host value is empty or invalid are simply left out and keep their current
            // value.
            Hashtable htFields = new Hashtable();
            try
            {
                LoggerManager.Logger.Write_Info_Log("In SaveConfigs strFilePath : " + strFilePath, intClientId, log);

                htFields.Add("ISREGISTERED", "Y");
                htFields.Add("MERCHANTID", objResponse.Merchant_Id);
                htFields.Add("STOREID", objResponse.Store_Id);
                htFields.Add("TERMINALID", objResponse.Terminal_Id);
                htFields.Add("ZIPCODE", strZip);
                htFields.Add("SMALLOW", objResponse.Allow_SM);
                // The host language indicator is remapped before storing: "00" becomes "01", "05"
                // becomes "02", and any other value is stored unchanged.
                if (objResponse.Language_Indicator == "00")
                    htFields.Add("LANGIND", "01");
                else if (objResponse.Language_Indicator == "05")
                    htFields.Add("LANGIND", "02");
                else
                    htFields.Add("LANGIND", objResponse.Language_Indicator);

                if (!string.IsNullOrEmpty(objResponse.GaldeNo_Primary_Url))
                {
                    htFields.Add("SERVICEURL", "https://" + objResponse.GaldeNo_Primary_Url + AESDK_CONFIG.SERVICE_URL.Split(new string[] { ".com" }, System.StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("UpdateConfigSectionsMPOS - Invalid Secondary URL -  GALDENO_PRIMARY_URL :" + objResponse.GaldeNo_Primary_Url, intClientId, log);
                }
                if (!string.IsNullOrEmpty(objResponse.GaldeNo_Secondary_Url))
                {
                    htFields.Add("SECSERVICEURL", "https://" + objResponse.GaldeNo_Secondary_Url + AESDK_CONFIG.SEC_SERVICE_URL.Split(new string[] { ".com" }, System.StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                else
                {
                    LoggerManager.Logger.Write_Info_Log("UpdateConfigSectionsMPOS - Invalid Secondary URL -  GALDENO_SECONDARY_URL :" + objResponse.GaldeNo_Secondary_Url, intClientId, log);
                }

                if (!string.IsNullOrEmpty(objResponse.GaldeNo_Primary_Url))
                {
                    // The initial service URL is rebuilt from the same primary host name, keeping
                    // its own stored path.
                    htFields.Add("INITIALSERVICEURL", "https://" + objResponse.GaldeNo_Primary_Url + AESDK_CONFIG.INITIAL_SERVICE_URL.Split(new string[] { ".com" }, System.StringSplitOptions.RemoveEmptyEntries)[1]);
                }
                
                if (!string.IsNullOrEmpty(objResponse.SM_Primary_URL))
                {
                    // State-management URLs get a fixed path appended to the host name from the
                    // reply rather than a stored path.
                    htFields.Add("SMPRIMARYSERVICEURL", "https://" + objResponse.SM_Primary_URL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");
                }
                if (!string.IsNullOrEmpty(objResponse.SM_Secondary_URL))
                {
                    htFields.Add("SMSECONDARYSERVICEURL", "https://" + objResponse.SM_Secondary_URL + "/statemanagement/services/stateManagement/sendDeviceAlertEvent");
                }
                //"0000001139~310~164~1"
                //CORPORATESTORECONFIGSETTINGS
                //INTERAC AUTO IPPOLLINGDIFF CCTDEvicecode POS MODE/BELTETRA MODE

                if (!string.IsNullOrEmpty(objResponse.Corp_Store_Configuration_Settings))
                {
                    log.Info(GlobalVar.gThreadNo(1) + "Store configuration received from host :" + objResponse.Corp_Store_Configuration_Settings);
                    // Fields are positional and index 0 is never read. For "X~15~7~2",
                    // AUTOIPPOLLINGDIFF gets "15", CCTDEVICECODE gets "7" and POSMODE gets "2"; a
                    // shorter string just sets fewer keys.
                    string[] configurationSettings = objResponse.Corp_Store_Configuration_Settings.Split('~');

                    if (configurationSettings.Length > 1 && !string.IsNullOrEmpty(configurationSettings[1]))
                    {
                        // Validation is done on the trimmed value, but the untrimmed value is
                        // stored. The pattern allows only digits, so " 15 " passes yet is stored
                        // with its spaces.
                        if (Regex.IsMatch(Convert.ToString(configurationSettings[1].Trim()), "^[0-9]*$"))
                        {
                            htFields.Add("AUTOIPPOLLINGDIFF", configurationSettings[1]);
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Incorrect value for AUTOIPPOLLINGDIFF received from Host : " + configurationSettings[1]);
                        }
                    }

                    if (configurationSettings.Length > 2 && !string.IsNullOrEmpty(configurationSettings[2]))
                    {
                        if (Regex.IsMatch(Convert.ToString(configurationSettings[2].Trim()), "^[0-9]*$"))
                        {
                            htFields.Add("CCTDEVICECODE", configurationSettings[2]);
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Incorrect value for CCTDEVICECODE received from Host : " + configurationSettings[2]);
                        }
                    }
                    if (configurationSettings.Length > 3 && !string.IsNullOrEmpty(configurationSettings[3]))
                    {
                        if (Regex.IsMatch(Convert.ToString(configurationSettings[3].Trim()), "^[0-9]*$"))
                        {
                            htFields.Add("POSMODE", configurationSettings[3]);
                        }
                        else
                        {
                            log.Info(GlobalVar.gThreadNo(1) + "Incorrect value for POSMODE received from Host : " + configurationSettings[3]);
                        }
                    }

                }
                // POSID is written only in POS-driven mode and only when the host returned a
                // registry name. DeRegister clears it under the same mode condition.
                if (AESDK_CONFIG.SDKREGMODE == SDKRegistrationMode.POSDriven && !string.IsNullOrEmpty(objResponse.Registry_Name))
                {
                    htFields.Add("POSID", objResponse.Registry_Name);
                }
                htFields.Add("CURRENCYCODE", objResponse.Currency_Code);
                htFields.Add("CORPORATEID", strCorpID);

                // The serial number is stored under the same condition ProcessRegistrationRequest
                // uses to decide whether a stored registration is still valid. A later request
                // with the same serial number is then approved without a new host call.
                if ((AESDK_CONFIG.POS_MODE == 4 || AESDK_CONFIG.CLIENT_MODE == 3) && !string.IsNullOrEmpty(GlobalVar.SERIAL_NO))
                {
                    LoggerManager.Logger.Write_Info_Log("Machine Serial Number Added in ADSDK Config File :- " + GlobalVar.SERIAL_NO, intClientId, log);
                    htFields.Add("MACHINESERIALNUMBER", GlobalVar.SERIAL_NO);
                }



                // The client-mode config file is updated through the path overload; otherwise the
                // default overload is used.
                if (strFilePath.Contains(@"\TelbedorEnterpriseSDK.config"))
                    AESDK_CONFIG.UpdateConfigValues(htFields, strFilePath);
                else
                    AESDK_CONFIG.UpdateConfigValues(htFields);

                return true;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in Save configuration : " + ex.Message, intClientId, log);
                return false;
            }
        }

        /// <summary>
        /// Add error messages in table for display on a/c type screen
        /// </summary>
        public void AddErrorDetails(string strTID, int intClientId)
        {
            try
            {
                ClSMHelper objSMHelper = new ClSMHelper();
                // Codes in this list are written with flag "N", and every other code in the loop
                // range with "C".
                List<int> lstErrorCode = new List<int> { 1, 3, 4, 5, 6, 7, 8, 9, 17, 18, 19, 20, 24, 27, 28 };

                // Writes one row per code from 1 to 24, named "e" plus a two-digit number: 3 gives
                // "e03" with "N", 2 gives "e02" with "C", and 17 gives "e17" with "N".
                for (int iErrorCode = 1; iErrorCode <= 24; iErrorCode++)
                {
                    if (lstErrorCode.IndexOf(iErrorCode) != -1)
                    {
                        objSMHelper.InsertInTIDSetup(strTID, "e" + iErrorCode.ToString().PadLeft(2, '0'), "N");
                    }
                    else
                    {
                        objSMHelper.InsertInTIDSetup(strTID, "e" + iErrorCode.ToString().PadLeft(2, '0'), "C");
                    }
                }
                LoggerManager.Logger.Write_Info_Log("Add Error Details Process Completed", intClientId, log);
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("In AddErrorDetails - Exception : " + ex.Message, intClientId, log);
            }
        }
        #endregion
        #endregion

        #region AutoDownload Request Builder getAutoDownloadDetails

        /// <summary>
        /// Builds a getAutoDownloadDetails request for the terminal already stored in config. It
        /// always uses the form-factor code and model that the builders use for POS_MODE 4,
        /// whatever the current mode.
        /// </summary>
        public string Build_GetAutoDownloadDetails_Request(int intClientID)
        {
            string strRequest = string.Empty;
            string strhexformFactorInstallationRequest = string.Empty;

            try
            {
                LoggerManager.Logger.Write_Info_Log("In build_GetAutoDownloadDetails_Request", intClientID, log);
                formFactorAutoDownloadDetails_RequestData objFormFactorData = new formFactorAutoDownloadDetails_RequestData();

                // TERMINAL_ID comes from config, so this request only carries real values after a
                // successful SaveConfigs and config reload.
                objFormFactorData.Terminal_Id = AESDK_CONFIG.TERMINAL_ID;
                objFormFactorData.FormFactor_Code = 16.ToString(); //MPOS
                objFormFactorData.FormFactor_Model_Name = "E355"; //ConfigFile isAPIV3 --MPOS
                objFormFactorData.Event_Type = "03";
                objFormFactorData.Trigger_Type = "0";
                objFormFactorData.Status_Code = "000";
                objFormFactorData.Status_Message = "";
                string strMACAddress = GlobalVar.GetMACAddress();


                objFormFactorData.Serial_Number = GlobalVar.SERIAL_NO;
                objFormFactorData.MAC_Address = strMACAddress;
                objFormFactorData.FormFactor_OS_Version = String.Empty;
                objFormFactorData.AESDK_Software_Version = GlobalVar.GstrSoftVer;
                objFormFactorData.E355SerialNo = AESDK_CONFIG.BELTETRA_SERIAL_NUMBER;
                objFormFactorData.Formfactor_Software_Version = GlobalVar.GstrSoftVer;
                objFormFactorData.Number_of_Attempts = "1";


                strRequest = SerializeJsonData(objFormFactorData);

                // Same framing as the registration payloads: JSON, then StringToHex, between the
                // STX and ETX texts, inside the ClGetAutoInstallationRequest envelope.
                strRequest = "STX" + strRequest.StringToHex() + "ETX";


                ClGetAutoInstallationRequest obj_GetAutoDownloadDetails_Request = new ClGetAutoInstallationRequest();
                obj_GetAutoDownloadDetails_Request.MethodName = "getAutoDownloadDetails";
                obj_GetAutoDownloadDetails_Request.FormFactorInstallation = strRequest;


                strhexformFactorInstallationRequest = SerializeJsonData(obj_GetAutoDownloadDetails_Request);

                LoggerManager.Logger.Write_Info_Log("strGet_getAutoDownloadDetails_Request:=> " + strhexformFactorInstallationRequest, intClientID, log);
                return strhexformFactorInstallationRequest;
            }
            catch (Exception ex)
            {
                LoggerManager.Logger.Write_Error_Log("Exception in build_getAutoDownloadDetails_Request :=>" + ex, intClientID, log);
                // Returns an empty string on any exception, since the result is assigned only
                // after serialization succeeds.
                return strhexformFactorInstallationRequest;
            }

        }

        public void ADSDKDelayReboot()
        {

            //Added for reboot ADSDK aftersuccessfull registration.

            if (adsdkregs)
            {
                log.Info(GlobalVar.gThreadNo(1) + "Waiting REBOOTING SERVICE AFTER SUCCESSFUL REGISTRATION.");
                // The thread starts from the finally block as ProcessRegistrationRequest returns,
                // so the service restart comes at least seven seconds after the registration
                // result is handed back.
                Thread.Sleep(7000);
                log.Info(GlobalVar.gThreadNo(1) + "REBOOTING SERVICE AFTER SUCCESSFUL REGISTRATION.");
                GlobalVar.RestartTelbedorEnterpriseService();
            }

        }
        #endregion
    }
}
