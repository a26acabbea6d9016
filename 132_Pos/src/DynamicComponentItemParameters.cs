/*
 * Stores two byte positions, one for a component and one for an item within it, as attributes of a
 * DynamicComponentItem element. FromXml returns the zeroed defaults for empty input or when the
 * root element has another name. Otherwise it requires both attributes.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class DynamicComponentItemParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "DynamicComponentItem";

        private const string ComponentItemPositionAttributeName = "ComponentItemPosition";
        private const string ComponentPositionAttributeName = "ComponentPosition";
        
        public byte ComponentItemPosition { get; set; }
        public byte ComponentPosition { get; set; }

        public static DynamicComponentItemParameters FromXml(string xml)
        {
            var record = new DynamicComponentItemParameters();

            if (string.IsNullOrEmpty(xml))
            {
                return record;
            }

            var element = XDocument.Parse(xml).Element(ElementName);

            if (element == null)
            {
                return record;
            }

            // Each value is read as an int and narrowed to byte, so only 0 to 255 keep their
            // value. A missing attribute throws ArgumentNullException.
            record.ComponentItemPosition = (byte) (int) element.Attribute(ComponentItemPositionAttributeName);
            record.ComponentPosition = (byte)(int)element.Attribute(ComponentPositionAttributeName);

            return record;
        }

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            
            // The attributes are written in a different order from the one FromXml reads them in.
            // This has no effect, because FromXml looks each attribute up by name.
            element.Add(new XAttribute(ComponentPositionAttributeName, ComponentPosition));
            element.Add(new XAttribute(ComponentItemPositionAttributeName, ComponentItemPosition));
            
            return element.ToString();
        }
    }
}
