/*
 * Binds the root SessionRequest XML document: merchant, store and terminal identifiers, card and
 * template settings, customer contact fields, and nested objects for fingerprint, shipping,
 * billing, amounts, products and e-commerce parameters. XmlSerializer fills each property from the
 * element named in its XmlElement attribute. An element absent from the input leaves its property
 * null, and this includes whole nested objects. Many names line up with SessionRequestToHost, such
 * as MerchantIdentifier, StoreId, TerminalId, DomainId, TemplateId, URLType and CVVFlag, but this
 * type converts nothing itself.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;

    /// <summary>
    /// XmlRoot gives no namespace, so a document whose root carries a default xmlns does not match,
    /// and deserialization fails at the root element.
    /// </summary>
    [XmlRoot(ElementName = "SessionRequest")]
    public class SessionRequest
    {
        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }
        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }
        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }
        /// <summary>
        /// ADSDKSpecVer and SpecVersion are two separate elements; filling one does not fill the
        /// other.
        /// </summary>
        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }

        [XmlElement(ElementName = "SpecVersion")]
        public string SpecVersion { get; set; }
        [XmlElement(ElementName = "DomainId")]
        public string DomainId { get; set; }
        [XmlElement(ElementName = "TemplateId")]
        public string TemplateId { get; set; }

        [XmlElement(ElementName = "URLType")]
        public string URLType { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
 
        [XmlElement(ElementName = "SubCardType")]
        public string SubCardType { get; set; }

        /// <summary>
        /// The card number is bound as plain text like every other field, so any spaces or dashes
        /// in the input are kept.
        /// </summary>
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }
        [XmlElement(ElementName = "TokenType")]
        public string TokenType { get; set; }
        [XmlElement(ElementName = "AlternatePaymentMatrix")]
        public string AlternatePaymentMatrix { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "CardTypeSupport")]
        public string CardTypeSupport { get; set; }
        [XmlElement(ElementName = "CardTypeDisclaimer")]
        public string CardTypeDisclaimer { get; set; }
        [XmlElement(ElementName = "LanguageIndicator")]
        public string LanguageIndicator { get; set; }

        /// <summary>
        /// A missing ECOMMFingerPrintInfo element leaves this null, so every fingerprint field must
        /// be reached through a null check.
        /// </summary>
        [XmlElement(ElementName = "ECOMMFingerPrintInfo")]
        public ECOMMFingerPrintInfo ECOMMFingerPrintInfo { get; set; }
    
        

        [XmlElement(ElementName = "CorpID")]
        public string CorpID { get; set; }
        [XmlElement(ElementName = "CVVFlag")]
        public string CVVFlag { get; set; }
        [XmlElement(ElementName = "CustomerFirstName")]
        public string CustomerFirstName { get; set; }
        [XmlElement(ElementName = "CustomerLastName")]
        public string CustomerLastName { get; set; }
        [XmlElement(ElementName = "ShippingInfo")]
        public ShippingInfo ShippingInfo { get; set; }
        [XmlElement(ElementName = "BillingAddress")]
        public BillingAddress BillingAddress { get; set; }
        [XmlElement(ElementName = "TransAmountDetails")]
        public TransAmountDetails TransAmountDetails { get; set; }
        [XmlElement(ElementName = "ProductDetails")]
        public ProductDetails ProductDetails { get; set; }
        [XmlElement(ElementName = "ECOMMAdditionalParameters")]
        public ECOMMAdditionalParameters ECOMMAdditionalParameters { get; set; }
        /// <summary>
        /// Date and time arrive as two separate strings; nothing here combines or validates them.
        /// </summary>
        [XmlElement(ElementName = "TransactionDate")]
        public string TransactionDate { get; set; }
        [XmlElement(ElementName = "TransactionTime")]
        public string TransactionTime { get; set; }
        [XmlElement(ElementName = "CurrencyCode")]
        public string CurrencyCode { get; set; }
        [XmlElement(ElementName = "CustomerWorkPhoneNumber")]
        public string CustomerWorkPhoneNumber { get; set; }
        [XmlElement(ElementName = "CustomerMobileNumber")]
        public string CustomerMobileNumber { get; set; }
        [XmlElement(ElementName = "CustomerHomePhoneNumber")]
        public string CustomerHomePhoneNumber { get; set; }
        [XmlElement(ElementName = "CustomerEmail")]
        public string CustomerEmail { get; set; }
        [XmlElement(ElementName = "CustomerMiddleName")]
        public string CustomerMiddleName { get; set; }
        [XmlElement(ElementName = "CRMToken")]
        public string CRMToken { get; set; }
    }



}
