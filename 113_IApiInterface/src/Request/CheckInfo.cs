/*
 * Gathers check-payment input as strings: driver licence entry mode, data and state; check entry
 * mode; the full MICR line and, separately, its routing, account and check numbers; check type;
 * consumer birth date; and another ID's entry mode, type, data and state. Nothing here ties
 * FullMICR to the separate number fields, so callers set each one on its own. In JSON every
 * property is keyed by its dotted code, not its name.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "CheckInfo")]
    public class CheckInfo
    {
        [JsonProperty("13.1")]
        public string DriverLicenseEntryMode { get; set; }
        [JsonProperty("301.68")]
        public string DriverLicenseData { get; set; }
        [JsonProperty("301.69")]
        public string DriverLicenseState { get; set; }
        [JsonProperty("13.2")]
        public string CheckEntryMode { get; set; }
        [JsonProperty("13.6")]
        public string FullMICR { get; set; }
        [JsonProperty("13.3")]
        public string RoutingNumber { get; set; }
        [JsonProperty("13.4")]
        public string AccountNumber { get; set; }
        [JsonProperty("13.5")]
        public string CheckNumber { get; set; }
        [JsonProperty("13.7")]
        public string CheckType { get; set; }
        [JsonProperty("6.53")]
        public string ConsumerDOB { get; set; }
        [JsonProperty("301.76")]
        public string OtherIDEntryMode { get; set; }
        [JsonProperty("301.77")]
        public string OtherIDType { get; set; }
        [JsonProperty("301.78")]
        public string OtherIDData { get; set; }
        [JsonProperty("301.79")]
        public string OtherIDState { get; set; }
        /// <summary>
        /// StateName is a separate key from DriverLicenseState and OtherIDState, so setting one
        /// does not fill the others.
        /// </summary>
        [JsonProperty("13.11")]
        public string StateName { get; set; }
    }
}
