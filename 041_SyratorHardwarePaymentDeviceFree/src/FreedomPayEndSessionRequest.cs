using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Closes the display session that a beginTransRequest opened.
    /// </summary>
    [XmlRoot("endTransRequest")]
    public class FreedomPayEndSessionRequest : FreedomPayBaseRequest
    {
    }
}
