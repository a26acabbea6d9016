/*
 * Collects several request shapes. GetTokenRequest and CardDataInfo are XML contracts with
 * explicit element names. The login, config, check and close requests extend APIBaseClass and have
 * no attributes, so their property names become the wire names. Each cls-prefixed class wraps one
 * of those requests under a property of the same name, which adds one level of nesting.
 * MerchantValidationDetailsToHost is a JSON message keyed by dotted numeric strings. Every value
 * is a string, so whoever fills them decides how amounts and flags are formatted.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "GetTokenRequest")]
    public class GetTokenRequest
    {
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }
        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }
        [XmlElement(ElementName = "HeaderMessage")]
        public string HeaderMessage { get; set; }
        [XmlElement(ElementName = "LookUpFlag")]
        public string LookUpFlag { get; set; }
        [XmlElement(ElementName = "AllowKeyedEntry")]
        public string AllowKeyedEntry { get; set; }
        [XmlElement(ElementName = "AllowManualFallback")]
        public string AllowManualFallback { get; set; }
        [XmlElement(ElementName = "EntrySource")]
        public string EntrySource { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "KI")]
        public string KI { get; set; }
        [XmlElement(ElementName = "KIType")]
        public string KIType { get; set; }
        [XmlElement(ElementName = "TenderAmount")]
        public string TenderAmount { get; set; }
        [XmlElement(ElementName = "PromptConfirmFlag")]
        public string PromptConfirmFlag { get; set; }
        [XmlElement(ElementName = "ProcessingMode")]
        public string ProcessingMode { get; set; }
        /// <summary>
        /// Nested as a child named ECOMMInfo, because the property's XmlElement name decides the
        /// element name, not any root name declared on the ECOMMInfo type.
        /// </summary>
        [XmlElement(ElementName = "ECOMMInfo")]
        public ECOMMInfo ECOMMInfo { get; set; }
        [XmlElement(ElementName = "ClerkID")]
        public string ClerkID { get; set; }
    }

    /// <summary>
    /// When serialized by property name, this gives two levels: a PromptValues object holding a
    /// PromptValue sequence, for example two entries for two prompts.
    /// </summary>
    public class PromptValues
    {
        public IList<string> PromptValue { get; set; }
        
    }
    public class LoginRequest : APIBaseClass
    {
        public PromptValues PromptValues { get; set; }
    }
    /// <summary>
    /// When serialized by name, this wrapper produces an outer object whose only member is
    /// LoginRequest, with the request's own fields one level below. The other cls-prefixed classes
    /// follow the same pattern.
    /// </summary>
    public class clsLoginRequest
    {

        public LoginRequest LoginRequest { get; set; }
    }

    public class GetConfigRequest : APIBaseClass
    {
        public string ConfigType { get; set; }        
        public string ClerkID { get; set; }
    }
    public class clsGetConfigRequest
    {
        public GetConfigRequest GetConfigRequest { get; set; }
    }
    public class GetCheckDetailRequest : APIBaseClass
    {
        public string OptionID { get; set; }
        public string OptionValue { get; set; }        
        public string ClerkID { get; set; }
    }
    public class clsGetCheckDetailRequest
    {
        public GetCheckDetailRequest GetCheckDetailRequest { get; set; }
    }

    public class CheckConfirmationRequest : APIBaseClass
    {
        public string ConfirmationType { get; set; }
        public string CheckNumber { get; set; }
        public string ServerNumber { get; set; }
        public string TableNumber { get; set; }
        public string CheckAmount { get; set; }
        public string ProductCount { get; set; }        
        public string ClerkID { get; set; }
    }
    public class clsCheckConfirmationRequest
    {
        public CheckConfirmationRequest CheckConfirmationRequest { get; set; }
    }

    /// <summary>
    /// With no attributes, property names such as GaldeNoTicketNum are the names written when the
    /// object is serialized. Renaming a property therefore changes the message the receiver sees.
    /// </summary>
    public class CloseCheckRequest:APIBaseClass
    {
        public string CloseReasonCode { get; set; }
        public string GaldeNoTicketNum { get; set; }
        public string InvoiceNumber { get; set; }        
        public string ClerkID { get; set; }
    }
    public class clsCloseCheckRequest
    {
        public CloseCheckRequest CloseCheckRequest { get; set; }
    }

    [XmlRoot(ElementName = "CardDataInfo")]
    public class CardDataInfo
    {
        [XmlElement(ElementName = "CardDataSource")]
        public string CardDataSource { get; set; }
        [XmlElement(ElementName = "EncryptionMode")]
        public string EncryptionMode { get; set; }
        [XmlElement(ElementName = "TrackData")]
        public string TrackData { get; set; }
        [XmlElement(ElementName = "EMVDetailsData")]
        public string EMVDetailsData { get; set; }
        [XmlElement(ElementName = "CVVData")]
        public string CVVData { get; set; }
        [XmlElement(ElementName = "PINBlock")]
        public string PINBlock { get; set; }
        [XmlElement(ElementName = "KSNBlock")]
        public string KSNBlock { get; set; }
        [XmlElement(ElementName = "EncryptionFailCode")]
        public string EncryptionFailCode { get; set; }
        [XmlElement(ElementName = "EncryptionFailMsg")]
        public string EncryptionFailMsg { get; set; }
        [XmlElement(ElementName = "TokenizedTrackData")]
        public string TokenizedTrackData { get; set; }
        [XmlElement(ElementName = "PINBlockKSN")]
        public string PINBlockKSN { get; set; }
        [XmlElement(ElementName = "P2PEKSN")]
        public string P2PEKSN { get; set; }
        [XmlElement(ElementName = "P2PEIV0")]
        public string P2PEIV0 { get; set; }
    }

    /// <summary>
    /// A JSON-only message. Key 2.3, named FORMFACTORSOURCEIPADDRESS here, is the same key the
    /// other host messages name as the source IP. Only the key, not the property name, decides what
    /// is written. Keys 4.18 and 4.19 match the date and time keys in OrderRequestToHost.
    /// </summary>
    public class MerchantValidationDetailsToHost
    {
        [JsonProperty("1.1")]
        public string MERCHANTID { get; set; }
        [JsonProperty("1.2")]
        public string STOREID { get; set; }
        [JsonProperty("1.3")]
        public string TERMINALID { get; set; }
        [JsonProperty("2.3")]
        public string FORMFACTORSOURCEIPADDRESS { get; set; }
        [JsonProperty("3.3")]
        public string REGISTERTYPE { get; set; }
        [JsonProperty("4.1")]
        public string TRANSACTIONTYPE { get; set; }
        [JsonProperty("4.18")]
        public string TRANSACTIONDATE { get; set; }
        [JsonProperty("4.19")]
        public string TRANSACTIONTIME { get; set; }
        [JsonProperty("3.21")]
        public string APIVERSION { get; set; }
        [JsonProperty("5.13")]
        public string POSID { get; set; }
    }
}
