/*
 * Holds a list of panel ids and converts it to and from XML shaped as an AddPanelsToScreen root,
 * one Panels child, and one Panel element per id carrying it in an Id attribute. FromXml appends
 * ids in document order and ToXml writes them in list order, so duplicates and order survive a
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class AddPanelsToScreenParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "AddPanelsToScreen";
        private const string PanelElement = "Panel";
        private const string PanelsElement = "Panels";
        private const string PanelIdAttribute = "Id";

        #endregion

        #region Public Properties

        public List<int> PanelIds { get; set; }

        #endregion

        #region Constructors and Factories

        public AddPanelsToScreenParameters()
        {
            PanelIds = new List<int>();
        }

        public static AddPanelsToScreenParameters FromXml(string xml)
        {
            var parameters = new AddPanelsToScreenParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                // Null or empty input skips this and yields an empty list; a missing root or
                // Panels element makes this chain throw NullReferenceException.
                var element = XDocument.Parse(xml, LoadOptions.None).Element(ElementName).Element(PanelsElement);
                // Descendants also finds Panel elements nested deeper than the direct children of
                // Panels.
                foreach (var panelElement in element.Descendants(PanelElement))
                {
                    parameters.PanelIds.Add((int)panelElement.Attribute(PanelIdAttribute));
                }
            }

            return parameters;
        }

        #endregion

        #region Public Methods

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            var panelsElement = new XElement(PanelsElement);
            foreach (var panelId in PanelIds)
            {
                var panelElement = new XElement(PanelElement);
                panelElement.Add(new XAttribute(PanelIdAttribute, panelId));
                panelsElement.Add(panelElement);
            }
            element.Add(panelsElement);

            // DisableFormatting keeps the whole nested element on one line without indentation.
            return element.ToString(SaveOptions.DisableFormatting);
        }

        #endregion
    }
}
