/*
 * Reads the POSResponse to a void: the base response fields plus the ApprovalCode and
 * TransactionId elements.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Void reply.
    /// </summary>
    [XmlRoot("POSResponse")]
    public class FreedomPayVoidResponse : FreedomPayBaseResponse
    {
        public string ApprovalCode { get; set; }
        public string TransactionId { get; set; }
    }
}
