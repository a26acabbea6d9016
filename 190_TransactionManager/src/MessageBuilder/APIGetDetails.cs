/*
 * Defines the request message shapes for card BIN lookup, user input, signature capture, status,
 * session and biller tokens and orders as XmlSerializer classes, plus one JSON-mapped key exchange
 * request. None of the classes hold logic; callers fill the properties and a serializer turns them
 * into text, or reads text back into them. When a class is serialized on its own, its XmlRoot
 * names the outer element. When it is nested, the parent property's XmlElement name is used
 * instead. Several sub-shapes are shared, including ECOMMInfo, TrackDataDetails, ListData,
 * shipping_address, Payer and Plan, so a change to one alters every request that embeds it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Acts only as a container: it declares no fields or methods, so every message type is reached
    /// from outside as APIGetDetails.Name. Every leaf value in these types is a string, so no
    /// number, date or flag is parsed, range-checked or formatted here; the text a caller assigns
    /// is written verbatim.
    /// </summary>
    public class APIGetDetails
    {
        #region ECOMMInfo
        /// <summary>
        /// Embedded in GetCardBINRequest, GetSessionTokenRequest and GetBillerTokenRequest, each
        /// time through a property whose element name is also ECOMMInfo. XmlSerializer leaves out
        /// any property that is null, but writes an empty string as an empty element. For example,
        /// CustomerName = "" yields &lt;CustomerName /&gt; while CustomerName = null yields
        /// nothing.
        /// </summary>
        [XmlRoot(ElementName = "ECOMMInfo")]
        public class ECOMMInfo
        {
            [XmlElement(ElementName = "MerchantIdentifier")]
            public string MerchantIdentifier { get; set; }
            [XmlElement(ElementName = "StoreId")]
            public string StoreId { get; set; }
            [XmlElement(ElementName = "TerminalId")]
            public string TerminalId { get; set; }
            /// <summary>
            /// XML element names are case-sensitive, so this property and CVV below map to two
            /// separate elements. On read, &lt;cvv&gt; fills only Cvv and &lt;CVV&gt; fills only
            /// CVV. On write, both elements are emitted if both properties are set.
            /// </summary>
            [XmlElement(ElementName = "cvv")]
            public string Cvv { get; set; }
            [XmlElement(ElementName = "CVV")]
            public string CVV { get; set; }
            [XmlElement(ElementName = "OneTimeToken")]
            public string OneTimeToken { get; set; }
            [XmlElement(ElementName = "CardIdentifier")]
            public string CardIdentifier { get; set; }
            [XmlElement(ElementName = "OneOrderToken")]
            public string OneOrderToken { get; set; }
            [XmlElement(ElementName = "CustomerName")]
            public string CustomerName { get; set; }
            [XmlElement(ElementName = "CardNumber")]
            public string CardNumber { get; set; }
            [XmlElement(ElementName = "CardExpiry")]
            public string CardExpiry { get; set; }
            [XmlElement(ElementName = "ZIP")]
            public string ZIP { get; set; }
            [XmlElement(ElementName = "SessionID")]
            public string SessionID { get; set; }
            /// <summary>
            /// The same TrackDataDetails type also sits directly under GetCardBINRequest, so track
            /// data can appear either inside ECOMMInfo or at the request level, and each copy is
            /// filled independently.
            /// </summary>
            [XmlElement(ElementName = "TrackDataDetails")]
            public TrackDataDetails TrackDataDetails { get; set; }
            [XmlElement(ElementName = "FleetPromptCode")]
            public string FleetPromptCode { get; set; }
            /// <summary>
            /// Written as a child element named CardDataInfo, whose content follows the
            /// CardDataInfo type's own attributes. GetCardBINRequest declares a property of the
            /// same type and name.
            /// </summary>
            [XmlElement(ElementName = "CardDataInfo")]
            public CardDataInfo CardDataInfo { get; set; }
            [XmlElement(ElementName = "MerchantToken")]
            public string MerchantToken { get; set; }
        }
        #endregion

        #region LoyaltyPassData
        /// <summary>
        /// Holds a single value. If a LoyaltyPassData object exists but MerchantURL is null, the
        /// output is an empty &lt;LoyaltyPassData /&gt; element. If the parent's property is null,
        /// no element is written at all.
        /// </summary>
        [XmlRoot(ElementName = "LoyaltyPassData")]
        public class LoyaltyPassData
        {
            [XmlElement(ElementName = "MerchantURL")]
            public string MerchantURL { get; set; }
        }
        
        #endregion

        #region TrackDataDetails
        /// <summary>
        /// Each track is a separate optional string, so any subset of the three can be sent, and a
        /// null track is simply omitted from the XML.
        /// </summary>
        [XmlRoot(ElementName = "TrackDataDetails")]
        public class TrackDataDetails
        {
            [XmlElement(ElementName = "Track1Data")]
            public string Track1Data { get; set; }
            [XmlElement(ElementName = "Track2Data")]
            public string Track2Data { get; set; }
            [XmlElement(ElementName = "Track3Data")]
            public string Track3Data { get; set; }
        }
        
        #endregion

        #region CustomerInfoValidation
        /// <summary>
        /// The validate values are strings rather than booleans, so whatever text the caller sets
        /// is sent as is; for example "Y" stays "Y". Reserved1 and Reserved2 are ordinary elements
        /// with those literal names.
        /// </summary>
        [XmlRoot(ElementName = "CustomerInfoValidation")]
        public class CustomerInfoValidation
        {
            [XmlElement(ElementName = "ValidateEmail")]
            public string ValidateEmail { get; set; }
            [XmlElement(ElementName = "ValidatePhoneNum")]
            public string ValidatePhoneNum { get; set; }
            [XmlElement(ElementName = "ValidateZipCode")]
            public string ValidateZipCode { get; set; }
            [XmlElement(ElementName = "Reserved1")]
            public string Reserved1 { get; set; }
            [XmlElement(ElementName = "Reserved2")]
            public string Reserved2 { get; set; }
        }
        #endregion

        #region Tag
        /// <summary>
        /// A key and value pair. Neither part is checked for being present or unique, so two Tag
        /// entries may carry the same Key.
        /// </summary>
        [XmlRoot(ElementName = "Tag")]
        public class Tag
        {
            [XmlElement(ElementName = "Key")]
            public string Key { get; set; }
            [XmlElement(ElementName = "Value")]
            public string Value { get; set; }
        }
        #endregion

        #region Tags
        /// <summary>
        /// Wraps the repeated Tag elements. Together with AdditionalTags it produces the nesting
        /// AdditionalTags &gt; Tags &gt; Tag*.
        /// </summary>
        [XmlRoot(ElementName = "Tags")]
        public class Tags
        {
            /// <summary>
            /// XmlElement on a list writes each item as a sibling Tag element, with no extra
            /// wrapper element. For example, two items give
            /// &lt;Tags&gt;&lt;Tag&gt;…&lt;/Tag&gt;&lt;Tag&gt;…&lt;/Tag&gt;&lt;/Tags&gt;. A null or
            /// empty list writes no Tag elements, leaving &lt;Tags /&gt;.
            /// </summary>
            [XmlElement(ElementName = "Tag")]
            public List<Tag> Tag { get; set; }
        }
        #endregion

        #region AdditionalTags
        /// <summary>
        /// Adds one more wrapper level around Tags. A request with tags therefore reads
        /// &lt;AdditionalTags&gt;&lt;Tags&gt;&lt;Tag&gt;&lt;Key&gt;k&lt;/Key&gt;&lt;Value&gt;v&lt;/Value&gt;&lt;/Tag&gt;&lt;/Tags&gt;&lt;/AdditionalTags&gt;.
        /// </summary>
        [XmlRoot(ElementName = "AdditionalTags")]
        public class AdditionalTags
        {
            [XmlElement(ElementName = "Tags")]
            public Tags Tags { get; set; }
        }
        #endregion

        #region GetCardBINRequest
        /// <summary>
        /// Unlike GetUserInputRequest and the other request types that derive from APIBaseClass,
        /// this one stands alone, so every element it writes is declared here. Its elements appear
        /// in declaration order, so moving a property moves its element. When reading, elements
        /// with no matching property are ignored by XmlSerializer by default, not rejected.
        /// </summary>
        [XmlRoot(ElementName = "GetCardBINRequest")]
        public class GetCardBINRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }
            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }
            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }
            [XmlElement(ElementName = "HeaderMessage")]
            public string HeaderMessage { get; set; }
            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }
            [XmlElement(ElementName = "LookUpFlag")]
            public string LookUpFlag { get; set; }
            [XmlElement(ElementName = "AllowKeyedEntry")]
            public string AllowKeyedEntry { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "CRMToken")]
            public string CRMToken { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "CardType")]
            public string CardType { get; set; }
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
            /// <summary>
            /// Amounts are text, so "12.50" goes out exactly as "12.50" and "12.5" as "12.5". No
            /// rounding, currency handling or numeric checking happens in this class.
            /// </summary>
            [XmlElement(ElementName = "CashBackAmount")]
            public string CashBackAmount { get; set; }
            [XmlElement(ElementName = "CashBackFlag")]
            public string CashBackFlag { get; set; }
            [XmlElement(ElementName = "TenderAmount")]
            public string TenderAmount { get; set; }
            [XmlElement(ElementName = "PromptConfirmFlag")]
            public string PromptConfirmFlag { get; set; }
            [XmlElement(ElementName = "ProcessingMode")]
            public string ProcessingMode { get; set; }
            [XmlElement(ElementName = "FeedbackFlag")]
            public string FeedbackFlag { get; set; }
            [XmlElement(ElementName = "CVVFlag")]
            public string CVVFlag { get; set; }
            /// <summary>
            /// CardDataInfo, ECOMMInfo and TrackDataDetails can each be sent at the top level of
            /// this request. The ECOMMInfo element can also carry its own CardDataInfo and
            /// TrackDataDetails, and nothing here links or reconciles the two copies.
            /// </summary>
            [XmlElement(ElementName = "CardDataInfo")]
            public CardDataInfo CardDataInfo { get; set; }
            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }
            [XmlElement(ElementName = "CustomerInfoValidation")]
            public CustomerInfoValidation CustomerInfoValidation { get; set; }
            [XmlElement(ElementName = "LoyaltyPassData")]
            public LoyaltyPassData LoyaltyPassData { get; set; }
            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }
            [XmlElement(ElementName = "AdditionalTags")]
            public AdditionalTags AdditionalTags { get; set; }
            [XmlElement(ElementName = "TrackDataDetails")]
            public TrackDataDetails TrackDataDetails { get; set; }
            [XmlElement(ElementName = "FleetPromptCode")]
            public string FleetPromptCode { get; set; }
            /// <summary>
            /// SpecVersion and ADSDKSpecVer are separate elements. Setting one does not set the
            /// other.
            /// </summary>
            [XmlElement(ElementName = "SpecVersion")]
            public string SpecVersion { get; set; }

            [XmlElement(ElementName = "TransactionType")]
            public string TransactionType { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "ProcessorResponseCode")]
            public string ProcessorResponseCode { get; set; }
            [XmlElement(ElementName = "ProcessorResponseText")]
            public string ProcessorResponseText { get; set; }
            [XmlElement(ElementName = "PromptForFleetValues")]
            public string PromptForFleetValues { get; set; }
            [XmlElement(ElementName = "ProcessorFailoverIndicator")]
            public string ProcessorFailoverIndicator { get; set; }
            [XmlElement(ElementName = "BinRangeIdentifier")]
            public string BinRangeIdentifier { get; set; }
            /// <summary>
            /// PinPromptIndicator is the last element this request writes, since XmlSerializer
            /// follows declaration order.
            /// </summary>
            [XmlElement(ElementName = "PinPromptIndicator")]
            public string PinPromptIndicator { get; set; }

        }

        #endregion

        #region GetUserInputRequest 

        /// <summary>
        /// Derives from APIBaseClass. XmlSerializer writes inherited members before the ones
        /// declared here, so whatever APIBaseClass contributes appears ahead of the Type element.
        /// </summary>
        [XmlRoot(ElementName = "GetUserInputRequest")]
        public class GetUserInputRequest : APIBaseClass
        {
            [XmlElement(ElementName = "Type")]
            public string Type { get; set; }
            [XmlElement(ElementName = "HeaderText")]
            public string HeaderText { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }
            [XmlElement(ElementName = "MessageLine2")]
            public string MessageLine2 { get; set; }
            [XmlElement(ElementName = "ButtonText1")]
            public string ButtonText1 { get; set; }
            [XmlElement(ElementName = "ButtonText2")]
            public string ButtonText2 { get; set; }
            [XmlElement(ElementName = "ButtonText3")]
            public string ButtonText3 { get; set; }
            /// <summary>
            /// MinInputLimit and MaxInputLimit are both strings, so this class does not check that
            /// the minimum is below the maximum, or that either is a number.
            /// </summary>
            [XmlElement(ElementName = "MinInputLimit")]
            public string MinInputLimit { get; set; }
            [XmlElement(ElementName = "MaxInputLimit")]
            public string MaxInputLimit { get; set; }
            [XmlElement(ElementName = "Format")]
            public string Format { get; set; }
            /// <summary>
            /// ScreenTimeOut is also plain text, so its unit and format are whatever the caller
            /// writes.
            /// </summary>
            [XmlElement(ElementName = "ScreenTimeOut")]
            public string ScreenTimeOut { get; set; }
            [XmlElement(ElementName = "AllowCancel")]
            public string AllowCancel { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "DefaultText")]
            public string DefaultText { get; set; }
            [XmlElement(ElementName = "BackgroundImage")]
            public string BackgroundImage { get; set; }
            [XmlElement(ElementName = "MessageLine3")]
            public string MessageLine3 { get; set; }
            [XmlElement(ElementName = "MessageLine4")]
            public string MessageLine4 { get; set; }
            [XmlElement(ElementName = "UserInputLabel")]
            public string UserInputLabel { get; set; }
            /// <summary>
            /// This property has no XmlElement attribute, so XmlSerializer uses the property name,
            /// ListData, as the element name. That is the same element SignatureRequest writes
            /// through its attributed property. Because it is declared last, it is written after
            /// UserInputLabel.
            /// </summary>
            public  ListData ListData { get; set; }
        }

        #endregion

        #region GetSignatureStatusRequest

        /// <summary>
        /// Also inherits APIBaseClass members, which are written before SignatureDataFlag.
        /// </summary>
        [XmlRoot(ElementName = "GetSignatureStatusRequest")]
        public class GetSignatureStatusRequest : APIBaseClass
        {

            [XmlElement(ElementName = "SignatureDataFlag")]
            public string SignatureDataFlag { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
        }

        #endregion

        #region ButtonMsg

        /// <summary>
        /// Groups the button labels for a screen. Any button whose text is null is omitted, so a
        /// two-button prompt sets only Button1Text and Button2Text.
        /// </summary>
        [XmlRoot(ElementName = "ButtonMsg")]
        public class ButtonMsg
        {
            [XmlElement(ElementName = "ButtonSizeFlag")]
            public string ButtonSizeFlag { get; set; }
            [XmlElement(ElementName = "Button1Text")]
            public string Button1Text { get; set; }
            [XmlElement(ElementName = "Button2Text")]
            public string Button2Text { get; set; }
            [XmlElement(ElementName = "Button3Text")]
            public string Button3Text { get; set; }
            [XmlElement(ElementName = "Button4Text")]
            public string Button4Text { get; set; }
        }

        #endregion

        #region ListData

        /// <summary>
        /// Carries a list of text paragraphs and is shared by GetUserInputRequest and
        /// SignatureRequest.
        /// </summary>
        [XmlRoot(ElementName = "ListData")]
        public class ListData
        {

            /// <summary>
            /// Each string becomes its own Paragraph element. For example, ["Line A", "Line B"]
            /// serializes to &lt;ListData&gt;&lt;Paragraph&gt;Line
            /// A&lt;/Paragraph&gt;&lt;Paragraph&gt;Line B&lt;/Paragraph&gt;&lt;/ListData&gt;, and
            /// an empty or null list gives &lt;ListData /&gt;.
            /// </summary>
            [XmlElement(ElementName = "Paragraph")]
            public List<string> Paragraph { get; set; }
        }
        #endregion

        #region SignatureRequest

        /// <summary>
        /// Inherits APIBaseClass members, which come first in the XML. SignatureData is a string,
        /// so any signature content must already be in text form before it is assigned; the
        /// serializer escapes it as ordinary element text.
        /// </summary>
        [XmlRoot(ElementName = "SignatureRequest")]
        public class SignatureRequest : APIBaseClass
        {
            [XmlElement(ElementName = "TransactionIdentifier")]
            public string TransactionIdentifier { get; set; }
            [XmlElement(ElementName = "SignUploadFlag")]
            public string SignUploadFlag { get; set; }
            [XmlElement(ElementName = "SignatureData")]
            public string SignatureData { get; set; }
            [XmlElement(ElementName = "HeaderLine")]
            public string HeaderLine { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "CustomDisplay1")]
            public string CustomDisplay1 { get; set; }
            [XmlElement(ElementName = "CustomDisplay2")]
            public string CustomDisplay2 { get; set; }
            [XmlElement(ElementName = "SignatureType")]
            public string SignatureType { get; set; }
            /// <summary>
            /// ButtonMsg and ListData let a signature screen carry custom buttons and body text.
            /// Each is written only when its object is non-null.
            /// </summary>
            [XmlElement(ElementName = "ButtonMsg")]
            public ButtonMsg ButtonMsg { get; set; }
            [XmlElement(ElementName = "ListData")]
            public ListData ListData { get; set; }
            [XmlElement(ElementName = "ECAFlag")]
            public string ECAFlag { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
        }


        #endregion

        #region GetStatusRequest

        /// <summary>
        /// The smallest APIBaseClass-derived request here. Beyond the inherited members, it carries
        /// only the spec version, status type and session id.
        /// </summary>
        [XmlRoot(ElementName = "GetStatusRequest")]
        public class GetStatusRequest : APIBaseClass
        {
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "StatusType")]
            public string StatusType { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
        }
        #endregion

        #region KeyExchangeRequest

        /// <summary>
        /// Unlike the XML types in this class, this one is mapped for Newtonsoft.Json. Each
        /// property becomes a JSON key taken from its JsonProperty string. With default settings,
        /// properties left null are still written with a null value. Keys are matched by name on
        /// read, so the declaration order does not affect parsing, even though it does not follow
        /// the key numbering ("1.4" is declared after "3.6", and "5.9" after "10.3").
        /// </summary>
        public class KeyExchangeRequest
        {
            #region Merchant_ID
            /// <summary>
            /// The C# property name never reaches the JSON. Renaming Merchant_ID changes nothing on
            /// the wire, but editing the "1.1" string changes the key that consumers must match.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("1.1")]
            public string Merchant_ID { get; set; }
            #endregion

            #region Store_ID
            [Newtonsoft.Json.JsonProperty("1.2")]
            public string Store_ID { get; set; }
            #endregion

            #region Terminal_ID
            [Newtonsoft.Json.JsonProperty("1.3")]
            public string Terminal_ID { get; set; }
            #endregion
            
            #region Serial_Number
            [Newtonsoft.Json.JsonProperty("2.1")]
            public string Serial_Number { get; set; }
            #endregion

            #region MAC_Address
            [Newtonsoft.Json.JsonProperty("2.2")]
            public string MAC_Address { get; set; }
            #endregion

            #region Source_IP
            [Newtonsoft.Json.JsonProperty("2.3")]
            public string Source_IP { get; set; }
            #endregion

            #region Device_Code
            [Newtonsoft.Json.JsonProperty("3.1")]
            public string Device_Code { get; set; }
            #endregion

            #region Software_Version
            [Newtonsoft.Json.JsonProperty("3.5")]
            public string Software_Version { get; set; }
            #endregion

            #region Spec_Version
            [Newtonsoft.Json.JsonProperty("3.6")]
            public string Spec_Version { get; set; }
            #endregion

            #region Corporate_ID
            /// <summary>
            /// Declared among the 3.x keys but numbered 1.4. Only the key string matters, not where
            /// the property sits.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("1.4")]
            public string Corporate_ID { get; set; }
            #endregion

            #region API_Version
            /// <summary>
            /// Keys are compared as strings, not numbers, so "3.21" and "3.2" would be different
            /// keys, and "3.21" does not sort between 3.2 and 3.3 in any numeric sense.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("3.21")]
            public string API_Version { get; set; }
            #endregion

            #region Transaction_Type
            [Newtonsoft.Json.JsonProperty("4.1")]
            public string Transaction_Type { get; set; }
            #endregion

            #region Transaction_Sequence_Number
            [Newtonsoft.Json.JsonProperty("4.2")]
            public string Transaction_Sequence_Number { get; set; }
            #endregion

            #region Transaction_Date
            /// <summary>
            /// Date and time are sent as two separate strings, and their format is set entirely by
            /// the caller.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("4.18")]
            public string Transaction_Date { get; set; }
            #endregion

            #region Transaction_Time
            [Newtonsoft.Json.JsonProperty("4.19")]
            public string Transaction_Time { get; set; }
            #endregion

            #region Communication_Type
            [Newtonsoft.Json.JsonProperty("4.26")]
            public string Communication_Type { get; set; }
            #endregion

            #region Base_Software_Version
            [Newtonsoft.Json.JsonProperty("4.38")]
            public string Base_Software_Version { get; set; }
            #endregion

            #region AES_Key_Flag
            /// <summary>
            /// The key flags for AES, RSA and debit are strings, so whatever value the caller
            /// assigns, or null, is sent as is.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("10.1")]
            public string AES_Key_Flag { get; set; }
            #endregion

            #region RSA_Key_Flag
            [Newtonsoft.Json.JsonProperty("10.2")]
            public string RSA_Key_Flag { get; set; }
            #endregion

            #region Debit_Key_Flag
            [Newtonsoft.Json.JsonProperty("10.3")]
            public string Debit_Key_Flag { get; set; }
            #endregion

            #region REGISTRATION_NUMBER
            [Newtonsoft.Json.JsonProperty("5.9")]
            public string REGISTRATION_NUMBER { get; set; }
            #endregion

            #region Key_Exchange_Reason
            /// <summary>
            /// Key_Exchange_Reason is numbered 3.37 but declared after 5.9, another key that is out
            /// of numeric sequence.
            /// </summary>
            [Newtonsoft.Json.JsonProperty("3.37")]
            public string Key_Exchange_Reason { get; set; }
            #endregion

            #region POS_REGISTER_NAME
            [Newtonsoft.Json.JsonProperty("5.24")]
            public string POS_REGISTER_NAME { get; set; }
            #endregion

        }
        #endregion

        #region GetSessionTokenRequest

        /// <summary>
        /// Does not derive from APIBaseClass. It nests ECOMMInfo, the PaymentToken tree and
        /// ECOMMFingerPrintInfo as child elements, and any of them is omitted when null.
        /// </summary>
        [XmlRoot(ElementName = "GetSessionTokenRequest")]
        public class GetSessionTokenRequest
        {
            [XmlElement(ElementName = "ProfileId")]
            public string ProfileId { get; set; }
            [XmlElement(ElementName = "MerchantSessionId")]
            public string MerchantSessionId { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "CartId")]
            public string CartId { get; set; }
            [XmlElement(ElementName = "WalletIdentifier")]
            public string WalletIdentifier { get; set; }
            [XmlElement(ElementName = "WalletToken")]
            public string WalletToken { get; set; }
            [XmlElement(ElementName = "SubWalletIdentifier")]
            public string SubWalletIdentifier { get; set; }
            [XmlElement(ElementName = "ProcessorPayerId")]
            public string ProcessorPayerId { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }
            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }
            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }
            /// <summary>
            /// Brings in the whole PaymentToken &gt; token &gt; paymentData &gt; header tree
            /// declared below.
            /// </summary>
            [XmlElement(ElementName = "PaymentToken")]
            public PaymentToken PaymentToken { get; set; }
            [XmlElement(ElementName = "CorpID")]
            public string CorpID { get; set; }
            [XmlElement(ElementName = "ThirdPartyURL")]
            public string ThirdPartyURL { get; set; }
            [XmlElement(ElementName = "TotalRequestedAmount")]
            public string TotalRequestedAmount { get; set; }
            [XmlElement(ElementName = "DomainId")]
            public string DomainId { get; set; }
            [XmlElement(ElementName = "TemplateId")]
            public string TemplateId { get; set; }
            [XmlElement(ElementName = "URLType")]
            public string URLType { get; set; }
            [XmlElement(ElementName = "CountryCode")]
            public string CountryCode { get; set; }
            [XmlElement(ElementName = "CurrencyCode")]
            public string CurrencyCode { get; set; }
            [XmlElement(ElementName = "TransactionType")]
            public string TransactionType { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            /// <summary>
            /// ECOMMFingerPrintInfo is written as a child element of this name, and
            /// GetBillerTokenRequest carries the same element.
            /// </summary>
            [XmlElement(ElementName = "ECOMMFingerPrintInfo")]
            public ECOMMFingerPrintInfo ECOMMFingerPrintInfo { get; set; }

        }

        #endregion

        #region GetCartidWalletToken

        /// <summary>
        /// The root name is all upper case, while the child element names are lower camel case.
        /// Matching is case-sensitive, so input must use exactly "cartId" and "walletAuthToken" to
        /// fill these properties.
        /// </summary>
        [XmlRoot(ElementName = "GETCARTIDWALLETTOKEN")]
        public class GetCartidWalletToken
        {
            [XmlElement(ElementName = "cartId")]
            public string cartId { get; set; }
            [XmlElement(ElementName = "walletAuthToken")]
            public string walletAuthToken { get; set; }
        }

        #endregion

        #region PaymentToken

        /// <summary>
        /// The child element names differ in casing. The billing element is "BillingContact", but
        /// the shipping and token elements are "shippingContact" and "token". These attribute
        /// names, not the class names or property names, fix the XML.
        /// </summary>
        [XmlRoot(ElementName = "PaymentToken")]
        public class PaymentToken
        {
            [XmlElement(ElementName = "BillingContact")]
            public BillingContact billingContact { get; set; }
            [XmlElement(ElementName = "shippingContact")]
            public shippingContact shippingContact { get; set; }
            [XmlElement(ElementName = "token")]
            public token token { get; set; }
        }

        /// <summary>
        /// Has the same members as shippingContact except emailAddress and phoneNumber. The two
        /// classes are unrelated types, so a change to one does not carry over to the other.
        /// </summary>
        [XmlRoot(ElementName = "BillingContact")]
        public class BillingContact
        {
            [XmlElement(ElementName = "country")]
            public string country { get; set; }
            [XmlElement(ElementName = "countryCode")]
            public string countryCode { get; set; }
            [XmlElement(ElementName = "subLocality")]
            public string subLocality { get; set; }
            [XmlElement(ElementName = "familyName")]
            public string familyName { get; set; }
            [XmlElement(ElementName = "givenName")]
            public string givenName { get; set; }
            [XmlElement(ElementName = "postalCode")]
            public string postalCode { get; set; }
            [XmlElement(ElementName = "locality")]
            public string locality { get; set; }
            [XmlElement(ElementName = "subAdministrativeArea")]
            public string subAdministrativeArea { get; set; }
            /// <summary>
            /// Each address line is written as its own addressLines element. For example, ["1 Main
            /// St", "Apt 2"] gives two sibling &lt;addressLines&gt; elements, with no wrapper
            /// around them.
            /// </summary>
            [XmlElement(ElementName = "addressLines")]
            public List<string> addressLines { get; set; }
            [XmlElement(ElementName = "administrativeArea")]
            public string administrativeArea { get; set; }
        }

        [XmlRoot(ElementName = "shippingContact")]
        public class shippingContact
        {
            [XmlElement(ElementName = "country")]
            public string country { get; set; }
            [XmlElement(ElementName = "emailAddress")]
            public string emailAddress { get; set; }
            [XmlElement(ElementName = "phoneNumber")]
            public string phoneNumber { get; set; }
            [XmlElement(ElementName = "countryCode")]
            public string countryCode { get; set; }
            [XmlElement(ElementName = "subLocality")]
            public string subLocality { get; set; }
            [XmlElement(ElementName = "familyName")]
            public string familyName { get; set; }
            [XmlElement(ElementName = "givenName")]
            public string givenName { get; set; }
            [XmlElement(ElementName = "postalCode")]
            public string postalCode { get; set; }
            [XmlElement(ElementName = "locality")]
            public string locality { get; set; }
            [XmlElement(ElementName = "subAdministrativeArea")]
            public string subAdministrativeArea { get; set; }
            [XmlElement(ElementName = "addressLines")]
            public List<string> addressLines { get; set; }
            [XmlElement(ElementName = "administrativeArea")]
            public string administrativeArea { get; set; }
        }

        /// <summary>
        /// The middle level of the payment token tree. It holds the encrypted payload in
        /// paymentData, an identifier string and a descriptive paymentMethod.
        /// </summary>
        [XmlRoot(ElementName = "token")]
        public class token
        {
            [XmlElement(ElementName = "paymentData")]
            public paymentData paymentData { get; set; }
            [XmlElement(ElementName = "transactionIdentifier")]
            public string transactionIdentifier { get; set; }
            [XmlElement(ElementName = "paymentMethod")]
            public paymentMethod paymentMethod { get; set; }
        }

        /// <summary>
        /// Descriptive fields for the paying method, all plain strings passed through without
        /// checks.
        /// </summary>
        [XmlRoot(ElementName = "paymentMethod")]
        public class paymentMethod
        {
            [XmlElement(ElementName = "displayName")]
            public string displayName { get; set; }
            [XmlElement(ElementName = "type")]
            public string type { get; set; }
            [XmlElement(ElementName = "network")]
            public string network { get; set; }
        }

        /// <summary>
        /// data and signature are held as opaque strings. This class does not decode, verify or
        /// transform them; they are serialized exactly as assigned.
        /// </summary>
        [XmlRoot(ElementName = "paymentData")]
        public class paymentData
        {
            [XmlElement(ElementName = "data")]
            public string data { get; set; }
            [XmlElement(ElementName = "signature")]
            public string signature { get; set; }
            /// <summary>
            /// When nested, the element is named "header" by this attribute, so the "Header"
            /// XmlRoot on the Header class applies only if a Header is serialized on its own.
            /// </summary>
            [XmlElement(ElementName = "header")]
            public Header header { get; set; }
            [XmlElement(ElementName = "version")]
            public string version { get; set; }
        }

        /// <summary>
        /// Holds the ephemeral key, key hash and transaction id strings from the payment data
        /// header, carried verbatim.
        /// </summary>
        [XmlRoot(ElementName = "Header")]
        public class Header
        {
            [XmlElement(ElementName = "ephemeralPublicKey")]
            public string ephemeralPublicKey { get; set; }
            [XmlElement(ElementName = "publicKeyHash")]
            public string publicKeyHash { get; set; }
            [XmlElement(ElementName = "transactionId")]
            public string transactionId { get; set; }
        }
        #endregion

        #region GetBillerTokenRequest

        /// <summary>
        /// Shares ECOMMInfo, wallet identifiers, the date and time pair and ECOMMFingerPrintInfo
        /// with GetSessionTokenRequest. Instead of a PaymentToken, it embeds a WalletObject.
        /// </summary>
        [XmlRoot(ElementName = "GetBillerTokenRequest")]
        public class GetBillerTokenRequest
        {
            [XmlElement(ElementName = "ECOMMInfo")]
            public ECOMMInfo ECOMMInfo { get; set; }
            [XmlElement(ElementName = "WalletIdentifier")]
            public string WalletIdentifier { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SubWalletIdentifier")]
            public string SubWalletIdentifier { get; set; }
            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }
            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }
            [XmlElement(ElementName = "TransactionType")]
            public string TransactionType { get; set; }
            /// <summary>
            /// WalletObject's children use snake_case element names, unlike the PascalCase elements
            /// of this request.
            /// </summary>
            [XmlElement(ElementName = "WalletObject")]
            public WalletObject WalletObject { get; set; }
            [XmlElement(ElementName = "CorpID")]
            public string CorpID { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "WalletToken")]
            public string WalletToken { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "SubTransType")]
            public string SubTransType { get; set; }
            [XmlElement(ElementName = "ECOMMFingerPrintInfo")]
            public ECOMMFingerPrintInfo ECOMMFingerPrintInfo { get; set; }
        }

        /// <summary>
        /// The Payer and Plan classes declare XmlRoot names "Payer" and "Plan", but here they are
        /// nested as "payer" and "plan", which the property attributes decide.
        /// </summary>
        [XmlRoot(ElementName = "WalletObject")]
        public class WalletObject
        {
            [XmlElement(ElementName = "experience_profile_id")]
            public string experience_profile_id { get; set; }
            [XmlElement(ElementName = "payer")]
            public Payer Payer { get; set; }
            [XmlElement(ElementName = "plan")]
            public Plan Plan { get; set; }
            [XmlElement(ElementName = "shipping_address")]
            public shipping_address shipping_address { get; set; }
        }

        /// <summary>
        /// Carries only payment_method, as a string. The same type is reused by GetTokenData.
        /// </summary>
        [XmlRoot(ElementName = "Payer")]
        public class Payer
        {
            [XmlElement(ElementName = "payment_method")]
            public string payment_method { get; set; }
        }

        /// <summary>
        /// Combines a plan type string with a nested merchant_preferences element.
        /// </summary>
        [XmlRoot(ElementName = "Plan")]
        public class Plan
        {
            [XmlElement(ElementName = "type")]
            public string type { get; set; }
            [XmlElement(ElementName = "merchant_preferences")]
            public merchant_preferences merchant_preferences { get; set; }
        }

        /// <summary>
        /// The flag-like members, such as immutable_shipping_address and skip_shipping_address, are
        /// strings, not booleans, so "true", "1" or any other text is written exactly as given.
        /// </summary>
        [XmlRoot(ElementName = "merchant_preferences")]
        public class merchant_preferences
        {
            [XmlElement(ElementName = "accepted_pymt_type")]
            public string accepted_pymt_type { get; set; }
            [XmlElement(ElementName = "cancel_url")]
            public string cancel_url { get; set; }
            [XmlElement(ElementName = "immutable_shipping_address")]
            public string immutable_shipping_address { get; set; }
            [XmlElement(ElementName = "return_url")]
            public string return_url { get; set; }
            [XmlElement(ElementName = "skip_shipping_address")]
            public string skip_shipping_address { get; set; }
        }

        /// <summary>
        /// Shared by WalletObject and GetTokenData, so an element added here appears in both
        /// messages.
        /// </summary>
        [XmlRoot(ElementName = "shipping_address")]
        public class shipping_address
        {
            [XmlElement(ElementName = "city")]
            public string city { get; set; }
            [XmlElement(ElementName = "country_code")]
            public string country_code { get; set; }
            [XmlElement(ElementName = "line1")]
            public string line1 { get; set; }
            [XmlElement(ElementName = "line2")]
            public string line2 { get; set; }
            [XmlElement(ElementName = "postal_code")]
            public string postal_code { get; set; }
            [XmlElement(ElementName = "recipient_name")]
            public string recipient_name { get; set; }
            [XmlElement(ElementName = "state")]
            public string state { get; set; }
        }
        #endregion

        #region GETTOKENDATA

        /// <summary>
        /// Declares the same four child elements as WalletObject, reusing the shipping_address,
        /// Payer and Plan types, but lists shipping_address first. In the XML it therefore comes
        /// before experience_profile_id, unlike in WalletObject. The root element is the upper-case
        /// GETTOKENDATA.
        /// </summary>
        [XmlRoot(ElementName = "GETTOKENDATA")]
        public class GetTokenData
        {
            [XmlElement(ElementName = "shipping_address")]
            public shipping_address shipping_address { get; set; }
            [XmlElement(ElementName = "experience_profile_id")]
            public string experience_profile_id { get; set; }
            [XmlElement(ElementName = "payer")]
            public Payer payer { get; set; }
            [XmlElement(ElementName = "plan")]
            public Plan plan { get; set; }
        }
        #endregion

        #region OrderRequest

        /// <summary>
        /// Carries the merchant, store and terminal ids as its own top-level elements rather than
        /// through ECOMMInfo. The amounts are nested under TransAmountDetails.
        /// </summary>
        [XmlRoot(ElementName = "OrderRequest")]
        public class OrderRequest
        {
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "MerchantIdentifier")]
            public string MerchantIdentifier { get; set; }
            [XmlElement(ElementName = "StoreId")]
            public string StoreId { get; set; }
            [XmlElement(ElementName = "TerminalId")]
            public string TerminalId { get; set; }
            [XmlElement(ElementName = "OrderTransType")]
            public string OrderTransType { get; set; }
            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }
            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "InvoiceNumber")]
            public string InvoiceNumber { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "CurrencyCode")]
            public string CurrencyCode { get; set; }
            [XmlElement(ElementName = "TransAmountDetails")]
            public TransAmountDetails TransAmountDetails { get; set; }
            [XmlElement(ElementName = "CorpID")]
            public string CorpID { get; set; }
            /// <summary>
            /// RetryFlag is text, so this class does not decide or check how a retry is marked.
            /// </summary>
            [XmlElement(ElementName = "RetryFlag")]
            public string RetryFlag { get; set; }
            [XmlElement(ElementName = "SubTransType")]
            public string SubTransType { get; set; }
        }



        #endregion

        #region TransAmountDetails

        /// <summary>
        /// Two amounts sent as strings with no relation enforced between them. For example,
        /// SNAPAmount "5.00" and TransTotalAmount "20.00" go out unchanged, and nothing checks that
        /// the first does not exceed the second.
        /// </summary>
        [XmlRoot(ElementName = "TransAmountDetails")]
        public class TransAmountDetails
        {
            [XmlElement(ElementName = "SNAPAmount")]
            public string SNAPAmount { get; set; }
            [XmlElement(ElementName = "TransTotalAmount")]
            public string TransTotalAmount { get; set; }
        }

        #endregion
    }
}
