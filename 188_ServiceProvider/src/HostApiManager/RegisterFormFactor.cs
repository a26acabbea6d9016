/*
 * Builds the registerFormfactor request that a terminal sends to the host, and turns the host's
 * reply back into an object. BuildRegisterFormFactorRequest fills a RegisterFormFactorRequest from
 * the caller's arguments, the machine name, the OS version and the AESDK version. It serializes
 * the object with JsonHelper and hands the JSON to HostApiBase.BuildFormFactorInstallationRequest.
 * ParseRegisterFormFactorResponse takes the text between the STX and ETX markers, passes it to
 * ConvertHexToString and deserializes the result into RegisterFormFactorResponse. Both nested
 * classes map dotted numeric keys through JsonProperty, so the key strings, not the property
 * names, set the JSON field names. Neither method lets an exception escape: failures are logged
 * and an empty string or an empty response object comes back.
 */
using log4net;
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;
using UtilityManager;
using UtilityManager.SecurityManager;

namespace ServiceProvider.HostApiManager
{
    /// <summary>
    /// Contains methods to parse the request and response for registerFormFactor request
    /// </summary>
    public static class RegisterFormFactor
    {
        /// <summary>
        /// Logger shared by both static methods; it is the only state the class keeps, so the
        /// methods can be called in any order and from any thread without affecting each other.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Method to build registerForm factor request
        /// </summary>
        /// <param name="strPosID"></param>
        /// <param name="merchantId"></param>
        /// <param name="storeId"></param>
        /// <param name="terminalId"></param>
        /// <param name="zipCode"></param>
        /// <param name="installationType"></param>
        /// <param name="formFactorCode"></param>
        /// <param name="serialNumber"></param>
        /// <param name="macAddress"></param>
        /// <param name="modelName"></param>
        /// <param name="injectedSerialNumber"></param>
        /// <returns></returns>
        public static string BuildRegisterFormFactorRequest(string strPosID, string merchantId, string storeId, string terminalId, string zipCode, string installationType,
           string formFactorCode, string serialNumber, string macAddress, string modelName, string injectedSerialNumber)
        {
            // Starts as empty so that any exception in the try block leads to an empty string
            // being returned, which is how callers can detect a failed build.
            string strAESRequest = string.Empty;
            try
            {

                // The last two characters of the machine name select the registry type sent under
                // key 3.3. For example, "POSPC07" gives "07", which parses to 7 and becomes
                // "REG7", so the leading zero is dropped.
                string machineName = HardwareInfo.GetMachineName();
                // Substring throws for a machine name shorter than two characters; the catch below
                // then logs it and the method returns the empty string.
                string strRegType = machineName.Substring(machineName.Length - 2);
                int num;
                // int.TryParse accepts a leading sign or whitespace, so an ending like "-3" gives
                // "REG-3" and " 5" gives "REG5". Anything non-numeric, such as "AB", falls back to
                // "REG1".
                if (int.TryParse(strRegType, out num))
                    strRegType = "REG" + num;
                else
                    strRegType = "REG1";

                // Only the fields assigned below are populated; Registry_Id, the BELTETRA fields,
                // Lane_Number, Formfactor_Software_Version, the E335 fields and Override_Lane stay
                // null. Whether null fields appear in the JSON depends on the options
                // SerializeJson applies.
                RegisterFormFactorRequest objRegisterFFRequest = new RegisterFormFactorRequest();
                objRegisterFFRequest.Merchant_Id = merchantId;
                objRegisterFFRequest.Store_Id = storeId;
                objRegisterFFRequest.Terminal_Id = terminalId;
                objRegisterFFRequest.Zip_Code = zipCode;
                objRegisterFFRequest.Registry_Type = strRegType;
                objRegisterFFRequest.Installation_Type = installationType;
                objRegisterFFRequest.Serial_Number = serialNumber;
                objRegisterFFRequest.MAC_Address = macAddress;
                objRegisterFFRequest.FormFactor_Code = formFactorCode;
                objRegisterFFRequest.FormFactor_Model_Name = modelName;
                // Reported as the numeric version of the running OS, for example "10.0.19045.0",
                // not a product name.
                objRegisterFFRequest.FormFactor_OS_Version = System.Environment.OSVersion.Version.ToString();
                // The hash and both memory fields are sent as empty strings rather than left null,
                // so they are present in the serialized JSON even if SerializeJson skips nulls.
                objRegisterFFRequest.FormFactor_Part_Hash = string.Empty;
                objRegisterFFRequest.FormFactor_Total_Memory = string.Empty;
                objRegisterFFRequest.Formfactor_Available_Memory = string.Empty;
                // AesdkMethod.GetAesdkVersion supplies the software version under key 91.1.9; any
                // exception it throws aborts the whole build through the catch below.
                objRegisterFFRequest.AESDK_Software_Version = AesdkMethod.GetAesdkVersion();
                // A fixed value sent under key 4.26 for every registration built here; no argument
                // or setting changes it.
                objRegisterFFRequest.Communication_Type = "5";

                // A caller-supplied POS ID wins as the registry name; an empty or null ID falls
                // back to the machine name, read a second time here.
                if (!string.IsNullOrEmpty(strPosID))
                    objRegisterFFRequest.Registry_Name = strPosID;
                else
                    objRegisterFFRequest.Registry_Name = HardwareInfo.GetMachineName();

                // Produces the flat JSON body whose keys are the JsonProperty strings of
                // RegisterFormFactorRequest; the two false flags are passed straight to
                // JsonHelper.SerializeJson.
                strAESRequest = JsonHelper.SerializeJson(objRegisterFFRequest, false,false);
                // The JSON is wrapped for the "registerFormfactor" API by HostApiBase, and that
                // wrapped string, not the bare JSON, is what the method returns.
                strAESRequest = HostApiBase.BuildFormFactorInstallationRequest("registerFormfactor", strAESRequest);

            }
            catch (Exception ex)
            {
                // Only the exception message and thread ID are logged; the stack trace is not. The
                // caller gets the empty string set at the top, or the bare JSON if the wrapping
                // step was the one that failed.
                Log.Error(AesdkMethod.GetThreadID() + "[BuildAutoInstallationDetailsRequest] Exception : " + ex.Message);
            }
            // Returns the wrapped request on success, or the last value assigned before a failure
            // (empty, or unwrapped JSON).
            return strAESRequest;
        }

