/*
 * Converts a send-party button's suppress-error-message flag to and from XML, with FromXml reading
 * the same element name and attribute that ToXml writes.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SendPartyParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "SendOrder";
        private const string SuppressErrorMessageAttribute = "SuppressErrorMessage";

        #endregion

        #region Properties
        public bool SuppressErrorMessage { get; set; }

        #endregion

        #region Public methods

        public static SendPartyParameters FromXml(string xml)
        {
            var result = new SendPartyParameters();

            // Every exception from parsing or attribute lookup is discarded, leaving the default
            // false when the XML is malformed, the root has another name, or the attribute is
            // missing or not a boolean.
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    var doc = XDocument.Parse(xml);
                    var addItemElement = doc.Element(ElementName);

                    result.SuppressErrorMessage = (bool)addItemElement.Attribute(SuppressErrorMessageAttribute);
                }
            }
            catch { }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            // The flag is always written, so ToXml output reads back without reaching the catch.
            output.Add(new XAttribute(SuppressErrorMessageAttribute, SuppressErrorMessage));

            return output.ToString();
        }

        #endregion
    }
}
