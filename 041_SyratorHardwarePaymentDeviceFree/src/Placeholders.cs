using Syrator.Hardware.PaymentDevice.Core;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{   
    /// <summary>
    /// Dynamically set values for screens and keys on supported POI's
    /// </summary>
    [Serializable]    
    public class Placeholders
    {

        private IPaymentDeviceOrderDetails orderDetails;

        [XmlElement("ph")]
        public List<PH> PH { get; set; }

        public Placeholders() { }
        /// <summary>
        /// Builds the header, the labels and the currency amounts of the order.
        /// </summary>
        public Placeholders(IPaymentDeviceOrderDetails orderDetails)
        {
            this.orderDetails = orderDetails;
            this.PH = new List<PH>();
            PopulatePHElements(orderDetails);
        }

       
        private void PopulatePHElements(IPaymentDeviceOrderDetails orderDetails)
        {
            PH.Add(new PH("HEADER", "Items"));
            PH.Add(new PH("LABEL1", "Subtotal"));
            PH.Add(new PH("LABEL2", "Tax"));
            PH.Add(new PH("LABEL3", "Total"));
            // "C" uses the current culture, so a subtotal of 12.5 is shown as $12.50 under en-US.
            PH.Add(new PH("AMOUNT1", orderDetails.Subtotal.ToString("C")));
            PH.Add(new PH("AMOUNT2", orderDetails.TaxTotal.ToString("C"))); ;
            PH.Add(new PH("AMOUNT3", orderDetails.Total.ToString("C")));
        }
    }
}