        /// <summary>
        /// Method to parse register form factor API Response.
        /// </summary>
        /// <param name="strResponse"></param>
        /// <returns></returns>
        public static RegisterFormFactorResponse ParseRegisterFormFactorResponse(string strResponse)
        {
            // Created up front so the method has an object to return even when extraction or
            // deserialization throws; in that case every property is null.
            RegisterFormFactorResponse objRegisterFFResponse = new RegisterFormFactorResponse();
            try
            {
                string strTemp = string.Empty;
                // Extracts the payload from the raw host reply using the literal markers "STX" and
                // "ETX". If those markers are absent, the outcome depends on how Between handles
                // that case.
                strTemp = AesdkMethod.Between(strResponse, "STX", "ETX");
                // The extracted payload is converted by ConvertHexToString before parsing, so
                // strResponse is expected to carry the JSON in that encoded form rather than as
                // plain text.
                string strJson = AesdkMethod.ConvertHexToString(strTemp);

                // Replaces the pre-built instance with the deserialized one. JSON keys that match
                // no JsonProperty are ignored by Newtonsoft's default settings, and keys the host
                // omits leave their properties null.
                objRegisterFFResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterFormFactorResponse>(strJson);
            }
            catch (Exception ex)
            {
                // Logs the failure and returns the empty instance from the top, so a malformed
                // reply looks to the caller like a reply with no fields set, including a null
                // Response_Code.
                Log.Error(AesdkMethod.GetThreadID() + "Error in ParseRegisterFormFactorResponse: " + ex.Message);
                return objRegisterFFResponse;
            }
            return objRegisterFFResponse;
        }


