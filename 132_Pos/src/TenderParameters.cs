using Syrator.Foundation;
using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// This class encapsulates the button behavior parameters for any Layout button which lists a collection of values, where the Button behavior is defined as a set of transaction buttons
    /// Only used in instances where the require to tender with a configured amount, otherwise will tender with the total amount due
    /// </summary>
    [Serializable]
    public class TenderParameters : ButtonBehaviorParameters
    {
        private const string ElementName = "Tender";
        private const string TenderIdAttribute = "TenderId";
        private const string AmountAttribute = "Amount";
        public int TenderId { get; set; }
        public decimal Amount { get; set; }

        /// <summary>
        /// TenderId is mandatory and throws when absent. Amount is optional and stays 0 when
        /// missing.
        /// </summary>
        public static TenderParameters FromXml(string xml)
        {
            var parameters = new TenderParameters();
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml).Element(ElementName);
                parameters.TenderId = (int)doc.Attribute(TenderIdAttribute);
                var amountAttribute = doc.Attribute(AmountAttribute);
                if (amountAttribute != null)
                {
                    // The decimal cast parses XML number syntax, so "12.50" reads as 12.50
                    // regardless of the current culture.
                    parameters.Amount = (decimal)amountAttribute;
                }
            }
            return parameters;
        }

        public override string ToXml()
        {
            var result = new XElement(ElementName);
            result.Add(new XAttribute(TenderIdAttribute, this.TenderId));
            // Amount is written even when 0, so a round trip always carries the attribute.
            result.Add(new XAttribute(AmountAttribute, this.Amount));
            return result.ToString();
        }
    }
}
