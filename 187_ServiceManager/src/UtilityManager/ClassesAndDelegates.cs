/*
 * Defines the request and response message shapes exchanged as JSON, where Newtonsoft.Json's
 * JsonProperty attribute binds each property to a dotted numeric key instead of its C# name. A key
 * keeps its meaning across classes: 72.2 and 72.6 carry the response code and text in every
 * response here, 4.18 and 4.19 split date from time, and 3.21 carries the API version in the
 * requests that include it. Every value is a string, so a numeric JSON value binds as its text,
 * and an absent key leaves the property null.
 */
using Newtonsoft.Json;

namespace ServiceManager.UtilityManager
{
    /// <summary>
    /// Lane switching payload: store and corporate identity, device serial and MAC, software
    /// version, the network addresses under 302.66 to 302.70, ADSDKTCPIPPORT, a switch-over flag,
    /// primary and secondary URLs, and the current date and time.
    /// </summary>
    public class LaneSwitchingDetails
    {
        /// <summary>
        /// Keys are compared as whole strings, so 1.2 here has nothing to do with 1.20 or 91.2.1;
        /// the dots mark no nesting, and each key is a flat property of one JSON object.
        /// </summary>
        [JsonProperty("1.2")]
        public string Store_ID { get; set; }

        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        [JsonProperty("91.2.1")]
        public string Corporate_ID { get; set; }

        [JsonProperty("2.1")]
        public string Form_Factor_Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string Form_Factor_MAC_Address { get; set; }

        [JsonProperty("3.5")]
        public string Software_Version { get; set; }

        /// <summary>
        /// Addresses are plain strings, and serialization checks no IP format, so malformed text
        /// passes through unchanged.
        /// </summary>
        [JsonProperty("302.66")]
        public string IPAddress { get; set; }

        [JsonProperty("302.67")]
        public string DNS1Address { get; set; }

        [JsonProperty("302.68")]
        public string DNS2Address { get; set; }

        [JsonProperty("302.69")]
        public string GatewayAddress { get; set; }

        [JsonProperty("302.70")]
        public string SubnetMaskAddress { get; set; }

        [JsonProperty("302.91")]
        public string ADSDKTCPIPPORT { get; set; }

        /// <summary>
        /// The flag is text, not a bool, so whatever value the sender uses is carried verbatim.
        /// </summary>
        [JsonProperty("302.92")]
        public string SwitchOverFlag { get; set; }

        [JsonProperty("92.1.2")]
        public string PrimaryURL { get; set; }

        [JsonProperty("92.1.3")]
        public string SecondaryURL { get; set; }

        [JsonProperty("4.18")]
        public string CurrentDate { get; set; }

        [JsonProperty("4.19")]
        public string CurrentTime { get; set; }
    }

    /// <summary>
    /// Key exchange request: identifies the merchant, store, terminal and device, reports software
    /// and spec versions, offline transaction counts and flash memory figures, and sets the three
    /// key flags under 10.1 to 10.3.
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
        public string Form_Factor_Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string Form_Factor_MAC_Address { get; set; }

        [JsonProperty("2.3")]
        public string Form_Factor_Source_IP_Address { get; set; }

        [JsonProperty("3.1")]
        public string Form_Factor_Code { get; set; }

        [JsonProperty("3.5")]
        public string Software_Version { get; set; }

        [JsonProperty("3.6")]
        public string Specs_Version { get; set; }

        [JsonProperty("3.10")]
        public string Offline_Sale_Transaction_Count { get; set; }

        [JsonProperty("3.11")]
        public string Offline_Void_Transaction_Count { get; set; }

        [JsonProperty("3.12")]
        public string Offline_Pending_Transaction_Count { get; set; }

        [JsonProperty("3.13")]
        public string Offline_Upload_Transaction_Count { get; set; }

        /// <summary>
        /// Previous and current used and free flash figures sit under 3.15 to 3.18; nothing here
        /// checks that used plus free matches the total under 3.14.
        /// </summary>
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

        [JsonProperty("3.22")]
        public string Offline_Signature_Count { get; set; }

        [JsonProperty("3.23")]
        public string ECR_IP_Port { get; set; }

