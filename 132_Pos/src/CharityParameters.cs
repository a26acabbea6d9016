/*
 * Wraps one charity id stored as the CharityId attribute of a Charity element; FromXml and ToXml
 * are inverses of each other, and null or empty input gives a charity id of zero.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class CharityParameters : ButtonBehaviorParameters
    {
        #region Constants
        
        private const string ElementName = "Charity";
        private const string CharityIdAttribute = "CharityId";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the charity id.
        /// </summary>
        public int CharityId { get; set; }

        #endregion

        #region Constructors and Factories

        public static CharityParameters FromXml(string xml)
        {
            var parameters = new CharityParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var charityElement = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);
                // Requires both the Charity root and its CharityId attribute; a missing root
                // throws NullReferenceException, a missing attribute throws ArgumentNullException.
                parameters.CharityId = (int)charityElement.Attribute(CharityIdAttribute);
            }

            return parameters;
        }

        #endregion

        #region Public Methods

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            element.Add(new XAttribute(CharityIdAttribute, CharityId));

            // Default formatting still yields a single line here, since the element has one
            // attribute and no children.
            return element.ToString();
        }

        #endregion        
    }
}
