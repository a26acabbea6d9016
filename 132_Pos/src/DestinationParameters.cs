/*
 * Reads and writes a destination button's settings, a destination id and whether to prompt about
 * unsent items, as a Destination XML element. Each attribute is optional on read, and a missing
 * one leaves the default 0 or false. ToXml always writes both.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class DestinationParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Destination";

        private const string DestinationIdAttribute = "DestinationId";
        private const string PromptIfUnsentItemsAttribute = "PromptIfUnsentItems";

        public int DestinationId { get; set; }
        public bool PromptIfUnsentItems { get; set; }

        public static DestinationParameters FromXml(string xml)
        {
            var parameters = new DestinationParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                // A missing Destination root element makes the next line throw
                // NullReferenceException.
                var destinationElement = XDocument.Parse(xml).Element(ElementName);
                var attribute = destinationElement.Attribute(DestinationIdAttribute);
                if (attribute != null)
                {
                    parameters.DestinationId = (int)attribute;
                }
                attribute = destinationElement.Attribute(PromptIfUnsentItemsAttribute);
                if (attribute != null)
                {
                    // The bool conversion follows XML rules: it accepts true, false, 1 or 0 and
                    // throws FormatException on anything else.
                    parameters.PromptIfUnsentItems = (bool)attribute;
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            element.Add(new XAttribute(DestinationIdAttribute, DestinationId));
            element.Add(new XAttribute(PromptIfUnsentItemsAttribute, PromptIfUnsentItems));
            return element.ToString();
        }
    }
}
