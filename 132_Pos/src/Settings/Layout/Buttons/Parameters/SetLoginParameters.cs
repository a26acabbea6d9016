/*
 * Holds a login type for a set-login button and converts it to and from a SetLogin element whose
 * Type attribute carries the enum member name.
 */
using System;
using System.Xml.Linq;

namespace Pos.Settings.Layout.Buttons.Parameters
{
    [Serializable]
    public class SetLoginParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "SetLogin";
        private const string TypeAttribute = "Type";

        public SetLoginType Type { get; set; }

        public static SetLoginParameters FromXml(string xml)
        {
            SetLoginParameters val = new SetLoginParameters();
            // Null or empty xml returns default(SetLoginType).
            if (!string.IsNullOrEmpty(xml))
            {
                // ReSharper disable once PossibleNullReferenceException
                var element = XDocument.Parse(xml).Element(ElementName);
                // Case-insensitive parse. A missing element throws NullReferenceException, and a
                // missing or unknown Type attribute makes Enum.Parse throw.
                val.Type = (SetLoginType)Enum.Parse(typeof(SetLoginType), (string)element.Attribute(TypeAttribute), true);
            }
            return val;
        }

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            xmlElement.Add(new XAttribute(TypeAttribute, Type.ToString()));

            return xmlElement.ToString();
        }
    }
}
