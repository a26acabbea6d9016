/*
 * Holds the seven string fields that Json.NET writes under dotted numeric keys for a form-factor
 * installation request, from client and store identifiers through serial number, MAC address and
 * API version.
 */
using System.Windows.Forms;
using Newtonsoft.Json;

namespace TransactionManager.SDKRegistration
{
    public class formFactorInstallation_RequestData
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

        [JsonProperty("3.21")]
        public string API_Version { get; set; }
    }
}
