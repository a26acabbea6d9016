using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// This class encapsulates the button behavior parameters for any Layout button which lists a collection of values, where the Button behavior is defined as a string list
    /// Only used in instances where the data is a flat structure (no heirarchy)
    /// </summary>
    [Serializable]
    public class StringListParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "StringList";
        private const string ElementLines = "Lines";
        private const string ElementLine = "Line";
        private const string TextAttribute = "Text";
        public List<string> Lines { get; set; }
        public StringListParameters() { Lines = new List<string>(); }

        /// <summary>
        /// Null or empty input yields an instance with an empty Lines list. A root element other
        /// than StringList makes doc null, so the next line throws.
        /// </summary>
        public static StringListParameters FromXml(string xml)
        {
            var parameters = new StringListParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml).Element(ElementName);
                var linesElement = doc.Element(ElementLines);
                if (linesElement != null)
                {
                    foreach (var lineElement in linesElement.Elements(ElementLine))
                    {
                        // A Line element without a Text attribute gives a null text here, which is
                        // passed on to the Base64 helper as is.
                        var text = (string)lineElement.Attribute(TextAttribute);
                        // Each line is stored Base64-encoded so any characters survive as an
                        // attribute value; it is decoded back to plain text here.
                        parameters.Lines.Add(Base64Helper.Base64StringToString(text));
                    }
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            var result = new XElement(ElementName);
            // A null or empty list writes a bare StringList element with no Lines child, which
            // FromXml reads back as an empty list.
            if (Lines != null
                && Lines.Count > 0)
            {
                var linesElement = new XElement(ElementLines);
                result.Add(linesElement);
                foreach (var line in Lines)
                {
                    var lineElement = new XElement(ElementLine);
                    lineElement.Add(new XAttribute(TextAttribute, Base64Helper.StringToBase64String(line)));
                    linesElement.Add(lineElement);
                }
            }
            // Unlike the other button parameters, this is written without indentation or line
            // breaks.
            return result.ToString(SaveOptions.DisableFormatting);
        }
    }
}
