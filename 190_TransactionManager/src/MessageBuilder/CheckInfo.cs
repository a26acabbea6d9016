/*
 * Maps the CheckInfo XML element to six string properties for XmlSerializer, one per child element
 * of the same name. All values, including the fee, are kept as the raw element text with no
 * parsing or checks.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "CheckInfo")]
    public class CheckInfo
    {
        [XmlElement(ElementName = "CheckTraceId")]
        public string CheckTraceId { get; set; }

        [XmlElement(ElementName = "CheckNumber")]
        public string CheckNumber { get; set; }

        [XmlElement(ElementName = "BillingControlNumber")]
        public string BillingControlNumber { get; set; }

        [XmlElement(ElementName = "ReturnCheckFee")]
        public string ReturnCheckFee { get; set; }

        [XmlElement(ElementName = "ReturnCheckNote")]
        public string ReturnCheckNote { get; set; }

        [XmlElement(ElementName = "DenialRecordNumber")]
        public string DenialRecordNumber { get; set; }
    }
}
