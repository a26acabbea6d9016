/*
 * Keeps one modifier code id in a ModifierCode element, saved under the ModCode attribute name
 * rather than the property name.
 */
using System;
using System.Xml.Linq;
using Pos;

namespace Pos
{
    [Serializable]
    public class ModifierCodeParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "ModifierCode";

        private const string CodeAttribute = "ModCode";

        public int ModifierCodeId { get; set; }

        public static ModifierCodeParameters FromXml(string xml)
        {
            var parameters = new ModifierCodeParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var modifierCodeElement = XDocument.Parse(xml).Element(ElementName);
                // A missing root element or ModCode attribute throws, while empty input leaves
                // ModifierCodeId at 0.
                parameters.ModifierCodeId = (int)modifierCodeElement.Attribute(CodeAttribute);
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            element.Add(new XAttribute(CodeAttribute, ModifierCodeId));
            return element.ToString();
        }
    }
}
