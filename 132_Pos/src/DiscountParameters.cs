/*
 * Round-trips a single discount id through a Discount XML element, and empty input gives
 * DiscountId 0.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class DiscountParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Discount";

        private const string DiscountIdAttribute = "DiscountId";

        public int DiscountId { get; set; }

        public static DiscountParameters FromXml(string xml)
        {
            var parameters = new DiscountParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var discountElement = XDocument.Parse(xml).Element(ElementName);
                // DiscountId is required here. A missing attribute throws ArgumentNullException,
                // and a non-integer value throws FormatException.
                parameters.DiscountId = (int)discountElement.Attribute(DiscountIdAttribute);
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            element.Add(new XAttribute(DiscountIdAttribute, DiscountId));
            return element.ToString();
        }
    }
}
