/*
 * Carries extra receipt text lines. XML writes each entry as its own Line element, and JSON writes
 * them as one array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
 
namespace IApiInterface.Response
{
    public class AdditionalReceiptInfo
    {
        [XmlElement(ElementName = "Line")]
        [JsonProperty("302.12")]
        public List<string> Line { get; set; }
    }
}
