/*
 * Holds the ECOMMInfo fields of a response as strings for XML and JSON serialization. XML element
 * names come from the property names and JSON names from the dotted keys.
 */
using System;
using System.Xml.Serialization;
using UtilityManager;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
   [XmlRootAttribute(ElementName = "ECOMMInfo")]
    public class ECOMMInfo
    {
        [JsonProperty("301.54.1")]
        public string MerchantIdentifier { get; set; }

        /// <summary>
        /// StoreId and TerminalId take keys outside the 301.54 group that the other properties
        /// share.
        /// </summary>
        [JsonProperty("1.2")]
        public string StoreId { get; set; }

        [JsonProperty("1.3")]
        public string TerminalId { get; set; }

        [JsonProperty("301.54.2")]
        public string OneOrderToken { get; set; }

        [JsonProperty("301.54.9")]
        public string CVVResult { get; set; }

        [JsonProperty("301.54.10")]
        public string PaypageUrl { get; set; }
        
        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("301.54.11")]
        public string OneTimeToken { get; set; }

    }
    
}
