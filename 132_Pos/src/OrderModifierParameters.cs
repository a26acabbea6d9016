/*
 * Round-trips the id of a modifier item through the ItemId attribute of an OrderModifier element.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class OrderModifierParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "OrderModifier";

        private const string ItemIdAttribute = "ItemId";

        public int ItemId { get; set; }

        public static OrderModifierParameters FromXml(string xml)
        {
            var parameters = new OrderModifierParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var modifierElement = XDocument.Parse(xml).Element(ElementName);

                // The attribute is required once XML is given: a missing root element or attribute
                // throws. Empty input leaves ItemId at 0.
                parameters.ItemId = (int)modifierElement.Attribute(ItemIdAttribute);
            }

            return parameters;
        }

        public override string ToXml()
        {
            var element = new XElement(ElementName);

            element.Add(new XAttribute(ItemIdAttribute, ItemId));
            
            return element.ToString();
        }
    }
}
