/*
 * Holds the identifiers and card data of an online payment request as strings: merchant, store and
 * terminal IDs, CVV, one-order and one-time tokens, card identifier and expiry, and the domain,
 * template, URL type and postback URL. Values such as the expiry date are stored as strings, so no
 * format is checked here.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
   

    [XmlRoot(ElementName = "ECOMMInfo")]
    public class ECOMMInfo
    {
        [JsonProperty("1.1")]
        public string MerchantIdentifier { get; set; }
        [JsonProperty("1.2")]
        public string StoreId { get; set; }
        [JsonProperty("1.3")]
        public string TerminalId { get; set; }
        [JsonProperty("4.60")]
        public string CVV { get; set; }
        [JsonProperty("4.103")]
        public string OneOrderToken { get; set; }
        [JsonProperty("4.44")]
        public string OneTimeToken { get; set; }
        [JsonProperty("72.16")]
        public string CardIdentifier { get; set; }
        [JsonProperty("4.4.2")]
        public string CardExpiryDate { get; set; }
        [JsonProperty("12.74")]
        public string DomainId { get; set; }
        [JsonProperty("12.85")]
        public string TemplateId { get; set; }
        [JsonProperty("12.71")]
        public string URLType { get; set; }

        /// <summary>
        /// SourcePostBackUrl is the only property in this class tagged with an AdsdkSpec version.
        /// </summary>
        [JsonProperty("12.2")]
        [AdsdkSpec(Version = "6.124")]
        public string SourcePostBackUrl { get; set; }
    }
}
