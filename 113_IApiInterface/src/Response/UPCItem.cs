using System.Xml.Serialization;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "UPCItem")]
    public class UPCItem
    {

        [JsonProperty("4.71.2.1.6")]
        public string Category { get; set; }

        [JsonProperty("4.71.2.1.7")]
        public string SubCategory { get; set; }

        [JsonProperty("4.71.2.1.4")]
        public string UPCQuantity { get; set; }

    }
   
}
