/*
 * Wraps one menu id, kept in the MenuId attribute of a Menu element, and converts it to and from
 * XML; null or empty input leaves MenuId at zero.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class ChangeMenuParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "Menu";
        private const string MenuIdAttribute = "MenuId";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the targeted menuId.
        /// </summary>
        public int MenuId { get; set; }

        #endregion

        #region Constructors and Factories

        public static ChangeMenuParameters FromXml(string xml)
        {
            var parameters = new ChangeMenuParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var element = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);
                // The attribute is required once any XML is given: if it is absent the int cast
                // throws ArgumentNullException, and non-numeric text throws FormatException.
                parameters.MenuId = (int)element.Attribute(MenuIdAttribute);
            }

            return parameters;
        }

        #endregion

        #region Public Methods

        public override string ToXml()
        {
            var element = new XElement(ElementName);
            element.Add(new XAttribute(MenuIdAttribute, MenuId));

            return element.ToString();
        }

        #endregion        
    }
}
