/*
 * Holds the fields of a PLCC application as the POS sends it to the terminal. Every field is a
 * string and is passed on unchanged: TerminalRequestBase.BuildRequest serializes the whole object
 * under the key PLCCApplicationRequest and leaves out any property that is still null.
 */
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    /// <summary>
    /// The element name equals the class name, and BuildRequest takes its JSON key from the runtime
    /// type name, so renaming the class also changes the message the terminal receives.
    /// </summary>
    [XmlRoot(ElementName = "PLCCApplicationRequest")]
    public class PLCCApplicationRequest : TerminalRequestBase
    {
        public string Header { get; set; }
        public string POSIP { get; set; }
        public string POSClientName { get; set; }
        public string POSVersion { get; set; }
        /// <summary>
        /// Date and time are separate strings and no format is checked here, so the terminal gets
        /// exactly the text the caller set.
        /// </summary>
        public string TransactionDate { get; set; }
        public string TransactionTime { get; set; }
        public string IsStudent { get; set; }
        public string SSN { get; set; }
        public string ApplicantTitle { get; set; }
        public string ApplicantFirstName { get; set; }
        public string ApplicantMiddleName { get; set; }
        public string ApplicantLastName { get; set; }
        public string DriversLicenseStateCode { get; set; }
        public string DriversLicenseNumber { get; set; }
        public string DLIntellicheckFlag { get; set; }
        public string DateOfBirth { get; set; }
        public string AppNumber { get; set; }
        public string ApplicantCurrentAddress1 { get; set; }
        public string ApplicantCurrentAddress2 { get; set; }
        public string ApplicantCurrentCity { get; set; }
        public string ApplicantState { get; set; }
        public string ApplicantProvince { get; set; }
        public string ApplicantZip { get; set; }
        public string ApplicantMobileNumber { get; set; }
        public string ApplicantOtherNumber { get; set; }
        public string PartnerNumber { get; set; }
        public string ApplicantEmailAddress { get; set; }
        public string ApplicantEmailUpdateCode { get; set; }
        public string ApplicantAnnualIncome { get; set; }
        public string ApplicantHousingIndicator { get; set; }
        public string ApartmentNumber { get; set; }
        /// <summary>
        /// This is a string rather than a bool, so the terminal receives whatever flag text the POS
        /// supplied.
        /// </summary>
        public string MailingAddrSameAsResidence { get; set; }
        public string MailingAddress { get; set; }
        public string MailingApartmentNumber { get; set; }
        public string MailingCity { get; set; }
        public string MailingState { get; set; }
        public string MailingZipCode { get; set; }
        public string ApplicantType { get; set; }
        public string CountryIDType { get; set; }
    }
}
