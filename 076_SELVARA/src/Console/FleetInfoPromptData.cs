using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SELVARA.Console
{
    /// <summary>
    /// The answers to the fleet prompts (&lt;PromptData&gt;&lt;Prompt id value/&gt;...).
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    [Serializable]
    [DesignerCategory("code")]
    public class FleetInfoPromptData
    {
        [XmlElement]
        public Prompt[] Prompt;
    }
}
