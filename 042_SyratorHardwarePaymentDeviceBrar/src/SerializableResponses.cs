/*
 * Declares the response side of the device exchange: a common base whose ResponseCode and
 * ResponseText can be overridden, one class per reply root element, and classes the program fills
 * in itself when no reply arrives. Those timeout classes reuse the real root and element names,
 * GetCardBINResponse and TransResponse, and carry the code 40003 with the text RESPONSE TIMEOUT.
 * As a result, XML written from them has the same layout as a device reply reporting that failure.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    /// <summary>
    /// ResponseCode and ResponseText are virtual so BraraVoTransResponse can read them from its
    /// nested detail data instead of from top-level elements.
    /// </summary>
    public class BraraVoBaseResponse : BraraVoBaseRequestResponse
    {
        public virtual string ResponseCode { get; set; }

        public virtual string ResponseText { get; set; }

        public string GaldeNoTicketNum { get; set; }
    }

    #region Bypass
    [XmlRoot("ByPassScreenResponse")]
    public class BraraVoBypassScreenResponse : BraraVoBaseResponse
    {
    }
    #endregion

    [XmlRoot("CancelLastTransResponse")]
    public class BraraVoCancelLastTransResponse : BraraVoBaseResponse
    {
    }

    #region End of Day
    [XmlRoot("CloseTransactionResponse")]
    public class BraraVoCloseTransactionResponse : BraraVoBaseResponse
    {
        public string TransactionIdentifier { get; set; }

        public ECOMMInfo ECOMMInfo { get; set; }
    }
    #endregion

    #region Initialization
    [XmlRoot("ExitAdsdkResponse")]
    public class BraraVoExitResponse : BraraVoBaseResponse
    {
    }
    #endregion

    #region GetCardBIN
    [XmlRoot("GetCardBINResponse")]
    public class BraraVoGetCardBINResponse : BraraVoBaseResponse
    {
        public string EntrySource { get; set; }

        public string KI { get; set; }

        public string KIType { get; set; }

        public string CardType { get; set; }

        public string SubCardType { get; set; }

        public string CardToken { get; set; }

        public string CardEntryMode { get; set; }

        public string CardDataSource { get; set; }

        public string CashBackAmount { get; set; }

        public string CardTokenDetailData { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CardExpiryDate { get; set; }

        public string CustomerInfoValidationResult { get; set; }

        public string CustomerIdentifier { get; set; }

        public string Level3Capable { get; set; }

        public string ProcessorToken { get; set; }

        public string WICResult { get; set; }
        public string StateIdentifier { get; set; }
        public ECOMMInfo ECOMMInfo { get; set; }

        public string DCCOffered { get; set; }

        public string FleetPromptCode { get; set; }
        public string PurchaseRestrictionCode { get; set; }
        public FleetPromptsFlag FleetPromptFlags { get; set; }

        public LoyaltyPassDataResponse LoyaltyPassData { get; set; }
    }
    #endregion

    [XmlRoot("GetUserInputResponse")]
    public class BraraVoGetUserInputResponse : BraraVoBaseResponse
    {
        public string InputData { get; set; }

        public string ButtonSelection { get; set; }
    }

    #region Initialization
    [XmlRoot("InitAdsdkResponse")]
    public class BraraVoInitializationResponse : BraraVoBaseResponse
    {
    }
    #endregion

    /// <summary>
    /// Built locally when the device does not answer. It uses the same root element as the real
    /// GetCardBIN response, so its XML has the same shape as a device reply. It derives from
    /// BraraVoBaseRequest, not BraraVoBaseResponse.
    /// </summary>
    [XmlRoot("GetCardBINResponse")]
    public class BraraVoGetCardBINTimeoutResponse : BraraVoBaseRequest
    {
        /// <summary>
        /// Sets the timeout code and text at construction, so a new instance is ready to serialize
        /// without further assignments.
        /// </summary>
        public BraraVoGetCardBINTimeoutResponse()
        {
            ResponseCode = "40003";
            ResponseText = "RESPONSE TIMEOUT";
        }
        public string ResponseCode { get; set; }
        public string ResponseText { get; set; }
     }

    /// <summary>
    /// The timeout reply for transactions. Serialized, it produces the path
    /// TransResponse/TransDetailsData/TransDetailData/ResponseCode, the same path that
    /// BraraVoTransResponse.ResponseCode reads. Parsing it back as a BraraVoTransResponse therefore
    /// yields "40003" and RESPONSE TIMEOUT.
    /// </summary>
    [XmlRoot("TransResponse")]
    public class BraraVoTimeoutResponse : BraraVoBaseRequest
    {
        public BraraVoTimeoutResponse()
        {
            // Built eagerly, like the nested TransDetailData2, so the whole path exists as soon as
            // the object does.
            this.TransDetailsData = new TransDetailsData2();
        }
        public TransDetailsData2 TransDetailsData { get; set; }
    }

    /// <summary>
    /// This root name applies only when the class itself is serialized as the root. Nested under
    /// BraraVoTimeoutResponse, the element takes the property name, which is the same.
    /// </summary>
    [XmlRoot("TransDetailsData")]
    public class TransDetailsData2
    {
        public TransDetailsData2()
        {
            this.TransDetailData = new TransDetailData2();
        }
        public TransDetailData2 TransDetailData { get; set; }
    }

    [XmlRoot("TransDetailData")]
    public class TransDetailData2
    {
        /// <summary>
        /// This is an int here, while TransDetailData.ResponseCode is a string, but both serialize
        /// as the text 40003.
        /// </summary>
        public int ResponseCode = 40003;
        public string TransactionResponseText = "RESPONSE TIMEOUT";
    }
}
