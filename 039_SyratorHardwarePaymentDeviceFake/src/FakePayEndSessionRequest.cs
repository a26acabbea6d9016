/*
 * End-of-transaction request under endTransRequest carrying only the base fields.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("endTransRequest")]
    public class FakePayEndSessionRequest : FakePayBaseRequest
    {
    }
}
