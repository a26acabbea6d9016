/*
 * Stores a list of item ids as Item elements with Id attributes, under Items inside
 * OrderWeightedItems. It reads them back in document order into the list the constructor creates.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class OrderWeightedItemsParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "OrderWeightedItems";

        private const string ItemElement = "Item";
        private const string ItemsElement = "Items";
        private const string ItemIdAttribute = "Id";

        public IdList ItemIds { get; set; }

        public OrderWeightedItemsParameters()
        {
            // initialize
            ItemIds = new IdList();
        }

        public static OrderWeightedItemsParameters FromXml(string xml)
        {
            var parameters = new OrderWeightedItemsParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                // Descendants finds Item elements at any depth below Items. A missing Items
                // element throws NullReferenceException, while an empty one gives an empty list.
                foreach (var itemElement in doc.Element(ElementName).Element(ItemsElement).Descendants(ItemElement))
                {
                    parameters.ItemIds.Add((int)itemElement.Attribute(ItemIdAttribute));
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);

            var itemsElement = new XElement(ItemsElement);
            foreach (int itemId in ItemIds)
            {
                var itemEelement = new XElement(ItemElement);
                itemEelement.Add(new XAttribute(ItemIdAttribute, itemId));
                itemsElement.Add(itemEelement);
            }
            // Items is written even when the list is empty, so the output always reads back
            // without the missing-container exception.
            element.Add(itemsElement);

            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
