/*
 * Carries card-read input as strings: the data source, encryption mode, track data, EMV data, CVV,
 * PIN block and KSN, plus an encryption failure code and message. JSON keys come from the dotted
 * codes in JsonProperty, while XML element names come from the property names.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "CardDataInfo")]
    public class CardDataInfo
    {
        [JsonProperty("301.47")]
        public string CardDataSource { get; set; }
        [JsonProperty("301.48")]
        public string EncryptionMode { get; set; }
        [JsonProperty("301.49")]
        public string TrackData { get; set; }
        [JsonProperty("8.1")]
        public string EMVDetailsData { get; set; }
        [JsonProperty("301.50")]
        public string CVVData { get; set; }
        [JsonProperty("4.16")]
        public string PINBlock { get; set; }
        [JsonProperty("4.17")]
        public string KSNBlock { get; set; }

        /// <summary>
        /// The two encryption-failure properties are the only ones here tagged with an AdsdkSpec
        /// version, and both use the same value.
        /// </summary>
        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("4.41")]
        public string EncryptionFailCode { get; set; }

        [AdsdkSpec(Version = "6.136")]
        [JsonProperty("4.42")]
        public string EncryptionFailMsg { get; set; }
    }
}
