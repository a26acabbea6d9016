using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// The tranCookie returned here is needed by later updateDisplayRequest calls.
    /// </summary>
    [XmlRoot("beginTransResponse")]
    public class FreedomPayBeginTransResponse : FreedomPayBaseResponse
    {
        public string tranCookie { get; set; }
    }
}
