using Syrator.Hardware.PaymentDevice.Core;
using System;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Updates the display of an open session; tranCookie has to be the value from the
    /// beginTransResponse.
    /// </summary>
    [Serializable]
    [XmlRoot("updateDisplayRequest")]
    public class FreedomPayUploadOrderDetailsRequest : FreedomPayBaseRequest
    {
        [XmlElement("tranCookie")]
        public string tranCookie { get; set; }
        [XmlElement("displayData")]
        public DisplayData DisplayData { get; set; }

        public FreedomPayUploadOrderDetailsRequest(IPaymentDeviceOrderDetails orderDetails)
        {
            DisplayData = new DisplayData(orderDetails);
            // Keeps the current screen so the new lines replace the order without blanking the
            // display first.
            DisplayData.ClearDisplay = false;
        }
        public FreedomPayUploadOrderDetailsRequest()
        {
        }
    }
}
