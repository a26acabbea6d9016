/*
 * Holds the contact method for a set-party-contact-data button, stored as the enum member name in
 * a ContactMethod attribute on a SetPartyContactData element.
 */
using System;
using System.Xml.Linq;

namespace Pos.Settings.Layout.Buttons.Parameters
{
    [Serializable]
    public class SetPartyContactDataParameters : ButtonBehaviorParameters
    {
        private const string ContactMethodAttribute = "ContactMethod";
        private const string ElementName = "SetPartyContactData";

        public ContactMethod ContactMethod { get; set; }

        public static SetPartyContactDataParameters FromXml(string xml)
        {
            var val = new SetPartyContactDataParameters();
            // Null or empty xml returns default(ContactMethod).
            if (!string.IsNullOrEmpty(xml))
            {
                // ReSharper disable once PossibleNullReferenceException
                XElement element = XDocument.Parse(xml).Element(ElementName);
                // Case-insensitive parse of the name ToXml writes. A missing element throws
                // NullReferenceException, and a missing attribute casts to null, which Enum.Parse
                // rejects.
                val.ContactMethod = (ContactMethod)Enum.Parse(typeof(ContactMethod), (string)element.Attribute(ContactMethodAttribute), true);
            }
            return val;
        }

        public override string ToXml()
        {
            XElement xmlElement = new XElement(ElementName);
            xmlElement.Add(new XAttribute(ContactMethodAttribute, ContactMethod.ToString()));

            return xmlElement.ToString();
        }
    }
}
