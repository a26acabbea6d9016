/*
 * Holds account-history values as an XML fragment that XmlSerializer maps element by element to
 * string properties. It is nested inside ECOMMAdditionalParameters under an AccountDetails
 * element.
 */
namespace TransactionManager.MessageBuilder
{
    using System.Xml.Serialization;

    /// <summary>
    /// The root name applies only when this class is serialized on its own; when it is nested, the
    /// XmlElement name on the parent property decides the tag. Every member is a string, so dates,
    /// ages and counts pass through as raw text with no parsing, range check or format conversion.
    /// </summary>
    [XmlRoot(ElementName = "AccountDetails")]
    public class AccountDetails
    {
        [XmlElement(ElementName = "AccAge")]
        public string AccAge { get; set; }
        [XmlElement(ElementName = "AccLastChangeDate")]
        public string AccLastChangeDate { get; set; }
        [XmlElement(ElementName = "AccLastChangeAge")]
        public string AccLastChangeAge { get; set; }
        [XmlElement(ElementName = "AccCreationDate")]
        public string AccCreationDate { get; set; }
        [XmlElement(ElementName = "AccPasswordChangeDate")]
        public string AccPasswordChangeDate { get; set; }
        [XmlElement(ElementName = "AccPasswordAge")]
        public string AccPasswordAge { get; set; }
        /// <summary>
        /// A count here is text, so "12" and "012" both bind unchanged and nothing rejects
        /// non-digits.
        /// </summary>
        [XmlElement(ElementName = "AccSemiAnnualTransactionCount")]
        public string AccSemiAnnualTransactionCount { get; set; }
        [XmlElement(ElementName = "AccAddCardCountDay")]
        public string AccAddCardCountDay { get; set; }
        [XmlElement(ElementName = "AccTransactionCountDay")]
        public string AccTransactionCountDay { get; set; }
        [XmlElement(ElementName = "AccTransactionCountYear")]
        public string AccTransactionCountYear { get; set; }
        [XmlElement(ElementName = "AccEnrolledDate")]
        public string AccEnrolledDate { get; set; }
        [XmlElement(ElementName = "AccEnrolledAge")]
        public string AccEnrolledAge { get; set; }
        [XmlElement(ElementName = "AccShippingAddressFirstUsedDate")]
        public string AccShippingAddressFirstUsedDate { get; set; }
        [XmlElement(ElementName = "AccShippingAddressFirstUsedAge")]
        public string AccShippingAddressFirstUsedAge { get; set; }
        [XmlElement(ElementName = "AccNameSameAsShippingName")]
        public string AccNameSameAsShippingName { get; set; }
        [XmlElement(ElementName = "AccFraudActivity")]
        public string AccFraudActivity { get; set; }
    }




}
