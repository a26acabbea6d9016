/*
 * Reply to a PLCC application request; nothing is read from a request. Apart from the
 * parameterless constructor XmlSerializer uses, the single constructor assigns every property
 * declared here, mostly to empty strings and a few to fixed literals. As a result, every element
 * declared in this class shows up in the serialized reply rather than being dropped as null.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "PLCCApplicationResponse")]
    public class PLCCApplicationResponse : APIResponseBaseClass
    {

        #region "Variables"
        /// <summary>
        /// Every property is a string, including amounts, rates, counts and dates, so their text is
        /// written exactly as assigned, with no number or date formatting.
        /// </summary>
        [XmlElement(ElementName = "Header")]
        public string Header { get; set; }
        [XmlElement(ElementName = "KI")]
        public string KI { get; set; }
        [XmlElement(ElementName = "KIType")]
        public string KIType { get; set; }
        [XmlElement(ElementName = "ReferenceNum")]
        public string ReferenceNum { get; set; }
        [XmlElement(ElementName = "ApprovedCreditLimit")]
        public string ApprovedCreditLimit { get; set; }
        [XmlElement(ElementName = "SecondaryCardValidationResultCode")]
        public string SecondaryCardValidationResultCode { get; set; }
        [XmlElement(ElementName = "PLCCResultCode")]
        public string PLCCResultCode { get; set; }
        [XmlElement(ElementName = "PLCCResultMessage")]
        public string PLCCResultMessage { get; set; }
        /// <summary>
        /// The attribute string is the XML name, so renaming the property alone leaves the output
        /// unchanged, while editing the attribute changes it.
        /// </summary>
        [XmlElement(ElementName = "GaldeNoTicketNum")]
        public string GaldeNoTicketNum { get; set; }
        [XmlElement(ElementName = "TransactionIdentifier")]
        public string TransactionIdentifier { get; set; }
        [XmlElement(ElementName = "ApplicantID")]
        public string ApplicantID { get; set; }
        [XmlElement(ElementName = "ApplicantFirstName")]
        public string ApplicantFirstName { get; set; }
        [XmlElement(ElementName = "ApplicantMiddleName")]
        public string ApplicantMiddleName { get; set; }
        [XmlElement(ElementName = "ApplicantLastName")]
        public string ApplicantLastName { get; set; }
        [XmlElement(ElementName = "ApplicantCurrentAddress1")]
        public string ApplicantCurrentAddress1 { get; set; }
        [XmlElement(ElementName = "ApplicantCurrentAddress2")]
        public string ApplicantCurrentAddress2 { get; set; }
        [XmlElement(ElementName = "ApplicantCurrentCity")]
        public string ApplicantCurrentCity { get; set; }
        [XmlElement(ElementName = "ApplicantState")]
        public string ApplicantState { get; set; }
        [XmlElement(ElementName = "ApplicantZip")]
        public string ApplicantZip { get; set; }
        [XmlElement(ElementName = "ApplicantMobileNumber")]
        public string ApplicantMobileNumber { get; set; }
        [XmlElement(ElementName = "ApplicantOtherNumber")]
        public string ApplicantOtherNumber { get; set; }
        [XmlElement(ElementName = "ProcessorToken")]
        public string ProcessorToken { get; set; }
        [XmlElement(ElementName = "ProcessorTokenRespCode")]
        public string ProcessorTokenRespCode { get; set; }
        [XmlElement(ElementName = "ProcessorTokenRespText")]
        public string ProcessorTokenRespText { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "AnnualPercentRate")]
        public string AnnualPercentRate { get; set; }
        [XmlElement(ElementName = "TemporaryLimit")]
        public string TemporaryLimit { get; set; }
        [XmlElement(ElementName = "TemporaryTxnsCount")]
        public string TemporaryTxnsCount { get; set; }
        [XmlElement(ElementName = "TemporaryMaxTxnsAmount")]
        public string TemporaryMaxTxnsAmount { get; set; }

        [XmlElement(ElementName = "PreScreenId")]
        public string PreScreenId { get; set; }

        [XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }

        [XmlElement(ElementName = "SubCardType")]
        public string SubCardType { get; set; }

        [XmlElement(ElementName = "BackgroundImage")]
        public string BackgroundImage { get; set; }

        #endregion

        #region "Constructor"

        /// <summary>
        /// Used when deserializing. Unlike the other constructor it assigns nothing, so a reply
        /// built with it and then serialized omits every element not set later.
        /// </summary>
        public PLCCApplicationResponse() { }
        public PLCCApplicationResponse(bool IsTrainingMode)
            : base(true)
        {
            // Header and the identifier fields below get fixed literals, while ReferenceNum and
            // the result code and message stay empty.
            this.Header = "61";
            this.KI = "";
            this.KIType = "";
            this.ReferenceNum = string.Empty;
            this.ApprovedCreditLimit = string.Empty;
            this.SecondaryCardValidationResultCode = string.Empty;
            this.PLCCResultCode = string.Empty;
            this.PLCCResultMessage = string.Empty;
            // These identifier and applicant values are constants, so every reply built here
            // carries the same ones regardless of input.
            this.GaldeNoTicketNum = "499969481908909696";         
            this.TransactionIdentifier = "900002162";
            this.ApplicantID = "89755";
            this.ApplicantFirstName = "Alex";
            this.ApplicantMiddleName = "T";
            this.ApplicantLastName = "Sample";
            // string.Empty rather than null keeps these elements in the output as empty elements.
            this.ApplicantCurrentAddress1 = string.Empty;
            this.ApplicantCurrentAddress2 = string.Empty;
            this.ApplicantCurrentCity = string.Empty;
            this.ApplicantState = string.Empty;
            this.ApplicantZip = "33701";
            this.ApplicantMobileNumber = string.Empty;
            this.ApplicantOtherNumber = string.Empty;
            this.CardType = string.Empty;
            this.CardExpiryDate = string.Empty;
            this.ProcessorTokenRespCode = string.Empty;
            this.ProcessorTokenRespText = string.Empty;
            this.ProcessorToken = string.Empty;
            this.AnnualPercentRate = string.Empty;
            // The temporary-limit amounts use two decimals and the count is a whole number, and
            // setting them as text carries that exact form to the output.
            this.TemporaryLimit = "0.00";
            this.TemporaryTxnsCount = "0";
            this.TemporaryMaxTxnsAmount = "0.00";
            // A property added to the class should also be assigned here if it must appear in
            // every reply, since otherwise it stays null and is omitted.
            this.PreScreenId = string.Empty;
            this.BackgroundImage = string.Empty;
            this.SubCardType = string.Empty;
            this.CardIdentifier = string.Empty;            
        }

        #endregion
    }
}
