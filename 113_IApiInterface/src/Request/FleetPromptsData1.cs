/*
 * Holds a request's fleet prompt values as strings and shapes them for XML and Newtonsoft JSON
 * serialization. XmlRoot names the root element FleetPromptsData instead of the class name. Twelve
 * properties, the first eleven plus PurchaseRestrictionsCodeFlag, have no JsonProperty, so JSON
 * writes them under their own names. The later properties come in pairs: a Flag keyed 303.n and a
 * value keyed 14.(n−30). No logic runs here.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
    #region ---Fleet Prompts Data

    [XmlRoot(ElementName = "FleetPromptsData")]
    public class FleetPromptsData1
    {
        /// <summary>
        /// Every field is a string, so readings like this one are neither parsed nor range-checked
        /// here, and an unset property stays null.
        /// </summary>
        public string OdoMeter { get; set; }
        public string VehicleNumber { get; set; }
        public string JobNumber { get; set; }
        public string DriverIDNumber { get; set; }
        public string EmployeeIDNumber { get; set; }
        public string LicenseNumber { get; set; }
        public string JobID { get; set; }
        public string DeptNumber { get; set; }
        public string CustomerData { get; set; }
        public string UserID { get; set; }
        public string VehicleIDNumber { get; set; }

        /// <summary>
        /// This property carries version 6.137 but has no JsonProperty, so unlike the fields after
        /// it, JSON writes it under its own name.
        /// </summary>
        [AdsdkSpec(Version = "6.137")]
        public string PurchaseRestrictionsCodeFlag { get; set; }

        /// <summary>
        /// Flags and values pair up by key. This 303.46 goes with TrailerNumber at 14.16, and each
        /// later pair steps both numbers by one, ending at 303.60 with 14.30.
        /// </summary>
        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.46")]
        public string TrailerNumberFlag { get; set; }

        /// <summary>
        /// The JSON key is a dotted number, not the property name. Renaming the property changes
        /// the XML element name but leaves the JSON unchanged, and changing the key changes what
        /// JSON receivers see.
        /// </summary>
        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.16")]
        public string TrailerNumber { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.47")]
        public string ReeferHoursFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.17")]
        public string ReeferHours { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.48")]
        public string ExtendedDriverIDFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.18")]
        public string ExtendedDriverID { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.49")]
        public string UnitNumberFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.19")]
        public string UnitNumber { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.50")]
        public string FleetDriverLicenseStateFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.20")]
        public string FleetDriverLicenseState { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.51")]
        public string VehicleLicenseStateFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.21")]
        public string VehicleLicenseState { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.52")]
        public string TrailerLicenseFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.22")]
        public string TrailerLicense { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.53")]
        public string TrailerLicenseStateFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.23")]
        public string TrailerLicenseState { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.54")]
        public string FleetIDFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.24")]
        public string FleetID { get; set; }

        /// <summary>
        /// The XML element is named after this property exactly as it stands, MaintainanceID, while
        /// JSON uses 303.55.
        /// </summary>
        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.55")]
        public string MaintainanceIDFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.25")]
        public string MaintainanceID { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.56")]
        public string HubometerFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.26")]
        public string Hubometer { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.57")]
        public string TripNumberFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.27")]
        public string TripNumber { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.58")]
        public string VoyagerDataFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.28")]
        public string VoyagerData { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.59")]
        public string VehicleLicenseNumberFlag { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.29")]
        public string VehicleLicenseNumber { get; set; }

        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("303.60")]
        public string PONumberFlag { get; set; }

        /// <summary>
        /// This is the last pair, at 303.60 and 14.30. Every property from TrailerNumberFlag down
        /// to here carries version 6.147.
        /// </summary>
        [AdsdkSpec(Version = "6.147")]
        [JsonProperty("14.30")]
        public string PONumber { get; set; }

    }

    #endregion
}
