/*
 * Display-update reply under updateDisplayResponse, exposing the tranCookie element as TranCookie.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    [XmlRoot("updateDisplayResponse")]
    public class FakePayUploadOrderDetailsResponse : FakePayBaseResponse
    {
        [XmlElement("tranCookie")]
        public string TranCookie { get; set; }
    }
}
