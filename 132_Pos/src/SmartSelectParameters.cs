/*
 * Converts a smart select button's element number and group id to and from a SmartSelect element
 * with Element and GroupId attributes.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SmartSelectParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementAttribute = "Element";
        private const string ElementName = "SmartSelect";
        private const string GroupIdAttribute = "GroupId";

        #endregion

        #region Properties

        public int SmartElement { get; set; }
        public int SmartGroupId { get; set; }

        #endregion

        #region Public methods

        public static SmartSelectParameters FromXml(string xml)
        {
            SmartSelectParameters result = new SmartSelectParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var element = doc.Element(ElementName);

                // Element is required, since the int conversion throws when it is absent.
                result.SmartElement = (int)element.Attribute(ElementAttribute);

                // The older Group attribute is read only when GroupId is missing. Group="4" alone,
                // for example, gives SmartGroupId 4, and with neither attribute present the
                // conversion below throws.
                var groupAttribute = element.Attribute(GroupIdAttribute);
                if (groupAttribute == null)
                {
                    // Backwards compat
                    groupAttribute = element.Attribute("Group");
                }
                result.SmartGroupId = (int)groupAttribute;
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            output.Add(new XAttribute(ElementAttribute, SmartElement));
            // Only GroupId is written, so a value read through the Group fallback comes back out
            // under the newer name.
            output.Add(new XAttribute(GroupIdAttribute, SmartGroupId));

            return output.ToString();
        }

        #endregion
    }
}
