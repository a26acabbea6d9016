/*
 * Holds the order confirmation display options id for an override button, stored in an
 * OrderConfirmationDisplayOptionsId attribute on an OverrideOrderConfirmationDisplay element.
 */
using System;
using System.Xml.Linq;

namespace Pos.Settings.Layout.Buttons.Parameters
{
    [Serializable]
    public class OverrideOrderConfirmationDisplayParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "OverrideOrderConfirmationDisplay";
        public static string OrderConfirmationDisplayIdAttribute = "OrderConfirmationDisplayOptionsId";
        private int _orderConfirmationDisplayOptionsId;

        public int OrderConfirmationDisplayOptionsId
        {
            get { return _orderConfirmationDisplayOptionsId; }
            set { _orderConfirmationDisplayOptionsId = value; }
        }

        public static OverrideOrderConfirmationDisplayParameters FromXml(string xml)
        {
            var val = new OverrideOrderConfirmationDisplayParameters();
            // Null or empty xml leaves the id at 0.
            if (!string.IsNullOrEmpty(xml))
            {
                int orderConfirmationDisplayOptionsId;
                // A missing element or attribute, or a non-numeric value, gives 0 instead of
                // throwing. The element name differs from the claim parameters, so XML from
                // ClaimOrderConfirmationDisplayParameters.ToXml finds no element here and yields
                // 0.
                int.TryParse(XDocument.Parse(xml).Element(ElementName)?.Attribute(OrderConfirmationDisplayIdAttribute)?.Value, out orderConfirmationDisplayOptionsId);
                val.OrderConfirmationDisplayOptionsId = orderConfirmationDisplayOptionsId;
            }
            return val;
        }

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            // FromXml and ToXml both use OrderConfirmationDisplayIdAttribute for the attribute
            // name.
            xmlElement.Add(new XAttribute(OrderConfirmationDisplayIdAttribute, OrderConfirmationDisplayOptionsId.ToString()));

            return xmlElement.ToString();
        }
    }
}
