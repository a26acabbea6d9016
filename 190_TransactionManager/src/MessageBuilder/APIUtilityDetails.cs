/*
 * Defines plain data classes that attribute-driven serializers turn into XML request messages, and
 * in a few places into JSON. In each request class, the XmlElement attributes map properties one
 * to one onto child elements. XmlRoot names the outer element when the class is serialized on its
 * own. Nested shapes, such as prescription items, button data, tender details and configuration
 * parameters, are held as child objects or lists that the serializer writes inside the parent
 * element. Every value is a string, so the format and range of amounts, counts, flags, dates and
 * addresses are left to whoever fills the objects. Several classes derive from APIBaseClass, and
 * any public read/write members it declares are serialized along with their own.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// An outer holder for the request types; it has no state, and the nested classes are reached
    /// as APIUtilityDetails.RestartBELTETRARequest and so on.
    /// </summary>
    public class APIUtilityDetails
    {
        public APIUtilityDetails() { }

        /// <summary>
        /// The RestartBELTETRARequest root name applies only when this class is the object passed
        /// to XmlSerializer. If an instance were held as a property of another class, that
        /// property's XmlElement name would be used instead.
        /// </summary>
        [XmlRootAttribute(ElementName = "RestartBELTETRARequest")]
        public class RestartBELTETRARequest: APIBaseClass
        {
            
            /// <summary>
            /// The value is copied into the element as given. A null value leaves the element out,
            /// because XmlSerializer skips null reference members unless IsNullable is set on the
            /// attribute.
            /// </summary>
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            /// <summary>
            /// Written as ordinary element text. Apart from the XML escaping of characters such as
            /// &lt; and &amp;, nothing in this class transforms the value.
            /// </summary>
            [XmlElement(ElementName = "Key")]
            public string Key { get; set; }

            /// <summary>
            /// No session bookkeeping happens here. The string is serialized exactly as the caller
            /// sets it, and the same holds for the SessionId members throughout this file.
            /// </summary>
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

        }

        /// <summary>
        /// Limits and counts are strings, so a value such as "150.00" is written exactly as given.
        /// No rounding, currency formatting or numeric check happens during serialization.
        /// </summary>
        [XmlRootAttribute(ElementName = "FloorLimitOverrideRequest")]
        public class FloorLimitOverrideRequest : APIBaseClass
        {
             
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "OfflineTransAmountLimit")]
            public string OfflineTransAmountLimit { get; set; }

            [XmlElement(ElementName = "OfflinePLCCTransAmountLimit")]
            public string OfflinePLCCTransAmountLimit { get; set; }

            [XmlElement(ElementName = "OfflineTransCountLimit")]
            public string OfflineTransCountLimit { get; set; }

            /// <summary>
            /// The element name is fixed by the attribute and matches the property spelling
            /// exactly. Renaming the property alone would not change the XML, and changing the
            /// attribute would change what the receiver sees.
            /// </summary>
            [XmlElement(ElementName = "GaldeNoTicketNum")]
            public string GaldeNoTicketNum { get; set; }

            /// <summary>
            /// OverrideFlag and ActionCode are free text, so the values the receiver accepts are
            /// not enforced by this class.
            /// </summary>
            [XmlElement(ElementName = "OverrideFlag")]
            public string OverrideFlag { get; set; }

            [XmlElement(ElementName = "ActionCode")]
            public string ActionCode { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

        }

        /// <summary>
        /// Beyond any inherited members, only the spec version and session are sent. The request is
        /// told apart from similar small requests solely by its root element name.
        /// </summary>
        [XmlRootAttribute(ElementName = "CalibrateBELTETRARequest")]
        public class CalibrateBELTETRARequest:APIBaseClass
        {
             
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

        }

        /// <summary>
        /// TenderTypeCnt is stored separately from the per-tender amounts that follow, and nothing
        /// keeps it in step with how many amounts are set. For example, three non-null amounts with
        /// a count of "2" still serialize without complaint.
        /// </summary>
        [XmlRootAttribute(ElementName = "SetCashBackLimitRequest")]
        public class SetCashBackLimitRequest : APIBaseClass
        {
              
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "TenderTypeCnt")]
            public string TenderTypeCnt { get; set; }

            /// <summary>
            /// Each tender amount is independent. Leaving one null drops just that element and
            /// leaves the rest of the message intact.
            /// </summary>
            [XmlElement(ElementName = "CreditAmount")]
            public string CreditAmount { get; set; }

            [XmlElement(ElementName = "DebitAmount")]
            public string DebitAmount { get; set; }

            [XmlElement(ElementName = "GiftAmount")]
            public string GiftAmount { get; set; }

            [XmlElement(ElementName = "EBTFoodAmount")]
            public string EBTFoodAmount { get; set; }

            [XmlElement(ElementName = "EBTCashAmount")]
            public string EBTCashAmount { get; set; }

            [XmlElement(ElementName = "CheckAmount")]
            public string CheckAmount { get; set; }

            [XmlElement(ElementName = "PrepaidAmount")]
            public string PrepaidAmount { get; set; }

            [XmlElement(ElementName = "FSAAmount")]
            public string FSAAmount { get; set; }

        }

        /// <summary>
        /// Unlike most requests here, it declares no ADSDKSpecVer or SessionId of its own, so any
        /// other members it carries come from APIBaseClass.
        /// </summary>
        [XmlRootAttribute(ElementName = "VoucherClearRequest")]
        public class VoucherClearRequest : APIBaseClass
        {
            /// <summary>
            /// Date and time travel as separate strings in whatever format the caller supplies, and
            /// no DateTime conversion is applied.
            /// </summary>
            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }

            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }

            [XmlElement(ElementName = "TotalTransactionAmount")]
            public string TotalTransactionAmount { get; set; }

            [XmlElement(ElementName = "OrderNumber")]
            public string OrderNumber { get; set; }

            [XmlElement(ElementName = "SupervisorID")]
            public string SupervisorID { get; set; }

            [XmlElement(ElementName = "VoucherNum")]
            public string VoucherNum { get; set; }

            /// <summary>
            /// The lower-case n is part of the element name set by the attribute. XML names are
            /// case-sensitive, so a receiver looking for ApprovalNum would not match this element.
            /// </summary>
            [XmlElement(ElementName = "Approvalnum")]
            public string Approvalnum { get; set; }
            
            [XmlElement(ElementName = "PaymentMethodIndicator")]
            public string PaymentMethodIndicator { get; set; }

            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }

            [XmlElement(ElementName = "CurrencyCode")]
            public string CurrencyCode { get; set; }
        }

        /// <summary>
        /// This class serves two formats. XmlElement controls the XML names, while JsonProperty
        /// overrides the JSON key only for Category, SubCategory and Quantity. ItemNumber,
        /// AvailableUnits and UnitofMeasure keep their C# names as keys when Json.NET serializes
        /// it.
        /// </summary>
        [XmlRootAttribute(ElementName = "PrescriptionItem")]
        public class PrescriptionItem
        {
            [XmlElement(ElementName = "ItemNumber")]
            public string ItemNumber { get; set; }

            /// <summary>
            /// The dotted key replaces the property name only in Json.NET output. XmlSerializer
            /// ignores JsonProperty and still writes a Category element.
            /// </summary>
            [JsonProperty("300.57.2.1.2")]
            [XmlElement(ElementName = "Category")]
            public string Category { get; set; }

            [JsonProperty("300.57.2.1.3")]
            [XmlElement(ElementName = "SubCategory")]
            public string SubCategory { get; set; }

            [XmlElement(ElementName = "AvailableUnits")]
            public string AvailableUnits { get; set; }

            [XmlElement(ElementName = "UnitofMeasure")]
            public string UnitofMeasure { get; set; }

            [JsonProperty("300.57.2.1.4")]
            [XmlElement(ElementName = "Quantity")]
            public string Quantity { get; set; }
        }

        /// <summary>
        /// The list is marked with XmlElement rather than XmlArray. Items therefore appear as
        /// repeated PrescriptionItem elements directly inside PrescriptionItems with no extra
        /// wrapper, while in JSON the same list becomes an array under its dotted key.
        /// </summary>
        [XmlRootAttribute(ElementName = "PrescriptionItems")]
        public class PrescriptionItems
        {
            /// <summary>
            /// In XML, a null or empty list writes no item elements. Under default Json.NET
            /// settings, a null list is written as a null value under the key.
            /// </summary>
            [JsonProperty("300.57.2.1")]
            [XmlElement(ElementName = "PrescriptionItem")]
            public List<PrescriptionItem> PrescriptionItem { get; set; }
        }

        /// <summary>
        /// PrescriptionDataCount is a string kept apart from the item list and is never
        /// recalculated from PrescriptionItems.PrescriptionItem.Count. A caller that adds a fourth
        /// item must update the count separately.
        /// </summary>
        [XmlRootAttribute(ElementName = "PrescriptionData")]
        public class PrescriptionData
        {
            [JsonProperty("300.57.1")]
            [XmlElement(ElementName = "PrescriptionDataCount")]
            public string PrescriptionDataCount { get; set; }

            [JsonProperty("300.57.2")]
            [XmlElement(ElementName = "PrescriptionItems")]
            public PrescriptionItems PrescriptionItems { get; set; }

            /// <summary>
            /// DisplayOnly exists both here and on WICCardRequest. These are independent elements
            /// at different depths, and setting one does not set the other.
            /// </summary>
            [XmlElement(ElementName = "DisplayOnly")]
            public string DisplayOnly { get; set; }
        }

        /// <summary>
        /// Appears as a child element of WICCardRequest through its BlockWICTrans property. Leaving
        /// that property null omits the whole block, including State and BlockReason.
        /// </summary>
        [XmlRootAttribute(ElementName = "BlockWICTrans")]
        public class BlockWICTrans
        {
            [XmlElement(ElementName = "State")]
            public string State { get; set; }

            [XmlElement(ElementName = "BlockReason")]
            public string BlockReason { get; set; }
        }



        /// <summary>
        /// This class does not derive from APIBaseClass, so POSID, APPID and CCTID are declared
        /// directly. Its nested objects are serialized in place, giving a path such as
        /// WICCardRequest &gt; PrescriptionData &gt; PrescriptionItems &gt; PrescriptionItem.
        /// </summary>
        [XmlRootAttribute(ElementName = "WICCardRequest")]
        public class WICCardRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            /// <summary>
            /// This class names the field Header, whereas OtherAmountRequest and LaneRequest use
            /// HeaderText. Code that fills several of these requests must set the property each
            /// class actually has.
            /// </summary>
            [XmlElement(ElementName = "Header")]
            public string Header { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }

            [XmlElement(ElementName = "MessageLine2")]
            public string MessageLine2 { get; set; }

            [XmlElement(ElementName = "WICTransType")]
            public string WICTransType { get; set; }

            [XmlElement(ElementName = "TransactionDate")]
            public string TransactionDate { get; set; }

            [XmlElement(ElementName = "TransactionTime")]
            public string TransactionTime { get; set; }

            /// <summary>
            /// Named LangIndicator here, but LanguageIndicator in OtherAmountRequest,
            /// VoucherClearRequest and LaneRequest. The element names differ in the same way.
            /// </summary>
            [XmlElement(ElementName = "LangIndicator")]
            public string LangIndicator { get; set; }

            /// <summary>
            /// When PrescriptionData is nested like this, its own XmlRoot attribute is not
            /// consulted. The element name comes from this XmlElement attribute, which uses the
            /// same text.
            /// </summary>
            [XmlElement(ElementName = "PrescriptionData")]
            public PrescriptionData PrescriptionData { get; set; }

            [XmlElement(ElementName = "BlockWICTrans")]
            public BlockWICTrans BlockWICTrans { get; set; }

            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }

            /// <summary>
            /// The timeout is a string with no unit or range check in this class.
            /// </summary>
            [XmlElement(ElementName = "ScreenTimeOut")]
            public string ScreenTimeOut { get; set; }

            [XmlElement(ElementName = "DisplayOnly")]
            public string DisplayOnly { get; set; }

            /// <summary>
            /// The hot card list date and time are split into two strings, as VoucherClearRequest
            /// does for its transaction date and time.
            /// </summary>
            [XmlElement(ElementName = "HotCardListDate")]
            public string HotCardListDate { get; set; }

            [XmlElement(ElementName = "HotCardListTime")]
            public string HotCardListTime { get; set; }
        }

        /// <summary>
        /// Each entry pairs two strings. ButtonsData collects the entries, and OtherAmountRequest
        /// holds ButtonsData.
        /// </summary>
        [XmlRootAttribute(ElementName = "ButtonData")]
        public class ButtonData
        {
            [XmlElement(ElementName = "DisplayItem")]
            public string DisplayItem { get; set; }
            [XmlElement(ElementName = "ReturnAmount")]
            public string ReturnAmount { get; set; }
        }

        [XmlRootAttribute(ElementName = "ButtonsData")]
        public class ButtonsData
        {
            /// <summary>
            /// Because of XmlElement on the list, ButtonData entries are written as repeated
            /// elements directly inside ButtonsData. The serializer keeps the entries in list
            /// order.
            /// </summary>
            [XmlElement(ElementName = "ButtonData")]
            public List<ButtonData> ButtonData { get; set; }
        }

        /// <summary>
        /// NumberofButtons is separate from ButtonsData.ButtonData, and Button1Text and Button2Text
        /// sit alongside that list. Nothing here keeps them consistent, so a count of "3" with two
        /// list entries still serializes.
        /// </summary>
        [XmlRootAttribute(ElementName = "OtherAmountRequest")]
        public class OtherAmountRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }
            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }
            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }
            [XmlElement(ElementName = "HeaderText")]
            public string HeaderText { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "PromptType")]
            public string PromptType { get; set; }
            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }
            [XmlElement(ElementName = "MessageLine2")]
            public string MessageLine2 { get; set; }
            [XmlElement(ElementName = "NumberofButtons")]
            public string NumberofButtons { get; set; }
            [XmlElement(ElementName = "ButtonsData")]
            public ButtonsData ButtonsData { get; set; }
            [XmlElement(ElementName = "LabelText")]
            public string LabelText { get; set; }
            [XmlElement(ElementName = "LabelSymbol")]
            public string LabelSymbol { get; set; }
            /// <summary>
            /// The amount is text, so any calculation it feeds happens outside this class on
            /// whatever string is supplied.
            /// </summary>
            [XmlElement(ElementName = "AmountForCalculation")]
            public string AmountForCalculation { get; set; }
            /// <summary>
            /// MaxInputLength is also a string, and it is not applied to any property of this
            /// object during serialization.
            /// </summary>
            [XmlElement(ElementName = "MaxInputLength")]
            public string MaxInputLength { get; set; }
            [XmlElement(ElementName = "Button1Text")]
            public string Button1Text { get; set; }
            [XmlElement(ElementName = "Button2Text")]
            public string Button2Text { get; set; }
            [XmlElement(ElementName = "TimeOut")]
            public string TimeOut { get; set; }
            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
        }

        /// <summary>
        /// Same shape as CalibrateBELTETRARequest and PosFeaturedListRequest. Only the root element
        /// name distinguishes these requests when each is serialized on its own.
        /// </summary>
        [XmlRootAttribute(ElementName = "GetStoredBatchRequest")]
        public class GetStoredBatchRequest : APIBaseClass
        {    
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
        }

        /// <summary>
        /// BatchActionCode and TimeOut are free-text strings whose accepted values are not checked
        /// here.
        /// </summary>
        [XmlRootAttribute(ElementName = "UploadStoredBatchRequest")]
        public class UploadStoredBatchRequest : APIBaseClass
        {
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "BatchActionCode")]
            public string BatchActionCode { get; set; }
            [XmlElement(ElementName = "TimeOut")]
            public string TimeOut { get; set; }
        }

        /// <summary>
        /// Beyond any inherited members, only CorporateID is sent. The element is named CorporateID
        /// here and in DeRegistrationRequest, but CorpID in AESDKRegistrationRequest.
        /// </summary>
        [XmlRootAttribute(ElementName = "GetSCPDetailsRequest")]
        public class GetSCPDetailsRequest : APIBaseClass
        {
            [XmlElement(ElementName = "CorporateID")]
            public string CorporateID { get; set; }
        }

        /// <summary>
        /// FileSize, FileOffset and PacketSize are strings, so the class does not check that offset
        /// plus packet size stays within the file size. For example, size "4500" with offset "4096"
        /// and packet "1024" still serializes.
        /// </summary>
        [XmlRootAttribute(ElementName = "FileDownloaderRequest")]
        public class FileDownloaderRequest : APIBaseClass
        {
            [XmlElement(ElementName = "FileName")]
            public string FileName { get; set; }

            [XmlElement(ElementName = "FileSize")]
            public string FileSize { get; set; }

            [XmlElement(ElementName = "FileOffset")]
            public string FileOffset { get; set; }

            [XmlElement(ElementName = "PacketSize")]
            public string PacketSize { get; set; }

            /// <summary>
            /// FileData is written as element text. Whatever encoding the caller put into it is
            /// sent unchanged, apart from XML escaping.
            /// </summary>
            [XmlElement(ElementName = "FileData")]
            public string FileData { get; set; }

            [XmlElement(ElementName = "Filetype")]
            public string Filetype { get; set; }

            [XmlElement(ElementName = "FileExt")]
            public string FileExt { get; set; }
        }

        /// <summary>
        /// Each entry pairs a CCTID string with a CCTIP string. The containing list does not detect
        /// two entries with the same CCTID.
        /// </summary>
        [XmlRootAttribute(ElementName = "BELTETRADetails")]
        public class BELTETRADetails
        {
            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }
            [XmlElement(ElementName = "CCTIP")]
            public string CCTIP { get; set; }
        }

        [XmlRootAttribute(ElementName = "BELTETRAConfiguration")]
        public class BELTETRAConfiguration
        {
            /// <summary>
            /// Each BELTETRADetails entry becomes its own repeated element directly inside
            /// BELTETRAConfiguration.
            /// </summary>
            [XmlElement(ElementName = "BELTETRADetails")]
            public List<BELTETRADetails> BELTETRADetails { get; set; }
        }

        /// <summary>
        /// Holds the nested configuration, so the XML nests as BELTETRAConfigurationRequest &gt;
        /// BELTETRAConfiguration &gt; repeated BELTETRADetails. The DNS, gateway and subnet fields
        /// are strings with no address-format check.
        /// </summary>
        [XmlRootAttribute(ElementName = "BELTETRAConfigurationRequest")]
        public class BELTETRAConfigurationRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }

            /// <summary>
            /// ConfigurationType is free text, and the class does not tie it to whether
            /// BELTETRAConfiguration or the address fields are filled.
            /// </summary>
            [XmlElement(ElementName = "ConfigurationType")]
            public string ConfigurationType { get; set; }

            [XmlElement(ElementName = "BELTETRAConfiguration")]
            public BELTETRAConfiguration BELTETRAConfiguration { get; set; }

            [XmlElement(ElementName = "DNS1Address")]
            public string DNS1Address { get; set; }

            [XmlElement(ElementName = "DNS2Address")]
            public string DNS2Address { get; set; }

            [XmlElement(ElementName = "GatewayAddress")]
            public string GatewayAddress { get; set; }

            [XmlElement(ElementName = "SubnetMaskAddress")]
            public string SubnetMaskAddress { get; set; }
        }

        /// <summary>
        /// Carries four identifying strings only. No SessionId element is defined for this request.
        /// </summary>
        [XmlRootAttribute(ElementName = "ExitAdsdkRequest")]
        public class ExitAdsdkRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
        }

        /// <summary>
        /// This class does not derive from APIBaseClass, so every identifying field is declared
        /// here. Environment, RegistrationFlag and CommunicationType are free-text strings.
        /// </summary>
        [XmlRootAttribute(ElementName = "AESDKRegistrationRequest")]
        public class AESDKRegistrationRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "CorpID")]
            public string CorpID { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "Environment")]
            public string Environment { get; set; }

            [XmlElement(ElementName = "RegistrationFlag")]
            public string RegistrationFlag { get; set; }

            /// <summary>
            /// URLs and the config path are copied verbatim. XmlSerializer escapes reserved
            /// characters, so a URL containing a &amp; in its query string appears in the XML as
            /// &amp;amp;.
            /// </summary>
            [XmlElement(ElementName = "PrimaryUrl")]
            public string PrimaryUrl { get; set; }

            [XmlElement(ElementName = "SecondaryUrl")]
            public string SecondaryUrl { get; set; }

            [XmlElement(ElementName = "CommunicationType")]
            public string CommunicationType { get; set; }

            [XmlElement(ElementName = "ConfigFilePath")]
            public string ConfigFilePath { get; set; }
        }

        /// <summary>
        /// Beyond any inherited members, it sends only the spec version and session, like
        /// CalibrateBELTETRARequest.
        /// </summary>
        [XmlRootAttribute(ElementName = "PosFeaturedListRequest")]
        public class PosFeaturedListRequest : APIBaseClass
        {
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
        }

        /// <summary>
        /// This is the deepest nesting in the file: SetLimitRequest &gt; SetLimitDetailsInfo &gt;
        /// repeated SetLimitDetails &gt; TenderDetails &gt; repeated TenderDetail &gt; repeated
        /// TenderItem. Each list is written without a wrapper element because it is marked with
        /// XmlElement.
        /// </summary>
        [XmlRootAttribute(ElementName = "SetLimitRequest")]
        public class SetLimitRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            /// <summary>
            /// SetLimitType is free text and is not checked against the contents of
            /// SetLimitDetailsInfo.
            /// </summary>
            [XmlElement(ElementName = "SetLimitType")]
            public string SetLimitType { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "SetLimitDetailsInfo")]
            public SetLimitDetailsInfo SetLimitDetailsInfo { get; set; }

        }

        [XmlRootAttribute(ElementName = "SetLimitDetailsInfo")]
        public class SetLimitDetailsInfo
        {
            /// <summary>
            /// A null or empty list yields an empty SetLimitDetailsInfo element when this object is
            /// set, because the parent element is still written.
            /// </summary>
            [XmlElement(ElementName = "SetLimitDetails")]
            public List<SetLimitDetails> SetLimitDetails { get; set; }
        }

        [XmlRootAttribute(ElementName = "SetLimitDetails")]
        public class SetLimitDetails
        {
            /// <summary>
            /// CardTypeEnable and TenderTypeEnable further down are strings, so their accepted
            /// values are not fixed by these classes.
            /// </summary>
            [XmlElement(ElementName = "CardType")]
            public string CardType { get; set; }

            [XmlElement(ElementName = "CardTypeEnable")]
            public string CardTypeEnable { get; set; }

            [XmlElement(ElementName = "TenderDetails")]
            public TenderDetails TenderDetails { get; set; }
        }

        [XmlRootAttribute(ElementName = "TenderDetails")]
        public class TenderDetails
        {
            [XmlElement(ElementName = "TenderDetail")]
            public List<TenderDetail> TenderDetail { get; set; }
        }

        [XmlRootAttribute(ElementName = "TenderDetail")]
        public class TenderDetail
        {
            [XmlElement(ElementName = "TenderType")]
            public string TenderType { get; set; }

            [XmlElement(ElementName = "TenderTypeEnable")]
            public string TenderTypeEnable { get; set; }
            /// <summary>
            /// TenderItem entries follow TenderTypeEnable as repeated elements. An empty list and a
            /// null list both produce no TenderItem elements.
            /// </summary>
            [XmlElement(ElementName = "TenderItem")]
            public List<TenderItem> TenderItem { get; set; }
        }

        /// <summary>
        /// A generic ParameterID and ParameterValue pair. Unlike ParamInfo, it has no JsonProperty
        /// keys, so Json.NET output would use the C# names.
        /// </summary>
        [XmlRootAttribute(ElementName = "TenderItem")]
        public class TenderItem
        {
            [XmlElement(ElementName = "ParameterID")]
            public string ParameterID { get; set; }

            [XmlElement(ElementName = "ParameterValue")]
            public string ParameterValue { get; set; }
        }

        /// <summary>
        /// Carries the same address fields as BELTETRAConfigurationRequest plus IPAddress, but has
        /// no SessionId element.
        /// </summary>
        [XmlRootAttribute(ElementName = "SetStaticIPAddrRequest")]
        public class SetStaticIPAddrRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }

            [XmlElement(ElementName = "IPAddress")]
            public string IPAddress { get; set; }

            [XmlElement(ElementName = "DNS1Address")]
            public string DNS1Address { get; set; }

            [XmlElement(ElementName = "DNS2Address")]
            public string DNS2Address { get; set; }

            [XmlElement(ElementName = "GatewayAddress")]
            public string GatewayAddress { get; set; }

            [XmlElement(ElementName = "SubnetMaskAddress")]
            public string SubnetMaskAddress { get; set; }
        }

        /// <summary>
        /// The three message lines and the header are separate strings, with no length limit or
        /// wrapping applied here.
        /// </summary>
        [XmlRootAttribute(ElementName = "LaneRequest")]
        public class LaneRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "LaneType")]
            public string LaneType { get; set; }

            [XmlElement(ElementName = "DisplayType")]
            public string DisplayType { get; set; }

            [XmlElement(ElementName = "HeaderText")]
            public string HeaderText { get; set; }

            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }

            [XmlElement(ElementName = "MessageLine2")]
            public string MessageLine2 { get; set; }

            [XmlElement(ElementName = "MessageLine3")]
            public string MessageLine3 { get; set; }

            [XmlElement(ElementName = "ClerkID")]
            public string ClerkID { get; set; }

            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
        }

        /// <summary>
        /// There is no XmlRoot attribute, so when this class is serialized on its own, the document
        /// element takes the class name, DeviceDataRequest.
        /// </summary>
        public class DeviceDataRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "OperationType")]
            public string OperationType { get; set; }

            [XmlElement(ElementName = "DataType")]
            public string DataType { get; set; }

            /// <summary>
            /// DataLength is not derived from OperationData. For example, OperationData "ABCD" with
            /// DataLength "10" still serializes, so the caller must keep the two consistent.
            /// </summary>
            [XmlElement(ElementName = "DataLength")]
            public string DataLength { get; set; }

            [XmlElement(ElementName = "OperationData")]
            public string OperationData { get; set; }
        }

        /// <summary>
        /// Also lacks XmlRoot, so the root element is named DeviceOperationRequest after the class.
        /// </summary>
        public class DeviceOperationRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "OperationType")]
            public string OperationType { get; set; }

            [XmlElement(ElementName = "Operation")]
            public string Operation { get; set; }

            [XmlElement(ElementName = "DataType")]
            public string DataType { get; set; }
        }

        /// <summary>
        /// Nests as SetConfigParamRequest &gt; SetConfigParamDetails &gt; repeated ParamInfo. Each
        /// ParamInfo contributes one parameter ID and value pair.
        /// </summary>
        [XmlRootAttribute(ElementName = "SetConfigParamRequest")]
        public class SetConfigParamRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "SetConfigParamDetails")]
            public SetConfigParamDetails SetConfigParamDetails { get; set; }
        }

        [XmlRootAttribute(ElementName = "SetConfigParamDetails")]
        public class SetConfigParamDetails
        {
            [XmlElement(ElementName = "ParamInfo")]
            public List<ParamInfo> ParamInfo { get; set; }
        }

        /// <summary>
        /// Shared by SetConfigParamDetails and GetConfigParamDetails, so changing its attributes
        /// affects both requests. XML uses FFIndicator, ParameterID and ParameterValue, while
        /// Json.NET uses the dotted keys from JsonProperty.
        /// </summary>
        [XmlRootAttribute(ElementName = "ParamInfo")]
        public class ParamInfo
        {
            [JsonProperty("302.90")]
            [XmlElement(ElementName = "FFIndicator")]
            public string FFIndicator { get; set; }

            [JsonProperty("302.83")]
            [XmlElement(ElementName = "ParameterID")]
            public string ParameterID { get; set; }

            [JsonProperty("302.84")]
            [XmlElement(ElementName = "ParameterValue")]
            public string ParameterValue { get; set; }
        }

        /// <summary>
        /// Built like SetConfigParamRequest, but it wraps the parameter list in
        /// GetConfigParamDetails. The two detail classes have the same shape yet are distinct types
        /// with different element names, so one cannot be assigned where the other is expected.
        /// </summary>
        [XmlRootAttribute(ElementName = "GetConfigParamRequest")]
        public class GetConfigParamRequest
        {
            [XmlElement(ElementName = "POSID")]
            public string POSID { get; set; }

            [XmlElement(ElementName = "APPID")]
            public string APPID { get; set; }

            [XmlElement(ElementName = "CCTID")]
            public string CCTID { get; set; }

            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }

            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }

            [XmlElement(ElementName = "GetConfigParamDetails")]
            public GetConfigParamDetails GetConfigParamDetails { get; set; }
        }

        [XmlRootAttribute(ElementName = "GetConfigParamDetails")]
        public class GetConfigParamDetails
        {
            [XmlElement(ElementName = "ParamInfo")]
            public List<ParamInfo> ParamInfo { get; set; }
        }

        /// <summary>
        /// Derives from APIBaseClass and adds device identity fields plus DeRegistrationMode. All
        /// are strings, so a MacAddress is written in whatever form the caller supplies.
        /// </summary>
        [XmlRootAttribute(ElementName = "DeRegistrationRequest")]
        public class DeRegistrationRequest:APIBaseClass
        {            
            [XmlElement(ElementName = "MerchantId")]
            public string MerchantId { get; set; }
            [XmlElement(ElementName = "TerminalId")]
            public string TerminalId { get; set; }
            [XmlElement(ElementName = "SerialNumber")]
            public string SerialNumber { get; set; }
            [XmlElement(ElementName = "MacAddress")]
            public string MacAddress { get; set; }
            [XmlElement(ElementName = "RegisterName")]
            public string RegisterName { get; set; }            
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "CorporateID")]
            public string CorporateID { get; set; }
            [XmlElement(ElementName = "DeRegistrationMode")]
            public string DeRegistrationMode { get; set; }
        }

    }
}
