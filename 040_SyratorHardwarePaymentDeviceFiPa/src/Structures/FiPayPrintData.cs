/*
 * XmlSerializer shape for print data: four string elements under a FiPayPrintData root, each
 * element name, such as _9f06, mapped to a property.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FiPay.Structures
{
    [XmlRoot("FiPayPrintData")]
    public class FiPayPrintData
    {
        [XmlElement("_4f")]
        public string AID_Alt { get; set; }

        [XmlElement("_9f06")]
        public string AID { get; set; }

        [XmlElement("_9f12")]
        public string APP { get; set; }

        [XmlElement("_9f34")]
        public string CMV { get; set; }
    }
}
