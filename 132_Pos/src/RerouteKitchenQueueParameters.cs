/*
 * Converts a kitchen queue reroute button's settings to and from a RerouteKitchenQueue element.
 * These are the source and target queue ids, whether to prompt, and how long the reroute persists.
 * Parsing happens only for non-empty input, and every attribute except PersistAtEndOfDay is
 * required. ToXml writes all four values, so its output reads back to the same values.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class RerouteKitchenQueueParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "RerouteKitchenQueue";
        private const string PersistAtEndOfDayAttribute = "PersistAtEndOfDay";
        private const string PromptAttribute = "Prompt";
        private const string FromKitchenQueueIdAttribute = "FromKitchenQueueId";
        private const string ToKitchenQueueIdAttribute = "ToKitchenQueueId";

        #endregion

        #region Properties

        public bool Prompt { get; set; }
        public PersistAtEndOfDay PersistAtEndOfDay { get; set; }
        public int FromKitchenQueueId { get; set; }
        public int ToKitchenQueueId { get; set; }

        #endregion

        #region Public methods

        public static RerouteKitchenQueueParameters FromXml(string xml)
        {
            RerouteKitchenQueueParameters result = new RerouteKitchenQueueParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var element = doc.Element(ElementName);

                // When absent, PersistAtEndOfDay falls back to No. When present, it is matched to
                // a member name regardless of case, and an unmatched name throws.
                result.PersistAtEndOfDay = element.Attribute(PersistAtEndOfDayAttribute) == null ? Pos.PersistAtEndOfDay.No : (PersistAtEndOfDay)System.Enum.Parse(typeof(PersistAtEndOfDay), (string)element.Attribute(PersistAtEndOfDayAttribute), true);
                // The bool and int conversions throw on a missing attribute, so Prompt and both
                // queue ids must be present.
                result.Prompt = (bool)element.Attribute(PromptAttribute);
                result.FromKitchenQueueId = (int)element.Attribute(FromKitchenQueueIdAttribute);
                result.ToKitchenQueueId = (int)element.Attribute(ToKitchenQueueIdAttribute);

            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            // The enum is written as its member name, the form the case-insensitive parse expects.
            output.Add(new XAttribute(PersistAtEndOfDayAttribute, PersistAtEndOfDay));
            output.Add(new XAttribute(PromptAttribute, Prompt));
            output.Add(new XAttribute(FromKitchenQueueIdAttribute, FromKitchenQueueId));
            output.Add(new XAttribute(ToKitchenQueueIdAttribute, ToKitchenQueueId));

            return output.ToString();
        }

        #endregion
    }
}
