/*
 * Stores the promotion id for a promotion button as the PromotionId attribute of a Promotion
 * element, read back by FromXml and written by ToXml.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class PromotionParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "Promotion";
        private const string PromotionIdAttribute = "PromotionId";

        #endregion

        #region Properties

        public int PromotionId { get; set; }

        #endregion

        #region Public methods

        public static PromotionParameters FromXml(string xml)
        {
            PromotionParameters result = new PromotionParameters();

            // Null or empty input leaves PromotionId at 0. Otherwise the root must be named
            // Promotion and must carry the attribute, since a differently named root leaves the
            // element null and the int conversion throws on a missing attribute.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var repeatItemsElement = doc.Element(ElementName);

                result.PromotionId = (int)repeatItemsElement.Attribute(PromotionIdAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            output.Add(new XAttribute(PromotionIdAttribute, PromotionId));

            return output.ToString();
        }

        #endregion
    }
}