        /// <summary>
        /// Outgoing payload for registerFormfactor. Each property is written under the dotted key
        /// in its JsonProperty attribute, so renaming a property changes nothing on the wire but
        /// editing a key does.
        /// </summary>
        public class RegisterFormFactorRequest
        {
            /// <summary>
            /// Keys 1.1 to 1.4 carry the merchant, store, terminal and ZIP identifiers passed in by
            /// the caller. The response reuses 1.1 to 1.3 for the same three IDs.
            /// </summary>
            [JsonProperty("1.1")]
            public string Merchant_Id { get; set; }

            [JsonProperty("1.2")]
            public string Store_Id { get; set; }

            [JsonProperty("1.4")]
            public string Zip_Code { get; set; }

            [JsonProperty("1.3")]
            public string Terminal_Id { get; set; }

            /// <summary>
            /// Receives the "REG" plus number value derived from the machine name in
            /// BuildRegisterFormFactorRequest, not a caller argument.
            /// </summary>
            [JsonProperty("3.3")]
            public string Registry_Type { get; set; }

            /// <summary>
            /// Filled from strPosID, or from the machine name when strPosID is empty. The response
            /// class maps the same key 91.2.5 back to its own Registry_Name.
            /// </summary>
            [JsonProperty("91.2.5")]
            public string Registry_Name { get; set; }

            /// <summary>
            /// Never assigned in this file, so it is serialized with its default null value.
            /// </summary>
            [JsonProperty("91.2.6")]
            public string Registry_Id { get; set; }

            [JsonProperty("91.2.7")]
            public string BELTETRA_Store_Number { get; set; }

            [JsonProperty("91.2.8")]
            public string BELTETRA_Authetication_ID { get; set; }

            [JsonProperty("91.2.9")]
            public string Lane_Number { get; set; }

            [JsonProperty("91.2.3")]
            public string Installation_Type { get; set; }

            /// <summary>
            /// Serial number and MAC address under keys 2.1 and 2.2 come straight from the caller
            /// without checks; null or empty values are passed through as is.
            /// </summary>
            [JsonProperty("2.1")]
            public string Serial_Number { get; set; }

            [JsonProperty("2.2")]
            public string MAC_Address { get; set; }

            [JsonProperty("3.1")]
            public string FormFactor_Code { get; set; }

            [JsonProperty("3.2")]
            public string FormFactor_Model_Name { get; set; }

            [JsonProperty("3.5")]
            public string Formfactor_Software_Version { get; set; }

            /// <summary>
            /// Set from Environment.OSVersion in the build method; key 3.7 is also read back in the
            /// response.
            /// </summary>
            [JsonProperty("3.7")]
            public string FormFactor_OS_Version { get; set; }

            [JsonProperty("91.1.1")]
            public string FormFactor_Part_Hash { get; set; }

            [JsonProperty("91.1.2")]
            public string FormFactor_Total_Memory { get; set; }

            [JsonProperty("91.1.3")]
            public string Formfactor_Available_Memory { get; set; }

            /// <summary>
            /// Holds the AESDK version from AesdkMethod.GetAesdkVersion; the E335 fields under
            /// 91.1.10 and 91.1.11 beside it are not set by the build method.
            /// </summary>
            [JsonProperty("91.1.9")]
            public string AESDK_Software_Version { get; set; }

            [JsonProperty("91.1.10")]
            public string E335_Software_Version { get; set; }

            [JsonProperty("91.1.11")]
            public string E335_Serial_Number { get; set; }

            [JsonProperty("92.2.7")]
            public string Override_Lane { get; set; }

            /// <summary>
            /// Always "5" when built by BuildRegisterFormFactorRequest.
            /// </summary>
            [JsonProperty("4.26")]
            public string Communication_Type { get; set; }

        }

        /// <summary>
        /// Register form factor Response
        /// </summary>
        public class RegisterFormFactorResponse
        {
            /// <summary>
            /// Settings object the host returns after registration. Every property is a string, so
            /// numeric limits, flags, ports and times arrive as text and callers must convert them.
            /// Properties named "The" plus digits simply mirror their dotted key with the dots
            /// removed, for example 92.11.18 becomes The921118.
            /// </summary>
            [JsonProperty("92.22.11")]
            public string FactoryDefScr { get; set; }

