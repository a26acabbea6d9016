/*
 * Saves one byte position as the Position attribute of a DynamicIncludedModifier element and reads
 * it back. Empty input gives position 0.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class DynamicIncludedModifierParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "DynamicIncludedModifier";

        private const string PositionAttributeName = "Position";

        public byte Position { get; set; }

        public static DynamicIncludedModifierParameters FromXml(string xml)
        {
            var parameters = new DynamicIncludedModifierParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var element = XDocument.Parse(xml).Element(ElementName);

                // A missing root element or attribute throws here. The int that is read is
                // narrowed to byte, so only values from 0 to 255 come through unchanged.
                parameters.Position = (byte)(int)element.Attribute(PositionAttributeName);
            }

            return parameters;
        }

        public override string ToXml()
        {
            var element = new XElement(ElementName);

            element.Add(new XAttribute(PositionAttributeName, Position));

            return element.ToString();
        }
    }
}
