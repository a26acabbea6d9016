/*
 * The terminal's answer to a PLCCApplicationRequest, with result code and message, credit limits,
 * applicant details and processor token data. When the code is "1", TerminalResponseBase reads
 * every field from the JSON under the key PLCCApplicationResponse. For any other code only the
 * base code and text are set, and all of these fields stay null.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "PLCCApplicationResponse")]
    public class PLCCApplicationResponse : TerminalResponseBase<PLCCApplicationResponse>
    {
        public string Header { get; set; }
        public string KI { get; set; }
        public string KIType { get; set; }
        public string ReferenceNum { get; set; }
        public string ApprovedCreditLimit { get; set; }
        public string SecondaryCardValidationResultCode { get; set; }
        /// <summary>
        /// PLCCResultCode is the application's own result. It is separate from the base
        /// ResponseCode, which decides whether the JSON is parsed at all.
        /// </summary>
        public string PLCCResultCode { get; set; }
        public string PLCCResultMessage { get; set; }
        public string GaldeNoTicketNum { get; set; }
        public string TransactionIdentifier { get; set; }
        public string ApplicantID { get; set; }
        public string ApplicantFirstName { get; set; }
        public string ApplicantMiddleName { get; set; }
        public string ApplicantLastName { get; set; }
        public string ApplicantCurrentAddress1 { get; set; }
        public string ApplicantCurrentAddress2 { get; set; }
        public string ApplicantCurrentCity { get; set; }
        public string ApplicantState { get; set; }
        public string ApplicantZip { get; set; }
        public string ApplicantMobileNumber { get; set; }
        public string ApplicantOtherNumber { get; set; }
        /// <summary>
        /// The processor token has its own response code and text, distinct from PLCCResultCode.
        /// </summary>
        public string ProcessorToken { get; set; }
        public string ProcessorTokenRespCode { get; set; }
        public string ProcessorTokenRespText { get; set; }
        public string CardType { get; set; }
        public string CardExpiryDate { get; set; }
        public string AnnualPercentRate { get; set; }
        public string TemporaryLimit { get; set; }
        public string TemporaryTxnsCount { get; set; }
        public string TemporaryMaxTxnsAmount { get; set; }
        public string PreScreenId { get; set; }
        public string CardIdentifier { get; set; }
        public string SubCardType { get; set; }
        public string BackgroundImage { get; set; }
    }
}