            [JsonProperty("92.22.10")]
            public string RebootTime { get; set; }

            [JsonProperty("92.22.13")]
            public string ScreenTimeOut { get; set; }

            [JsonProperty("92.22.12")]
            public string HostResponseTimeout { get; set; }

            [JsonProperty("92.22.15")]
            public string AutoUpgradeStatus { get; set; }

            [JsonProperty("92.22.14")]
            public string DLLRespTO { get; set; }

            /// <summary>
            /// Currency and country codes come back under 4.20 and 4.21 next to the terminal
            /// settings, in the same flat key space as the 92.x configuration keys.
            /// </summary>
            [JsonProperty("4.20")]
            public string Currency_Code { get; set; }

            [JsonProperty("4.21")]
            public string Country_Code { get; set; }

            [JsonProperty("92.2.11")]
            public string ManualEntryCardType { get; set; }

            [JsonProperty("71.1.16")]
            public string Display_Name { get; set; }

            [JsonProperty("92.2.10")]
            public string Allow_Cancel_On_Swipe { get; set; }

            [JsonProperty("92.13.1")]
            public string Idle_Menu { get; set; }

            [JsonProperty("92.13.2")]
            public string Cashcard { get; set; }

            [JsonProperty("92.6.7")]
            public string PLCC_SnF_Threshold { get; set; }

            [JsonProperty("92.6.8")]
            public string PLCC_SnF_Transaction_Limit { get; set; }

            [JsonProperty("92.6.9")]
            public string Batch_Upload_Upper_Time { get; set; }

            [JsonProperty("92.6.1")]
            public string Allow_SnF { get; set; }

            /// <summary>
            /// Named after its key 4.32 with the dot dropped; its meaning is not described anywhere
            /// in this class.
            /// </summary>
            [JsonProperty("4.32")]
            public string The432 { get; set; }

            [JsonProperty("92.12.1")]
            public string Donation { get; set; }

            [JsonProperty("92.12.2")]
            public string Charity_Details { get; set; }

            [JsonProperty("71.3.4")]
            public string Application_Name { get; set; }

            [JsonProperty("92.22.5")]
            public string POSFeaturedListFlag { get; set; }

            [JsonProperty("92.22.8")]
            public string Support_AMEX { get; set; }

            [JsonProperty("92.22.7")]
            public string Support_RSA { get; set; }

            [JsonProperty("92.22.1")]
            public string RFID_Flag { get; set; }

            [JsonProperty("92.22.3")]
            public string P2PE_Flag { get; set; }

            /// <summary>
            /// Com_Port, POS_COM_Mode and the other 92.19.x keys are kept as raw strings; nothing
            /// in this file checks their range or format.
            /// </summary>
            [JsonProperty("92.19.8")]
            public string Com_Port { get; set; }

            [JsonProperty("92.11.9")]
            public string FLEET_Datawire_TID { get; set; }

            [JsonProperty("92.19.2")]
            public string Allow_Auto_Start { get; set; }

            [JsonProperty("92.19.3")]
            public string Allow_AVS { get; set; }

            [JsonProperty("92.19.9")]
            public string POS_COM_Mode { get; set; }

            /// <summary>
            /// The 92.11.x keys carry one terminal ID per processor or card family (credit, debit,
            /// check, fleet, EBT, FSA, prepaid), each as a separate optional string.
            /// </summary>
            [JsonProperty("92.11.5")]
            public string DataWire_Credit_TID { get; set; }

            [JsonProperty("92.11.6")]
            public string DataWire_Debit_TID { get; set; }

            [JsonProperty("92.11.7")]
            public string Check_Processor_TID { get; set; }

            [JsonProperty("92.11.8")]
            public string FLEET_TID { get; set; }

            [JsonProperty("92.11.1")]
            public string Global_EMV_Credit_TID { get; set; }

            [JsonProperty("92.17.11")]
            public string Allow_Merchant_Receipt { get; set; }

