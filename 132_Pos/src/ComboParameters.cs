/*
 * Converts a combo button's settings, a promotion id plus a list of component and item id pairs,
 * to and from a single-line XML string. FromXml builds a new instance and, for non-empty input,
 * reads the root Combo element, its PromotionId and each ComboComponent below ComboComponents.
 * ToXml writes the same shape back. An empty or null string yields a default instance with
 * PromotionId 0 and an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class ComboParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Combo";

        private const string PromotionIdAttribute = "PromotionId";

        private const string ComboComponentElement = "ComboComponent";
        private const string ComboComponentsElement = "ComboComponents";
        private const string ComponentIdAttribute = "ComponentId";
        private const string ComponentItemIdAttribute = "ComponentItemId";

        /// <summary>
        /// Created empty by the constructor, so FromXml and ToXml can add to it or enumerate it
        /// without a null check, unless a caller assigns null.
        /// </summary>
        public List<ComboComponentRecord> ComponentItems { get; set; }
        public int PromotionId { get; set; }

        public ComboParameters()
        {
            ComponentItems = new List<ComboComponentRecord>();
        }

        public static ComboParameters FromXml(string xml)
        {
            var parameters = new ComboParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var comboElement = XDocument.Parse(xml).Element(ElementName);
                // A missing Combo root element causes a NullReferenceException here. A missing
                // PromotionId attribute causes an ArgumentNullException from the int conversion.
                parameters.PromotionId = (int)comboElement.Attribute(PromotionIdAttribute);
                // Descendants matches ComboComponent elements at any depth under ComboComponents.
                // A missing ComboComponents element throws NullReferenceException.
                foreach (var comboComponentItemElement in 
                    comboElement.Element(ComboComponentsElement).Descendants(ComboComponentElement))
                {
                    var componentIdAttribute = comboComponentItemElement.Attribute(ComponentIdAttribute);
                    // ToXml writes only ComponentId, so a record read through this fallback is
                    // saved back under the current name. If neither attribute exists, the int
                    // conversion below throws ArgumentNullException.
                    if (componentIdAttribute == null)
                    {
                        // older name
                        componentIdAttribute = comboComponentItemElement.Attribute("ComponentNumber");
                    }
                    var comboComponent = new ComboComponentRecord
                        {
                            ComponentId = (int)componentIdAttribute,
                            ItemId = (int)comboComponentItemElement.Attribute(ComponentItemIdAttribute)
                        };
                    parameters.ComponentItems.Add(comboComponent);
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            element.Add(new XAttribute(PromotionIdAttribute, PromotionId));
            var componentsXmlElement = new XElement(ComboComponentsElement);
            element.Add(componentsXmlElement);

            foreach (ComboComponentRecord record in ComponentItems)
            {
                var componentXmlElement = new XElement(ComboComponentElement);
                componentXmlElement.Add(new XAttribute(ComponentIdAttribute, record.ComponentId));
                componentXmlElement.Add(new XAttribute(ComponentItemIdAttribute, record.ItemId));
                componentsXmlElement.Add(componentXmlElement);
            }
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
