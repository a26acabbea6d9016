/*
 * Saves a party-name button's default text, and whether a numeric keypad is used, in a NameParty
 * element. The text passes through Base64Helper in both directions: it is stored in its converted
 * form in the attribute and converted back on read.
 */
using System;
using System.Xml.Linq;
using Pos;

namespace Pos
{
    [Serializable]
    public class NamePartyParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "NameParty";

        private const string DefaultValueAttribute = "DefaultValue";
        private const string UseNumericKeypadAttribute = "UseNumericKeypad";

        public string DefaultValue { get; set; }
        public bool UseNumericKeypad { get; set; }

        public static NamePartyParameters FromXml(string xml)
        {
            var nameParty = new NamePartyParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var nameElement = XDocument.Parse(xml).Element(ElementName);
                string defaultValueAttribute = (string)nameElement.Attribute(DefaultValueAttribute);
                // A missing or empty attribute gives an empty string. After non-empty XML is read,
                // DefaultValue is therefore never null, though a new instance starts with null.
                nameParty.DefaultValue = (string.IsNullOrEmpty(defaultValueAttribute))
                               ? string.Empty
                               : Base64Helper.Base64StringToString(defaultValueAttribute);

                // The keypad flag is optional on read and stays false when absent, while ToXml
                // always writes it.
                if (nameElement.Attribute(UseNumericKeypadAttribute) != null)
                {
                    nameParty.UseNumericKeypad = (bool) nameElement.Attribute(UseNumericKeypadAttribute);
                }
            }
            return nameParty;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);

            element.Add(new XAttribute(DefaultValueAttribute,
                (string.IsNullOrEmpty(DefaultValue))
                    ? string.Empty
                    : Base64Helper.StringToBase64String(DefaultValue)));

            element.Add(new XAttribute(UseNumericKeypadAttribute, UseNumericKeypad));

            return element.ToString();
        }
    }
}
