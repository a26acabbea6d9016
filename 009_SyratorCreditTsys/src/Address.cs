/*
 * Holds the billing address block of a card, which carries only a zip code, and converts it to and
 * from XML. Validation runs on both read and write, so a response with a bad zip throws just as a
 * request does.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class Address
    {
        #region Fields and constants
        internal const string XmlName = "Billing_Address";
        private const string ZipXmlName = "ZipCode";
        #endregion

        #region Properties
        internal string Zip { get; set; }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            Zip = (string)element.Element(ZipXmlName);
            Validate();
        }

        internal XElement ToXml()
        {
            Validate();
            var element = new XElement(XmlName);
            element.Add(new XElement(ZipXmlName, Zip));
            return element;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Zip must be non-empty and at most 15 characters. A null or empty value throws
        /// ArgumentException, and so does a 16-character value.
        /// </summary>
        private void Validate()
        {
            if (string.IsNullOrEmpty(Zip))
            {
                throw new ArgumentException("Zip is required");
            }
            if (Zip.Length > 15)
            {
                throw new ArgumentException("Zip can't be more than 15 characters");
            }
        }
        #endregion
    }
}
