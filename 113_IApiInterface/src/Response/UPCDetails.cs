/*
 * Pairs a UPC count with an item container. The constructor creates the container empty, so it is
 * never null right after construction.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "UPCDetails")]    
    public class UPCDetails
    {
        public UPCDetails()
        {
            this.UPCItems = new UPCItems();
        }
        
        [JsonProperty("4.71.1")]
        public string UPCCount { get; set; }

        [JsonProperty("4.71.2")]
        [XmlElement(ElementName= "UPCItems")]    
        public UPCItems UPCItems { get; set; }
    }
    
}
