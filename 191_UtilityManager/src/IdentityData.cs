using Newtonsoft.Json;


namespace UtilityManager
{
    /// <summary>
    /// Application data
    /// </summary>
    public class IdentityData
    {
        /// <summary>
        /// Unique Identifier for POSID.
        /// </summary>
        [JsonProperty(PropertyName = "5.13")]
        public string POSID { get; set; }

        /// <summary>
        /// Unique Identifier for APPID.
        /// </summary>
        [JsonProperty(PropertyName = "5.14")]
        public string APPID { get; set; }

        /// <summary>
        /// Unique Identifier for CCTID.
        /// </summary>
        [JsonProperty(PropertyName = "5.15")]
        public string CCTID { get; set; }

        /// <summary>
        /// Unique Identifier for ThreadID.
        /// </summary>
        [JsonProperty(PropertyName = "301.32")]
        public int ThreadID { get; set; }

        /// <summary>
        /// Has no JsonProperty, so Newtonsoft.Json serializes it under the name "Timeout". The
        /// numeric keys above are the wire names of the other fields.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Contains the adsdk spec version. If blank --> current checks of adsdk spec version are ignored.
        /// </summary>
        public string AdsdkSpecVersion { get; set; }
    }
}
