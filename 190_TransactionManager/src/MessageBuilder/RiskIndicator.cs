/*
 * Holds pre-order and gift-card risk strings as the RiskIndicator element nested in
 * ECOMMAdditionalParameters.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "RiskIndicator")]
    public class RiskIndicator
    {
        [XmlElement(ElementName = "RIElectronicDeliveryEmailId")]
        public string RIElectronicDeliveryEmailId { get; set; }
        /// <summary>
        /// Amount, quantity and currency are separate text values; nothing here checks that they
        /// agree with each other or are numeric.
        /// </summary>
        [XmlElement(ElementName = "RIGiftCardAmount")]
        public string RIGiftCardAmount { get; set; }
        [XmlElement(ElementName = "RIGiftCardQuantity")]
        public string RIGiftCardQuantity { get; set; }
        [XmlElement(ElementName = "RIGiftCardCurrency")]
        public string RIGiftCardCurrency { get; set; }
        /// <summary>
        /// A date kept as a string passes on in whatever format the input used.
        /// </summary>
        [XmlElement(ElementName = "RIPreOrderAvailabilityDate")]
        public string RIPreOrderAvailabilityDate { get; set; }
        [XmlElement(ElementName = "RIPreOrderIndicator")]
        public string RIPreOrderIndicator { get; set; }
      
    }


}
