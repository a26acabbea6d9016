/*
 * Converts a smart item button's settings to and from XML: a group id, a default item id, and a
 * list of entries pairing a smart element number with an item id. ToXml writes a SmartItem element
 * with GroupId and DefaultItemId attributes, plus an Items child holding one Item per entry, on a
 * single line. FromXml reads the same shape into a fresh instance whose list the constructor
 * created. It falls back to the older Group attribute when GroupId is missing.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SmartItemParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementAttribute = "Element";
        private const string DefaultItemAttribute = "DefaultItemId";
        private const string ElementName = "SmartItem";
        private const string GroupIdAttribute = "GroupId";
        private const string ItemIdAttribute = "ItemId";
        private const string ItemElement = "Item";
        private const string ItemsElement = "Items";

        #endregion

        #region Properties

        public int DefaultItemId { get; set; }
        public List<SmartItemEntry> SmartItems { get; set; }
        public int SmartGroupId { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creating the list here lets FromXml add entries directly and lets ToXml loop over an
        /// instance built with no entries.
        /// </summary>
        public SmartItemParameters()
        {
            SmartItems = new List<SmartItemEntry>();
        }

        #endregion

        #region Public methods

        public static SmartItemParameters FromXml(string xml)
        {
            var result = new SmartItemParameters();

            // Null or empty input returns zero ids and an empty list.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var element = doc.Element(ElementName);

                // DefaultItemId is required, since the int conversion throws if it is missing.
                result.DefaultItemId = (int)element.Attribute(DefaultItemAttribute);

                // GroupId wins when both are present. If neither exists, groupAttribute stays null
                // and the int conversion below throws.
                var groupAttribute = element.Attribute(GroupIdAttribute);
                if (groupAttribute == null)
                {
                    // Backwards compat
                    groupAttribute = element.Attribute("Group");
                }
                result.SmartGroupId = (int)groupAttribute;

                // The Items child is required because reading from a missing one throws.
                // Descendants matches Item elements at any depth beneath it in document order, so
                // entries come back in the order ToXml wrote them.
                var itemsElement = element.Element(ItemsElement);
                foreach (var item in itemsElement.Descendants(ItemElement))
                {
                    result.SmartItems.Add(new SmartItemEntry
                    {
                        SmartElement = (int)item.Attribute(ElementAttribute),
                        ItemId = (int)item.Attribute(ItemIdAttribute),
                    });
                }
            }

            return result;
        }

        public override string ToXml()
        {
            var smartElement = new XElement(ElementName);

            smartElement.Add(new XAttribute(GroupIdAttribute, SmartGroupId));

            smartElement.Add(new XAttribute(DefaultItemAttribute, DefaultItemId));

            var itemsElement = new XElement(ItemsElement);

            // An empty list still produces an empty Items element, which FromXml needs and reads
            // back as zero entries.
            foreach (var smartItem in SmartItems)
            {
                var itemElement = new XElement(ItemElement);

                itemElement.Add(new XAttribute(ElementAttribute, smartItem.SmartElement));
                itemElement.Add(new XAttribute(ItemIdAttribute, smartItem.ItemId));

                itemsElement.Add(itemElement);
            }

            smartElement.Add(itemsElement);

            // DisableFormatting keeps the nested elements on one line with no indentation
            // whitespace.
            return smartElement.ToString(SaveOptions.DisableFormatting);
        }

        #endregion

        #region SmartItemEntry Class

        /// <summary>
        /// Pairs one smart element number with an item id; each entry maps to one Item element.
        /// </summary>
        public class SmartItemEntry
        {
            #region Properties

            public int ItemId { get; set; }
            public int SmartElement { get; set; }

            #endregion
        }

        #endregion
    }
}
