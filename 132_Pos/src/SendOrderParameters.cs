/*
 * Converts a send-order button's suppress-error-message flag to and from a SendOrder element.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SendOrderParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "SendOrder";
        private const string SuppressErrorMessageAttribute = "SuppressErrorMessage";

        #endregion

        #region Properties

        public bool SuppressErrorMessage { get; set; }

        #endregion

        #region Public methods

        public static SendOrderParameters FromXml(string xml)
        {
            var result = new SendOrderParameters();

            // The empty catch swallows any parse or lookup failure, so bad or incomplete XML
            // yields an instance with SuppressErrorMessage false instead of an exception.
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

            // Written as "true" or "false", which the bool conversion in FromXml reads back.
            output.Add(new XAttribute(SuppressErrorMessageAttribute, SuppressErrorMessage));

            return output.ToString();
        }

        #endregion
    }
}
