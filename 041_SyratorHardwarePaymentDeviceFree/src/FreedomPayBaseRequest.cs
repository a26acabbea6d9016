using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Fields common to every request; derived classes add RequestType, amounts and LaneId as each
    /// message needs them.
    /// </summary>
    public abstract class FreedomPayBaseRequest
    {
        public string ClientEnvironment { get; set; }
        public string InvoiceNumber { get; set; }
        public string MerchantReferenceCode { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string RegisterNumber { get; set; }
        /// <summary>
        /// Used for logging only and kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public string CardType { get; set; }
    }

}
