/*
 * Gives an update-card request in three shapes. UpdateCardRequest is the XML form with seven
 * elements. UpdateCardRequestToHost and UpdateCardRequestHost are two JSON forms keyed by dotted
 * numeric strings. Both JSON forms take the merchant, store and terminal ids, card expiry and card
 * identifier, and add device, version, language and transaction fields that the XML form lacks.
 * CorpID and ADSDKSpecVer have no counterpart in either JSON class.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "UpdateCardRequest")]
    public class UpdateCardRequest
    {
        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }
        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }
        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }
        [XmlElement(ElementName = "CorpID")]
        public string CorpID { get; set; }
        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }

    }
    /// <summary>
    /// Sixteen properties. The expiry date goes out under key 4.70, which as a string is a
    /// different key from 4.7.
    /// </summary>
    public class UpdateCardRequestToHost
    {
        [JsonProperty("1.1")]
        public string MerchantIdentifier { get; set; }
        [JsonProperty("1.2")]
        public string StoreId { get; set; }
        [JsonProperty("1.3")]
        public string TerminalId { get; set; }
        [JsonProperty("4.70")]
        public string CardExpiryDate { get; set; }
        [JsonProperty("72.16")]
        public string CardIdentifier { get; set; }
        [JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        [JsonProperty("2.3")]
        public string SOURCE_IP_ADDRESS { get; set; }
        [JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [JsonProperty("3.4")]
        public string LANGUAGE_INDICATOR { get; set; }
        [JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [JsonProperty("3.6")]
        public string SPEC_VERSION { get; set; }
        [JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [JsonProperty("4.1")]
        public string TRANSACTION_TYPE { get; set; }
        [JsonProperty("4.3")]
        public string ENTRY_DATA_SOURCE { get; set; }
        [JsonProperty("4.15")]
        public string CARDHOLDERID_CODE { get; set; }
        [JsonProperty("3.21")]
        public string API_VERSION { get; set; }

    }
    /// <summary>
    /// Carries the same sixteen fields as UpdateCardRequestToHost under upper-case names, but
    /// writes the expiry under 4.7 instead of 4.70. Given the same data, the two classes therefore
    /// produce different JSON.
    /// </summary>
    public class UpdateCardRequestHost
    {
        [JsonProperty("1.1")]
        public string MERCHANT_ID { get; set; }
        [JsonProperty("1.2")]
        public string STORE_ID { get; set; }
        [JsonProperty("1.3")]
        public string TERMINAL_ID { get; set; }
        [JsonProperty("2.1")]
        public string SERIAL_NUMBER { get; set; }
        [JsonProperty("2.3")]
        public string SOURCE_IP_ADDRESS { get; set; }
        [JsonProperty("3.1")]
        public string FORM_FACTOR_CODE { get; set; }
        [JsonProperty("3.4")]
        public string LANGUAGE_INDICATOR { get; set; }
        [JsonProperty("3.5")]
        public string SOFTWARE_VERSION { get; set; }
        [JsonProperty("3.6")]
        public string SPEC_VERSION { get; set; }
        [JsonProperty("3.8")]
        public string TIMEZONE { get; set; }
        [JsonProperty("4.1")]
        public string TRANSACTION_TYPE { get; set; }
        [JsonProperty("4.3")]
        public string ENTRY_DATA_SOURCE { get; set; }
        [JsonProperty("4.15")]
        public string CARDHOLDERID_CODE { get; set; }
        [JsonProperty("4.7")]
        public string CARD_EXPIRY { get; set; }
        /// <summary>
        /// Uses the same key, 72.16, as CIValidationRequestToHost, so the card identifier is
        /// written under one key in both messages.
        /// </summary>
        [JsonProperty("72.16")]
        public string CARD_IDENTIFIER { get; set; }
        [JsonProperty("3.21")]
        public string API_VERSION { get; set; }

    }
}