            [JsonProperty("92.17.10")]
            public string Header5 { get; set; }

            /// <summary>
            /// Signature prompt settings: Signature_Prompt_Threshold is the text of a threshold and
            /// has to be parsed by the consumer before it can be compared with an amount.
            /// </summary>
            [JsonProperty("92.4.1")]
            public string Allow_Signature_prompt { get; set; }

            [JsonProperty("92.4.2")]
            public string Allow_Threshold_Signature_Prompt { get; set; }

            [JsonProperty("92.4.3")]
            public string Signature_Prompt_Threshold { get; set; }

            [JsonProperty("92.4.4")]
            public string AllowedTxnTypeBasedSignature { get; set; }

            [JsonProperty("92.21.1")]
            public string Password_Quarter { get; set; }

            [JsonProperty("92.11.18")]
            public string The921118 { get; set; }

            [JsonProperty("92.11.19")]
            public string The921119 { get; set; }

            /// <summary>
            /// The password, its expiry and Password_Quarter arrive as plain string properties, the
            /// same as every other setting in this object.
            /// </summary>
            [JsonProperty("92.21.3")]
            public string Password { get; set; }

            [JsonProperty("92.21.2")]
            public string Password_Expiry { get; set; }

            [JsonProperty("92.18.3")]
            public string ModemInit { get; set; }

            [JsonProperty("92.11.20")]
            public string The921120 { get; set; }

            [JsonProperty("92.11.21")]
            public string The921121 { get; set; }

            [JsonProperty("93.1.70")]
            public string The93170 { get; set; }

            [JsonProperty("92.10.1")]
            public string Allow_Survey_prompt { get; set; }

            [JsonProperty("92.10.2")]
            public string Survey_Threshold { get; set; }

            [JsonProperty("92.3.2")]
            public string Debit_Prompt_Flag { get; set; }

            [JsonProperty("93.1.77")]
            public string The93177 { get; set; }

            [JsonProperty("92.11.12")]
            public string FSA_TID { get; set; }

            [JsonProperty("92.3.3")]
            public string Pin_Prompt_Threshold { get; set; }

            [JsonProperty("93.1.79")]
            public string The93179 { get; set; }

            [JsonProperty("92.11.11")]
            public string EBT_Datawire_TID { get; set; }

            [JsonProperty("92.11.17")]
            public string The921117 { get; set; }

            [JsonProperty("92.3.4")]
            public string Debit_EMV_Flag { get; set; }

            [JsonProperty("92.11.15")]
            public string PREPAID_Datawire_TID { get; set; }

            [JsonProperty("92.3.5")]
            public string Pin_Bypass_Flag { get; set; }

            [JsonProperty("92.20.6")]
            public string Selected_Device_Type { get; set; }

            [JsonProperty("92.17.7")]
            public string Header2 { get; set; }

            [JsonProperty("92.17.8")]
            public string Header3 { get; set; }

            [JsonProperty("92.17.9")]
            public string Header4 { get; set; }

            [JsonProperty("92.17.3")]
            public string Footer3 { get; set; }

            [JsonProperty("92.17.4")]
            public string Footer4 { get; set; }

            [JsonProperty("92.17.5")]
            public string Footer5 { get; set; }

            [JsonProperty("92.17.6")]
            public string Header1 { get; set; }

            [JsonProperty("92.17.1")]
            public string Footer1 { get; set; }

            /// <summary>
            /// The store-and-forward keys 92.6.x (thresholds, limits, batch upload times) are
            /// spread across this class out of key order. Searching by key string is more reliable
            /// than relying on their position.
            /// </summary>
            [JsonProperty("92.6.5")]
            public string Batch_Upload_Time { get; set; }

            [JsonProperty("92.6.6")]
            public string SnF_Batch_Limit { get; set; }

            [JsonProperty("92.6.3")]
            public string SnF_Transaction_Limit { get; set; }

            [JsonProperty("92.6.4")]
            public string The9264 { get; set; }

            [JsonProperty("92.6.2")]
            public string SnF_Threshold { get; set; }

