/*
 * Flattens session data into one JSON object keyed by the dotted numeric names from JsonProperty.
 * The keys include a 2.4.1 to 2.4.15 run for customer device, browser and network details that
 * parallel the ECOMMFingerPrintInfo elements. The nested XML objects of SessionRequest have no
 * counterpart here, and every value is a top-level string.
 */
namespace TransactionManager.MessageBuilder
{
    using Newtonsoft.Json;
    using System.Xml.Serialization;

    /// <summary>
    /// Only the keys declared here are written; SessionRequest members with no matching property
    /// here, such as CustomerEmail or ShippingInfo, have no place in this shape.
    /// </summary>
    public class SessionRequestToHost
    {
        [JsonProperty("1.1")]
        public string MerchantIdentifier { get; set; }

        [JsonProperty("1.2")]
        public string StoreId { get; set; }

        [JsonProperty("1.3")]
        public string TerminalId { get; set; }
        [JsonProperty("12.74")]
        public string DomainId { get; set; }

        [JsonProperty("4.1")]
        public string Transaction_Type { get; set; }


        [JsonProperty("3.4")]
        public string Language_Indicator { get; set; }


        [JsonProperty("12.85")]
        public string TemplateId { get; set; }
        [JsonProperty("12.71")]
        public string URLType { get; set; }
        [JsonProperty("4.18")]
        public string Transaction_Date { get; set; }
        [JsonProperty("4.19")]
        public string Transaction_Time { get; set; }
        [JsonProperty("1.4")]
        public string Corporate_ID { get; set; }

        [JsonProperty("3.21")]
        public string API_Version { get; set; }
        [JsonProperty("72.1")]
        public string Card_Type { get; set; }
        [JsonProperty("72.18")]
        public string Card_Number { get; set; }
        /// <summary>
        /// "72.16" is the same key GetCardBINToHost uses for CARD_IDENTIFIER, and "12.86" below
        /// matches its SUB_SEQUENT_TRANSACTION_TYPE.
        /// </summary>
        [JsonProperty("72.16")]
        public string Card_Identifier { get; set; }
        [JsonProperty("12.86")]
        public string SUB_SEQUENT_TRANSACTION_TYPE { get; set; }        

        /// <summary>
        /// A three-part key is still one flat name, not nesting: "2.4.1" produces a single
        /// top-level key, and "2.4.1" and "2.4.10" are distinct strings.
        /// </summary>
        [JsonProperty("2.4.1")]
        public string CUSTOMER_IP_ADDRESS { get; set; }
        [JsonProperty("2.4.2")]
        public string DEVICE_OS { get; set; }
        [JsonProperty("2.4.3")]
        public string DEVICE_TYPE { get; set; }
        [JsonProperty("2.4.4")]
        public string BROWSER_DETAIL { get; set; }
        [JsonProperty("2.4.5")]
        public string DEVICE_SCREEN_RESOLUTION { get; set; }
        [JsonProperty("2.4.6")]
        public string REFERRAL_URL { get; set; }
        [JsonProperty("2.4.7")]
        public string BROWSER_LANGUAGE { get; set; }
        [JsonProperty("2.4.8")]
        public string MERCHANT_WEBSITE_SESSION_ID { get; set; }
        [JsonProperty("2.4.9")]
        public string BROWSER_CITY { get; set; }
        [JsonProperty("2.4.10")]
        public string BROWSER_STATE { get; set; }
        [JsonProperty("2.4.11")]
        public string BROWSER_COUNTRY { get; set; }
        [JsonProperty("2.4.12")]
        public string NETWORK_TYPE { get; set; }
        [JsonProperty("2.4.13")]
        public string NETWORK_SUB_TYPE { get; set; }
        [JsonProperty("2.4.14")]
        public string NETWORK_DOWNLOAD_SPEED { get; set; }
        [JsonProperty("2.4.15")]
        public string NETWORK_MAX_DOWNLOAD_SPEED { get; set; }
        /// <summary>
        /// CardTypeSupport and CVVFlag use 12.100 and 12.113, which neither of the other host
        /// request shapes declares.
        /// </summary>
        [JsonProperty("12.100")]
        public string CardTypeSupport { get; set; }
        [JsonProperty("12.113")]
        public string CVVFlag { get; set; }
        
    }
}
