/*
 * End-of-transaction reply under endTransResponse with only the base response fields.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("endTransResponse")]
    public class FakePayEndSessionResponse : FakePayBaseResponse
    {
    }
}
