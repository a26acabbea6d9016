/*
 * Reads and writes the item a button orders, how its price is chosen and a price value, as
 * attributes of an OrderItem element. Only ItemId is required, PriceMethod falls back to
 * ItemPrice, and Price falls back to 0. Any NullReferenceException from parsing is tagged with the
 * input XML before it is rethrown.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class OrderItemParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "OrderItem";

        private const string ItemIdAttribute = "ItemId";

        private const string PriceMethodAttribute = "PriceMethod";
        private const string PriceAttribute = "Price";

        public int ItemId { get; set; }

        public ItemPriceMethod PriceMethod { get; set; }

        public decimal Price { get; set; }

        public static OrderItemParameters FromXml(string xml)
        {
            try
            {
                var parameters = new OrderItemParameters();

                if (!string.IsNullOrEmpty(xml))
                {
                    var element = XDocument.Parse(xml).Element(ElementName);

                    parameters.ItemId = (int)element.Attribute(ItemIdAttribute);

                    var attribute = element.Attribute(PriceMethodAttribute);
                    if (attribute == null)
                    {
                        parameters.PriceMethod = ItemPriceMethod.ItemPrice;
                    }
                    else
                    {
                        parameters.PriceMethod =
                            (ItemPriceMethod) Enum.Parse(typeof (ItemPriceMethod), attribute.Value, true);
                    }

                    // A missing Price attribute also resets PriceMethod to ItemPrice, whatever the
                    // PriceMethod attribute said. For example, PriceMethod present with no Price
                    // ends as ItemPrice with Price 0.
                    var priceAttribute = element.Attribute(PriceAttribute);
                    if (priceAttribute == null)
                    {
                        parameters.PriceMethod = ItemPriceMethod.ItemPrice;
                    }
                    else
                    {
                        // decimal.Parse uses the invariant culture, matching ToXml.
                        parameters.Price = decimal.Parse(priceAttribute.Value, CultureInfo.InvariantCulture);
                    }
                }

                return parameters;
            }
            catch (NullReferenceException ex)
            {
                ex.Data.Add("parametersXml", xml);
                throw;
            }
        }

        public override string ToXml()
        {
            var element = new XElement(ElementName);

            element.Add(new XAttribute(ItemIdAttribute, ItemId));
            element.Add(new XAttribute(PriceMethodAttribute, PriceMethod));
            // XAttribute formats the decimal with XML rules, independent of culture.
            element.Add(new XAttribute(PriceAttribute, Price));

            return element.ToString();
        }
    }
}
