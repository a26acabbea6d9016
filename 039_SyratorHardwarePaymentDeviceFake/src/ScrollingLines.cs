using Syrator.Hardware.PaymentDevice.CoreSdk.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    /// <summary>
    /// Up to 25 lines are supported, good for presenting order data to the consumer.
    /// </summary>
    [Serializable]
    public class ScrollingLines
    {
        [XmlElement("line")]
        [DataMember(EmitDefaultValue = false)]
        public List<XMLLine> Lines { get; set; }
        /// <summary>
        /// Private, so XmlSerializer skips it; it only steers line formatting while the lines are
        /// built.
        /// </summary>
        private bool IsRefund { get; set; }

        public ScrollingLines() { }

        public ScrollingLines(IPaymentDeviceOrderDetailsSdk orderDetails)
        {
            Lines = new List<XMLLine>();
            // An order counts as a refund only when all three totals are negative; a mix of signs
            // prints prices as they stand.
            if (orderDetails.Subtotal < 0 && orderDetails.TaxTotal < 0 && orderDetails.Total < 0)
            {
                IsRefund = true;
            }
            PopulateLines(orderDetails.LineItems);
        }



        /// <summary>
        /// Recursive, so sub items follow their parent line and are indented 4 more spaces at each
        /// level.
        /// </summary>
        private void PopulateLines(List<IPaymentDeviceOrderItemSdk> lineItems, int indentIndex = 0)
        {
            if (lineItems != null && lineItems.Count > 0)
            {
                // Loops over a copy of the list; the items themselves are still changed below.
                foreach (var lineItem in lineItems.ToList())
                {
                    if (lineItem.OrderItemType == CoreSdk.Enums.PaymentDeviceOrderItemTypeSdk.Hidden) continue;
                    XMLLine xmlLine = new XMLLine();

                    string padLine = GetFormattedLine(lineItem, indentIndex);

                    xmlLine.Value = padLine;
                    Lines.Add(xmlLine);

                    if (lineItem.SubItems?.Count > 0)
                    {
                        PopulateLines(lineItem.SubItems, indentIndex + 4);
                    }
                }
            }
        }

        /// <summary>
        /// A zero price prints blank and a negative price prints in brackets; -3.5 becomes ($3.50)
        /// under en-US.
        /// </summary>
        private string GetFormattedLine(IPaymentDeviceOrderItemSdk lineItem, int indentIndex)
        {
            string line = string.Empty;
            string indent = string.Empty.PadLeft(indentIndex);
            var extendedPrice = lineItem.ExtendedPrice;
            // A refund order prints each price with its sign flipped; the caller's item keeps its price.
            if (IsRefund)
                extendedPrice = extendedPrice * -1;
            string orderItemPriceString = extendedPrice == 0.00m ? "" :
                extendedPrice < 0 ? String.Format("({0:C})", Math.Abs(extendedPrice)) :
                String.Format("{0:C}", extendedPrice);

            // This trims the caller's item in place, and a null Description throws here.
            lineItem.Description = lineItem.Description.Trim();
            
            // Concatenates and formats each line to be 40 characters, sales amount at the end.
            line = string.Format("{0,-40} {1,5}  {2,20}", indent + lineItem.Description,
                lineItem.Quantity > 0 ? lineItem.Quantity.ToString() : "",
                orderItemPriceString).TrimEnd(Array.Empty<char>());

            return line;
        }
    }

    /// <summary>
    /// A single presentation row of data for a order line
    /// </summary>
    [Serializable]
    public class XMLLine
    {
        [XmlText]
        [DataMember(EmitDefaultValue = false)]
        public string Value { get; set; }

        /// <summary>
        /// Constructor that sets the line value, most commonly used.
        /// </summary>
        /// <param name="lineText"></param>
        public XMLLine(string lineText)
        {
            this.Value = lineText;
        }

        /// <summary>
        /// Default constructor required for serialization.
        /// </summary>
        public XMLLine()
        {
        }
    }
}
