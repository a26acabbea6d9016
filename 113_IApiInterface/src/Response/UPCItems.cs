/*
 * Wraps the UPCItem list, and each item becomes a repeated UPCItem element. Json.NET by default
 * fills the list the constructor creates.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace IApiInterface.Response
{
    [XmlRootAttribute(ElementName = "UPCItems")]    
    public class UPCItems
    {
        public UPCItems()
        {
            this.UPCItem = new List<UPCItem>();
        }
        [JsonProperty("4.71.2.1")]
        [XmlElement(ElementName = "UPCItem")]    
        public List<UPCItem> UPCItem { get; set; }

        
    }
    
}
