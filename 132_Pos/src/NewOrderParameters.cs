/*
 * Round-trips a single flag that suppresses an error message through the SuppressErrorMessage
 * attribute of a NewOrder element.
 */
using System;
using System.Xml.Linq;
using Pos;

namespace Pos
{
    [Serializable]
    public class NewOrderParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "NewOrder";

        private const string SuppressErrorMessageAttribute = "SuppressErrorMessage";

        public bool SuppressErrorMessage { get; set; }

        public static NewOrderParameters FromXml(string xml)
        {
            var newOrder = new NewOrderParameters();
            // Every exception is caught and discarded, whether from malformed XML, a missing
            // element or attribute, or a value that is not a bool. In each of these cases the
            // caller gets SuppressErrorMessage false, the same as for empty input.
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    var element = XDocument.Parse(xml).Element(ElementName);
                    newOrder.SuppressErrorMessage = (bool)element.Attribute(SuppressErrorMessageAttribute);
                }
            }
            catch
            {
            }
            return newOrder;
        }


        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            element.Add(new XAttribute(SuppressErrorMessageAttribute, SuppressErrorMessage));
            return element.ToString();
        }
    }

}
