/*
 * Converts the repeat-items setting, whether to prompt for a quantity, to and from a RepeatItems
 * element with a PromptForQuantity attribute.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class RepeatItemsParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "RepeatItems";
        private const string PromptForQuantityAttribute = "PromptForQuantity";

        #endregion

        #region Properties

        public bool PromptForQuantity { get; set; }

        #endregion

        #region Public methods

        public static RepeatItemsParameters FromXml(string xml)
        {
            RepeatItemsParameters result = new RepeatItemsParameters();

            // A null or empty string skips parsing and leaves PromptForQuantity false. A parsed
            // element that lacks the attribute gets true below instead.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var repeatItemsElement = doc.Element(ElementName);

                var promptForQuantity = repeatItemsElement.Attribute(PromptForQuantityAttribute);
                if (promptForQuantity == null)
                {
                    // Default prompt behavior to true for backwards compatibility
                    result.PromptForQuantity = true;
                }
                else
                {
                    // A present attribute must hold a valid boolean such as "true" or "false", or
                    // the conversion throws.
                    result.PromptForQuantity = (bool)promptForQuantity;
                }
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            // The flag is always written, so strings from ToXml never fall back on the
            // missing-attribute default.
            output.Add(new XAttribute(PromptForQuantityAttribute, PromptForQuantity));
            
            return output.ToString();
        }

        #endregion
    }
}
