/*
 * Defines two shapes of a card-validation request. CIValidationRequest is read or written as XML
 * under a CIValidationRequest root, with each property mapped to a named element.
 * CIValidationRequestToHost is written as JSON, where every property goes out under a dotted
 * numeric key instead of its C# name. Nothing here copies values from one shape to the other.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "CIValidationRequest")]
    public class CIValidationRequest : APIBaseClass 
    {
        [XmlElement(ElementName = "KI")]
        public string KI { get; set; }
        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }
        [XmlElement(ElementName = "CRMToken")]
        public string CRMToken { get; set; }
        [XmlElement(ElementName = "ECOMMInfo")]
        public ECOMMInfo ECOMMInfo { get; set; }
    }
    /// <summary>
    /// Newtonsoft.Json treats the keys as plain strings, so "4.2" and "4.20" are separate members.
    /// Each key must stay unique within the class, because two properties mapped to one name make
    /// the serializer throw.
    /// </summary>
    public class CIValidationRequestToHost
    {
        [JsonProperty("4.20")]
        public string CURRENCY_CODE { get; set; }
        [JsonProperty("12.88")]
        public string GET_TOKEN_TYPE_IN_RETURN { get; set; }
        [JsonProperty("4.15")]
        public string CARDHOLDERID_CODE { get; set; }
        [JsonProperty("3.21")]
        public string API_VERSION { get; set; }
        [JsonProperty("1.1")]
        public string MERCHANT_ID { get; set; }
        [JsonProperty("1.2")]
        public string STORE_ID { get; set; }
        [JsonProperty("1.3")]
        public string TERMINAL_ID { get; set; }
        [JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        [JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [JsonProperty("2.3")]
        public string SOURCE_IP_ADDRESS { get; set; }
        [JsonProperty("4.1")]
        public string TRANSACTION_TYPE { get; set; }
        [JsonProperty("4.2")]
        public string TRANSACTION_SEQUENCE_NUMBER { get; set; }
        [JsonProperty("3.4")]
        public string LANGUAGE_INDICATOR { get; set; }
        [JsonProperty("4.3")]
        public string ENTRY_DATA_SOURCE { get; set; }
        [JsonProperty("4.4")]
        public string ACCOUNT_DATA_INFORMATION { get; set; }
        [JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [JsonProperty("3.6")]
        public string SPEC_VERSION { get; set; }
        [JsonProperty("3.7")]
        public string OS_VERSION { get; set; }
        [JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [JsonProperty("71.9")]
        public string MERCHANT_TOKEN { get; set; }
        [JsonProperty("12.59")]
        public string INPUT_MATRIX { get; set; }
        [JsonProperty("12.60")]
        public string OUTPUT_MATRIX { get; set; }       
        /// <summary>
        /// Key 72.16 is also the one both update-card JSON classes use for the card identifier, so
        /// the card reference travels under a single key across these messages.
        /// </summary>
        [JsonProperty("72.16")]
        public string CARD_IDENTIFIER { get; set; }
    }
}
