using Syrator.Foundation;
using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// This class encapsulates the block parameters for any Layout button behavior which 
    /// requires listing settings by lane, where the block action is to query the settings based on using paid order sequencing.
    /// </summary>
    [Serializable]
    public class UsePaidOrderSequencingParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "UsePaidOrderSequencing";
        private const string LaneIdAttribute = "LaneId";
        public int LaneId { get; set; }

        /// <summary>
        /// Null or empty input leaves LaneId at 0. A root other than UsePaidOrderSequencing, or a
        /// missing LaneId attribute, throws.
        /// </summary>
        public static UsePaidOrderSequencingParameters FromXml(string xml)
        {
            var parameters = new UsePaidOrderSequencingParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml).Element(ElementName);
                parameters.LaneId = (int)doc.Attribute(LaneIdAttribute);
            }
            return parameters;
        }

        public override string ToXml()
        {
            var result = new XElement(ElementName);
            // LaneId is always written, including 0, because FromXml does not treat the attribute
            // as optional.
            result.Add(new XAttribute(LaneIdAttribute, this.LaneId));
            return result.ToString();
        }
    }
}
