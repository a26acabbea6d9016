using Syrator.Foundation;
using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// This class encapsulates the block parameters for any Layout button behavior which 
    /// requires a listing of surcharges, where the block action is to add a single surcharge.
    /// </summary>
    [Serializable]
    public class SurchargeParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Surcharge";
        private const string SurchargeIdAttribute = "SurchargeId";
        public int SurchargeId { get; set; }

        /// <summary>
        /// Null or empty input leaves SurchargeId at 0. If the root is not Surcharge, or the
        /// attribute is absent, the next line throws.
        /// </summary>
        public static SurchargeParameters FromXml(string xml)
        {
            var parameters = new SurchargeParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml).Element(ElementName);
                parameters.SurchargeId = (int)doc.Attribute(SurchargeIdAttribute);
            }
            return parameters;
        }

        public override string ToXml()
        {
            var result = new XElement(ElementName);
            // The id is always written, including 0, so FromXml's mandatory read succeeds on its
            // own output.
            result.Add(new XAttribute(SurchargeIdAttribute, this.SurchargeId));
            return result.ToString();
        }
    }
}
