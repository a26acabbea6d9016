/*
 * Performs a key exchange with the host and logs the outcome. DoKeyExchange passes three gates: a
 * status marker file, registration and the terminal ID. It then picks a reason from startup flags
 * and gets the request text from BuildkeyExchangeRequest. That method fills KeyExchangeRequest
 * from config, hardware queries and the clock, embedding percent-escaped JSON from
 * GetCommunicationDetails and GetDeviceDetails. The reply is sent through HostCommunicator, split
 * on the file-separator character, and passed through HostApiBase.ParseHostResponse and
 * ParseKeyExchangeResponse, which hex-decodes and deserializes it. Only the response code and text
 * are used; each method logs exceptions instead of throwing.
 */
using SecurityManager = UtilityManager.SecurityManager;
using System;
using System.IO;
using UtilityManager;
using System.Reflection;
using Newtonsoft.Json;

namespace ServiceProvider.HostApiManager
{
    public static class KeyExchange
    {
        /// <summary>
        /// Compared to AesdkConfig.TERMINAL_ID by exact, case-sensitive string equality, so an ID
        /// with padding or other formatting does not match.
        /// </summary>
        private const string DEFAULT_TELBEDOR_TERMINALID = "11111111";

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every property maps to a dotted numeric key. BuildkeyExchangeRequest leaves these null:
        /// the offline counts, the flash memory fields, Offline_Signature_Count, ECR_IP_Port,
        /// Offline_Batch_Count and Key_Details.
        /// </summary>
        public class KeyExchangeRequest
        {
            [JsonProperty("1.1")]
            public string Merchant_ID { get; set; }

            [JsonProperty("1.2")]
            public string Store_ID { get; set; }

            [JsonProperty("1.3")]
            public string Terminal_ID { get; set; }

            [JsonProperty("2.1")]
            public string Serial_Number { get; set; }

            [JsonProperty("2.2")]
            public string MAC_Address { get; set; }

            [JsonProperty("2.3")]
            public string Source_IP { get; set; }

            [JsonProperty("3.1")]
            public string Device_Code { get; set; }

            [JsonProperty("3.5")]
            public string Software_Version { get; set; }

            [JsonProperty("3.6")]
            public string Spec_Version { get; set; }

            [JsonProperty("1.4")]
            public string Corporate_ID { get; set; }

            [JsonProperty("3.10")]
            public string Offline_Sale_Transaction_Count { get; set; }

            [JsonProperty("3.11")]
            public string Offline_Void_Transaction_Count { get; set; }

            [JsonProperty("3.12")]
            public string Offline_Pending_Transaction_Count { get; set; }

            [JsonProperty("3.13")]
            public string Offline_Upload_Transaction_Count { get; set; }

            [JsonProperty("3.14")]
            public string Total_Flash_Memory { get; set; }

            [JsonProperty("3.15")]
            public string Previous_Used_Flash_Memory { get; set; }

            [JsonProperty("3.16")]
            public string Previous_Free_Flash_Memory { get; set; }

            [JsonProperty("3.17")]
            public string Current_Used_Flash_Memory { get; set; }

            [JsonProperty("3.18")]
            public string Current_Free_Flash_Memory { get; set; }

            [JsonProperty("3.21")]
            public string API_Version { get; set; }

            [JsonProperty("3.22")]
            public string Offline_Signature_Count { get; set; }

            [JsonProperty("3.23")]
            public string ECR_IP_Port { get; set; }

            /// <summary>
            /// Holds percent-escaped text rather than the plain reason.
            /// </summary>
            [JsonProperty("3.37")]
            public string Key_Exchange_Reason { get; set; }

            [JsonProperty("3.38")]
            public string Offline_Batch_Count { get; set; }

            /// <summary>
            /// Holds JSON that has been percent-escaped, so it travels as one plain string value: a
            /// space becomes %20, a brace %7B and a double quote %22.
            /// </summary>
            [JsonProperty("3.39")]
            public string Communication_Details { get; set; }

