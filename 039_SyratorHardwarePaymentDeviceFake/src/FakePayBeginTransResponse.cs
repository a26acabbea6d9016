/*
 * Begin-transaction reply, adding the tranCookie value returned by the device.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("beginTransResponse")]
    public class FakePayBeginTransResponse : FakePayBaseResponse
    {
        public string tranCookie { get; set; }
    }
}
