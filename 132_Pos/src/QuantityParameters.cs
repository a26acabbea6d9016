/*
 * Converts a quantity button's settings, a count and whether it is appended to the current
 * quantity, to and from a Quantity element with Append and Count attributes.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class QuantityParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string AppendToCurrentQuantityAttribute = "Append";
        private const string ElementName = "Quantity";
        private const string QuantityAttribute = "Count";

        #endregion

        #region Properties

        public bool AppendToCurrentQuantity { get; set; }
        public byte Quantity { get; set; }

        #endregion

        #region Public methods

        public static QuantityParameters FromXml(string xml)
        {
            QuantityParameters result = new QuantityParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);

                var repeatItemsElement = doc.Element(ElementName);

                // Both attributes are required, because the explicit conversions throw when either
                // is missing.
                result.AppendToCurrentQuantity = (bool)repeatItemsElement.Attribute(AppendToCurrentQuantityAttribute);
                // Count is read as an int and narrowed to byte, so only 0 to 255 come through
                // unchanged; "5", for example, yields 5.
                result.Quantity = (byte)(int)repeatItemsElement.Attribute(QuantityAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            output.Add(new XAttribute(AppendToCurrentQuantityAttribute, AppendToCurrentQuantity));
            // The byte is written as its decimal text, e.g. Count="12", which the int conversion
            // in FromXml reads back.
            output.Add(new XAttribute(QuantityAttribute, Quantity));

            return output.ToString();
        }

        #endregion
    }
}