            [JsonProperty("92.5.7")]
            public string Display_Enlargerd_Tip_Screen { get; set; }

            [JsonProperty("92.5.1")]
            public string Tip_Flag { get; set; }

            [JsonProperty("93.2.8")]
            public string The9328 { get; set; }

            [JsonProperty("93.2.9")]
            public string The9329 { get; set; }

            [JsonProperty("92.22.6")]
            public string Support_EMV { get; set; }

            [JsonProperty("93.2.1")]
            public string The9321 { get; set; }

            [JsonProperty("93.2.2")]
            public string The9322 { get; set; }

            [JsonProperty("93.2.3")]
            public string The9323 { get; set; }

            [JsonProperty("92.22.2")]
            public string The92222 { get; set; }

            [JsonProperty("92.11.2")]
            public string Global_EMV_Debit_TID { get; set; }

            [JsonProperty("92.11.3")]
            public string PLCC_Credit_TID { get; set; }

            [JsonProperty("92.11.4")]
            public string PLCC_Debit_TID { get; set; }

            [JsonProperty("92.17.12")]
            public string Allow_Duplicate_Receipt { get; set; }

            [JsonProperty("92.18.4")]
            public string Mdmbaud { get; set; }

            [JsonProperty("92.18.1")]
            public string Image_Interval { get; set; }

            [JsonProperty("92.22.9")]
            public string AmountConfirmPrompt { get; set; }

            [JsonProperty("92.11.13")]
            public string FSA_Datawire_TID { get; set; }

            [JsonProperty("92.11.10")]
            public string EBT_TID { get; set; }

            [JsonProperty("93.1.78")]
            public string The93178 { get; set; }

            [JsonProperty("92.3.6")]
            public string Force_Debit_Flag { get; set; }

            [JsonProperty("92.3.7")]
            public string Allow_Debit_As_Credit_Refund { get; set; }

            [JsonProperty("92.11.14")]
            public string PREPAID_TID { get; set; }

            [JsonProperty("92.20.2")]
            public string Mobile_Port { get; set; }

            [JsonProperty("92.20.1")]
            public string Mobile_IP { get; set; }

            [JsonProperty("92.20.4")]
            public string Device_BELTETRA_Flag { get; set; }

            [JsonProperty("92.20.3")]
            public string Mobile_Service_Port { get; set; }

            [JsonProperty("92.20.5")]
            public string Supported_Device_Type { get; set; }

            [JsonProperty("93.1.69")]
            public string The93169 { get; set; }

            [JsonProperty("93.2.21")]
            public string The93221 { get; set; }

            [JsonProperty("93.2.20")]
            public string The93220 { get; set; }

            [JsonProperty("92.17.2")]
            public string Footer2 { get; set; }

            [JsonProperty("92.2.9")]
            public string Quick_Chip { get; set; }

            /// <summary>
            /// Same key 3.1 as the request's FormFactor_Code, so the host can echo the form factor
            /// code that was registered.
            /// </summary>
            [JsonProperty("3.1")]
            public string FormFactor_Code { get; set; }

            [JsonProperty("92.2.3")]
            public string Check_Duplicate_Transaction_Flag { get; set; }

            [JsonProperty("93.2.23")]
            public string The93223 { get; set; }

            [JsonProperty("3.4")]
            public string Language_Indicator { get; set; }

            [JsonProperty("92.2.4")]
            public string Allow_Gift_Swipe { get; set; }

            [JsonProperty("93.2.22")]
            public string The93222 { get; set; }

            [JsonProperty("92.2.1")]
            public string Allowed_Card_Type { get; set; }

            [JsonProperty("93.2.25")]
            public string The93225 { get; set; }

            [JsonProperty("93.2.24")]
            public string The93224 { get; set; }

            [JsonProperty("93.2.27")]
            public string The93227 { get; set; }

            [JsonProperty("3.8")]
            public string TimeZone { get; set; }

            [JsonProperty("93.2.26")]
            public string The93226 { get; set; }

            [JsonProperty("92.2.8")]
            public string Allow_MultiCard_Transactions { get; set; }

