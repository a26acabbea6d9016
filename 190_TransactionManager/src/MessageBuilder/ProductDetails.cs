/*
 * Wraps a single ProductQuantity string as the ProductDetails element of SessionRequest, with no
 * numeric parsing.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "ProductDetails")]
    public class ProductDetails
    {
        [XmlElement(ElementName = "ProductQuantity")]
        public string ProductQuantity { get; set; }
       
    }
}
