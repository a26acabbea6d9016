/*
 * Holds loyalty details of a response as strings for XML and JSON. Points usage, balance, expiry,
 * level and discount sit under the 302.14 group. Transaction, reward, promotion, amount and
 * message sit under the 74 group. XML element names are the property names.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using UtilityManager;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "LoyaltyInfo")]
    public class LoyaltyInfo
    {
        [JsonProperty("302.14.1")]
        public string Usepoints { get; set; }
        [JsonProperty("302.14.2")]
        public string BalancePoint { get; set; }
        [JsonProperty("302.14.3")]
        public string Expiry { get; set; }
        [JsonProperty("302.14.4")]
        public string LoyaltyLevel { get; set; }
        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("302.14.5")]
        public string Discount { get; set; }
        [AdsdkSpec(Version = "6.131")]
        [JsonProperty("74.4")]
        public string LoyaltyTransId { get; set; }
        [AdsdkSpec(Version = "6.131")]
        [JsonProperty("74.5")]
        public string RewardId { get; set; }
        [AdsdkSpec(Version = "6.131")]
        [JsonProperty("74.6")]
        public string LoyaltyPromotionId { get; set; }
        /// <summary>
        /// LoyaltyAmount carries no AdsdkSpec attribute, unlike the other 74 group properties
        /// around it.
        /// </summary>
        [JsonProperty("74.2")]
        public string LoyaltyAmount { get; set; }
        [AdsdkSpec(Version = "6.135")]
        [JsonProperty("74.1")]
        public string LoyaltyMessage { get; set; }
    }
}