            [JsonProperty("3.40")]
            public string Device_Details { get; set; }

            [JsonProperty("3.41")]
            public string Key_Details { get; set; }

            /// <summary>
            /// Set to "221" when AesdkConfig.POS_MODE is 2, and to "110" otherwise.
            /// </summary>
            [JsonProperty("3.42")]
            public string Undefined1 { get; set; }

            [JsonProperty("4.1")]
            public string Transaction_Type { get; set; }

            [JsonProperty("4.2")]
            public string Transaction_Sequence_Number { get; set; }

            [JsonProperty("4.18")]
            public string Transaction_Date { get; set; }

            [JsonProperty("4.19")]
            public string Transaction_Time { get; set; }

            [JsonProperty("4.26")]
            public string Communication_Type { get; set; }

            [JsonProperty("4.38")]
            public string Base_Software_Version { get; set; }

            /// <summary>
            /// The builder always sends AES "1", RSA "0" and Debit "0".
            /// </summary>
            [JsonProperty("10.1")]
            public string AES_Key_Flag { get; set; }

            [JsonProperty("10.2")]
            public string RSA_Key_Flag { get; set; }

            [JsonProperty("10.3")]
            public string Debit_Key_Flag { get; set; }
        }

        /// <summary>
        /// Has no numeric key attributes; GetDeviceDetails serializes it and escapes the result
        /// into Device_Details.
        /// </summary>
        public class DeviceDetails
        {
            public string CurrentLanguage { get; set; }
            public string VolumeSerialNumber { get; set; }
            public string MACAddress { get; set; }
            public string PhysicalMemory { get; set; }
            public string ProcessorInfo { get; set; }
            public string BIOSMaker { get; set; }
            public string BoardMaker { get; set; }
            public string CpuSpeedInGHz { get; set; }
            public string OSInformation { get; set; }
        }

        /// <summary>
        /// Holds a single Port and DNSStatus pair for the four host entries;
        /// GetCommunicationDetails escapes it into Communication_Details.
        /// </summary>
        public class CommunicationDetails
        {
            public string PRIHost { get; set; }
            public string Port { get; set; }
            public string DNSStatus { get; set; }
            public string SECHost { get; set; }
            public string PRISM { get; set; }
            public string SECSM { get; set; }
            public string COMTYPE { get; set; }
            public string COMport { get; set; }
            public string BaudRate { get; set; }
            public string Format { get; set; }
        }

        /// <summary>
        /// Filled by JsonConvert.DeserializeObject from the hex-decoded reply. Keys absent from the
        /// reply leave their properties null, and unknown keys are ignored under Newtonsoft's
        /// default settings.
        /// </summary>
        public class KeyExchangeResponse
        {
            [JsonProperty("71.1")]
            public string Config_SignUp_Flag { get; set; }

            [JsonProperty("71.2")]
            public string Auto_Download_Flag { get; set; }

            [JsonProperty("71.3.1")]
            public string Download_Mode { get; set; }

            [JsonProperty("71.3.2")]
            public string Download_Date { get; set; }

            [JsonProperty("71.3.3")]
            public string Download_Time { get; set; }

            [JsonProperty("71.3.4")]
            public string Application_Name { get; set; }

            [JsonProperty("71.3.5")]
            public string Application_ID { get; set; }

            [JsonProperty("71.3.6")]
            public string Download_Sever_IP { get; set; }

            [JsonProperty("71.3.7")]
            public string Download_Port { get; set; }

            [JsonProperty("71.3.8")]
            public string Application_path { get; set; }

            [JsonProperty("71.3.9")]
            public string Download_Type { get; set; }

            [JsonProperty("71.3.10")]
            public string User_Name { get; set; }

            [JsonProperty("71.3.11")]
            public string Password { get; set; }

            [JsonProperty("71.3.12")]
            public string File_Size { get; set; }

