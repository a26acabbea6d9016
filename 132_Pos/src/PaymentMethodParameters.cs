/*
 * Holds which payment options a button behavior enables and converts them to and from one
 * PaymentMethod XML element whose boolean attributes carry each flag. FromXml starts from an
 * all-false instance and fills it only for a non-empty string. ToXml writes all eight flags, so
 * its output reads back to the same values. The first five flags must be present when parsing,
 * while the two EBT flags and PreAuth may be absent and then default to false.
 */
using System.Xml.Linq;

namespace Pos
{
    [System.Serializable]
    public class PaymentMethodParameters : ButtonBehaviorParameters
    {
        #region Constants

        private const string PaymentMethodElementName = "PaymentMethod";
        private const string PromptForPaymentAttribute = "PromptForPayment";
        private const string CreditCardAttribute = "CreditCard";
        private const string DebitCardAttribute = "DebitCard";
        private const string GiftCardAttribute = "GiftCard";
        private const string ManualCreditCardAttribute = "ManualCreditCard";
        private const string EBTCashAttribute = "EBTCash";
        private const string EBTFoodAttribute = "EBTFood";
        private const string PreAuthAttribute = "PreAuth";

        #endregion

        #region Properties

        public bool PromptForPayment { get; set; }
        public bool CreditCard { get; set; }
        public bool DebitCard { get; set; }
        public bool GiftCard { get; set; }
        public bool ManualCreditCard { get; set; }
        public bool EBTCash { get; set; }
        public bool EBTFood { get; set; }
        public bool PreAuth { get; set; }

        #endregion

        #region Public methods

        public static PaymentMethodParameters FromXml(string xml)
        {
            PaymentMethodParameters result = new PaymentMethodParameters();

            // A null or empty string returns the all-false default without parsing. Malformed XML
            // makes XDocument.Parse throw, and a root with another name leaves paymentElement
            // null, so the next lookups throw.
            if (!string.IsNullOrEmpty(xml))
            {
                var doc = XDocument.Parse(xml);
                var paymentElement = doc.Element(PaymentMethodElementName);

                // The explicit bool conversion throws when the attribute is absent, so these five
                // are required; text such as "true", "False" or "1" is accepted.
                result.PromptForPayment = (bool)paymentElement.Attribute(PromptForPaymentAttribute);
                result.CreditCard = (bool)paymentElement.Attribute(CreditCardAttribute);
                result.DebitCard = (bool)paymentElement.Attribute(DebitCardAttribute);
                result.GiftCard = (bool)paymentElement.Attribute(GiftCardAttribute);
                result.ManualCreditCard = (bool)paymentElement.Attribute(ManualCreditCardAttribute);

                // Checking for null first makes these three attributes optional, so a missing one
                // yields false instead of an exception.
                result.EBTCash = (paymentElement.Attribute(EBTCashAttribute) != null) && (bool)paymentElement.Attribute(EBTCashAttribute);
                result.EBTFood = (paymentElement.Attribute(EBTFoodAttribute) != null) && (bool)paymentElement.Attribute(EBTFoodAttribute);
                result.PreAuth = (paymentElement.Attribute(PreAuthAttribute) != null) && (bool)paymentElement.Attribute(PreAuthAttribute);
            }

            return result;
        }

        public override string ToXml()
        {
            var output = new XElement(PaymentMethodElementName);

            output.Add(new XAttribute(PromptForPaymentAttribute, PromptForPayment));
            output.Add(new XAttribute(CreditCardAttribute, CreditCard));
            output.Add(new XAttribute(DebitCardAttribute, DebitCard));
            output.Add(new XAttribute(GiftCardAttribute, GiftCard));
            output.Add(new XAttribute(ManualCreditCardAttribute, ManualCreditCard));

            // This write order differs from the parse order, which does not matter because FromXml
            // looks attributes up by name.
            output.Add(new XAttribute(PreAuthAttribute, PreAuth));
            output.Add(new XAttribute(EBTCashAttribute, EBTCash));
            output.Add(new XAttribute(EBTFoodAttribute, EBTFood));

            return output.ToString();
        }

        #endregion
    }
}
