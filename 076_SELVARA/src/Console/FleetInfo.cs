using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SELVARA.Console
{
    /// <summary>
    /// The fleet data of a transaction (&lt;FleetInfo&gt;): its prompts, the products sold, the
    /// products the card restricts and price updates, in document order.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [Serializable]
    [DesignerCategory("code")]
    public class FleetInfo
    {
        [XmlElement("PromptData", typeof(FleetInfoPromptData))]
        [XmlElement("Sale", typeof(FleetInfoSale))]
        [XmlElement("Restrict", typeof(FleetInfoRestrict))]
        [XmlElement("PriceUpdateList", typeof(FleetInfoPriceUpdateList))]
        public object[] Items;
    }
}
