/*
 * Builds and sends configuration requests to a BELTETRA service on the local machine, and maps
 * some request data into older formats. A set-config request is validated first. Its parameters
 * are then filtered into the shared static table htForUpdateConfigValues and applied to
 * AESDK_CONFIG. The parameters that remain are serialized to JSON, wrapped by the BELTETRA helper
 * and returned for the caller to send. A separate path reads pending static configurations from
 * the database, sends each one over a loopback socket through SendRequestToBELTETRAPort, and
 * records approvals. The remaining helpers log a masked transaction request, map a language code
 * through a JSON file, and flatten Level 3 product data into a delimited string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

using ServiceManager.LoggerManager;
using ServiceManager.UtilityManager;
using TransactionManager.DbManager;
using System.Collections;
using Newtonsoft.Json;


namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        /// <summary>
        /// Reassigned on every PrintGrayLogRequest call, so it only ever holds the serializer for
        /// TransRequest.
        /// </summary>
        private XmlSerializer deserializer = null;
        public ClValidationEngine ObjValidationEngine = new ClValidationEngine();
        /// <summary>
        /// The same helper decides whether a set request is encrypted and wraps every outgoing
        /// request built here, including the static configuration requests.
        /// </summary>
        private ClTelbedorBELTETRAHelper belteTraHelper = new ClTelbedorBELTETRAHelper();
        public string getCardType = string.Empty;
        public string getCardTypeEnable = string.Empty;
        public string Tender_Type = string.Empty;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public static string getJSONConfigParamFromRequest = string.Empty;
        public static Type type = typeof(AESDK_CONFIG);
        /// <summary>
        /// After a set request is filtered, this holds the number of parameters still in ParamInfo,
        /// including one that stopped the loop early. The local config update only runs when it is
        /// below 20.
        /// </summary>
        public static int SET_PARAMS_COUNT_LIMIT = 0;
        public static int GET_PARAMS_COUNT_LIMIT = 0;
        /// <summary>
        /// Empty means every processed parameter was recognised. Otherwise it holds a reason
        /// followed by the ParameterID of the first parameter rejected. It is reset at the start of
        /// each set request.
        /// </summary>
        public static string ADSDK_DRIVEN_SET_RESPONSE = string.Empty;
        /// <summary>
        /// Assigned only when the master-slave check fails in BuildSetConfigParamRequest.
        /// </summary>
        public static string ADSDK_SET_VALIDATION_FAILED = string.Empty;
        public static string ADSDK_DRIVEN_IVR_RESPONSE_CODE = string.Empty;
        /// <summary>
        /// Maps a config name (Item2 of the AESDK_CONFIG lookup) to its requested value. Being
        /// static, it is shared by every instance and is cleared at the start of each set request
        /// before being refilled.
        /// </summary>
        public static Hashtable htForUpdateConfigValues = new Hashtable();
        /// <summary>
        /// Volatile so that other threads see the change at once. It is true for the whole run of
        /// SetBELTETRAConfiguration and is cleared on both its normal and its exception path.
        /// </summary>
        public static volatile bool SetBELTETRAConfigurationInProcess = false;

        /// <summary>
        /// Returns the wrapped set-config request, or an empty string when validation fails.
        /// objValidationResult carries the outcome back to the caller. As a side effect, accepted
        /// parameters may be written into AESDK_CONFIG and the INI file before the request is
        /// built.
        /// </summary>
        private string BuildSetConfigParamRequest(APIUtilityDetails.SetConfigParamRequest objRequest, ref VALIDATION_RESULT objValidationResult, int intClientNo)
        {
            string strBELTETRARequest = string.Empty;
            // The timestamp is month, day, four-digit year, hour on a 12-hour clock, minutes and
            // seconds, with no separators.
            string sRequestDate = DateTime.Now.ToString("MMddyyyyhhmmss");
            // Reset on every call, so a caller only sees true when this call wrote MASTERORSLAVE
            // to the INI file.
            GlobalVar.isAESDKRebootFlag = false;

            try
            {
                // Validation starts from the rule set returned by RULE_SET.Clone.
                // GetRuleSetForSpecVersion then adjusts it for the request's ADSDKSpecVer.
                object RS_SetConfig = RULE_SET.Clone<APIUtilityDetails.SetConfigParamRequest>(RULE_SET.SetConfigParamRequest);
                RS_SetConfig = ObjValidationEngine.GetRuleSetForSpecVersion(objRequest.ADSDKSpecVer, RS_SetConfig);

                objValidationResult = ObjValidationEngine.GET_VALIDATION_RESULT(objRequest, RS_SetConfig, true);

                if (objValidationResult.IsValidRequest)
                {
                    string strJParamString = string.Empty;
                    int counter = 0;

                    try
                    {
                        htForUpdateConfigValues.Clear();
                        ADSDK_DRIVEN_SET_RESPONSE = string.Empty;
                        if (objRequest.SetConfigParamDetails != null && objRequest.SetConfigParamDetails.ParamInfo != null)
                        {
                            int ParametersCount = objRequest.SetConfigParamDetails.ParamInfo.Count;
                            for (int i = 0; i < ParametersCount; i++)
                            {
                                // Only FFIndicator "0" and "2" entries are examined. Any other
                                // value just advances counter, so the entry stays in ParamInfo and
                                // is forwarded unchanged.
                                if (Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].FFIndicator).Trim() == "2" || Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].FFIndicator).Trim() == "0")
                                {
                                    Tuple<string, string> paramDetails;
                                    // The lookup key is the upper-cased ParameterID. Item2 is the
                                    // config name used as the table key, and an empty Item2 marks
                                    // a parameter that cannot be set.
                                    if (AESDK_CONFIG.keyValuePairs_ConfigParams.TryGetValue(Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].ParameterID).ToUpper(), out paramDetails))
                                    {
                                        //8.14 If ParamName is string.Empty, i.e, GET/GETONLY is not supported then fail the transaction
                                        if (string.IsNullOrEmpty(paramDetails.Item2))
                                        {
                                            ADSDK_DRIVEN_SET_RESPONSE = "GET ONLY PARAMETER-" + Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].ParameterID);
                                            counter++;
                                            // counter is advanced before the break, so the
                                            // rejected entry is counted in SET_PARAMS_COUNT_LIMIT,
                                            // and every later entry is left unexamined.
                                            break;
                                        }
                                        // If two entries map to the same config name, the first
                                        // value wins and later ones are ignored.
                                        if (!htForUpdateConfigValues.ContainsKey(Convert.ToString(paramDetails.Item2)))
                                        {
                                            htForUpdateConfigValues.Add(Convert.ToString(paramDetails.Item2), Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].ParameterValue));
                                        }

                                        // A "2" entry is removed after being recorded, so it
                                        // reaches the local config update but not the forwarded
                                        // JSON. A "0" entry stays in ParamInfo and reaches both.
                                        if (Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].FFIndicator).Trim() != "0")
                                        {
                                            // counter is not advanced after RemoveAt because the
                                            // next entry shifts into this index. Each original
                                            // entry is therefore visited exactly once across
                                            // ParametersCount iterations. For indicators "0", "2",
                                            // "1" the loop keeps "0" at index 0, removes "2" at
                                            // index 1, then finds "1" at index 1, ending with
                                            // counter 2.
                                            objRequest.SetConfigParamDetails.ParamInfo.RemoveAt(counter);
                                        }
                                        else
                                        {
                                            counter++;
                                        }
                                    }
                                    else
                                    {
                                        ADSDK_DRIVEN_SET_RESPONSE = "Invalid Request Field-" + Convert.ToString(objRequest.SetConfigParamDetails.ParamInfo[counter].ParameterID);
                                        //8.14 - Fixed PINPAD Request Parameter Issue
                                        counter++;
                                        break;
                                    }
                                }
                                else
                                {
                                    counter++;
                                }
                            }
                            SET_PARAMS_COUNT_LIMIT = counter;

                            //13.18 All the Master-Slave Request Params are validated through Request-Schema
                            //Revert Back Changes made in 13.17 and added below condition     
                            bool valuesFound = true;
                            // The update is applied only when no parameter was rejected and fewer
                            // than 20 remain in ParamInfo.
                            if (string.IsNullOrEmpty(ADSDK_DRIVEN_SET_RESPONSE) && SET_PARAMS_COUNT_LIMIT < 20)
                            {
                                if (htForUpdateConfigValues.ContainsKey("MASTERSLAVESUPPORT") && htForUpdateConfigValues["MASTERSLAVESUPPORT"].ToString() == "Y")
                                {
                                    // With MASTERSLAVESUPPORT "Y", the request fails if either IP
                                    // is the loopback address or the two IPs are equal, or if
                                    // MASTERSLAVEFLAG is "2" with no MASTERPOSIP. A missing key
                                    // reads as an empty string, so if both IPs are absent they
                                    // compare equal and the request fails.
                                    if (!(Convert.ToString(htForUpdateConfigValues["MASTERPOSIP"]) != "127.0.0.1" && Convert.ToString(htForUpdateConfigValues["MASTERPOSIP"]) != Convert.ToString(htForUpdateConfigValues["SLAVEPOSIP"])
                                    && Convert.ToString(htForUpdateConfigValues["SLAVEPOSIP"]) != "127.0.0.1")
                                    || (Convert.ToString(htForUpdateConfigValues["MASTERSLAVEFLAG"]) == "2" && string.IsNullOrEmpty(Convert.ToString(htForUpdateConfigValues["MASTERPOSIP"]))))
                                    {
                                        //8.14 If MASTERPOSIP & MASTERPOSPORT are empty, Host should fail the request
                                        ADSDK_SET_VALIDATION_FAILED = "Invalid Request Field";
                                        valuesFound = false;
                                    }
                                }
                                if (valuesFound) //12.63 No Need apply validation here.
                                {
                                    // When the master-slave check fails, AESDK_CONFIG is left
                                    // untouched, but the request below is still built and
                                    // returned.
                                    AESDK_CONFIG.UpdateConfigValues(htForUpdateConfigValues);

                                    if (!string.IsNullOrEmpty(Convert.ToString(htForUpdateConfigValues["MASTERORSLAVE"])))
                                    {
                                        // A non-empty MASTERORSLAVE is also persisted to the
                                        // MASTERSLAVESUPPORT section of the INI file. Raising the
                                        // reboot flag tells the caller that this setting changed.
                                        ServiceManager.UtilityManager.GlobalVar.setConfigFileInINI("MASTERSLAVESUPPORT", "MASTERORSLAVE", Convert.ToString(htForUpdateConfigValues["MASTERORSLAVE"]));
                                        GlobalVar.isAESDKRebootFlag = true;
                                    }
                                }
                            }
                            counter = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in filtering or updating are only logged. The JSON and the
                        // request below are still built from whatever ParamInfo holds at that
                        // point.
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuilSetConfigRequest [Updation] : " + ex.Message);
                    }

                    //12.41 Changed function ConvertXMLToJSON -> ConvertXMLToJSONISOMultCount for string.Empty value
                    strJParamString = ServiceManager.UtilityManager.GlobalVar.ConvertXMLToJSONISOMultCount(objRequest.SetConfigParamDetails);
                    //12.63 Adding SessionId to JSON Param
                    Dictionary<string, string> jsonParamValue = new Dictionary<string, string>();
                    // The session id goes in as one extra pair under this fixed key. It is
                    // appended after a comma, so JParam holds the parameter JSON followed by it.
                    jsonParamValue.Add("12.63", objRequest.SessionId);
                    strJParamString = strJParamString + "," + BuildJSONParamString(jsonParamValue);
                    jsonParamValue = null;

                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "strJParamString : " + strJParamString);

                    // The request is a tagged header of POS, application and CCT identifiers with
                    // an empty ThreadID and AdditionalInfo, followed by the JSON in braces.
                    strBELTETRARequest = "<SetConfigParamRequest>&POSID=" + objRequest.POSID + "&APPID=" + objRequest.APPID + "&CCTID=" + objRequest.CCTID + "&ADSDKSpecVer=" +
                                    objRequest.ADSDKSpecVer + "&ThreadID=</SetConfigParamRequest>&AdditionalInfo=&JParam={" + strJParamString + "}";

                    string BELTETRAEncFlag = belteTraHelper.CanEncryptRequest(objRequest.CCTID);
                                
                    // Either form of the flag selects the "07" wrapping; every other value,
                    // including an empty one, selects "00".
                    if (BELTETRAEncFlag == "8" || BELTETRAEncFlag == "08")
                    {
                        strBELTETRARequest = belteTraHelper.BuildBELTETRARequest(strBELTETRARequest, "07", sRequestDate, intClientNo, null);
                    }
                    else
                    {
                        strBELTETRARequest = belteTraHelper.BuildBELTETRARequest(strBELTETRARequest, "00", sRequestDate, intClientNo, null);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildSetConfigParamRequest : " + ex.Message);
                // An exception here also marks the request invalid, even if validation had passed.
                objValidationResult.IsValidRequest = false;
            }

            return strBELTETRARequest;
        }
        /// <summary>
        /// Processes each database row whose Status is "0" in turn. Each row is sent as a
        /// configuration request to the local BELTETRA port and waits for the reply. An approved
        /// row is marked "1" and has its CCTID and CCTIP written to the terminal config file, so a
        /// later run skips it. An exception in any row ends the whole run, leaving the remaining
        /// rows for next time.
        /// </summary>
        public void SetBELTETRAConfiguration(int inThreadID)
        {
            try
            {
                //12.41 Adding Static BELTETRA Confgiration from DB - Condition added to avoid parallel multiple static configurations
                SetBELTETRAConfigurationInProcess = true;
                DbManager.DbHandler objDbHandler = new DbManager.DbHandler();
                List<ClStaticBELTETRAConfiguration> lstBeltetraConfiguration = objDbHandler.GetTotalRecordsInStaticBELTETRAConfiguration();
                if (lstBeltetraConfiguration != null && lstBeltetraConfiguration.Count > 0)
                {
                    foreach (ClStaticBELTETRAConfiguration objBELTETRAConfiguration in lstBeltetraConfiguration)
                    {
                        if (objBELTETRAConfiguration.Status == "0")
                        {
                            string sRequestDate = DateTime.Now.ToString("MMddyyyyhhmmss");                                  
                           
                            string jSONConfig = string.Empty;
                            Dictionary<string, string> jsonParamValue = new Dictionary<string, string>();
                            // The JParam for these requests carries only the row's ADSDKSpecVer
                            // under this fixed key.
                            jsonParamValue.Add("302.63", objBELTETRAConfiguration.ADSDKSpecVer);
                            jSONConfig = BuildJSONParamString(jsonParamValue);
                            jsonParamValue = null;

                            // APPID is sent empty, and the network fields come straight from the
                            // database row.
                            string ADSDKRequest = "<BELTETRAConfigurationRequest>&POSID=" + objBELTETRAConfiguration.POSID + "&APPID=" + string.Empty + "&CCTID=" + objBELTETRAConfiguration.CCTID + "&IPAddress=" + objBELTETRAConfiguration.CCTIP +
                                "&DNS1Address=" + objBELTETRAConfiguration.DNS1Address + "&DNS2Address=" + objBELTETRAConfiguration.DNS2Address + "&GatewayAddress=" + objBELTETRAConfiguration.GatewayAddress
                                + "&SubnetMaskAddress=" + objBELTETRAConfiguration.SubnetMaskAddress + "&ClerkID=" + objBELTETRAConfiguration.ClerkID + "&ThreadID=</BELTETRAConfigurationRequest>&AdditionalInfo=&JParam={" + jSONConfig + "}";

                            // These requests are always wrapped with "00", unlike set-config
                            // requests, which consult the encryption flag.
                            String strIpcMsg = belteTraHelper.BuildBELTETRARequest(ADSDKRequest, "00", sRequestDate, inThreadID, null);

                            // The call is synchronous, so each row can block for the send delay
                            // plus up to the receive timeout before the next row starts.
                            string strReceivedSocketBuffer = SendRequestToBELTETRAPort(strIpcMsg);
                            if (!string.IsNullOrEmpty(strReceivedSocketBuffer))
                            {
                                XmlSerializer serializerSrc = null;
                                BELTETRAConfigurationResponse BELTETRAConfiguration = new BELTETRAConfigurationResponse();

                                serializerSrc = new XmlSerializer(typeof(BELTETRAConfigurationResponse));
                                // A reply that is not valid XML for BELTETRAConfigurationResponse
                                // throws here and aborts the remaining rows.
                                object ObjSrc = serializerSrc.Deserialize(new System.IO.StringReader(strReceivedSocketBuffer));
                                // Cast the object to the appropriate type.
                                BELTETRAConfiguration = (BELTETRAConfigurationResponse)ObjSrc;

                                //13.1 Checks Response Code from BELTETRA
                                if (BELTETRAConfiguration.ResponseCode == "00000")
                                {
                                    // The status is set to "1" before the file is written, so a
                                    // failure in WriteDataIntoFile still leaves the row marked as
                                    // done.
                                    objDbHandler.UpdateStaticBELTETRAConfiguration(objBELTETRAConfiguration.CCTID,"1",inThreadID);
                                    Hashtable htBELTETRAConfig = new Hashtable();
                                    // Each approval writes a one-entry table holding only this
                                    // row's CCTID and CCTIP.
                                    htBELTETRAConfig.Add(objBELTETRAConfiguration.CCTID, objBELTETRAConfiguration.CCTIP);

                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Updating term config file for CCTID " + objBELTETRAConfiguration.CCTID + ", CCTIP " + objBELTETRAConfiguration.CCTIP);
                                    WriteDataIntoFile(htBELTETRAConfig);
                                }
                                else
                                {
                                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Can not Update Static BELTETRA Configuration for CCTID " + objBELTETRAConfiguration.CCTID + " as received Non Approval Response");
                                }
                            }
                            else
                            {
                                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Can not Update Static BELTETRA Configuration for CCTID " + objBELTETRAConfiguration.CCTID + " as received Empty Response");
                            }
                        }
                    }
                }
                else
                {
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "SetBELTETRAConfiguration data does not found in database");
                }
                // The flag is also cleared in the catch block, so it never stays set after this
                // method returns.
                SetBELTETRAConfigurationInProcess = false;
            }
            catch (Exception ex)
            {
                SetBELTETRAConfigurationInProcess = false;
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in SetBELTETRAConfiguration : " + ex.Message);
            }
        }
        /// <summary>
        /// Always connects to the loopback address on the configured BELTETRA port. Each call opens a
        /// new TCP connection and closes it afterwards.
        /// </summary>
        public string SendRequestToBELTETRAPort(string strRequest)
        {
            // The three steps connect, send and receive are guarded separately. A failure in one
            // is logged and the next step is still attempted, and the caller sees an empty string
            // whenever no reply was read.
            System.Net.Sockets.Socket socket = null;
            string strCCTIPToBeCOnnected = "127.0.0.1";
            // Only the port comes from configuration.
            int intBELTETRAPortToBeCOnnected = AESDK_CONFIG.BELTETRA_PORT;
            string strResponse = string.Empty;

            try
            {
                socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                string strIP = strCCTIPToBeCOnnected;
                // The configured port is converted as a 32-bit value, so the full port range is
                // accepted.
                int intPort = Convert.ToInt32(intBELTETRAPortToBeCOnnected.ToString(), 10);
                System.Net.IPAddress ip = System.Net.IPAddress.Parse(strIP);
                System.Net.IPEndPoint ipEndPoint = new System.Net.IPEndPoint(ip, intPort);
                //Connect with BELTETRA on port "CCTPORT"
                socket.Connect(ipEndPoint);
            }
            catch (Exception ex)
            {
                // After a failed connect, the socket exists but is unconnected, so the Send below
                // throws and is logged as a send error.
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "SendRequestToBELTETRAPort - Error in connecting to socket: " + ex.Message);
            }

            try
            {
                string str = strRequest;

                Byte[] byteDateLine = System.Text.Encoding.UTF8.GetBytes(str.ToString());
                // The request is sent as UTF-8 bytes with no length prefix or terminator added
                // here.
                socket.Send(byteDateLine);
                // The timeout is set before Receive is called, so it governs the wait. A timeout
                // throws from Receive and is caught below, which leaves the response empty.
                socket.ReceiveTimeout = 300000; //set to 5min for Host and BELTETRA Network Timeout #11.3 set to 300000 for #17148960
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In SendRequestToBELTETRAPort, Request Sent BELTETRA Port : " + strRequest);
                // This fixed 400 ms pause runs after each send, before any reading starts.
                System.Threading.Thread.Sleep(400);
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "SendRequestToBELTETRAPort - Error in sending request: " + ex.Message);
            }
            try
            {
                Byte[] byteDateLine = new Byte[50000];

                // A single Receive call with a 50000-byte buffer is made, so only the bytes
                // delivered by that one call form the response.
                Int32 ReceivedBytes = socket.Receive(byteDateLine);
                System.Text.Decoder utf8Decode = System.Text.Encoding.UTF8.GetDecoder();
                // UTF-8 never decodes to more characters than it has bytes, so a buffer of
                // ReceivedBytes characters is large enough.
                char[] receiveBuffer = new char[ReceivedBytes];
                Int32 charCount = utf8Decode.GetChars(byteDateLine, 0, ReceivedBytes, receiveBuffer, 0);
                string Recvie = new string(receiveBuffer);
                // These four control characters are removed anywhere in the text, not only at its
                // ends, before the reply is treated as XML.
                Recvie = Recvie.Replace("\x1D", "");
                Recvie = Recvie.Replace("\x1E", "");
                Recvie = Recvie.Replace("\x02", "");
                Recvie = Recvie.Replace("\x03", "");
                strResponse = Recvie;
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In SendRequestToBELTETRAPort, Response Received from BELTETRA Port : " + strResponse);
            }
            catch (Exception ex)
            {
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "SendRequestToBELTETRAPort - Error in receiving  response: " + ex.Message);
            }

            if (socket != null)
            {
                // The socket is closed on every path that created it, whether or not connect, send
                // or receive failed.
                socket.Close();
            }

            return strResponse;
        }

        /// <summary>
        /// Logs a transaction request with sensitive fields masked. The request is serialized to
        /// XML, masked as text by Logger.Mask_Log, then deserialized back into a TransRequest and
        /// passed to Logger.PrintGrayLog. If the masked text no longer deserializes, the catch logs
        /// an error and nothing else is written.
        /// </summary>
        private void PrintGrayLogRequest(APITransDetails.TransRequest objRequest)
        {
            try
            {
                string strTransReq = string.Empty;
                string maskTransReq = string.Empty;
                Object objDeserializedRequest = new Object();

                strTransReq = GlobalVar.Serialize(objRequest);
                maskTransReq = Logger.Mask_Log(strTransReq);

                ////Deserialize Mask Request
                deserializer = new XmlSerializer(typeof(APITransDetails.TransRequest));
                objDeserializedRequest = deserializer.Deserialize(new StringReader(maskTransReq));

                ////Print GrayLog with masked value
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "TransRequest [GrayLog] : " + Logger.PrintGrayLog(objDeserializedRequest));
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception while printing GrayLog [TransRequest] : " + ex.Message);
            }
        }
        #region Backword Compatibility
       
        /// <summary>
        /// Maps a POS language code to a LangCode from LanguageIndicator.json. The input is
        /// lower-cased and trimmed, then compared with each entry's AESDKCode, lower-cased and
        /// trimmed, and with its LangCode as stored. For example, " EN " becomes "en" and matches
        /// an entry whose AESDKCode is "En". Empty input returns an empty string, a missing file
        /// returns the input unchanged, and no match or any exception returns "00".
        /// </summary>
        public string LanguageIndicator(string inputLangCode)
        {
            try
            {
                string jsonPath = string.Empty;
                if (!string.IsNullOrEmpty(AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    // The file is looked up in the configured ADSDK DLL folder when one is set,
                    // otherwise in the application's base directory.
                    jsonPath = AESDK_CONFIG.ADSDK_DLL_PATH + "\\";
                }
                else
                {
                    jsonPath = AppDomain.CurrentDomain.BaseDirectory;
                }
                jsonPath += "LanguageIndicator.json";
                if (string.IsNullOrEmpty(inputLangCode))
                {
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "inputLangCode received null/empty.");
                    return string.Empty;
                }
                if (!System.IO.File.Exists(jsonPath))
                {
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "LanguageIndicator.json file not found.");
                    // When the file is missing, the code is returned as received, untrimmed and
                    // with its original case.
                    return inputLangCode;
                }

                System.IO.StreamReader JsonStreamReader = new System.IO.StreamReader(jsonPath);
                string JsonStreamData = JsonStreamReader.ReadToEnd();
                JsonStreamReader.Close();

                LangResponse langResponse = JsonConvert.DeserializeObject<LangResponse>(JsonStreamData);
                
                inputLangCode = inputLangCode.ToLower().Trim();

                foreach (LangIndicator item in langResponse.LanguageIndicator)
                {
                    // The LangCode comparison is exact, so it only matches a LangCode that is
                    // already lower-case and has no surrounding spaces.
                    if (inputLangCode == item.AESDKCode.ToLower().Trim() || inputLangCode == item.LangCode)
                    {
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Language Indicator : " + item.LangCode.ToString());
                        return item.LangCode;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in mapping LanguageIndicator : " + ex.Message);
            }
            // This value is also returned when the file holds no entry that matches.
            return "00";
        }

        public string MapBackwordCompatabilityL3Products(APITransDetails.TransRequest objTransrequestFromPOS)
        {
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Inside MapBackwordCompatabilityL3Products function");
            string mappedData = string.Empty;
            StringBuilder l3productsData = new StringBuilder();
            if (objTransrequestFromPOS.Level3ProductsData != null)
            {
                try
                {
                    // This literal is written as is at the start of every mapped string.
                    string TaxIndicator = "12345";
                    l3productsData.Append(TaxIndicator + '\u001F' + objTransrequestFromPOS.Level3ProductsData.Level3ProductCount + '\u001F');

                    for (int j = 0; j <= (Convert.ToInt32(objTransrequestFromPOS.Level3ProductsData.Level3ProductCount) - 1); j++)
                    {
                        // Field order is positional for the receiver, so inserting or removing a
                        // field or a space placeholder shifts every later field. The first operand
                        // is concatenated as a string, which makes each char that follows be
                        // appended as text rather than added numerically.
                        l3productsData.Append((objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductCode + '\u007E'
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductName + '\u007E'
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductQuantity + '\u007E'
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductUnitPrice + '\u007E'
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductDiscountFlag + '\u007E'
                                           + ' ' + '\u007E' //ADD Added
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductDiscount + '\u007E'
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3UnitOfMeasure + '\u007E'
                                           + ' ' + '\u007E' //NET Added
                                           + ' ' + '\u007E' //GROS Added
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductTax + '\u007E'
                                           + ' ' + '\u007E' //LOCL Added
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3DepartmentID + '\u007E'
                                           + ' ' + '\u007E' //CLAS Added
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductDescription + '\u007E'
                                           + ' ' + '\u007E' //MODL Added
                                           + ' ' + '\u007E' //RAC N Added
                                           + ' ' + '\u007E' //MKR Added
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductSeqNo + '\u007E'
                                           + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductTotalAmount + '\u007E'
                                           + ' ' + '\u007E' //EST Added
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductTaxRate + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3OrderRefNumber + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3FreightAmount + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3MonogramAmount + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3TarriffAmount + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3OtherAmount + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3GiftWrapAmount + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ClassID + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductUPC + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductSKU + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3PromoCode + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ShippingComment + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductCategory + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3Note + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductBackOrderQuantity + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductColor + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductSize + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ReturnReasonCode + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3GiftFromName + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3GiftFromEmail + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3GiftToName + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3GiftToEmail + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductCategoryCode + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductBrandName + '\u007E'
                                          + ' ' + '\u007E' //PPA Added
                                          + ' ' + '\u007E' //USI Added
                                          + ' ' + '\u007E' //UAT Added
                                          + ' ' + '\u007E' //VRN Added
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductTaxFlag + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductWeightedFlag + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductSNAPFlag + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3ProductBottleDepositAmount + '\u007E'
                                          + objTransrequestFromPOS.Level3ProductsData.Level3Products.Level3Product[j].L3IsGiftItem + '\u007E'));

                        // The separator is written only between records, so none follows the last
                        // one.
                        if ((Convert.ToInt32(objTransrequestFromPOS.Level3ProductsData.Level3ProductCount) - 1) > j)
                        {
                            l3productsData.Append('\u001F');
                        }
                    }
                    // The terminator is only reached when every record was appended without an
                    // exception.
                    l3productsData.Append('\u001D');
                }
                catch (Exception ex)
                {
                    log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception in mapping L3ProductData in BackwordCompatibilityMatrix : " + ex.Message);
                }
            }
            return l3productsData.ToString();
        }
       
        
        #endregion Backword Compatibility

        #region Pseudocode
        /// <summary>
        /// Newtonsoft fills these fields from LanguageIndicator.json. The file is expected to have
        /// a top-level LanguageIndicator array whose objects carry Lang, AESDKCode and LangCode.
        /// </summary>
        public class LangResponse
        {
            public List<LangIndicator> LanguageIndicator;
        }

        public class LangIndicator
        {
            public string Lang;
            /// <summary>
            /// Compared after lower-casing and trimming. A null AESDKCode throws inside the loop,
            /// which sends LanguageIndicator to its "00" fallback.
            /// </summary>
            public string AESDKCode;
            /// <summary>
            /// This is the value LanguageIndicator returns on a match.
            /// </summary>
            public string LangCode;
        }
        #endregion
    }
}
