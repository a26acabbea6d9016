/*
 * Stores the cell number used by a kitchen-order reprioritize button as the CellNumber attribute
 * of a ReprioritizeKitchenOrder element.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class ReprioritizeKitchenOrderParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string CellNumberAttribute = "CellNumber";
        private const string ElementName = "ReprioritizeKitchenOrder";

        #endregion

        #region Properties

        public int CellNumber { get; set; }

        #endregion

        #region Public methods

        public static ReprioritizeKitchenOrderParameters FromXml(string xml)
        {
            ReprioritizeKitchenOrderParameters result = new ReprioritizeKitchenOrderParameters();

            // Null or empty input gives CellNumber 0. Otherwise the element and its attribute are
            // both required, since the lookups below throw when either is missing; text "3", for
            // example, reads as 3.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var reprioritizeKitchenOrderElement = doc.Element(ElementName);

                result.CellNumber = (int)reprioritizeKitchenOrderElement.Attribute(CellNumberAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            output.Add(new XAttribute(CellNumberAttribute, CellNumber));

            return output.ToString();
        }

        #endregion
    }
}
