/*
 * Keeps a note's text in the NoteText attribute of a Note element, passing it through Base64Helper
 * on write and back on read.
 */
using System;
using System.Xml.Linq;
using Pos;

namespace Pos
{
    [Serializable]
    public class NoteParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Note";

        private const string NoteTextAttribute = "NoteText";

        public string NoteText { get; set; }

        public static NoteParameters FromXml(string xml)
        {
            var noteparameters = new NoteParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var noteElement = XDocument.Parse(xml).Element(ElementName);
                string noteTextAttribute = (string)noteElement.Attribute(NoteTextAttribute);
                // An absent or empty attribute gives an empty string rather than null. An empty
                // NoteText is likewise written as an empty attribute without conversion, so
                // reading and writing agree.
                noteparameters.NoteText = (string.IsNullOrEmpty(noteTextAttribute))
                               ? string.Empty
                               : Base64Helper.Base64StringToString(noteTextAttribute);
            }
            return noteparameters;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);

            element.Add(new XAttribute(NoteTextAttribute,
                (string.IsNullOrEmpty(NoteText))
                    ? string.Empty
                    : Base64Helper.StringToBase64String(NoteText)));

            return element.ToString();
        }
    }
}