            [JsonProperty("92.2.5")]
            public string Display_Initial_Card_Number { get; set; }

            [JsonProperty("92.2.6")]
            public string Allow_AN_Keypad { get; set; }

            /// <summary>
            /// A count delivered as a string under 92.1.1. Nothing here compares it with how many
            /// properties were actually filled in.
            /// </summary>
            [JsonProperty("92.1.1")]
            public string Parameter_Count { get; set; }

            [JsonProperty("93.2.19")]
            public string The93219 { get; set; }

            [JsonProperty("92.16.4")]
            public string Tab_Menu { get; set; }

            [JsonProperty("92.16.5")]
            public string Other_Setup_Menu { get; set; }

            [JsonProperty("92.16.6")]
            public string Password_Menu { get; set; }

            [JsonProperty("93.2.18")]
            public string The93218 { get; set; }

            [JsonProperty("93.2.17")]
            public string The93217 { get; set; }

            [JsonProperty("92.16.1")]
            public string Gift_Transaction_Menu { get; set; }

            [JsonProperty("92.16.2")]
            public string Batch_Function_Menu { get; set; }

            [JsonProperty("92.16.3")]
            public string Deactivate_Menu { get; set; }

            /// <summary>
            /// Server monitoring (SM) URLs, ports and alert timings sit under 92.9.x. The primary
            /// and secondary URL and port pairs under 92.1.2 to 92.1.5 use the separate GaldeNo
            /// prefix.
            /// </summary>
            [JsonProperty("92.9.4")]
            public string SM_Secondary_URL { get; set; }

            [JsonProperty("92.9.5")]
            public string SM_Primary_Port { get; set; }

            [JsonProperty("92.9.2")]
            public string SM_Alert_Mode { get; set; }

            [JsonProperty("92.9.3")]
            public string SM_Primary_URL { get; set; }

            [JsonProperty("92.9.8")]
            public string SM_Alert_Interval { get; set; }

            [JsonProperty("92.9.9")]
            public string The9299 { get; set; }

            [JsonProperty("92.9.6")]
            public string SM_Secondary_Port { get; set; }

            [JsonProperty("92.9.7")]
            public string SM_Alert_Wait { get; set; }

            [JsonProperty("92.1.4")]
            public string GaldeNo_Primary_Port { get; set; }

            [JsonProperty("92.1.5")]
            public string GaldeNo_Secondary_Port { get; set; }

            [JsonProperty("92.1.2")]
            public string GaldeNo_Primary_Url { get; set; }

            [JsonProperty("92.1.3")]
            public string GaldeNo_Secondary_Url { get; set; }

            [JsonProperty("92.1.8")]
            public string ECR_IP { get; set; }

            [JsonProperty("92.1.9")]
            public string ECR_Port { get; set; }

            [JsonProperty("92.9.1")]
            public string Allow_SM { get; set; }

            [JsonProperty("92.1.6")]
            public string SSL_Flag { get; set; }

            [JsonProperty("92.1.7")]
            public string ECR_Url { get; set; }

            [JsonProperty("92.6.14")]
            public string The92614 { get; set; }

            [JsonProperty("92.15.1")]
            public string Prepaid_Menu { get; set; }

            [JsonProperty("92.15.2")]
            public string Prepaid_Admin_Menu { get; set; }

            [JsonProperty("92.8.5")]
            public string Allow_Auto_Settlement { get; set; }

            [JsonProperty("92.8.6")]
            public string Auto_Settlement_Time { get; set; }

            [JsonProperty("92.8.3")]
            public string The9283 { get; set; }

            [JsonProperty("92.8.4")]
            public string Report_Before_Settlement { get; set; }


            /// <summary>
            /// The merchant, store and terminal IDs reuse the request keys 1.1 to 1.3, so a reply
            /// can be matched against what was sent.
            /// </summary>
            [JsonProperty("1.1")]
            public string Merchant_Id { get; set; }

            [JsonProperty("1.2")]
            public string Store_Id { get; set; }