            [JsonProperty("71.3.13")]
            public string Support_Image_Expiry { get; set; }

            [JsonProperty("71.3.14")]
            public string Image_Expiry_Date { get; set; }

            [JsonProperty("3.5")]
            public string Software_Version { get; set; }

            [JsonProperty("72.2")]
            public string Response_Code { get; set; }

            [JsonProperty("4.18")]
            public string Transaction_Date { get; set; }

            [JsonProperty("4.19")]
            public string Transaction_Time { get; set; }

            [JsonProperty("72.9")]
            public string GaldeNo_Transaction_ID { get; set; }

            [JsonProperty("72.6")]
            public string Authorization_Response_Text { get; set; }

            [JsonProperty("75.1")]
            public string Processor_PIN_KEY { get; set; }

            [JsonProperty("75.2")]
            public string Processor_MAC_KEY { get; set; }

            [JsonProperty("75.3")]
            public string Processor_Field_Encryption_Key { get; set; }

            [JsonProperty("75.4")]
            public string GaldeNo_AES_Key { get; set; }

            [JsonProperty("75.5")]
            public string GaldeNo_RSA_Key { get; set; }

            [JsonProperty("75.6")]
            public string RSA_Key_Expiration_Date { get; set; }

            [JsonProperty("75.8")]
            public string Processor_MAC_Value { get; set; }

            [JsonProperty("75.9")]
            public string Key_Exchange_Status { get; set; }

            [JsonProperty("3.7")]
            public string FormFactor_OS_Version { get; set; }
        }

        /// <summary>
        /// Returns nothing, and the caller sees no failure. The gates run in order: marker file,
        /// registration, terminal ID. The first one that applies ends the call before anything is
        /// sent.
        /// </summary>
        public static void DoKeyExchange()
        {
            try
            {
                // Marker file in the application base directory; its presence alone selects the
                // skip path below.
                string strPath = AppDomain.CurrentDomain.BaseDirectory + "KeyExchangeStatus.dat";
                // When the marker exists, this call only deletes it and returns, so the exchange
                // is skipped once and runs on the next call. If the delete fails, that is logged
                // and the return still happens, so the skip repeats on the next call.
                if (File.Exists(strPath))
                {
                    Log.Info(AesdkMethod.GetThreadID() + "XVER Response not Received");
                    Log.Info(AesdkMethod.GetThreadID() + "Skip Key Exchange");
                    try
                    {
                        File.Delete(strPath);
                        Log.Info(AesdkMethod.GetThreadID() + "Key Exchange status file deleted successfully");
                    }
                    catch (Exception ex)
                    {
                        Log.Error(AesdkMethod.GetThreadID() + "Error in deleting Key Exchange Status file: " + ex.Message);
                    }
                    return;
                }
                else
                {
                    Log.Info(AesdkMethod.GetThreadID() + "In DoKeyExchange method");

                    if (AesdkConfig.IS_REGISTERED== false )
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "AESDK is not Registered, Skip Key Exchange");
                        return;
                    }

                    // TERMINAL_ID is 11111111 then exit key change is not performed
                    if (AesdkConfig.TERMINAL_ID == DEFAULT_TELBEDOR_TERMINALID)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Invalid Terminal ID, Skip Key Exchange");
                        return;
                    }

