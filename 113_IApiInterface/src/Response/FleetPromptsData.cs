/*
 * Holds fleet prompt values (odometer, vehicle, driver, job and similar fields) as strings. They
 * map in declaration order to JSON keys 14.1 through 14.12, and to XML elements named after the
 * properties.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "FleetPromptsData")]
    public class FleetPromptsData
    {

        /// <summary>
        /// Numeric-looking answers such as the odometer reading are kept as text, so leading zeros
        /// and formatting pass through unchanged.
        /// </summary>
        [JsonProperty("14.1")]
        public string OdoMeter { get; set; }

        [JsonProperty("14.2")]
        public string VehicleNumber { get; set; }

        [JsonProperty("14.3")]
        public string JobNumber { get; set; }

        [JsonProperty("14.4")]
        public string DriverIDNumber { get; set; }

        [JsonProperty("14.5")]
        public string EmployeeIDNumber { get; set; }

        [JsonProperty("14.6")]
        public string LicenseNumber { get; set; }

        [JsonProperty("14.7")]
        public string JobID { get; set; }

        [JsonProperty("14.8")]
        public string DeptNumber { get; set; }

        [JsonProperty("14.9")]
        public string CustomerData { get; set; }

        [JsonProperty("14.10")]
        public string UserID { get; set; }

        [JsonProperty("14.11")]
        public string VehicleIDNumber { get; set; }

        [JsonProperty("14.12")]
        public string PurchaseRestrictionsCode { get; set; }


    }
}
