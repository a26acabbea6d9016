/*
 * Converts the suppress-error-message flag of a reprint-all-credit-drafts button to and from a
 * ReprintAllCreditDrafts element.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class ReprintAllCreditDraftsParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "ReprintAllCreditDrafts";
        private const string SuppressErrorMessageAttribute = "SuppressErrorMessage";

        #endregion

        #region Properties

        public bool SuppressErrorMessage { get; set; }

        #endregion

        #region Public methods

        public static ReprintAllCreditDraftsParameters FromXml(string xml)
        {
            var result = new ReprintAllCreditDraftsParameters();

            // Every failure inside the try is caught and discarded, whether malformed XML, a
            // differently named root, or a missing or invalid attribute. The method therefore
            // returns an instance instead of throwing, and SuppressErrorMessage stays false unless
            // the final assignment succeeds.
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    var doc = XDocument.Parse(xml);
                    var reprintAllCreditDrafts = doc.Element(ElementName);

                    result.SuppressErrorMessage = (bool)reprintAllCreditDrafts.Attribute(SuppressErrorMessageAttribute);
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
