/*
 * Gathers merchant, device, form-factor and lane fields as flat strings that Json.NET writes under
 * dotted numeric keys. Each key such as "91.1.1" is one literal property name, not a path into
 * nested objects. Every value, memory sizes and versions included, travels as a JSON string, so
 * the receiver gets "4096" rather than 4096. Keys must stay distinct within the class, because
 * Json.NET throws when two members share a name.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace TransactionManager.SDKRegistration
{
    public class RegisterFormfactor_RequestData
    {
        [JsonProperty("1.1")]
        public string Merchant_Id { get; set; }

        [JsonProperty("1.2")]
        public string Store_Id { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        [JsonProperty("2.1")]
        public string Serial_Number { get; set; }

        [JsonProperty("2.2")]
        public string MAC_Address { get; set; }

        [JsonProperty("3.1")]
        public string FormFactor_Code { get; set; }

        [JsonProperty("3.2")]
        public string FormFactor_Model_Name { get; set; }

        [JsonProperty("3.3")]
        public string Registry_Type { get; set; }

        [JsonProperty("3.5")]
        public string Formfactor_Software_Version { get; set; }

        [JsonProperty("3.7")]
        public string FormFactor_OS_Version { get; set; }

        [JsonProperty("91.1.1")]
        public string FormFactor_Part_Hash { get; set; }

        [JsonProperty("91.1.2")]
        public string FormFactor_Total_Memory { get; set; }

        [JsonProperty("91.1.3")]
        public string Formfactor_Available_Memory { get; set; }

        [JsonProperty("91.1.9")]
        public string AESDK_Software_Version { get; set; }

        /// <summary>
        /// Key 91.1.11 also appears in formFactorAutoDownloadDetails_RequestData, there on
        /// E355SerialNo, so both payloads use the same key.
        /// </summary>
        [JsonProperty("91.1.10")]
        public string E335_Software_Version { get; set; }

        [JsonProperty("91.1.11")]
        public string E335_Serial_Number { get; set; }

        [JsonProperty("91.2.3")]
        public string Installation_Type { get; set; }

        [JsonProperty("91.2.5")]
        public string Registry_Name { get; set; }

        [JsonProperty("91.2.6")]
        public string Registry_Id { get; set; }

        [JsonProperty("91.2.7")]
        public string Override_Lane { get; set; }

        [JsonProperty("91.2.8")]
        public string BELTETRA_Authetication_ID { get; set; }

        [JsonProperty("91.2.9")]
        public string Lane_Number { get; set; }

        [JsonProperty("92.20.6")]
        public string Selected_Device_Type { get; set; }

        /// <summary>
        /// Declared last, so Json.NET writes 3.21 after 92.20.6 even though numeric key order would
        /// place it earlier.
        /// </summary>
        [JsonProperty("3.21")]
        public string API_Version { get; set; }
    }
}
