/*
 * Saves which cash drawer to open as the DrawerNumber attribute of an OpenCashDrawer element.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class OpenCashDrawerParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "OpenCashDrawer";

        private const string AttributeName = "DrawerNumber";

        public int DrawerNumber { get; set; }

        public static OpenCashDrawerParameters FromXml(string xml)
        {
            var parameters = new OpenCashDrawerParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var element = XDocument.Parse(xml).Element(ElementName);

                // DrawerNumber is required once XML is given: a missing root element or attribute
                // throws. Empty input leaves it at 0.
                parameters.DrawerNumber = (int)element.Attribute(AttributeName);
            }

            return parameters;
        }

        public override string ToXml()
        {
            var element = new XElement(ElementName);

            element.Add(new XAttribute(AttributeName, DrawerNumber));

            // The element has no children, so disabling formatting gives the same one-line output
            // as plain ToString.
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
