/*
 * Groups e-commerce indicator strings with two nested objects, AccountDetails and RiskIndicator,
 * into one XML element that SessionRequest carries under ECOMMAdditionalParameters.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "ECOMMAdditionalParameters")]
    public class ECOMMAdditionalParameters
    {
        [XmlElement(ElementName = "DeliveryTimeFrame")]
        public string DeliveryTimeFrame { get; set; }
        [XmlElement(ElementName = "ReorderItemsIndicator")]
        public string ReorderItemsIndicator { get; set; }
        [XmlElement(ElementName = "ShippingIndicator")]
        public string ShippingIndicator { get; set; }
        [XmlElement(ElementName = "ShippingSameAsBilling")]
        public string ShippingSameAsBilling { get; set; }
        [XmlElement(ElementName = "RecurringExpiryDate")]
        public string RecurringExpiryDate { get; set; }
        [XmlElement(ElementName = "RecurringFrequency")]
        public string RecurringFrequency { get; set; }
        [XmlElement(ElementName = "SecurityRequestorIndicator")]
        public string SecurityRequestorIndicator { get; set; }
        /// <summary>
        /// Only a string is bound here; nothing in this type reads or acts on the flag's value.
        /// </summary>
        [XmlElement(ElementName = "SecurityBypassFlag")]
        public string SecurityBypassFlag { get; set; }
        /// <summary>
        /// A missing child element leaves this reference null, so readers must null-check before
        /// reaching any AccountDetails or RiskIndicator member.
        /// </summary>
        [XmlElement(ElementName = "AccountDetails")]
        public AccountDetails AccountDetails { get; set; }
        [XmlElement(ElementName = "RiskIndicator")]
        public RiskIndicator RiskIndicator { get; set; }



    }
}
