using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Card data read by the terminal; EntryMode here hides the base property.
    /// </summary>
    [XmlRoot("POSResponse")]
    public class FreedomPayCaptureCardDataResponse : FreedomPayBaseResponse
    {
        public string EntryMode { get; set; }
        public string Track1 { get; set; }
        public string Track2 { get; set; }
    }
}
