/*
 * Holds receipt data returned with a response as twenty strings. They map in declaration order to
 * JSON keys 302.78.1 through 302.78.20, and to XML elements with the property names. Short names
 * such as HRC, ARC, TVR and TSI are used verbatim as XML element names. Renaming a property
 * therefore changes the XML contract, while the JSON key stays fixed.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "ReceiptInfo")]
    public class ReceiptInfo
    {
        [JsonProperty("302.78.1")]
        public string Lang { get; set; }

        [JsonProperty("302.78.2")]
        public string MerchantID { get; set; }

        [JsonProperty("302.78.3")]
        public string TerminalID { get; set; }

        [JsonProperty("302.78.4")]
        public string SequenceNo { get; set; }

        [JsonProperty("302.78.5")]
        public string HRC { get; set; }

        [JsonProperty("302.78.6")]
        public string ARC { get; set; }

        [JsonProperty("302.78.7")]
        public string ISO { get; set; }

        [JsonProperty("302.78.8")]
        public string AID { get; set; }

        [JsonProperty("302.78.9")]
        public string TVR { get; set; }

        [JsonProperty("302.78.10")]
        public string TSI { get; set; }

        [JsonProperty("302.78.11")]
        public string AppPrefName { get; set; }

        [JsonProperty("302.78.12")]
        public string AppLabel { get; set; }

        [JsonProperty("302.78.13")]
        public string CHName { get; set; }

        /// <summary>
        /// RespDate and RespTime are kept as separate raw strings; no date parsing or combining
        /// happens here.
        /// </summary>
        [JsonProperty("302.78.14")]
        public string RespDate { get; set; }

        [JsonProperty("302.78.15")]
        public string RespTime { get; set; }

        [JsonProperty("302.78.16")]
        public string IssuerCountryCode { get; set; }

        [JsonProperty("302.78.17")]
        public string Cryptogram { get; set; }

        [JsonProperty("302.78.18")]
        public string VerifiedByPin { get; set; }

        [JsonProperty("302.78.19")]
        public string NetWorkLabel { get; set; }

        [JsonProperty("302.78.20")]
        public string IAD { get; set; }

    }
}
