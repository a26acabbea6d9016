/*
 * Holds the destination id for a send-with-destination button, kept in the DestinationId attribute
 * of a SendWithDestination element.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SendWithDestinationParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string DestinationIdAttribute = "DestinationId";
        private const string ElementName = "SendWithDestination";

        #endregion

        #region Properties

        public int DestinationId { get; set; }

        #endregion

        #region Public methods

        public static SendWithDestinationParameters FromXml(string xml)
        {
            SendWithDestinationParameters result = new SendWithDestinationParameters();

            // Without input, DestinationId stays 0. With input, a root of another name or a
            // missing attribute makes the lines below throw, and text such as "7" becomes 7.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var sendWithDestinationElement = doc.Element(ElementName);

                result.DestinationId = (int)sendWithDestinationElement.Attribute(DestinationIdAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);
            output.Add(new XAttribute(DestinationIdAttribute, DestinationId));
            return output.ToString();
        }

        #endregion
    }
}