            [JsonProperty("1.3")]
            public string Terminal_Id { get; set; }

            [JsonProperty("92.6.12")]
            public string SnFTransType { get; set; }

            [JsonProperty("92.6.13")]
            public string SigMinLimit { get; set; }

            [JsonProperty("92.6.10")]
            public string Allow_Foreign_Card_For_SnF { get; set; }

            [JsonProperty("92.6.11")]
            public string Allowed_Card_type_For_SnF { get; set; }

            [JsonProperty("92.8.1")]
            public string Allow_TCS { get; set; }

            [JsonProperty("92.8.2")]
            public string Settlement_Mode { get; set; }

            /// <summary>
            /// Result code under 72.2. It is null both when the host omits it and when
            /// ParseRegisterFormFactorResponse returns its empty fallback object, so null does not
            /// by itself mean success.
            /// </summary>
            [JsonProperty("72.2")]
            public string Response_Code { get; set; }

            [JsonProperty("71.3.13")]
            public string SupportImageExpiry { get; set; }

            [JsonProperty("71.3.14")]
            public string ImageExpiryDate { get; set; }

            [JsonProperty("92.14.2")]
            public string Credit_Admin_Menu { get; set; }

            [JsonProperty("92.14.3")]
            public string Credit_Report_Menu { get; set; }

            [JsonProperty("92.14.1")]
            public string Credit_Menu { get; set; }

            [JsonProperty("92.19.17")]
            public string The921917 { get; set; }

            /// <summary>
            /// Key exchange and encryption settings (92.7.x) come back as plain strings; no
            /// decoding or key parsing happens in this class.
            /// </summary>
            [JsonProperty("92.7.4")]
            public string RSA_Public_Key { get; set; }

            [JsonProperty("92.19.14")]
            public string CashBack_Flag { get; set; }

            [JsonProperty("92.7.5")]
            public string Key_Expiry { get; set; }

            [JsonProperty("92.19.15")]
            public string Cashback_Amounts { get; set; }

            [JsonProperty("92.19.12")]
            public string Allowed_Cashback_Card_Type { get; set; }

            [JsonProperty("92.19.13")]
            public string Cashback_Limit { get; set; }

            [JsonProperty("92.19.10")]
            public string Beep_Volume { get; set; }

            [JsonProperty("92.19.11")]
            public string Allow_Tap_As_Swipe { get; set; }

            /// <summary>
            /// Host text for the result, paired with Response_Code under 72.2; it is also null in
            /// the fallback object returned after a parse error.
            /// </summary>
            [JsonProperty("72.6")]
            public string Response_Text { get; set; }

            [JsonProperty("92.7.2")]
            public string Pin_Encrypt { get; set; }

            [JsonProperty("92.7.3")]
            public string Allow_Encryption { get; set; }

            [JsonProperty("92.19.18")]
            public string The921918 { get; set; }

            [JsonProperty("92.7.1")]
            public string Encrypt_Key_Exchange_Flag { get; set; }

            /// <summary>
            /// Software version, OS version and serial number reuse the request keys 3.5, 3.7 and
            /// 2.1. Comparing these fields with the request makes it possible to see what the host
            /// recorded.
            /// </summary>
            [JsonProperty("3.5")]
            public string Formfactor_Software_Version { get; set; }

            [JsonProperty("3.7")]
            public string FormFactor_OS_Version { get; set; }

            [JsonProperty("2.1")]
            public string Serial_Number { get; set; }

            [JsonProperty("92.19.52")]
            public string Corp_Store_Configuration_Settings { get; set; }

            /// <summary>
            /// Same key 91.2.5 that carried the POS ID or machine name in the request.
            /// </summary>
            [JsonProperty("91.2.5")]
            public string Registry_Name { get; set; }

            /// <summary>
            /// The last two keys, 75.4 and 75.5, return key material as strings; this class only
            /// holds them and does nothing further with them.
            /// </summary>
            [JsonProperty("75.4")]
            public string AES_KEY { get; set; }

            [JsonProperty("75.5")]
            public string RSA_KEY { get; set; }


        }
    }
}
