/*
 * Carries the merchant, terminal, card and customer fields of a session request from the POS to
 * the terminal. All of them are strings. TerminalRequestBase.BuildRequest wraps them in a JSON
 * object keyed SessionRequest and omits any left null, so only the fields the caller set are sent.
 */
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "SessionRequest")]
    public class SessionRequest : TerminalRequestBase
    {
        public string MerchantIdentifier { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        /// <summary>
        /// SpecVersion is an ordinary field here and BuildRequest does not read it.
        /// </summary>
        public string SpecVersion { get; set; }
        public string DomainId { get; set; }
        public string TemplateId { get; set; }
        public string URLType { get; set; }
        public string CardType { get; set; }
        public string SubCardType { get; set; }
        /// <summary>
        /// Card fields are copied into the JSON exactly as set, and nothing in this class formats
        /// or checks them.
        /// </summary>
        public string CardNumber { get; set; }
        public string CardIdentifier { get; set; }
        public string TokenType { get; set; }
        public string AlternatePaymentMatrix { get; set; }
        public string CardExpiryDate { get; set; }
        public string CardTypeSupport { get; set; }
        public string CardTypeDisclaimer { get; set; }
        public string LanguageIndicator { get; set; }
        public string CorpID { get; set; }
        public string CVVFlag { get; set; }
        public string CustomerFirstName { get; set; }
        public string CustomerMiddleName { get; set; }
        public string CustomerLastName { get; set; }
        public string TransactionDate { get; set; }
        public string TransactionTime { get; set; }
        public string CurrencyCode { get; set; }
        public string CustomerWorkPhoneNumber { get; set; }
        public string CustomerMobileNumber { get; set; }
        public string CustomerHomePhoneNumber { get; set; }
        public string CustomerEmail { get; set; }
        public string CRMToken { get; set; }
    }
}