                    // Passed by reference to PerformFailoverHandling; nothing below reads it
                    // afterwards.
                    int iStatus = 0;
                    string strKeyexcReseason = string.Empty;
                    // The first true flag wins, checked in this order: registration,
                    // re-registration, daily reboot, then crash/power failure. If none is true,
                    // "MANUAL REBOOT" is used. For example, with both PrevRe_RegFoundOnStart and
                    // PrevDailyRebootFoundOnStart true, "RE-REGISTRATION" is sent.
                    if (AesdkVariable.PrevRegFoundOnStart == true)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Setting Key Exchange Reason : REGISTRATION");
                        // The reason is passed unescaped; BuildkeyExchangeRequest escapes it once,
                        // e.g. "DAILY REBOOT" becomes "DAILY%20REBOOT".
                        strKeyexcReseason = "REGISTRATION";
                    }
                    else if (AesdkVariable.PrevRe_RegFoundOnStart == true)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Setting Key Exchange Reason : RE-REGISTRATION");
                        strKeyexcReseason = "RE-REGISTRATION";
                    }
                    else if (AesdkVariable.PrevDailyRebootFoundOnStart == true)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Setting Key Exchange Reason : DAILY REBOOT");
                        strKeyexcReseason = "DAILY REBOOT";
                    }
                    else if (AesdkVariable.CrashPowFailureFoundOnStart == true)
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Setting Key Exchange Reason : CRASH_POWER_FAILURE");
                        strKeyexcReseason = "CRASH_POWER_FAILURE";
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Setting Key Exchange Reason : MANUAL REBOOT");
                        strKeyexcReseason = "MANUAL REBOOT";
                    }

                    string request = BuildkeyExchangeRequest(strKeyexcReseason);

                    // Sent with the Transaction URL type; HostCommunicator handles choosing
                    // between hosts.
                    string strResponse = HostCommunicator.PerformFailoverHandling(request, AesdkConstant.URL_TYPE.Transaction, ref iStatus);   // Send and receive data

                    Log.Info(AesdkMethod.GetThreadID() + "Received KeyExchange response from host");

                    string[] arrHostRespData = strResponse.Split('\u001C');
                    // The length check guarantees index 1 exists; a reply with no separator, or an
                    // empty second segment, goes to the else branch.
                    if (arrHostRespData.Length > 1 && !string.IsNullOrEmpty(arrHostRespData[1]))
                    {
                        HostApiBase.HostResponse hostResponse = HostApiBase.ParseHostResponse(arrHostRespData[1]);
                        // The parsed response is only logged; no field of it, including the keys,
                        // is kept by this method.
                        KeyExchangeResponse keyExchangeResponse = ParseKeyExchangeResponse(hostResponse.response);
                        Log.Info(AesdkMethod.GetThreadID() + "ResponseCode: " + keyExchangeResponse.Response_Code +
                            ", Response: " + keyExchangeResponse.Authorization_Response_Text);
                    }
                    else
                    {
                        Log.Info(AesdkMethod.GetThreadID() + "Failed to retrieve KeyExchange response");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from building, sending or parsing ends here and is logged with
                // its message only.
                Log.Error(AesdkMethod.GetThreadID() + "Error in DoKeyExchange: " + ex.Message);
            }
        }

        /// <summary>
        /// Build Key Exchange Request
        /// </summary>
        /// <returns></returns>
        public static string BuildkeyExchangeRequest(string strKeyExchangeReason = "")
        {
            string strRequest = string.Empty;
            try
            {
                Log.Info(AesdkMethod.GetThreadID() + "Building key exchange request");

                KeyExchangeRequest objkeyExchangeRequest = new KeyExchangeRequest();

                objkeyExchangeRequest.Corporate_ID = AesdkConfig.CORPORATE_ID.ToString();
                // The date uses MMddyyyy. The time uses 24-hour "HH", so
                // 14:05:09 is sent as "140509".
                objkeyExchangeRequest.Transaction_Date = DateTime.Now.ToString("MMddyyyy");
                objkeyExchangeRequest.Transaction_Time = DateTime.Now.ToString("HHmmss");
                // These values are constant regardless of config: sequence "000000", communication
                // type "1", device code "1", spec "6.12" and transaction type "63".
                objkeyExchangeRequest.Transaction_Sequence_Number = "000000";
                objkeyExchangeRequest.Communication_Type = "1";
                objkeyExchangeRequest.Merchant_ID = AesdkConfig.MERCHANT_ID;
                objkeyExchangeRequest.Store_ID = AesdkConfig.STORE_ID;
                objkeyExchangeRequest.Terminal_ID = AesdkConfig.TERMINAL_ID;
                // The serial number is the first nine characters of the MAC string; "00155D012345"
                // gives "00155D012". A string shorter than nine characters makes Substring throw,
                // and the catch returns an empty request.
                objkeyExchangeRequest.Serial_Number = SecurityManager.HardwareInfo.GetMACAddress().Substring(0, 9);
                objkeyExchangeRequest.MAC_Address = SecurityManager.HardwareInfo.GetMACAddress();
                objkeyExchangeRequest.Source_IP = AesdkMethod.GetIP();
                objkeyExchangeRequest.Device_Code = "1";
                objkeyExchangeRequest.Software_Version = AesdkMethod.GetAesdkVersion();
                // Software_Version and Base_Software_Version both carry the same AESDK version.
                objkeyExchangeRequest.Base_Software_Version = AesdkMethod.GetAesdkVersion();
                objkeyExchangeRequest.Spec_Version = "6.12";
                objkeyExchangeRequest.Transaction_Type = "63";
                objkeyExchangeRequest.Communication_Details = GetCommunicationDetails();
                objkeyExchangeRequest.Device_Details = GetDeviceDetails();
                objkeyExchangeRequest.AES_Key_Flag = "1";
                objkeyExchangeRequest.RSA_Key_Flag = "0";
                objkeyExchangeRequest.Debit_Key_Flag = "0";
                objkeyExchangeRequest.API_Version = AesdkConfig.API_VERSION;
                // POS_MODE 2 is the only value that selects "221"; any other value, including 0,
                // selects "110". GetCommunicationDetails makes the same split for COMTYPE.
                if (AesdkConfig.POS_MODE == 2)
                {
                    objkeyExchangeRequest.Undefined1 = "221";
                }
                else
                {
                    objkeyExchangeRequest.Undefined1 = "110";
                }

                // A null or empty reason falls back to "MANUAL REBOOT", which is sent escaped as
                // "MANUAL%20REBOOT".
                if (string.IsNullOrEmpty(strKeyExchangeReason) ||
                    strKeyExchangeReason == string.Empty)
                {
                    objkeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString("MANUAL REBOOT");
                }
                else
                {
                    objkeyExchangeRequest.Key_Exchange_Reason = Uri.EscapeDataString(strKeyExchangeReason);
                }
                strRequest = JsonHelper.SerializeJson(objkeyExchangeRequest);

                // Serialization must come first because the wrapping takes the JSON text as its
                // payload.
                strRequest = HostApiBase.BuildHostRequest(strRequest);
                // The request is passed through GetEncryptedDataForLoggers before logging instead
                // of being written out plainly.
                Log.Info(AesdkMethod.GetThreadID() + "Key exchange request building completed: " +
                    SecurityManager.EncryptionManager.GetEncryptedDataForLoggers(AesdkVariable.ThreadId,strRequest));
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in BuildkeyExchangeRequest: " + ex.Message);
            }
            return strRequest;
        }

        /// <summary>
        /// Parse the Key Exchange Response
        /// </summary>
        /// <param name="keyExchangeResponse"></param>
        /// <returns></returns>
        private static KeyExchangeResponse ParseKeyExchangeResponse(string keyExchangeResponse)
        {
            try
            {
                // Removes the literal three-letter texts "STX" and "ETX" wherever they occur. The
                // letters S, T and X are not hex digits, so this cannot cut into the hex payload
                // itself.
                string responseValue = keyExchangeResponse.Replace( "STX", string.Empty).Replace("ETX", string.Empty);
                // Hex pairs become characters, so "7B7D" decodes to "{}" before deserialization.
                keyExchangeResponse = AesdkMethod.ConvertHexToString(responseValue);
                return JsonConvert.DeserializeObject(keyExchangeResponse, typeof(KeyExchangeResponse)) as KeyExchangeResponse;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in ParseKeyExchangeResponse: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Get Device Details
        /// </summary>
        /// <returns></returns>
        private static string GetDeviceDetails()
        {
            try
            {
                DeviceDetails objDeviceDetails = new DeviceDetails();
                objDeviceDetails.CurrentLanguage = SecurityManager.HardwareInfo.GetCurrentLanguage();
                objDeviceDetails.VolumeSerialNumber = SecurityManager.HardwareInfo.GetHddSerialNo();
                objDeviceDetails.MACAddress = SecurityManager.HardwareInfo.GetMACAddress();
                // PhysicalMemory is converted with ToString, so its value is sent in whatever unit
                // GetPhysicalMemory returns.
                objDeviceDetails.PhysicalMemory = SecurityManager.HardwareInfo.GetPhysicalMemory().ToString();
                objDeviceDetails.ProcessorInfo = SecurityManager.HardwareInfo.GetProcessorInformation();
                objDeviceDetails.BIOSMaker = SecurityManager.HardwareInfo.GetBIOSmaker();
                objDeviceDetails.BoardMaker = SecurityManager.HardwareInfo.GetBoardMaker();
                objDeviceDetails.CpuSpeedInGHz = SecurityManager.HardwareInfo.GetCpuSpeedInGHz();
                objDeviceDetails.OSInformation = SecurityManager.HardwareInfo.GetOSInformation();

                string deviceDetailsRequest = JsonHelper.SerializeJson(objDeviceDetails);
                string encodedURLDevice = Uri.EscapeDataString(deviceDetailsRequest);

                return encodedURLDevice;
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in  GetDeviceDetails: " + ex.Message);
            }
            return string.Empty;
        }

        /// <summary>
        /// Get Communication Details
        /// </summary>
        /// <returns></returns>
        private static string GetCommunicationDetails()
        {
            try
            {
                CommunicationDetails objCommunicationDetails = new CommunicationDetails();
                objCommunicationDetails.PRIHost = AesdkMethod.GetIpAddressFromURL(AesdkConfig.SERVICE_URL);
                // Port and DNSStatus are one pair of fields; each later block writes the same
                // "443" and "1", so the output holds one Port and one DNSStatus.
                objCommunicationDetails.Port  = "443";
                objCommunicationDetails.DNSStatus = "1";

                objCommunicationDetails.SECHost = AesdkMethod.GetIpAddressFromURL(AesdkConfig.SEC_SERVICE_URL); 
                objCommunicationDetails.Port  = "443";
                objCommunicationDetails.DNSStatus = "1";

                objCommunicationDetails.PRISM = AesdkMethod.GetIpAddressFromURL(AesdkConfig.SM_PRIMARY_SERVICE_URL);
                objCommunicationDetails.Port  = "443";
                objCommunicationDetails.DNSStatus = "1";

                objCommunicationDetails.SECSM = AesdkMethod.GetIpAddressFromURL(AesdkConfig.SM_SECONDARY_SERVICE_URL);
                objCommunicationDetails.Port  = "443";
                objCommunicationDetails.DNSStatus = "1";
                if (AesdkConfig.POS_MODE == 2)
                {
                    objCommunicationDetails.COMTYPE = "1";
                }
                else
                {
                    objCommunicationDetails.COMTYPE = "2";
                }
                objCommunicationDetails.COMport = AesdkConfig.COMPORT;
                objCommunicationDetails.BaudRate = AesdkConfig.BAUD_RATE.ToString();
                // The data size is followed by "N1", so a DATA_SIZE of 8 gives "8N1".
                objCommunicationDetails.Format = AesdkConfig.DATA_SIZE + "N1";

                string communicationDetailsRequest = JsonHelper.SerializeJson(objCommunicationDetails);
                // Escaped so the JSON can sit inside the outer request as one string value.
                return Uri.EscapeDataString(communicationDetailsRequest);
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in  GetCommunicationDetails: " + ex.Message);
            }
            return string.Empty;
        }
    }
}
