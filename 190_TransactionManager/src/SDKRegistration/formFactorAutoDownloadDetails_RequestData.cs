/*
 * Collects client, store, device and status fields as strings that Json.NET writes under dotted
 * numeric keys, many of them the same keys used by RegisterFormfactor_RequestData and
 * formFactorInstallation_RequestData. Output order follows declaration order, not key order. Any
 * key missing from JSON being read leaves its property null.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace TransactionManager.SDKRegistration
{
    public class formFactorAutoDownloadDetails_RequestData
    {

        /// <summary>
        /// Keys 91.2.1 through 91.2.4 match the first four keys of
        /// formFactorInstallation_RequestData.
        /// </summary>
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

        [JsonProperty("1.1")]
        public string Merchant_Id { get; set; }

        [JsonProperty("1.2")]
        public string Store_Id { get; set; }

        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        /// <summary>
        /// Declared after 1.4, so the written JSON has 1.1, 1.2, 1.4, then 1.3.
        /// </summary>
        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("3.3")]
        public string Registry_Type { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }

        [JsonProperty("3.5")]
        public string Formfactor_Software_Version { get; set; }

        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }

        [JsonProperty("91.1.1")]
        public string FormFactor_Part_Hash { get; set; }

        [JsonProperty("91.1.2")]
        public string FormFactor_Total_Memory { get; set; }

        [JsonProperty("91.1.3")]
        public string FormFactor_Available_Memory { get; set; }

        /// <summary>
        /// Keys 91.1.4 to 91.1.8 for request, event, status and trigger appear in this class alone
        /// among the request types here.
        /// </summary>
        [JsonProperty("91.1.4")]
        public string Request_Type { get; set; }

        [JsonProperty("91.2.5")] 
        public string Registry_Name { get; set; }

        [JsonProperty("91.1.9")]
        public string AESDK_Software_Version { get; set; }

        [JsonProperty("91.1.5")]
        public string Event_Type { get; set; }

        [JsonProperty("91.1.6")]
        public string Status_Code { get; set; }

        [JsonProperty("91.1.7")]
        public string Status_Message { get; set; }

        [JsonProperty("91.1.8")]
        public string Trigger_Type { get; set; }

        /// <summary>
        /// A count held as text, for example "3"; nothing here checks that it is numeric.
        /// </summary>
        [JsonProperty("91.1.13")]
        public string Number_of_Attempts { get; set; }

        [JsonProperty("92.20.6")]
        public string DEVICE_TYPE_CODE { get; set; }

        /// <summary>
        /// Same key 91.1.11 as E335_Serial_Number in RegisterFormfactor_RequestData, under a
        /// different property name.
        /// </summary>
        [JsonProperty("91.1.11")]
        public string E355SerialNo { get; set; }

        [JsonProperty("91.1.10")]
        public string MPOSFirmwareVersion { get; set; }

    }
}
