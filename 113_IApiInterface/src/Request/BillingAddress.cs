/*
 * Holds a billing party's name, three address lines, zip, city, state or province, country, two
 * phone numbers, email and a note as plain strings, with no checks or conversion. Newtonsoft.Json
 * writes each property under the dotted numeric key in its JsonProperty attribute, not under its
 * own name. XmlSerializer instead uses the property names as element names under a BillingAddress
 * root. Renaming a property therefore changes the XML but not the JSON.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
  

    [XmlRoot(ElementName = "BillingAddress")]
    public class BillingAddress
    {
        [JsonProperty("6.1")]
        public string BillingFirstName { get; set; }
        [JsonProperty("6.2")]
        public string BillingMiddleName { get; set; }
        [JsonProperty("6.3")]
        public string BillingLastName { get; set; }
        [JsonProperty("6.4")]
        public string BillingAddressLine1 { get; set; }
        [JsonProperty("6.5")]
        public string BillingAddressLine2 { get; set; }
        [JsonProperty("300.28")]
        public string BillingAddressLine3 { get; set; }
        [JsonProperty("6.9")]
        public string BillingZip { get; set; }
        [JsonProperty("6.6")]
        public string BillingCity { get; set; }
        [JsonProperty("6.7")]
        public string BillingState { get; set; }
        [JsonProperty("300.29")]
        public string BillingProvince { get; set; }
        [JsonProperty("6.8")]
        public string BillingCountry { get; set; }
        [JsonProperty("6.10")]
        public string BillingMobileNumber { get; set; }
        [JsonProperty("300.30")]
        public string BillingOtherNumber { get; set; }
        [JsonProperty("6.11")]
        public string BillingEmailId { get; set; }
        /// <summary>
        /// This is the only property in the class that also carries an AdsdkSpec attribute with a
        /// version value.
        /// </summary>
        [JsonProperty("6.14")]
        [AdsdkSpec(Version = "6.141")]
        public string BillingAddressNote { get; set; }
    }
}
