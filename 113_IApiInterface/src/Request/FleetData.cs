/*
 * Models fleet purchase data as a count plus a nested list of product lines. Each line has a
 * sequence number, data type, service level, NACS code, name, unit of measure, quantity, unit
 * price and total. A new FleetData creates an empty FleetProducts, which in turn creates an empty
 * list, so products can be added straight away without null checks. FleetProductCount is a
 * separate string, and nothing here sets it from the list's size.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
  

    [XmlRoot(ElementName = "FleetProduct")]
    public class FleetProduct
    {
        [JsonProperty("7.9.1.1.1")]
        public string FleetProductSeqNo { get; set; }
        [JsonProperty("7.9.1.1.2")]
        public string FleetProductDataType { get; set; }
        [JsonProperty("7.9.1.1.3")]
        public string FleetServiceLevel { get; set; }
        [JsonProperty("7.9.1.1.4")]
        public string FleetNACSCode { get; set; }
        [JsonProperty("7.9.1.1.5")]
        public string FleetProductName { get; set; }
        [JsonProperty("7.9.1.1.6")]
        public string FleetUnitOfMeasure { get; set; }
        [JsonProperty("7.9.1.1.7")]
        public string FleetProductQuantity { get; set; }
        [JsonProperty("7.9.1.1.8")]
        public string FleetProductUnitPrice { get; set; }
        [JsonProperty("7.9.1.1.9")]
        public string FleetProductTotalAmount { get; set; }
    }

    [XmlRoot(ElementName = "FleetProducts")]
    public class FleetProducts
    {
        /// <summary>
        /// Creating the list up front lets callers call Add on a new instance without first
        /// assigning a list.
        /// </summary>
        public FleetProducts()
        {
            FleetProduct = new List<FleetProduct>();
        }

        /// <summary>
        /// XmlElement on the list writes each item as a repeated FleetProduct element directly
        /// inside FleetProducts, with no extra wrapper element around the items.
        /// </summary>
        [JsonProperty("301.542")]
        [XmlElement(ElementName = "FleetProduct")]
        public List<FleetProduct> FleetProduct { get; set; }
    }

    [XmlRoot(ElementName = "FleetData")]
    public class FleetData
    {
        public FleetData()
        {
            FleetProducts = new FleetProducts();
        }

        [JsonProperty("7.8")]
        public string FleetProductCount { get; set; }
        [JsonProperty("301.541")]
        public FleetProducts FleetProducts { get; set; }
    }
}
