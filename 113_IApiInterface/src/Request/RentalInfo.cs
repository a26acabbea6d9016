/*
 * Carries car or equipment rental details as strings. These cover where and when the rental
 * started, its duration, extra charge, class and tax indicator, and where and when it was
 * returned. They also include the extra-charge amount, renter name, agreement number and
 * delay-charge indicator. The keys run from 19.1 to 19.18 in property order; reordering the
 * properties changes the order of the JSON output but not the keys.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    

  [XmlRoot(ElementName = "RentalInfo")]
    public class RentalInfo
    {
        [JsonProperty("19.1")]
        public string RentalCity { get; set; }
        [JsonProperty("19.2")]
        public string RentalState { get; set; }
        [JsonProperty("19.3")]
        public string RentalCountry { get; set; }
        [JsonProperty("19.4")]
        public string RentalDate { get; set; }
        [JsonProperty("19.5")]
        public string RentalTime { get; set; }
        [JsonProperty("19.6")]
        public string RentalDuration { get; set; }
        [JsonProperty("19.7")]
        public string RentalExtraCharge { get; set; }
        [JsonProperty("19.8")]
        public string RentalClassID { get; set; }
        [JsonProperty("19.9")]
        public string RentalTaxIndicator { get; set; }
        [JsonProperty("19.10")]
        public string ReturnCity { get; set; }
        [JsonProperty("19.11")]
        public string ReturnState { get; set; }
        [JsonProperty("19.12")]
        public string ReturnCountry { get; set; }
        [JsonProperty("19.13")]
        public string ReturnDate { get; set; }
        [JsonProperty("19.14")]
        public string ReturnTime { get; set; }
        /// <summary>
        /// AmountExtraCharge and RentalExtraCharge have separate keys and are set independently.
        /// </summary>
        [JsonProperty("19.15")]
        public string AmountExtraCharge { get; set; }
        [JsonProperty("19.16")]
        public string RenterName { get; set; }
        [JsonProperty("19.17")]
        public string RentalAgreementNo { get; set; }
        [JsonProperty("19.18")]
        public string DelayChargeIndicator { get; set; }
    }
}
