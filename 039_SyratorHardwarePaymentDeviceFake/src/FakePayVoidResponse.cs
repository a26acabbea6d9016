/*
 * Void reply under POSResponse adding approval code and transaction id to the base fields.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("POSResponse")]
    public class FakePayVoidResponse : FakePayBaseResponse
    {
        public string ApprovalCode { get; set; }
        public string TransactionId { get; set; }
    }
}
