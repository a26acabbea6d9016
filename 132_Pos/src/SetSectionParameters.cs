/*
 * Keeps the section id chosen by a set-section button as the SectionId attribute of a Section
 * element, read by FromXml and written by ToXml.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SetSectionParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "Section";
        private const string SectionIdAttribute = "SectionId";

        #endregion

        #region Properties

        public int SectionId { get; set; }

        #endregion

        #region Public methods

        public static SetSectionParameters FromXml(string xml)
        {
            SetSectionParameters result = new SetSectionParameters();

            // Empty or null input leaves SectionId at 0. Non-empty input must have a Section root
            // carrying the attribute, or the lookups below throw.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var setSectionElement = doc.Element(ElementName);

                result.SectionId = (int)setSectionElement.Attribute(SectionIdAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            output.Add(new XAttribute(SectionIdAttribute, SectionId));

            return output.ToString();
        }

        #endregion
    }
}