        [JsonProperty("3.37")]
        public string Key_Exchange_Reason { get; set; }

        [JsonProperty("3.38")]
        public string Offline_Batch_Count { get; set; }

        [JsonProperty("3.39")]
        public string Communication_Details { get; set; }

        [JsonProperty("3.40")]
        public string Device_Details { get; set; }

        [JsonProperty("3.41")]
        public string Key_Details { get; set; }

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

        [JsonProperty("4.35")]
        public string Processor_Transmission_Number { get; set; }

        [JsonProperty("4.38")]
        public string Base_Software_Version { get; set; }

        [JsonProperty("5.9")]
        public string REGISTRATION_NUMBER { get; set; }

        [JsonProperty("10.1")]
        public string AES_Key_Flag { get; set; }

        [JsonProperty("10.2")]
        public string RSA_Key_Flag { get; set; }

        [JsonProperty("10.3")]
        public string Debit_Key_Flag { get; set; }

        /// <summary>
        /// Newtonsoft writes properties in declaration order, so 3.21 and 5.24 come out after 10.3
        /// rather than in key order; a reader must not rely on position.
        /// </summary>
        [JsonProperty("3.21")]
        public string API_Version { get; set; }
         /// <summary>
         /// Each JsonProperty name must stay unique within a class, or Newtonsoft throws when it
         /// builds the contract for the type, so check before adding a key.
         /// </summary>
         [JsonProperty("5.24")]
        public string POS_REGISTER_NAME { get; set; }
    }

    /// <summary>
    /// Key exchange response: download scheduling and server access details under 71.x, the result
    /// code and text under 72.x, returned key material and its status under 75.x, plus the software
    /// and OS versions.
    /// </summary>
    public class KeyExchangeResponse
    {
        [JsonProperty("71.1")]
        public string Config_SignUp_Flag { get; set; }

        [JsonProperty("71.2")]
        public string Auto_Download_Flag { get; set; }

        /// <summary>
        /// The download fields under 71.3.1 to 71.3.14 arrive as separate strings, with the date
        /// and time split between 71.3.2 and 71.3.3.
        /// </summary>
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

        /// <summary>
        /// The server IP, port, user name, password and path keys (71.3.6, 71.3.7, 71.3.10,
        /// 71.3.11, 71.3.8) match those in getSCPDownloadDetailsResponse, so the same JSON fragment
        /// binds to either class.
        /// </summary>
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

        /// <summary>
        /// Key values under 75.x arrive as plain strings, and nothing in these classes decodes or
        /// checks them.
        /// </summary>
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
    /// Asks for download server details, sending only the corporate id under 91.2.1 and the
    /// terminal id under 1.3.
    /// </summary>
    public class getSCPDownloadDetailsRequest
    {
        [JsonProperty("91.2.1")]
        public string Corporate_ID { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_ID { get; set; }
    }

    /// <summary>
    /// Download details reply. Keys 71.1.18 and 71.1.19 sit on Undefined2 and Undefined1 and are
    /// declared out of key order, which affects only the order in which they are written.
    /// </summary>
    public class getSCPDownloadDetailsResponse
    {
        [JsonProperty("71.3.6")]
        public string Download_Sever_IP { get; set; }

        [JsonProperty("72.2")]
        public string Response_Code { get; set; }

        [JsonProperty("72.6")]
        public string Response_Text { get; set; }

        [JsonProperty("71.3.7")]
        public string Download_Port { get; set; }

        [JsonProperty("71.3.10")]
        public string User_Name { get; set; }

        [JsonProperty("71.1.19")]
        public string Undefined1 { get; set; }

        [JsonProperty("71.3.11")]
        public string Password { get; set; }

        [JsonProperty("71.3.8")]
        public string Application_path { get; set; }

        [JsonProperty("71.1.18")]
        public string Undefined2 { get; set; }
    }

    /// <summary>
    /// Auto-installation details request: client, store, installation type and device type under
    /// 91.2.x, then device serial and MAC, model, injected serial, API version, job id and software
    /// version.
    /// </summary>
    public class GetAutoInstallationDetailsRequest
    {
        [JsonProperty("91.2.1")]
        public string Client_Identifier { get; set; }

        [JsonProperty("91.2.2")]
        public string Store_Identifier { get; set; }

        [JsonProperty("91.2.3")]
        public string Installation_Type { get; set; }

        [JsonProperty("91.2.4")]
        public string FormFactor_Type { get; set; }

        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }

        [JsonProperty("3.2")]
        public string Model_Name { get; set; }

        [JsonProperty("15.6")]
        public string Injected_Serial_Number { get; set; }

        [JsonProperty("92.22.16")]
        public string UnknownTag1 { get; set; }

        [JsonProperty("3.21")]
        public string API_Version { get; set; }

        /// <summary>
        /// JobId goes out under 92.19.26, while GetAutoInstallationDetailsResponse returns its
        /// JobId under 71.3.20; the keys differ, so moving the value between the two classes needs
        /// an explicit assignment.
        /// </summary>
        [JsonProperty("92.19.26")]
        public string JobId { get; set; }

        [JsonProperty("3.5")]
        public string SoftwareVersion { get; set; }
    }

    /// <summary>
    /// Auto-installation reply: result code and text, merchant, store, terminal and zip identity,
    /// primary and secondary URLs and ports, a details value under 93.2.15, and the job id.
    /// </summary>
    public class GetAutoInstallationDetailsResponse
    {
        [JsonProperty("72.2")]
        public string Response_Code { get; set; }

        [JsonProperty("72.6")]
        public string Response_Text { get; set; }

        [JsonProperty("1.1")]
        public string Merchant_Id { get; set; }

        [JsonProperty("1.2")]
        public string Store_Id { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        [JsonProperty("92.1.2")]
        public string GaldeNo_Primary_Url { get; set; }

        [JsonProperty("92.1.3")]
        public string GaldeNo_Secondary_Url { get; set; }

        [JsonProperty("92.1.4")]
        public string GaldeNo_Primary_Port { get; set; }

        [JsonProperty("92.1.5")]
        public string GaldeNo_Secondary_Port { get; set; }

        /// <summary>
        /// Bound as a single string, so a nested JSON object or array under 93.2.15 would not bind
        /// to this property.
        /// </summary>
        [JsonProperty("93.2.15")]
        public string FormFactor_Auto_Installation_Details { get; set; }

        [JsonProperty("71.3.20")]
        public string JobId { get; set; }
    }

    /// <summary>
    /// Upgrade event status report: terminal and device identity, OS version, part hash and memory
    /// figures, the event type with its status code, message and attempt count, registry name, job
    /// id, BKO_TID and API version.
    /// </summary>
    public class ConfirmUpgradeEventStatusRequest
    {
        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }

        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }

        [JsonProperty("91.1.1")]
        public string FormFactor_Part_Hash { get; set; }

        [JsonProperty("91.1.2")]
        public string FormFactor_Total_Memory { get; set; }

        [JsonProperty("91.1.3")]
        public string FormFactor_Available_Memory { get; set; }

        [JsonProperty("91.1.5")]
        public string Event_Type { get; set; }

        [JsonProperty("91.1.6")]
        public string Status_Code { get; set; }

        [JsonProperty("91.1.7")]
        public string Status_Message { get; set; }

        /// <summary>
        /// Kept as text, so a count of 3 is set as "3" and must be parsed before it can be
        /// compared.
        /// </summary>
        [JsonProperty("91.1.13")]
        public string Number_of_Attempts { get; set; }

        [JsonProperty("91.2.5")]
        public string Registry_Name { get; set; }

        [JsonProperty("92.19.26")]
        public string Job_ID { get; set; }

        [JsonProperty("92.19.25")]
        public string BKO_TID { get; set; }

        [JsonProperty("3.21")]
        public string API_Version { get; set; }
    }

    /// <summary>
    /// Upgrade event reply that returns the form factor code and terminal id together with the
    /// result code and text under the shared 72.2 and 72.6 keys.
    /// </summary>
    public class ConfirmUpgradeEventStatusResponse
    {
        [JsonProperty("72.2")]
        public string Response_Code { get; set; }

        [JsonProperty("72.6")]
        public string Response_Text { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }
    }
}
