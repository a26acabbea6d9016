/*
 * Carries one flag telling a print-order button whether to print every split order, stored as an
 * attribute on a PrintOrder element and converted both ways by FromXml and ToXml.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class PrintOrderParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "PrintOrder";
        private const string PrintAllSplitOrdersAttribute = "PrintAllSplitOrders";

        #endregion

        #region Properties

        public bool PrintAllSplitOrders { get; set; }

        #endregion

        #region Public methods

        public static PrintOrderParameters FromXml(string xml)
        {
            PrintOrderParameters result = new PrintOrderParameters();

            // Null or empty input skips parsing and keeps the false default; malformed XML makes
            // XDocument.Parse throw.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var printOrderElement = doc.Element(ElementName);
                // The null-conditional guards only the element lookup; a missing element or
                // attribute yields a null bool?, which then defaults to false.
                result.PrintAllSplitOrders = (bool?)printOrderElement?.Attribute(PrintAllSplitOrdersAttribute) ?? false;
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            // The flag is always written, so a round trip reproduces it; true, for example,
            // becomes PrintAllSplitOrders="true".
            output.Add(new XAttribute(PrintAllSplitOrdersAttribute, PrintAllSplitOrders));

            return output.ToString();
        }

        #endregion
    }
}
