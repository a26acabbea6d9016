/*
 * Holds the screen id for a show-screen button as the ScreenId attribute of a ShowScreen element,
 * read by FromXml and written by ToXml.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class ShowScreenParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ScreenIdAttribute = "ScreenId";
        private const string ElementName = "ShowScreen";

        #endregion

        #region Properties

        public int ScreenId { get; set; }

        #endregion

        #region Public methods

        public static ShowScreenParameters FromXml(string xml)
        {
            ShowScreenParameters result = new ShowScreenParameters();

            // Null or empty input leaves ScreenId at 0. Otherwise a ShowScreen root with a
            // ScreenId attribute is required, since the lookups below throw without them.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var showScreenElement = doc.Element(ElementName);

                result.ScreenId = (int)showScreenElement.Attribute(ScreenIdAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);
            output.Add(new XAttribute(ScreenIdAttribute, ScreenId));
            return output.ToString();
        }

        #endregion
    }
}
