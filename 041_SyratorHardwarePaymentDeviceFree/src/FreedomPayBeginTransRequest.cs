using Syrator.Hardware.PaymentDevice.Core;
using System;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{

    /// <summary>
    /// Starts a display session on the terminal with the order shown; the parameterless constructor
    /// is there for XML serialization.
    /// </summary>
    [Serializable]
    [XmlRoot("beginTransRequest")]
    public class FreedomPayBeginTransRequest : FreedomPayBaseRequest
    {
        [XmlElement("displayData")]
        public DisplayData DisplayData { get; set; }

        public FreedomPayBeginTransRequest(IPaymentDeviceOrderDetails orderDetails)
        {
            DisplayData = new DisplayData(orderDetails);
        }

        public FreedomPayBeginTransRequest()
        {
        }

    }
}
