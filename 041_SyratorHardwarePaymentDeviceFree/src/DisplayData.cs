using Syrator.Hardware.PaymentDevice.Core;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// This is the top level xml tag, which holds the smaller xml responses for display results.
    /// </summary>
    [Serializable]
    public class DisplayData
    {

        /// <summary>
        /// Kept only by the order constructor; it is private, so it is not serialized.
        /// </summary>
        private IPaymentDeviceOrderDetails orderDetails;

        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public DisplayData()
        {
        }
        /// <summary>
        /// Builds the line list and the totals placeholders from a single order.
        /// </summary>
        public DisplayData(IPaymentDeviceOrderDetails orderDetails)
        {
            this.orderDetails = orderDetails;
            this.ScrollingLines = new ScrollingLines(orderDetails);
            this.Placeholders = new Placeholders(orderDetails);
        }

        /// <summary>
        ///  Allows clearing of display for POI devices with soft keys and screens
        /// </summary>
        [XmlElement("clearDisplay")]
        [DataMember(EmitDefaultValue = false)]
        public bool ClearDisplay { get; set; }

        /// <summary>
        /// Up to 25 lines are supported, good for presenting order data to the consumer.
        /// </summary>
        [XmlElement("scrollingLines")]
        [DataMember(EmitDefaultValue = false)]
        public ScrollingLines ScrollingLines { get; set; }

        /// <summary>
        /// Dynamically set values for screens and keys on supported POI's
        /// </summary>
        [XmlElement("placeholders")]
        public Placeholders Placeholders { get; set; }
    }
}
