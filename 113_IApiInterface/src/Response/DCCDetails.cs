/*
 * Holds the DCC fields of a response as plain strings, which XmlSerializer and Json.NET both read
 * and write. JSON uses the dotted numeric key on each property. There are no XmlElement
 * attributes, so XML uses the property names as element names. The XmlRoot name applies only when
 * this class is the document root; when nested, the containing property names the element.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "DCCDetails")]
    public class DCCDetails
    {
        [JsonProperty("72.74")]
        public string DCCCurrencyCode { get; set; }

        [JsonProperty("72.82")]
        public string DCCAlphaCurrencyCode { get; set; }

        [JsonProperty("301.28")]
        public string DCCCurrencyName { get; set; }

        /// <summary>
        /// Rates, amounts and percentages are kept as text, so no parsing, rounding or culture
        /// formatting happens here. Callers convert them.
        /// </summary>
        [JsonProperty("72.56")]
        public string DCCExchangeRate { get; set; }

        [JsonProperty("72.57")]
        public string DCCFgnAmount { get; set; }

        [JsonProperty("72.58")]
        public string DCCOffered { get; set; }

        [JsonProperty("72.59")]
        public string DCCValidHours { get; set; }

        [JsonProperty("72.60")]
        public string DCCMarginRatePercent { get; set; }

        [JsonProperty("72.61")]
        public string DCCExchRateSrcName { get; set; }

        [JsonProperty("72.62")]
        public string DCCCommissionPercent { get; set; }

        [JsonProperty("72.63")]
        public string DCCExchRateSrcTime { get; set; }

        [JsonProperty("72.64")]
        public string DCCMinorUnits { get; set; }

        [JsonProperty("72.65")]
        public string DCCResponseCode { get; set; }
    }
}
