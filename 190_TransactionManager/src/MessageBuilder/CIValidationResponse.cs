/*
 * Defines the CIValidationResponse XML body, which adds card fields and an ECOMMInfo child to
 * APIResponseBaseClass. The flag constructor fills the card fields with fixed literals.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{   
    [XmlRoot(ElementName = "CIValidationResponse")]
    public class CIValidationResponse : APIResponseBaseClass
    {
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "SubCardType")]
        public string SubCardType { get; set; }
        [XmlElement(ElementName = "ECOMMInfo")]
        public ECOMMInfo ECOMMInfo { get; set; }
        
        public CIValidationResponse()
            : base()
        { }

        /// <summary>
        /// ECOMMInfo is left null, so XmlSerializer writes no ECOMMInfo element. SubCardType is set
        /// to an empty string, so it is still written as an empty element.
        /// </summary>
        public CIValidationResponse(bool IsTrainingMode)
            : base(true)
        {
            CardNumber = "411111XXXXXX1111";
            CardExpiryDate = "1249";
            CardType = "VIC";
            SubCardType = "";
        }
    }

}
