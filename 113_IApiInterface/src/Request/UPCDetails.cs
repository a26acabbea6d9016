/*
 * Lists UPC product lines for a request: a count string plus a UPCItems wrapper holding a list of
 * UPCItem entries, each with an indicator, PLU data, price, quantity and unit of measure. UPCItems
 * starts with an empty list, but UPCDetails never creates its UPCItems, so that property stays
 * null until a caller sets it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    

  [XmlRoot(ElementName = "UPCDetails")]
    public class UPCDetails
    {
        /// <summary>
        /// UPCCount is a separate string and is not derived from the number of items in the list.
        /// </summary>
        [JsonProperty("4.71.1")]
        public string UPCCount { get; set; }
        /// <summary>
        /// The wrapper is written as a UPCItems element, and the list inside it is written as
        /// repeated UPCItem elements.
        /// </summary>
        [JsonProperty("4.71.2")]
        [XmlElement(ElementName = "UPCItems")]
        public UPCItems UPCItems { get; set; }
    }

    [XmlRoot(ElementName = "UPCItems")]
    public class UPCItems
    {

        public UPCItems()
        {
            UPCItem = new List<UPCItem>();
        }
        [JsonProperty("4.71.2.1")]
        [XmlElement(ElementName = "UPCItem")]
        public List<UPCItem> UPCItem { get; set; }
    }

    [XmlRoot(ElementName = "UPCItem")]
    public class UPCItem
    {
        [JsonProperty("4.71.2.1.1")]
        public string UPCIndicator { get; set; }
        [JsonProperty("4.71.2.1.2")]
        public string UPCPLUData { get; set; }
        [JsonProperty("4.71.2.1.3")]
        public string UPCItemPrice { get; set; }
        [JsonProperty("4.71.2.1.4")]
        public string UPCQuantity { get; set; }
        [JsonProperty("4.71.2.1.5")]
        public string UnitofMeasure { get; set; }
    }

}
