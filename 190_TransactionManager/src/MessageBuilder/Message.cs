/*
 * Defines the XML shapes of messages that the transaction manager exchanges: a PLCC application
 * request and reply and an account lookup request and reply, nested inside APIPLCCDetails, plus a
 * common response header, replies built on that header, and a few stand-alone payload types.
 * XmlSerializer maps each public property to the child element named in its XmlElement attribute,
 * so the wire format is fixed by those names rather than by property names.
 * BELTETRATicketDisplayResponse and CloseTransactionResponse derive from APIResponseBaseClass,
 * whose boolean constructor fills a canned approval header. CloseTransactionResponse then reads
 * the invoice number from the raw request text to choose between that approval and a retry reply.
 * Every class has a public parameterless constructor, either declared or implicit, which
 * XmlSerializer needs in order to deserialize.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    #region ManageProgramCustomAttributes
    /// <summary>
    /// Serves only as a container: it has no members of its own, and the message classes inside it
    /// are referenced as APIPLCCDetails.PLCCApplicationRequest and so on. The Serializable
    /// attribute concerns runtime serialization; XmlSerializer does not need it.
    /// </summary>
    [Serializable]
    public class APIPLCCDetails
    {


		#region PLCC
		/// <summary>
		/// Outgoing application message. XmlRoot names the document element only when an instance
		/// is serialized on its own. Every field is a string, so dates, flags and amounts are
		/// written exactly as the caller formats them, and a property left null produces no element
		/// at all.
		/// </summary>
		[Serializable]
		[XmlRoot(ElementName = "PLCCApplicationRequest")]
		public class PLCCApplicationRequest : APIBaseClass
		{

			[XmlElement(ElementName = "Header")]
			public string Header { get; set; }

			[XmlElement(ElementName = "POSIP")]
			public string POSIP { get; set; }

			[XmlElement(ElementName = "ADSDKSpecVer")]
			public string ADSDKSpecVer { get; set; }

			[XmlElement(ElementName = "POSClientName")]
			public string POSClientName { get; set; }

			[XmlElement(ElementName = "POSVersion")]
			public string POSVersion { get; set; }


			/// <summary>
			/// Date and time are separate elements, and no format is applied here, so whatever text
			/// the caller assigns is written unchanged.
			/// </summary>
			[XmlElement(ElementName = "TransactionDate")]
			public string TransactionDate { get; set; }

			[XmlElement(ElementName = "TransactionTime")]
			public string TransactionTime { get; set; }

			[XmlElement(ElementName = "IsStudent")]
			public string IsStudent { get; set; }

			[XmlElement(ElementName = "SSN")]
			public string SSN { get; set; }

			[XmlElement(ElementName = "ApplicantTitle")]
			public string ApplicantTitle { get; set; }

			[XmlElement(ElementName = "ApplicantFirstName")]
			public string ApplicantFirstName { get; set; }

			[XmlElement(ElementName = "ApplicantMiddleName")]
			public string ApplicantMiddleName { get; set; }

			[XmlElement(ElementName = "ApplicantLastName")]
			public string ApplicantLastName { get; set; }

			[XmlElement(ElementName = "DriversLicenseStateCode")]
			public string DriversLicenseStateCode { get; set; }

			[XmlElement(ElementName = "DriversLicenseNumber")]
			public string DriversLicenseNumber { get; set; }

			[XmlElement(ElementName = "DLIntellicheckFlag")]
			public string DLIntellicheckFlag { get; set; }

			[XmlElement(ElementName = "DateOfBirth")]
			public string DateOfBirth { get; set; }

			[XmlElement(ElementName = "AppNumber")]
			public string AppNumber { get; set; }

			[XmlElement(ElementName = "ApplicantCurrentAddress1")]
			public string ApplicantCurrentAddress1 { get; set; }

			[XmlElement(ElementName = "ApplicantCurrentAddress2")]
			public string ApplicantCurrentAddress2 { get; set; }

			[XmlElement(ElementName = "ApplicantCurrentCity")]
			public string ApplicantCurrentCity { get; set; }

			[XmlElement(ElementName = "ApplicantState")]
			public string ApplicantState { get; set; }

			[XmlElement(ElementName = "ApplicantProvince")]
			public string ApplicantProvince { get; set; }

			[XmlElement(ElementName = "ApplicantZip")]
			public string ApplicantZip { get; set; }

			[XmlElement(ElementName = "ApplicantMobileNumber")]
			public string ApplicantMobileNumber { get; set; }

			[XmlElement(ElementName = "ApplicantOtherNumber")]
			public string ApplicantOtherNumber { get; set; }

			[XmlElement(ElementName = "PartnerNumber")]
			public string PartnerNumber { get; set; }

			[XmlElement(ElementName = "ApplicantEmailAddress")]
			public string ApplicantEmailAddress { get; set; }

			[XmlElement(ElementName = "ApplicantEmailUpdateCode")]
			public string ApplicantEmailUpdateCode { get; set; }

			[XmlElement(ElementName = "ApplicantAnnualIncome")]
			public string ApplicantAnnualIncome { get; set; }

			[XmlElement(ElementName = "ApplicantHousingIndicator")]
			public string ApplicantHousingIndicator { get; set; }

			[XmlElement(ElementName = "ApartmentNumber")]
			public string ApartmentNumber { get; set; }

			[XmlElement(ElementName = "MailingAddrSameAsResidence")]
			public string MailingAddrSameAsResidence { get; set; }

			[XmlElement(ElementName = "MailingAddress")]
			public string MailingAddress { get; set; }

			[XmlElement(ElementName = "MailingApartmentNumber")]
			public string MailingApartmentNumber { get; set; }

			[XmlElement(ElementName = "MailingCity")]
			public string MailingCity { get; set; }

			[XmlElement(ElementName = "MailingState")]
			public string MailingState { get; set; }

			[XmlElement(ElementName = "MailingZipCode")]
			public string MailingZipCode { get; set; }

			[XmlElement(ElementName = "ApplicantType")]
			public string ApplicantType { get; set; }

			[XmlElement(ElementName = "CountryIDType")]
			public string CountryIDType { get; set; }

			[XmlElement(ElementName = "Country")]
			public string Country { get; set; }

			[XmlElement(ElementName = "ProgramCode")]
			public string ProgramCode { get; set; }

			[XmlElement(ElementName = "UpgradeIndicator")]
			public string UpgradeIndicator { get; set; }

			[XmlElement(ElementName = "UpgradeKey")]
			public string UpgradeKey { get; set; }

			[XmlElement(ElementName = "CertNumber")]
			public string CertNumber { get; set; }

			[XmlElement(ElementName = "SecondaryId")]
			public string SecondaryId { get; set; }

			[XmlElement(ElementName = "SecondaryIdExpirationDate")]
			public string SecondaryIdExpirationDate { get; set; }

			[XmlElement(ElementName = "SkipSecondaryId")]
			public string SkipSecondaryId { get; set; }

			[XmlElement(ElementName = "SecondaryCardValidation")]
			public string SecondaryCardValidation { get; set; }

			[XmlElement(ElementName = "SecondaryByPassReasonCode")]
			public string SecondaryByPassReasonCode { get; set; }

			[XmlElement(ElementName = "CardToken")]
			public string CardToken { get; set; }

			[XmlElement(ElementName = "OptIndicator")]
			public string OptIndicator { get; set; }

			[XmlElement(ElementName = "IDData")]
			public string IDData { get; set; }

			[XmlElement(ElementName = "ShowResponse")]
			public string ShowResponse { get; set; }

			[XmlElement(ElementName = "ReferralPIN")]
			public string ReferralPIN { get; set; }

			[XmlElement(ElementName = "ProcessingMode")]
			public string ProcessingMode { get; set; }

			/// <summary>
			/// The same SessionId tag also appears on PLCCApplicationResponse and on both lookup
			/// messages, so a session value keeps one element name across these requests and
			/// replies.
			/// </summary>
			[XmlElement(ElementName = "SessionId")]
			public string SessionId { get; set; }

			[XmlElement(ElementName = "SubTransType")]
			public string SubTransType { get; set; }

			[XmlElement(ElementName = "PreScreenId")]
			public string PreScreenId { get; set; }

			[XmlElement(ElementName = "LanguageIndicator")]
			public string LanguageIndicator { get; set; }

			[XmlElement(ElementName = "PresentationInd")]
			public string PresentationInd { get; set; }

		}


		/// <summary>
		/// Reply to the application. Several applicant name and address elements use the same tags
		/// as the request, so those XML names appear in both directions.
		/// </summary>
		[Serializable]
		[XmlRoot(ElementName = "PLCCApplicationResponse")]
		public class PLCCApplicationResponse:APIBaseClass
		{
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

			[XmlElement(ElementName = "GaldeNoTicketNum")]
			public string GaldeNoTicketNum { get; set; }

			[XmlElement(ElementName = "TransactionIdentifier")]
			public string TransactionIdentifier { get; set; }

			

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

			[XmlElement(ElementName = "SessionId")]
			public string SessionId { get; set; }

			[XmlElement(ElementName = "PreScreenId")]
			public string PreScreenId { get; set; }

		}

		/// <summary>
		/// Lookup request. Phone, ZIP, SSN and account are separate optional elements, and nothing
		/// here enforces which combination is sent; each one that is left null is simply omitted.
		/// </summary>
		[Serializable]
		[XmlRoot(ElementName = "GetAccountLookupRequest")]
		public class GetAccountLookupRequest:APIBaseClass
		{

			[XmlElement(ElementName = "Header")]
			public string Header { get; set; }

			[XmlElement(ElementName = "ADSDKSpecVer")]
			public string ADSDKSpecVer { get; set; }

			[XmlElement(ElementName = "MessageLine1")]
			public string MessageLine1 { get; set; }

			[XmlElement(ElementName = "MessageLine2")]
			public string MessageLine2 { get; set; }

			[XmlElement(ElementName = "LookUpFlag")]
			public string LookUpFlag { get; set; }

			[XmlElement(ElementName = "LookupType")]
			public string LookupType { get; set; }

			[XmlElement(ElementName = "TokenValidateFlag")]
			public string TokenValidateFlag { get; set; }

			[XmlElement(ElementName = "LookupPhone")]
			public string LookupPhone { get; set; }

			[XmlElement(ElementName = "LookupZIP")]
			public string LookupZIP { get; set; }

			[XmlElement(ElementName = "LookupSSN")]
			public string LookupSSN { get; set; }


			[XmlElement(ElementName = "LookupAccount")]
			public string LookupAccount { get; set; }

			[XmlElement(ElementName = "ShowResponse")]
			public string ShowResponse { get; set; }

			[XmlElement(ElementName = "TransactionDate")]
			public string TransactionDate { get; set; }

			[XmlElement(ElementName = "TransactionTime")]
			public string TransactionTime { get; set; }

			[XmlElement(ElementName = "TimeOut")]
			public string TimeOut { get; set; }

			[XmlElement(ElementName = "SessionId")]
			public string SessionId { get; set; }

			[XmlElement(ElementName = "LanguageIndicator")]
			public string LanguageIndicator { get; set; }

			[XmlElement(ElementName = "SubCardType")]
			public string SubCardType { get; set; }

			[XmlElement(ElementName = "IDData")]
			public string IDData { get; set; }

			[XmlElement(ElementName = "DateOfBirth")]
			public string DateOfBirth { get; set; }

			[XmlElement(ElementName = "SubTransType")]
			public string SubTransType { get; set; }

			[XmlElement(ElementName = "OrigTransactionIdentifier")]
			public string OrigTransactionIdentifier { get; set; }

		}


		#region LookUpAccountLevel

		/// <summary>
		/// The account data sits one level down, nested as GetAccountLookupResponse, then
		/// AccountAttributes, then one Account element per entry in the list.
		/// </summary>
		[Serializable]
		[XmlRoot(ElementName = "GetAccountLookupResponse")]
		public class GetAccountLookupResponse : APIBaseClass
		{
			[XmlElement(ElementName = "Header")]
			public string Header { get; set; }

			[XmlElement(ElementName = "LookupType")]
			public string LookupType { get; set; }

			[XmlElement(ElementName = "ProcessorResponseCode")]
			public string ProcessorResponseCode { get; set; }

			/// <summary>
			/// When a class is used as a property, the element name comes from this attribute. The
			/// XmlRoot on AccountAttributes applies only if that class is serialized by itself.
			/// </summary>
			[XmlElement(ElementName = "AccountAttributes")]
			public AccountAttributes AccountAttributes { get; set; }

			[XmlElement(ElementName = "SessionId")]
			public string SessionId { get; set; }

		}

		[Serializable]
		[XmlRoot(ElementName = "AccountAttributes")]
		public class AccountAttributes
		{
			/// <summary>
			/// Because XmlElement is placed on a list, each item is written as a repeated Account
			/// element directly under AccountAttributes, with no extra wrapper element around the
			/// items.
			/// </summary>
			[XmlElement(ElementName = "Account")]
			public System.Collections.Generic.List<Account> Account { get; set; }
		}

		/// <summary>
		/// One account entry. Monetary and date values such as CreditLimit, LastPaymentAmount and
		/// LastPaymentDate stay strings and are passed through without parsing.
		/// </summary>
		[Serializable]
		[XmlRoot(ElementName = "Account")]
		public class Account
		{
			[XmlElement(ElementName = "CardToken")]
			public string CardToken { get; set; }

			[XmlElement(ElementName = "CardNumber")]
			public string CardNumber { get; set; }

			[XmlElement(ElementName = "CardType")]
			public string CardType { get; set; }

			[XmlElement(ElementName = "KI")]
			public string KI { get; set; }

			[XmlElement(ElementName = "KIType")]
			public string KIType { get; set; }

			[XmlElement(ElementName = "FirstName")]
			public string FirstName { get; set; }

			[XmlElement(ElementName = "MiddleName")]
			public string MiddleName { get; set; }

			[XmlElement(ElementName = "LastName")]
			public string LastName { get; set; }

			[XmlElement(ElementName = "AddressLine1")]
			public string AddressLine1 { get; set; }

			[XmlElement(ElementName = "AddressLine2")]
			public string AddressLine2 { get; set; }

			[XmlElement(ElementName = "AddressLine3")]
			public string AddressLine3 { get; set; }

			[XmlElement(ElementName = "City")]
			public string City { get; set; }

			[XmlElement(ElementName = "StateCode")]
			public string StateCode { get; set; }

			[XmlElement(ElementName = "Country")]
			public string Country { get; set; }

			[XmlElement(ElementName = "ZipCode")]
			public string ZipCode { get; set; }

			[XmlElement(ElementName = "HomePhone")]
			public string HomePhone { get; set; }

			[XmlElement(ElementName = "BusinessPhone")]
			public string BusinessPhone { get; set; }

			[XmlElement(ElementName = "Email")]
			public string Email { get; set; }

			[XmlElement(ElementName = "CreditLimit")]
			public string CreditLimit { get; set; }

			[XmlElement(ElementName = "InCircleLevel")]
			public string InCircleLevel { get; set; }

			[XmlElement(ElementName = "LastPaymentDate")]
			public string LastPaymentDate { get; set; }

			[XmlElement(ElementName = "LastPaymentAmount")]
			public string LastPaymentAmount { get; set; }

			[XmlElement(ElementName = "OpenToPay")]
			public string OpenToPay { get; set; }

			[XmlElement(ElementName = "OpenToBuy")]
			public string OpenToBuy { get; set; }

			[XmlElement(ElementName = "CRMToken")]
			public string CRMToken { get; set; }


		}

		#endregion

		#endregion
	}

	#endregion


	/// <summary>
	/// Common response header. It declares no XmlRoot, so each derived reply supplies its own root
	/// name, and these inherited elements are written ahead of the derived class's own elements.
	/// </summary>
	public class APIResponseBaseClass
    {
        #region CommonVariables
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }
        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
        #endregion

        /// <summary>
        /// XmlSerializer creates instances through this constructor when reading a reply. It leaves
        /// every header field null, so nothing is written for a field until it is set.
        /// </summary>
        public APIResponseBaseClass()
        {
               
        }

        /// <summary>
        /// This fills the common header of a simulated approval with fixed POS, application and BELTETRA
        /// identifiers and response code 00000. The flag changes only the response text.
        /// </summary>
        public APIResponseBaseClass(bool IsTrainingMode)
        {
            this.POSID = "01";
            this.APPID = "04";
            this.CCTID = "06";
            this.ResponseCode = "00000";
            // For example, true produces "APPROVED - TRAINING MODE" and false produces "Approved";
            // the response code is 00000 in both cases.
            if (IsTrainingMode)
            {
                this.ResponseText = "APPROVED - TRAINING MODE";
            }
            else
            {
                this.ResponseText = "Approved";
            }
        }

    }

    #region Contactless 
    #region BELTETRATicketDisplay


    /// <summary>
    /// A reply made up of the common header plus a session id.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "BELTETRATicketDisplayResponse")]
    public class BELTETRATicketDisplayResponse : APIResponseBaseClass
    {
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }


        /// <summary>
        /// Parameterless form used by XmlSerializer; the header fields stay null until they are
        /// set.
        /// </summary>
        public BELTETRATicketDisplayResponse()
        {

        }

        /// <summary>
        /// The literal true is passed to the base constructor rather than IsTrainingMode, so the
        /// header text is "APPROVED - TRAINING MODE" whatever argument is given.
        /// </summary>
        public BELTETRATicketDisplayResponse(bool IsTrainingMode)
            : base(true)
        {

        }
    }
    #endregion

    #region ECOMInfo
    /// <summary>
    /// Nested e-commerce block. XML element names are case-sensitive, so CVV and cvv are two
    /// distinct elements mapped to two properties, just as CardExpiry and CardExpiryDate are
    /// separate.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ECOMMInfo")]
    public class ECOMMInfo
    {
        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }
        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }
        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }
        [XmlElement(ElementName = "CVV")]
        public string CVV { get; set; }
        [XmlElement(ElementName = "OneOrderToken")]
        public string OneOrderToken { get; set; }
        [XmlElement(ElementName = "OneTimeToken")]
        public string OneTimeToken { get; set; }
        [XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }
        [XmlElement(ElementName = "CVVResult")]
        public string CVVResult { get; set; }
        [XmlElement(ElementName = "PaypageUrl")]
        public string PaypageUrl { get; set; }
        [XmlElement(ElementName = "cvv")]
        public string Cvv { get; set; }
        [XmlElement(ElementName = "CustomerName")]
        public string CustomerName { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardExpiry")]
        public string CardExpiry { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "ZIP")]
        public string ZIP { get; set; }
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }
        [XmlElement(ElementName = "DomainId")]
        public string DomainId { get; set; }
        [XmlElement(ElementName = "TemplateId")]
        public string TemplateId { get; set; }
        [XmlElement(ElementName = "URLType")]
        public string URLType { get; set; }

        [XmlElement(ElementName = "SourcePostBackUrl")]
        public string SourcePostBackUrl { get; set; }

        /// <summary>
        /// Leaves every field null, so any field that is never set is omitted when the block is
        /// serialized.
        /// </summary>
        public ECOMMInfo()
        {

        }

    }
    #endregion

    #region CloseTransaction
    /// <summary>
    /// Close reply: the common header plus an ECOMMInfo block and the ticket and transaction
    /// identifiers.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "CloseTransactionResponse")]
    public class CloseTransactionResponse : APIResponseBaseClass
    {
        [XmlElement(ElementName = "ECOMMInfo")]
        public ECOMMInfo ECOMMInfo { get; set; }

        [XmlElement(ElementName = "GaldeNoTicketNum")]
        public string GaldeNoTicketNum { get; set; }

        [XmlElement(ElementName = "TransactionIdentifier")]
        public string TransactionIdentifier { get; set; }

        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Parameterless form used by XmlSerializer when reading a close reply.
        /// </summary>
        public CloseTransactionResponse()
        {
        }

        /// <summary>
        /// Builds a canned reply from the raw request text. base(true) fills the approval header
        /// with the training-mode text whatever IsTrainingMode is, fixed identifiers are then set,
        /// and the invoice number decides whether the approval is turned into a retry.
        /// </summary>
        public CloseTransactionResponse(bool IsTrainingMode, string strRequest) : base(true)
        {

            this.GaldeNoTicketNum = "123456789012345678";
            this.TransactionIdentifier = "223456789012345672";
            // The three identifiers are set to empty strings, which unlike null still produce
            // empty elements when serialized. The remaining ECOMMInfo fields stay null and are
            // left out.
            this.ECOMMInfo = new ECOMMInfo();
            this.ECOMMInfo.MerchantIdentifier = string.Empty;
            this.ECOMMInfo.StoreId = string.Empty;
            this.ECOMMInfo.TerminalId = String.Empty;




            string posRefNum = string.Empty;

            // A global configuration flag chooses how strRequest is parsed, so the request must be
            // in the format that flag expects: a JSON tag lookup, or a text search between XML
            // tags.
            if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
            {
                posRefNum = ServiceManager.UtilityManager.GlobalVar.getJSONTagValue(strRequest, "INVOICENUMBER");
            }
            else
            {
                // The whole request is upper-cased first, so the tag matches in any letter case,
                // such as InvoiceNumber or invoicenumber; the extracted value is upper-cased as
                // well. strRequest must not be null on this path, because ToUpper is called on it
                // directly.
                posRefNum = ServiceManager.UtilityManager.GlobalVar.Between(strRequest.ToUpper(), "<INVOICENUMBER>", "</INVOICENUMBER>");
            }

            // Trim lets padded values match, so an invoice number of " 123456 " also selects the
            // retry reply below. Any other value keeps the approval and the fixed identifiers.
            if (posRefNum.Trim() == "123456")
            {
                // Only the code and text change here; POSID, APPID and CCTID keep the values set
                // by the base constructor.
                this.ResponseCode = "40008";
                this.ResponseText = "TRY AGAIN";

                // In this chained assignment GaldeNoTicketNum is set to the empty string first,
                // then TransactionIdentifier takes that same value, so both identifiers are empty
                // in a retry reply.
                this.TransactionIdentifier = this.GaldeNoTicketNum = "";
                               
            }
        }

    }
    #endregion
	#endregion


	/// <summary>
	/// A stand-alone payload of three string elements. None of the other classes here holds a
	/// LoyaltyPassData property, so it is written only when serialized directly as its own root.
	/// </summary>
	[Serializable()]
	[XmlRoot(ElementName = "LoyaltyPassData")]
	public class LoyaltyPassData
	{
		[XmlElement(ElementName = "LoyaltyToken")]
		public string LoyaltyToken { get; set; }

		[XmlElement(ElementName = "PASSData")]
		public string PASSData { get; set; }

		[XmlElement(ElementName = "Status")]
		public string Status { get; set; }


	}

}
