/*
 * Holds extra fraud-screening inputs as strings: shipping method and company, EGC message and
 * email, a device fingerprint ID, logged-in state and login status, pickup store and state, a
 * request ID, a department category and an RNFInquiry value. Properties from LoggedInState onward
 * each carry an AdsdkSpec version, drawn from three distinct values; the first five properties
 * have none.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
   

    [XmlRoot(ElementName = "FraudScoreInfo")]
    public class FraudScoreInfo
    {
        [JsonProperty("301.81.1")]
        public string ShippingMethod { get; set; }
        [JsonProperty("301.81.2")]
        public string ShippingCompany { get; set; }
        [JsonProperty("301.81.3")]
        public string EGCMessage { get; set; }
        [JsonProperty("301.81.4")]
        public string EGCEmail { get; set; }
        [JsonProperty("301.81.5")]
        public string DeviceFingerPrintId { get; set; }
        [JsonProperty("12.65")]
        [AdsdkSpec(Version = "6.126")]
        public string LoggedInState { get; set; }
        [JsonProperty("12.68")]
        [AdsdkSpec(Version = "6.126")]
        public string PickupStore { get; set; }
        [JsonProperty("12.69")]
        [AdsdkSpec(Version = "6.126")]
        public string PickupState { get; set; }
        [JsonProperty("301.81.6")]
        [AdsdkSpec(Version = "6.137")]
        public string RequestId { get; set; }
        [JsonProperty("301.81.7")]
        [AdsdkSpec(Version = "6.137")]
        public string LoginStatus { get; set; }
        [JsonProperty("301.81.8")]
        [AdsdkSpec(Version = "6.137")]
        public string DepartmentCategory { get; set; }
        [JsonProperty("12.213")]
        [AdsdkSpec(Version = "6.142")]
        public string RNFInquiry { get; set; }
    }
}
