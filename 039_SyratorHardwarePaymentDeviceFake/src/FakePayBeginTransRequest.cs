/*
 * Begin-transaction request under a beginTransRequest root, carrying display data built from the
 * order so the device can show its lines and totals.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using System;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{

    [Serializable]
    [XmlRoot("beginTransRequest")]
    public class FakePayBeginTransRequest : FakePayBaseRequest
    {
        [XmlElement("displayData")]
        public DisplayData DisplayData { get; set; }

        /// <summary>
        /// Builds scrolling lines and placeholders from the order at construction time.
        /// </summary>
        public FakePayBeginTransRequest(IPaymentDeviceOrderDetailsSdk orderDetails)
        {
            DisplayData = new DisplayData(orderDetails);
        }

        /// <summary>
        /// Parameterless constructor for XmlSerializer; DisplayData stays null.
        /// </summary>
        public FakePayBeginTransRequest()
        {
        }

    }
}
