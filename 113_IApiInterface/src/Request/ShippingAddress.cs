/*
 * Holds a shipping party's name, three address lines, zip, city, state or province, country,
 * mobile and other numbers, email and a note as plain strings. The layout matches BillingAddress
 * but uses its own dotted JSON keys, so the two types cannot be swapped in a payload.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "ShippingAddress")]
    public class ShippingAddress
    {
        [JsonProperty("6.17")]
        public string ShippingFirstName { get; set; }
        [JsonProperty("6.18")]
        public string ShippingMiddleName { get; set; }
        [JsonProperty("6.19")]
        public string ShippingLastName { get; set; }
        [JsonProperty("6.20")]
        public string ShippingAddressLine1 { get; set; }
        [JsonProperty("6.21")]
        public string ShippingAddressLine2 { get; set; }
        [JsonProperty("300.31")]
        public string ShippingAddressLine3 { get; set; }
        [JsonProperty("6.25")]
        public string ShippingZip { get; set; }
        [JsonProperty("6.22")]
        public string ShippingCity { get; set; }
        [JsonProperty("6.23")]
        public string ShippingState { get; set; }
        [JsonProperty("300.32")]
        public string ShippingProvince { get; set; }
        [JsonProperty("6.24")]
        public string ShippingCountry { get; set; }
        [JsonProperty("6.26")]
        public string ShippingMobileNumber { get; set; }
        [JsonProperty("300.33")]
        public string ShippingOtherNumber { get; set; }
        [JsonProperty("6.27")]
        public string ShippingEmailId { get; set; }
        /// <summary>
        /// Unlike the other properties, this one has no Shipping prefix, so its XML element is
        /// AddressNote; its JSON key stays the given code. It carries the same AdsdkSpec version
        /// value as BillingAddressNote.
        /// </summary>
        [JsonProperty("6.28")]
        [AdsdkSpec(Version = "6.141")]
        public string AddressNote { get; set; }
    }
}
