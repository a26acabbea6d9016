/*
 * Holds the order confirmation display options id for a claim button, stored in an
 * OrderConfirmationDisplayOptionsId attribute on a ClaimOrderConfirmationDisplay element.
 */
using System;
using System.Xml.Linq;

namespace Pos.Settings.Layout.Buttons.Parameters
{
    [Serializable]
    public class ClaimOrderConfirmationDisplayParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "ClaimOrderConfirmationDisplay";
        private const string OrderConfirmationDisplayIdAttribute = "OrderConfirmationDisplayOptionsId";
        private int _orderConfirmationDisplayOptionsId;

        public int OrderConfirmationDisplayOptionsId
        {
            get { return _orderConfirmationDisplayOptionsId; }
            set { _orderConfirmationDisplayOptionsId = value; }
        }

        public static ClaimOrderConfirmationDisplayParameters FromXml(string xml)
        {
            var val = new ClaimOrderConfirmationDisplayParameters();
            // Null or empty xml leaves the id at 0.
            if (!string.IsNullOrEmpty(xml))
            {
                int orderConfirmationDisplayOptionsId;
                // Null-conditionals plus TryParse turn a missing element, a missing attribute or a
                // non-numeric value into 0 instead of an exception. For example "12" gives 12 and
                // "abc" gives 0, but malformed XML still throws from XDocument.Parse.
                int.TryParse(XDocument.Parse(xml).Element(ElementName)?.Attribute(OrderConfirmationDisplayIdAttribute)?.Value, out orderConfirmationDisplayOptionsId);
                val.OrderConfirmationDisplayOptionsId = orderConfirmationDisplayOptionsId;
            }
            return val;
        }

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            // Written with int.ToString, which FromXml's int.TryParse reads back.
            xmlElement.Add(new XAttribute(OrderConfirmationDisplayIdAttribute, OrderConfirmationDisplayOptionsId.ToString()));

            return xmlElement.ToString();
        }
    }
}
