using System;
using System.Xml.Linq;

namespace Pos
{
    /// <summary>
    /// Button behavior parameters specific to promotion codes.
    /// </summary>
    [Serializable]
    public class PromotionCodeParameters : ButtonBehaviorParameters
    {
        #region Constants
        private const string ElementName = "PromotionOptions";
        private const string ProcessorAttribute = "Processor";
        private const string PromotionCodeAttribute = "PromotionCode";
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the processor used to redeem the promotion.
        /// </summary>
        public SingleUsePromotionProcessor Processor { get; set; }

        /// <summary>
        /// Gets or sets the code to redeem
        /// </summary>
        public string PromotionCode { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Constructs an instance from the specified xml value.
        /// </summary>
        /// <param name="xml">The xml to deserialize.</param>
        /// <returns>An instance of <see cref="PromotionCodeParameters"/>.</returns>
        public static PromotionCodeParameters FromXml(string xml)
        {
            PromotionCodeParameters parameters = new PromotionCodeParameters();

            if(!string.IsNullOrEmpty(xml))
            {
                // A root element with another name yields null here, and the null-conditional
                // reads below then fall back to processor 0 and an empty code.
                XElement element = XDocument.Parse(xml).Element(ElementName);

                XAttribute attribute = element?.Attribute(ProcessorAttribute);

                // A missing processor attribute maps to the enum value 0, while an empty or null
                // xml string sets Syrator explicitly in the else branch.
                parameters.Processor = (SingleUsePromotionProcessor)(attribute != null ? (int)attribute : 0);

                string code = element?.Attribute(PromotionCodeAttribute)?.Value;

                // The code is stored Base64 encoded in the attribute, so it must be decoded here
                // to match what ToXml writes.
                parameters.PromotionCode = string.IsNullOrEmpty(code) ? string.Empty : Base64Helper.Base64StringToString(code);
            }
            else
            {
                parameters.Processor = SingleUsePromotionProcessor.Syrator;
            }

            return parameters;
        }

        /// <summary>
        /// Converts the ButtonBehaviorParameters object to an xml representation.
        /// </summary>
        /// <returns>The xml that represents the object.</returns>
        public override string ToXml()
        {
            XElement element = new XElement(ElementName);

            element.Add(new XAttribute(ProcessorAttribute, (int)Processor));
            // The attribute is always written, even when empty, so FromXml sees an empty value and
            // restores an empty string.
            element.Add(new XAttribute(PromotionCodeAttribute, string.IsNullOrEmpty(PromotionCode) ? string.Empty : Base64Helper.StringToBase64String(PromotionCode)));

            return element.ToString();
        }
        #endregion
    }
}
