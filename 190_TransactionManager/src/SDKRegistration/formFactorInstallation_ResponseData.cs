/*
 * Receives an installation reply as strings bound by Json.NET to dotted numeric keys: merchant
 * location, response code and text, and primary and secondary URL and port pairs.
 */
using System.Windows.Forms;
using Newtonsoft.Json;


namespace TransactionManager.SDKRegistration
{
    public class formFactorInstallation_ResponseData
    {
        [JsonProperty("1.4")]
        public string Zip_Code { get; set; }

        [JsonProperty("92.1.3")]
        public string GaldeNo_Secondary_Url { get; set; }

        [JsonProperty("1.2")]
        public string Store_Id { get; set; }

        [JsonProperty("1.1")]
        public string Merchant_Id { get; set; }

        [JsonProperty("1.3")]
        public string Terminal_Id { get; set; }

        [JsonProperty("72.6")]
        public string Response_Text { get; set; }

        [JsonProperty("72.2")]
        public string Response_Code { get; set; }

        [JsonProperty("92.1.2")]
        public string GaldeNo_Primary_Url { get; set; }

        [JsonProperty("92.1.5")]
        public string GaldeNo_Secondary_Port { get; set; }

        /// <summary>
        /// Ports arrive as strings, so a value like "443" has to be parsed before it can serve as a
        /// number.
        /// </summary>
        [JsonProperty("92.1.4")]
        public string GaldeNo_Primary_Port { get; set; }

        [JsonProperty("92.22.17")]
        public string Is_ADE_Available { get; set; }

        /// <summary>
        /// A nested JSON object under 93.2.15 makes Json.NET throw, because this property is a
        /// string.
        /// </summary>
        [JsonProperty("93.2.15")]
        public string FormFactor_Auto_Installation_Details { get; set; }

    }

}
