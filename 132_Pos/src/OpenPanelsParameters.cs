/*
 * Serializes a list of panel ids as Panel elements, each with an Id attribute, under a Panels
 * element inside OpenPanels. FromXml appends the ids in document order to the list the constructor
 * creates.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class OpenPanelsParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "OpenPanels";

        private const string PanelElement = "Panel";
        private const string PanelsElement = "Panels";
        private const string PanelIdAttribute = "Id";

        public IdList PanelIds { get; set; }

        public OpenPanelsParameters()
        {
            // initialize
            PanelIds = new IdList();
        }

        public static OpenPanelsParameters FromXml(string xml)
        {
            var parameters = new OpenPanelsParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                // The Panels container must exist, or this throws NullReferenceException. An empty
                // container simply gives an empty list, and a Panel without Id throws
                // ArgumentNullException.
                foreach (var panelElement in doc.Element(ElementName).Element(PanelsElement).Descendants(PanelElement))
                {
                    parameters.PanelIds.Add((int)panelElement.Attribute(PanelIdAttribute));
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);

            var panelsElement = new XElement(PanelsElement);
            foreach (int panelId in PanelIds)
            {
                var panelElement = new XElement(PanelElement);
                panelElement.Add(new XAttribute(PanelIdAttribute, panelId));
                panelsElement.Add(panelElement);
            }
            // Panels is added even when there are no ids. The reader above needs it there to avoid
            // the missing-container exception.
            element.Add(panelsElement);
            
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
