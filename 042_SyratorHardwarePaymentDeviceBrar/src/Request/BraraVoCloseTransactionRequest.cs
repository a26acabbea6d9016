using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Request
{
    /// <summary>
    /// Ends the transaction open on the card device, with the reason it is closed for.
    /// </summary>
    [XmlRoot("CloseTransactionRequest")]
    public class BraraVoCloseTransactionRequest : BraraVoBaseRequest
    {
        public string CloseReasonCode { get; set; }
        public string OrigGaldeNoTicketNum { get; set; }
        public ECOMMInfo ECOMMInfo { get; set; }
    }
}
