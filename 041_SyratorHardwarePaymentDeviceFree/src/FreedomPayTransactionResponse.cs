using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Also used as the timeout response built in ProcessRequest, with Decision F and error code
    /// 3000.
    /// </summary>
    [XmlRoot("POSResponse")]
    public class FreedomPayTransactionResponse : FreedomPayBaseResponse
    {
        public string ApprovalCode { get; set; }
        public string ExpiryDate { get; set; }
        public string IssuerName { get; set; }
        public string MaskedCardNumber { get; set; }
        public decimal TipAmount { get; set; }
        public string TransactionId { get; set; }
    }
}
