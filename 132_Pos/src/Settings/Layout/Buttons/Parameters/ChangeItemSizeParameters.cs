/*
 * Holds a change-item-size direction and converts it to and from a ChangeItemSize element whose
 * Direction attribute carries the enum member name.
 */
using System;
using System.Xml.Linq;

namespace Pos.Settings.Layout.Buttons.Parameters
{
    [Serializable]
    public class ChangeItemSizeParameters : ButtonBehaviorParameters
    {
        private const string DirectionAttribute = "Direction";
        private const string ElementName = "ChangeItemSize";

        public ChangeItemSizeDirection Direction { get; set; }

        public static ChangeItemSizeParameters FromXml(string xml)
        {
            var val = new ChangeItemSizeParameters();
            // Null or empty xml returns default(ChangeItemSizeDirection) without parsing.
            if (!string.IsNullOrEmpty(xml))
            {
                // ReSharper disable once PossibleNullReferenceException
                XElement element = XDocument.Parse(xml).Element(ElementName);
                // Case-insensitive parse. A missing element throws NullReferenceException, and a
                // missing attribute casts to null, which Enum.Parse rejects.
                val.Direction = (ChangeItemSizeDirection)Enum.Parse(typeof(ChangeItemSizeDirection), (string)element.Attribute(DirectionAttribute), true);
            }
            return val;
        }

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            // The member name written here is what FromXml parses back.
            xmlElement.Add(new XAttribute(DirectionAttribute, Direction.ToString()));

            return xmlElement.ToString();
        }
    }
}
