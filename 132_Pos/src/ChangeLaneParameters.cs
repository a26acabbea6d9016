/*
 * Wraps one lane id, stored in the LaneId attribute of a Lane element, and converts it to and from
 * XML; a null or empty string yields a lane id of zero.
 */
using System;
using System.Xml.Linq;

namespace Pos
{
    [Serializable]
    public class ChangeLaneParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "Lane";
        private const string LaneIdAttribute = "LaneId";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the targeted LaneId.
        /// </summary>
        public int LaneId { get; set; }

        #endregion

        #region Constructors and Factories

        public static ChangeLaneParameters FromXml(string xml)
        {
            var parameters = new ChangeLaneParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var element = XDocument.Parse(xml, LoadOptions.None).Element(ElementName);
                // A missing Lane root throws NullReferenceException here, and a missing LaneId
                // attribute throws ArgumentNullException from the int cast.
                parameters.LaneId = (int)element.Attribute(LaneIdAttribute);
            }

            return parameters;
        }
        #endregion

        public override string ToXml()
        {
            var xmlElement = new XElement(ElementName);
            xmlElement.Add(new XAttribute(LaneIdAttribute, LaneId));
            return xmlElement.ToString();
        }
    }
}
