/*
 * Carries browser, device, network and location strings for one session as an XML element nested
 * in SessionRequest. Most names parallel the 2.4.x JSON keys of SessionRequestToHost, for example
 * IPAddress beside CUSTOMER_IP_ADDRESS and City beside BROWSER_CITY, though nothing in these types
 * moves values from one to the other.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;

    /// <summary>
    /// Element names must match exactly because XML matching is case-sensitive: an incoming
    /// ipAddress element would leave IPAddress null.
    /// </summary>
    [XmlRoot(ElementName = "ECOMMFingerPrintInfo")]
    public class ECOMMFingerPrintInfo
    {
        [XmlElement(ElementName = "IPAddress")]
        public string IPAddress { get; set; }
        [XmlElement(ElementName = "DeviceOS")]
        public string DeviceOS { get; set; }
        [XmlElement(ElementName = "DeviceType")]
        public string DeviceType { get; set; }
        [XmlElement(ElementName = "BrowserDetails")]
        public string BrowserDetails { get; set; }
        [XmlElement(ElementName = "DeviceScreenResolution")]
        public string DeviceScreenResolution { get; set; }
        [XmlElement(ElementName = "ReferralURL")]
        public string ReferralURL { get; set; }
        [XmlElement(ElementName = "CountryCode")]
        public string CountryCode { get; set; }
        [XmlElement(ElementName = "StateName")]
        public string StateName { get; set; }
        [XmlElement(ElementName = "City")]
        public string City { get; set; }
        [XmlElement(ElementName = "BrowserLanguage")]
        public string BrowserLanguage { get; set; }
        [XmlElement(ElementName = "WebsiteSessionID")]
        public string WebsiteSessionID { get; set; }
        [XmlElement(ElementName = "NetworkType")]
        public string NetworkType { get; set; }
        [XmlElement(ElementName = "NetworkSubType")]
        public string NetworkSubType { get; set; }
        /// <summary>
        /// Speeds are kept as text, so any unit or number format arrives unconverted.
        /// </summary>
        [XmlElement(ElementName = "NetworkDownloadSpeed")]
        public string NetworkDownloadSpeed { get; set; }
        [XmlElement(ElementName = "NetworkMaxDownloadSpeed")]
        public string NetworkMaxDownloadSpeed { get; set; }
        [XmlElement(ElementName = "MerchantWebsite")]
        public string MerchantWebsite { get; set; }
    }

}
