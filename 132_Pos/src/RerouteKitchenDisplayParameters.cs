/*
 * Converts a kitchen display reroute button's settings to and from a RerouteKitchenDisplay
 * element. These are the view and target queue ids, whether to prompt, how long the reroute
 * persists, and a terminal id marked obsolete. FromXml requires every attribute except
 * PersistAtEndOfDay, which defaults to No when absent. ToXml writes all five values, so its output
 * reads back unchanged.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class RerouteKitchenDisplayParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string ElementName = "RerouteKitchenDisplay";
        private const string PersistAtEndOfDayAttribute = "PersistAtEndOfDay";
        private const string PromptAttribute = "Prompt";
        private const string KitchenTerminalIdAttribute = "KitchenTerminalId";
        private const string KitchenViewIdAttribute = "KitchenViewId";
        private const string ToKitchenQueueIdAttribute = "ToKitchenQueueId";

        #endregion

        #region Properties

        /// <summary>
        /// Though marked obsolete, this id is still required by FromXml and still written by ToXml,
        /// so it remains part of the XML format in both directions.
        /// </summary>
        [System.Obsolete]
        public int KitchenTerminalId { get; set; }

        public int KitchenViewId { get; set; }
        public PersistAtEndOfDay PersistAtEndOfDay { get; set; }
        public bool Prompt { get; set; }
        public int ToKitchenQueueId { get; set; }

        #endregion

        #region Public methods

        public static RerouteKitchenDisplayParameters FromXml(string xml)
        {
            RerouteKitchenDisplayParameters result = new RerouteKitchenDisplayParameters();

            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var element = doc.Element(ElementName);

                // The int and bool conversions on these lines throw when their attribute is
                // missing.
                result.KitchenTerminalId = (int)element.Attribute(KitchenTerminalIdAttribute);
                result.KitchenViewId = (int)element.Attribute(KitchenViewIdAttribute);
                // A missing attribute gives No. A present one is matched to a member name
                // regardless of case, and a name with no matching member makes Enum.Parse throw.
                result.PersistAtEndOfDay = element.Attribute(PersistAtEndOfDayAttribute) == null ? Pos.PersistAtEndOfDay.No : (PersistAtEndOfDay)System.Enum.Parse(typeof(PersistAtEndOfDay), (string)element.Attribute(PersistAtEndOfDayAttribute), true);
                result.Prompt = (bool)element.Attribute(PromptAttribute);
                result.ToKitchenQueueId = (int)element.Attribute(ToKitchenQueueIdAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(ElementName);

            output.Add(new XAttribute(KitchenTerminalIdAttribute, KitchenTerminalId));
            output.Add(new XAttribute(KitchenViewIdAttribute, KitchenViewId));
            // The enum goes out as its member name, which the case-insensitive parse above
            // accepts.
            output.Add(new XAttribute(PersistAtEndOfDayAttribute, PersistAtEndOfDay));
            output.Add(new XAttribute(PromptAttribute, Prompt));
            output.Add(new XAttribute(ToKitchenQueueIdAttribute, ToKitchenQueueId));

            return output.ToString();
        }

        #endregion
    }
}
