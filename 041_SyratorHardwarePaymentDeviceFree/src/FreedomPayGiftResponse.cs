using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Gift card reply, including the balance left on the card.
    /// </summary>
    [XmlRoot("POSResponse")]
    public class FreedomPayGiftResponse : FreedomPayBaseResponse
    {
        public decimal AccountBalance { get; set; }
        public string ApprovalCode { get; set; }
        public string MaskedCardNumber { get; set; }
        public decimal TipAmount { get; set; }
        public string TransactionId { get; set; }
        public string Track2 { get; set; }
    }
}
