/*
 * Keeps which kind of order recall a button performs, saved as the enum member name in the
 * RecallType attribute of a RecallOrder element.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class RecallOrderParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "RecallOrder";
        private const string RecallTypeAttribute = "RecallType";

        #endregion

        #region Properties

        public RecallType RecallType { get; set; }

        #endregion

        #region Public methods

        public static RecallOrderParameters FromXml(string xml)
        {
            RecallOrderParameters result = new RecallOrderParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var recallOrderElement = doc.Element(ElementName);

                // Parsing ignores case, so a name ToXml wrote reads back in any letter case. A
                // missing attribute passes null to Enum.Parse, which then throws, as it does for a
                // name that matches no member.
                result.RecallType = (RecallType)System.Enum.Parse(typeof(RecallType), (string)recallOrderElement.Attribute(RecallTypeAttribute), true);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);
            // The enum is written as its member name, which matches the name-based parse in
            // FromXml.
            output.Add(new XAttribute(RecallTypeAttribute, RecallType));
            return output.ToString();
        }

        #endregion
    }
}
