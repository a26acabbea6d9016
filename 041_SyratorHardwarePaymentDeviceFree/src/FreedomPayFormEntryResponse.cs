using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Reply to the tip prompt; Data holds the raw entry.
    /// </summary>
    [XmlRoot("formEntryResponse")]
    public class FreedomPayFormEntryResponse : FreedomPayBaseResponse
    {
        [XmlElement("data")]
        public string Data { get; set; }

        /// <summary>
        /// Filled by the caller, not taken from the XML.
        /// </summary>
        [XmlIgnore]
        public decimal TipAmount {get;set;}

        [XmlIgnore]
        public decimal ChargeAmount { get; set; }
    }
}
