/*
 * Holds the fraud-scoring result of a response, all as strings, for XmlSerializer and Json.NET.
 * Most JSON keys share the 301.81 group. OrigDecision, RulesTripped, Remarks,
 * PaymentReferenceNumber and TokenId take keys from other groups. AdsdkSpec attributes from
 * UtilityManager tag most properties with a version string, and nothing in this class reads them.
 */
using Newtonsoft.Json;
using UtilityManager;
using System;
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "FraudScoreInfo")]
    public class FraudScoreInfo
    {
        [JsonProperty("301.81.1")]
        public string RequestId { get; set; }        
        [JsonProperty("301.81.2")]
        public string Decision { get; set; }
        [JsonProperty("301.81.3")]
        public string RequestToken { get; set; }
        /// <summary>
        /// Score is text, so comparing it against a threshold needs a parse by the caller.
        /// </summary>
        [JsonProperty("301.81.4")]
        public string Score { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.5")]
        public string ServiceIdentifier { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.6")]
        public string ReqTypeIndicator { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.7")]
        public string PostalCode { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.8")]
        public string StreetAddr { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.9")]
        public string FirstAndLastName { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.10")]
        public string PhoneNumber { get; set; }
        [AdsdkSpec(Version = "6.117")]
        [JsonProperty("301.81.11")]
        public string Email { get; set; }
        [AdsdkSpec(Version = "6.122")]
        [JsonProperty("301.81.12")]
        public string ProcessorDecision { get; set; }
        [AdsdkSpec(Version = "6.139")]
        [JsonProperty("75.41")]
        public string OrigDecision { get; set; }
        /// <summary>
        /// RulesTripped is declared before Remarks, although its key 12.212 follows Remarks'
        /// 12.211. JSON names come from the attributes, not from declaration order.
        /// </summary>
        [AdsdkSpec(Version = "6.148")]
        [JsonProperty("12.212")]
        public string RulesTripped { get; set; }
        [AdsdkSpec(Version = "6.148")]
        [JsonProperty("12.211")]
        public string Remarks { get; set; }
        [AdsdkSpec(Version = "6.148")]
        [JsonProperty("12.30")]
        public string PaymentReferenceNumber { get; set; }
        [AdsdkSpec(Version = "6.151")]
        [JsonProperty("12.227")]
        public string TokenId { get; set; }
    }
}
