/*
 * Collects an online shopper's browser and device details as strings: IP address, OS, device type,
 * browser, screen resolution, referral URL, country, state and city, browser language, site
 * session ID, network type, subtype and speeds, and the merchant website. Every property carries
 * both a JsonProperty key and an AdsdkSpec version value. All keys except MerchantWebsite's share
 * the 2.4 prefix.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
 

    [XmlRoot(ElementName = "ECOMMFingerPrintInfo")]
    public class ECOMMFingerPrintInfo
    {
        /// <summary>
        /// The first eleven properties, through WebsiteSessionID, share one AdsdkSpec version
        /// value, the four network properties share a second, and MerchantWebsite has a third.
        /// </summary>
        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.1")]
        public string IPAddress { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.2")]
        public string DeviceOS { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.3")]
        public string DeviceType { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.4")]
        public string BrowserDetails { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.5")]
        public string DeviceScreenResolution { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.6")]
        public string ReferralURL { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.7")]
        public string CountryCode { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.8")]
        public string StateName { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.9")]
        public string City { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.10")]
        public string BrowserLanguage { get; set; }

        [AdsdkSpec(Version = "6.127")]
        [JsonProperty("2.4.11")]
        public string WebsiteSessionID { get; set; }

        /// <summary>
        /// The network speeds are held as strings, so no unit or number format is enforced here.
        /// </summary>
        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("2.4.12")]
        public string NetworkType  { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("2.4.13")]
        public string NetworkSubType { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("2.4.14")]
        public string NetworkDownloadSpeed { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("2.4.15")]
        public string NetworkMaxDownloadSpeed { get; set; }

        /// <summary>
        /// This key is outside the 2.4 sequence of the other keys. Changing it changes the JSON
        /// name that readers must match.
        /// </summary>
        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("12.209")]
        public string MerchantWebsite { get; set; }
    }
}
