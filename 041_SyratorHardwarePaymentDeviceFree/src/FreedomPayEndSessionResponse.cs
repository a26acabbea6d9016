using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Reply to endTransRequest.
    /// </summary>
    [XmlRoot("endTransResponse")]
    public class FreedomPayEndSessionResponse : FreedomPayBaseResponse
    {
    }
}
