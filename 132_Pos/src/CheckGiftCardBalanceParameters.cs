/*
 * Wraps the balance display type for a gift card balance check, stored by enum name in the
 * BalanceDisplayType attribute of a CheckGiftCardBalance element; null or empty input leaves the
 * enum at its default value.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class CheckGiftCardBalanceParameters : ButtonBehaviorParameters
    {
        #region Constants
        
        private const string ElementName = "CheckGiftCardBalance";
        private const string BalanceDisplayTypeAttribute = "BalanceDisplayType";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the balance display type.
        /// </summary>
        public BalanceDisplayType BalanceDisplayType { get; set; }

        #endregion

        #region Constructors and Factories

        public static CheckGiftCardBalanceParameters FromXml(string xml)
        {
            var parameters = new CheckGiftCardBalanceParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var element = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);
                // Parsing ignores case, so a member name in any letter case works; a missing
                // attribute passes null and throws ArgumentNullException, and a name that is not a
                // member throws ArgumentException.
                parameters.BalanceDisplayType = (BalanceDisplayType)Enum.Parse(typeof(BalanceDisplayType), (string)element.Attribute(BalanceDisplayTypeAttribute), true);
            }

            return parameters;
        }

        #endregion

        #region Public Methods

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            // XAttribute stores the enum through ToString, so the member name rather than its
            // number is written, which is the form the parse in FromXml expects.
            element.Add(new XAttribute(BalanceDisplayTypeAttribute, BalanceDisplayType));

            return element.ToString();
        }

        #endregion        
    }
}
