/*
 * Stores whether a new tab prompts for a name in a NewTab element, with prompting as the default.
 */
using System;
using System.Xml.Linq;
using Pos;

namespace Pos
{
    [Serializable]
    public class NewTabParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "NewTab";

        private const string PromptForNameAttribute = "PromptForName";

        public bool PromptForName { get; set; }
        public NewTabParameters()
        {
            PromptForName = true;
        }
        public static NewTabParameters FromXml(string xml)
        {
            var newTab = new NewTabParameters();
            // The constructor sets PromptForName to true. Any exception while parsing is discarded
            // before the assignment takes effect, so empty, malformed or incomplete XML all yield
            // true.
            try
            {
                if (!string.IsNullOrEmpty(xml))
                {
                    var element = XDocument.Parse(xml).Element(ElementName);
                    newTab.PromptForName = (bool)element.Attribute(PromptForNameAttribute);
                }
            }
            catch
            {
            }
            return newTab;
        }

        public override string ToXml()
        {
            XElement element = new XElement(ElementName);
            element.Add(new XAttribute(PromptForNameAttribute, PromptForName));
            return element.ToString();
        }
    }
}
