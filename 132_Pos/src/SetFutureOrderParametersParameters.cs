/*
 * Converts a button's future-order settings, a minute count and an online-ordering-unavailable
 * flag, to and from a SetFutureOrderParameters element.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class SetFutureOrderParametersParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "SetFutureOrderParameters";
        private const string MinutesAttribute = "Minutes";
        private const string OnlineOrderingUnavailableAttribute = "OnlineOrderingUnavailable";

        #endregion

        #region Properties

        public int Minutes { get; set; }
        public bool OnlineOrderingUnavailable { get; set; }

        #endregion

        #region Public methods

        public static SetFutureOrderParametersParameters FromXml(string xml)
        {
            var result = new SetFutureOrderParametersParameters();

            // Null or empty input returns Minutes 0 and the flag false without parsing.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var element = doc.Element(ElementName);

                // Both attributes are required because the explicit conversions throw when either
                // is missing; Minutes="30", for example, reads as 30.
                result.Minutes = (int)element.Attribute(MinutesAttribute);
                result.OnlineOrderingUnavailable = (bool)element.Attribute(OnlineOrderingUnavailableAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            // Both values are always written, so every string from ToXml meets the required
            // attributes in FromXml.
            output.Add(new XAttribute(MinutesAttribute, Minutes));
            output.Add(new XAttribute(OnlineOrderingUnavailableAttribute, OnlineOrderingUnavailable));
                
            return output.ToString();
        }

        #endregion
    }
}
