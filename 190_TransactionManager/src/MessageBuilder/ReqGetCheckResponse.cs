/*
 * Defines the XML tree for a check-detail response. GetCheckDetailResponse holds CheckDetails,
 * which holds a check count, its own response code and text, and Checks. Each Check carries its
 * product lines under Products. Counts are separate strings kept beside the lists they describe,
 * and the flag constructor fills only inherited header fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "Product")]
    public class Product
    {
        [XmlElement(ElementName = "ProductDisplayName")]
        public string ProductDisplayName { get; set; }
        /// <summary>
        /// The price is kept as text, so its number format is whatever the sender wrote.
        /// </summary>
        [XmlElement(ElementName = "ProductPrice")]
        public string ProductPrice { get; set; }
    }

    [XmlRoot(ElementName = "Products")]
    public class Products
    {
        /// <summary>
        /// Each entry is a repeated Product element inside Products.
        /// </summary>
        [XmlElement(ElementName = "Product")]
        public List<Product> Product { get; set; }
    }

    [XmlRoot(ElementName = "Check")]
    public class Check
    {
        [XmlElement(ElementName = "CheckNumber")]
        public string CheckNumber { get; set; }
        [XmlElement(ElementName = "ServerNumber")]
        public string ServerNumber { get; set; }
        [XmlElement(ElementName = "TableNumber")]
        public string TableNumber { get; set; }
        [XmlElement(ElementName = "CheckAmount")]
        public string CheckAmount { get; set; }
        /// <summary>
        /// Count sent as text. Nothing here relates it to the length of Products.Product.
        /// </summary>
        [XmlElement(ElementName = "ProductCount")]
        public string ProductCount { get; set; }
        [XmlElement(ElementName = "Products")]
        public Products Products { get; set; }
    }

    [XmlRoot(ElementName = "Checks")]
    public class Checks
    {
        /// <summary>
        /// Each entry is a repeated Check element inside Checks, in the same way as
        /// Products.Product.
        /// </summary>
        [XmlElement(ElementName = "Check")]
        public List<Check> Check { get; set; }
    }

    [XmlRoot(ElementName = "CheckDetails")]
    public class CheckDetails
    {
        /// <summary>
        /// Like ProductCount, CheckCount is free text with no link to Checks.Check.
        /// </summary>
        [XmlElement(ElementName = "CheckCount")]
        public string CheckCount { get; set; }
        [XmlElement(ElementName = "Checks")]
        public Checks Checks { get; set; }

        /// <summary>
        /// These are CheckDetails' own elements. They are separate from the ResponseCode and
        /// ResponseText that the training constructor sets on the enclosing response.
        /// </summary>
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
    }


    [XmlRoot(ElementName = "GetCheckDetailResponse")]
    public class GetCheckDetailResponse : APIResponseBaseClass
    {
        public GetCheckDetailResponse()
            : base()
        { }
        /// <summary>
        /// Sets the inherited header members after base(true). CheckDetails stays null, so the
        /// serialized response carries no CheckDetails element at all, not even an empty one.
        /// </summary>
        public GetCheckDetailResponse(bool IsTrainingMode)
            : base(true)
        {
            POSID = "01";
            APPID = "04";
            CCTID = "06";
            ResponseCode = "00000";
            ResponseText = "APPROVED - TRAINING MODE";
        }
        [XmlElement(ElementName = "CheckDetails")]
        public CheckDetails CheckDetails { get; set; }    
    }

    /// <summary>
    /// Holds one GetCheckDetailResponse under a property of the same name and carries no serializer
    /// attributes.
    /// </summary>
    public class clsGetCheckDetailResponse
    {
        public GetCheckDetailResponse GetCheckDetailResponse { get; set; }
    }
}
