/*
 * Nested classes that XmlSerializer maps to and from the XML messages for on-screen prompts:
 * ticket or product display, message screens, option lists, bypass screens and email options, plus
 * the replies the code reads back. Each request type extends APIBaseClass, so its inherited public
 * members go into the same element ahead of the ones declared here. Every leaf value is a string
 * written as the caller formats it, so no number or flag is checked or converted here. A null
 * string or list is left out of the output, an empty string gives an empty element, and an element
 * missing on input leaves its property null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Has no members of its own and only groups the message types, so code elsewhere names them as
    /// APIShowDetails.Product, APIShowDetails.ShowScreenRequest and so on. The nested types must
    /// stay public, because XmlSerializer only handles public types.
    /// </summary>
    public class APIShowDetails

    {
        /// <summary>
        /// One line item of a ticket. Its XmlRoot name counts only when a Product is serialized on
        /// its own; inside Products the name comes from the XmlElement on the list. Prices,
        /// quantities, rates and flags are plain text, so a value such as "2.50" goes out exactly
        /// as set.
        /// </summary>
        [XmlRoot(ElementName = "Product")]
        public class Product
        {
            [XmlElement(ElementName = "ProductID")]
            public string ProductID { get; set; }
            [XmlElement(ElementName = "ProductName")]
            public string ProductName { get; set; }
            [XmlElement(ElementName = "ProductTypeIndicator")]
            public string ProductTypeIndicator { get; set; }
            [XmlElement(ElementName = "ProductDataType")]
            public string ProductDataType { get; set; }
            [XmlElement(ElementName = "ServiceLevel")]
            public string ServiceLevel { get; set; }
            [XmlElement(ElementName = "ProductCode")]
            public string ProductCode { get; set; }
            [XmlElement(ElementName = "ProductShortDescription")]
            public string ProductShortDescription { get; set; }
            [XmlElement(ElementName = "ProductStatementDescriptor")]
            public string ProductStatementDescriptor { get; set; }
            [XmlElement(ElementName = "UnitOfMeasure")]
            public string UnitOfMeasure { get; set; }
            [XmlElement(ElementName = "ProductUnitPrice")]
            public string ProductUnitPrice { get; set; }
            [XmlElement(ElementName = "ProductShipDate")]
            public string ProductShipDate { get; set; }
            [XmlElement(ElementName = "ProductCommodityCode")]
            public string ProductCommodityCode { get; set; }
            [XmlElement(ElementName = "ProductCreditDebitIndicator")]
            public string ProductCreditDebitIndicator { get; set; }
            [XmlElement(ElementName = "ProductDiscountFlag")]
            public string ProductDiscountFlag { get; set; }
            [XmlElement(ElementName = "DiscountPercentage")]
            public string DiscountPercentage { get; set; }
            [XmlElement(ElementName = "ProductDiscount")]
            public string ProductDiscount { get; set; }
            [XmlElement(ElementName = "DepartmentID")]
            public string DepartmentID { get; set; }
            [XmlElement(ElementName = "DepartmentName")]
            public string DepartmentName { get; set; }
            [XmlElement(ElementName = "Quantity")]
            public string Quantity { get; set; }
            [XmlElement(ElementName = "Price")]
            public string Price { get; set; }
            [XmlElement(ElementName = "Tax")]
            public string Tax { get; set; }
            [XmlElement(ElementName = "ProductTaxRate")]
            public string ProductTaxRate { get; set; }
            [XmlElement(ElementName = "ProductTypeFlag")]
            public string ProductTypeFlag { get; set; }
            [XmlElement(ElementName = "ProductNetGrossIndicator")]
            public string ProductNetGrossIndicator { get; set; }
            [XmlElement(ElementName = "SubscriptionEvery")]
            public string SubscriptionEvery { get; set; }
            [XmlElement(ElementName = "SubscriptionEveryPeriod")]
            public string SubscriptionEveryPeriod { get; set; }
            [XmlElement(ElementName = "ProductQuantityDecimal")]
            public string ProductQuantityDecimal { get; set; }
            [XmlElement(ElementName = "LineProductTotal")]
            public string LineProductTotal { get; set; }
            [XmlElement(ElementName = "ReservedField1")]
            public string ReservedField1 { get; set; }
            [XmlElement(ElementName = "ReservedField2")]
            public string ReservedField2 { get; set; }
            [XmlElement(ElementName = "ShippingAddressId")]
            public string ShippingAddressId { get; set; }
        }

        /// <summary>
        /// Because the list carries XmlElement rather than XmlArray, its items are written straight
        /// inside &lt;Products&gt; with no extra wrapper: two items give
        /// &lt;Products&gt;&lt;Product&gt;…&lt;/Product&gt;&lt;Product&gt;…&lt;/Product&gt;&lt;/Products&gt;.
        /// </summary>
        [XmlRoot(ElementName = "Products")]
        public class Products
        {
            [XmlElement(ElementName = "Product")]
            public List<Product> Product { get; set; }
        }

        [XmlRoot(ElementName = "Ticket")]
        public class Ticket
        {
            [XmlElement(ElementName = "TicketNumber")]
            public string TicketNumber { get; set; }
            /// <summary>
            /// Set separately from Products; nothing here counts the Product list, so the caller
            /// has to keep the two in step.
            /// </summary>
            [XmlElement(ElementName = "ProductCount")]
            public string ProductCount { get; set; }
            [XmlElement(ElementName = "Products")]
            public Products Products { get; set; }
        }

        [XmlRoot(ElementName = "Tickets")]
        public class Tickets
        {
            /// <summary>
            /// A single property, not a list, so this type writes at most one &lt;Ticket&gt;
            /// element under &lt;Tickets&gt;.
            /// </summary>
            [XmlElement(ElementName = "Ticket")]
            public Ticket Ticket { get; set; }
        }

        [XmlRoot(ElementName = "TicketProductData")]
        public class TicketProductData
        {
            /// <summary>
            /// Filled in by the caller like ProductCount; it is not derived from Tickets.
            /// </summary>
            [XmlElement(ElementName = "TicketCount")]
            public string TicketCount { get; set; }
            [XmlElement(ElementName = "Tickets")]
            public Tickets Tickets { get; set; }
        }

        /// <summary>
        /// One key and value pair. The path from the request down to it is AdditionalTags, then
        /// Tags, then any number of Tag elements written side by side.
        /// </summary>
        [XmlRoot(ElementName = "Tag")]
        public class Tag
        {
            [XmlElement(ElementName = "Key")]
            public string Key { get; set; }
            [XmlElement(ElementName = "Value")]
            public string Value { get; set; }
        }

        [XmlRoot(ElementName = "Tags")]
        public class Tags
        {
            /// <summary>
            /// With XmlElement on the list, a list of three Tag objects gives three &lt;Tag&gt;
            /// siblings directly inside &lt;Tags&gt;.
            /// </summary>
            [XmlElement(ElementName = "Tag")]
            public List<Tag> Tag { get; set; }
        }

        [XmlRoot(ElementName = "AdditionalTags")]
        public class AdditionalTags
        {
            [XmlElement(ElementName = "Tags")]
            public Tags Tags { get; set; }
        }

        /// <summary>
        /// Top of the ticket display message. Product data sits five levels down:
        /// TicketProductData, Tickets, Ticket, Products, then each Product. Elements follow the
        /// property declaration order, so moving a property here moves its element in the XML.
        /// </summary>
        [XmlRoot(ElementName = "BELTETRATicketDisplayRequest")]
        public class BELTETRATicketDisplayRequest : APIBaseClass
        {
            [XmlElement(ElementName = "DisplayFlag")]
            public string DisplayFlag { get; set; }
            [XmlElement(ElementName = "AllowCardReader")]
            public string AllowCardReader { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "HeaderText")]
            public string HeaderText { get; set; }
            [XmlElement(ElementName = "FooterText")]
            public string FooterText { get; set; }
            [XmlElement(ElementName = "ButtonText1")]
            public string ButtonText1 { get; set; }
            [XmlElement(ElementName = "ButtonText2")]
            public string ButtonText2 { get; set; }
            [XmlElement(ElementName = "ButtonText3")]
            public string ButtonText3 { get; set; }
            /// <summary>
            /// Left null, the whole product tree is dropped from the output and the message carries
            /// only the header, footer, button and total fields.
            /// </summary>
            [XmlElement(ElementName = "TicketProductData")]
            public TicketProductData TicketProductData { get; set; }
            /// <summary>
            /// The totals are free text, and nothing here works them out from the product lines.
            /// </summary>
            [XmlElement(ElementName = "TransTotalDiscountAmt")]
            public string TransTotalDiscountAmt { get; set; }
            [XmlElement(ElementName = "TransTotalQuantity")]
            public string TransTotalQuantity { get; set; }
            [XmlElement(ElementName = "TransSubTotalAmount")]
            public string TransSubTotalAmount { get; set; }
            [XmlElement(ElementName = "TaxAmount")]
            public string TaxAmount { get; set; }
            [XmlElement(ElementName = "ServicesTotalAmount")]
            public string ServicesTotalAmount { get; set; }
            [XmlElement(ElementName = "TransTotalAmount")]
            public string TransTotalAmount { get; set; }
            [XmlElement(ElementName = "PONumber")]
            public string PONumber { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "CashBackFlag")]
            public string CashBackFlag { get; set; }
            [XmlElement(ElementName = "TransactionType")]
            public string TransactionType { get; set; }
            [XmlElement(ElementName = "EnableSplitScreen")]
            public string EnableSplitScreen { get; set; }
            [XmlElement(ElementName = "SplitMessage")]
            public string SplitMessage { get; set; }
            [XmlElement(ElementName = "TextBoxEntryType")]
            public string TextBoxEntryType { get; set; }
            [XmlElement(ElementName = "Format")]
            public string Format { get; set; }
            [XmlElement(ElementName = "LookUpFlag")]
            public string LookUpFlag { get; set; }
            [XmlElement(ElementName = "SplitMessage1")]
            public string SplitMessage1 { get; set; }
            [XmlElement(ElementName = "HeaderText1")]
            public string HeaderText1 { get; set; }
            /// <summary>
            /// Optional extra data; when null, no AdditionalTags element is written.
            /// </summary>
            [XmlElement(ElementName = "AdditionalTags")]
            public AdditionalTags AdditionalTags { get; set; }
        }

        /// <summary>
        /// The button block of ShowScreenRequest, written as one nested &lt;ButtonMsg&gt; element
        /// and not as loose fields the way the other requests carry their ButtonText values.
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
        }

        /// <summary>
        /// Request for a screen of up to six message lines, an optional check box, buttons and a
        /// timeout. Elements come out in the order declared below, after any inherited members.
        /// </summary>
        [XmlRoot(ElementName = "ShowScreenRequest")]
        public class ShowScreenRequest : APIBaseClass
        {
            [XmlElement(ElementName = "Header")]
            public string Header { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "MessageLine1")]
            public string MessageLine1 { get; set; }
            [XmlElement(ElementName = "MessageLine2")]
            public string MessageLine2 { get; set; }
            [XmlElement(ElementName = "MessageLine3")]
            public string MessageLine3 { get; set; }
            [XmlElement(ElementName = "MessageLine4")]
            public string MessageLine4 { get; set; }
            [XmlElement(ElementName = "MessageLine5")]
            public string MessageLine5 { get; set; }
            [XmlElement(ElementName = "MessageLine6")]
            public string MessageLine6 { get; set; }
            [XmlElement(ElementName = "ShowCheckBox")]
            public string ShowCheckBox { get; set; }
            [XmlElement(ElementName = "CheckBoxText")]
            public string CheckBoxText { get; set; }
            [XmlElement(ElementName = "ActivityFlag")]
            public string ActivityFlag { get; set; }
            /// <summary>
            /// When null, the &lt;ButtonMsg&gt; element and all four of its button fields are left
            /// out together.
            /// </summary>
            [XmlElement(ElementName = "ButtonMsg")]
            public ButtonMsg ButtonMsg { get; set; }
            [XmlElement(ElementName = "TimeOut")]
            public string TimeOut { get; set; }
            [XmlElement(ElementName = "LineDisplay")]
            public string LineDisplay { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "BackgroundImage")]
            public string BackgroundImage { get; set; }
            [XmlElement(ElementName = "QRCodeURL")]
            public string QRCodeURL { get; set; }
        }

        /// <summary>
        /// Reply read back after a ShowScreenRequest. Unlike the request types it does not extend
        /// APIBaseClass, so only these two elements bind; other elements in the reply are ignored
        /// by XmlSerializer.
        /// </summary>
        [XmlRoot(ElementName = "ShowScreenResponse")]
        public class ShowScreenResponse
        {
            [XmlElement(ElementName = "ButtonReturn")]
            public string ButtonReturn { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
        }

        [XmlRoot(ElementName = "ListData")]
        public class ListData
        {
            /// <summary>
            /// Each string becomes its own element: a list holding "A" and "B" gives
            /// &lt;ListData&gt;&lt;Paragraph&gt;A&lt;/Paragraph&gt;&lt;Paragraph&gt;B&lt;/Paragraph&gt;&lt;/ListData&gt;.
            /// </summary>
            [XmlElement(ElementName = "Paragraph")]
            public List<string> Paragraph { get; set; }
        }

        [XmlRoot(ElementName = "LineItem")]
        public class LineItem
        {
            /// <summary>
            /// Every value in a row is written as its own &lt;OptionsValue&gt; element inside that
            /// row's &lt;LineItem&gt;.
            /// </summary>
            [XmlElement(ElementName = "OptionsValue")]
            public List<string> OptionsValue { get; set; }
        }

        [XmlRoot(ElementName = "OptionsMsg")]
        public class OptionsMsg
        {
            /// <summary>
            /// Together with LineItem this forms a two-level table: each LineItem is one row and
            /// its OptionsValue strings are the cells. For example, two rows of three values give
            /// two &lt;LineItem&gt; elements with three &lt;OptionsValue&gt; children each.
            /// </summary>
            [XmlElement(ElementName = "LineItem")]
            public List<LineItem> LineItem { get; set; }
        }

        /// <summary>
        /// Request that shows a list, either as ListData paragraphs or as OptionsMsg rows, with up
        /// to three buttons and a screen timeout.
        /// </summary>
        [XmlRoot(ElementName = "ShowListRequest")]
        public class ShowListRequest : APIBaseClass
        {
            [XmlElement(ElementName = "HeaderText")]
            public string HeaderText { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "CustomDisplay1")]
            public string CustomDisplay1 { get; set; }
            [XmlElement(ElementName = "CustomDisplay2")]
            public string CustomDisplay2 { get; set; }
            [XmlElement(ElementName = "OptionsType")]
            public string OptionsType { get; set; }
            /// <summary>
            /// A caller-set string; nothing here fills it from the number of LineItem rows in
            /// OptionsMsg.
            /// </summary>
            [XmlElement(ElementName = "OptionsMsgCount")]
            public string OptionsMsgCount { get; set; }
            [XmlElement(ElementName = "ListData")]
            public ListData ListData { get; set; }
            [XmlElement(ElementName = "ButtonText1")]
            public string ButtonText1 { get; set; }
            [XmlElement(ElementName = "ButtonText2")]
            public string ButtonText2 { get; set; }
            [XmlElement(ElementName = "ButtonText3")]
            public string ButtonText3 { get; set; }
            [XmlElement(ElementName = "FontStyle")]
            public string FontStyle { get; set; }
            [XmlElement(ElementName = "ScreenTimeOut")]
            public string ScreenTimeOut { get; set; }
            [XmlElement(ElementName = "AllowCancel")]
            public string AllowCancel { get; set; }
            /// <summary>
            /// Declared after AllowCancel, so &lt;OptionsMsg&gt; is written near the end of the
            /// request and not next to OptionsType and OptionsMsgCount.
            /// </summary>
            [XmlElement(ElementName = "OptionsMsg")]
            public OptionsMsg OptionsMsg { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "BackgroundImage")]
            public string BackgroundImage { get; set; }
        }

        /// <summary>
        /// Carries only the returned ButtonSelection text, and does not extend APIBaseClass.
        /// </summary>
        [XmlRoot(ElementName = "ShowListResponse")]
        public class ShowListResponse
        {
            [XmlElement(ElementName = "ButtonSelection")]
            public string ButtonSelection { get; set; }
        }

        /// <summary>
        /// Short request whose reason and options are plain strings sent as given.
        /// </summary>
        [XmlRoot(ElementName = "ByPassScreenRequest")]
        public class ByPassScreenRequest : APIBaseClass
        {
            [XmlElement(ElementName = "ByPassReason")]
            public string ByPassReason { get; set; }
            [XmlElement(ElementName = "ByPassOptions")]
            public string ByPassOptions { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
        }

        /// <summary>
        /// Request for an email prompt with two or three message lines and up to four buttons.
        /// </summary>
        [XmlRoot(ElementName = "EmailOptionRequest")]
        public class EmailOptionRequest : APIBaseClass
        {
            [XmlElement(ElementName = "Header")]
            public string Header { get; set; }
            [XmlElement(ElementName = "ADSDKSpecVer")]
            public string ADSDKSpecVer { get; set; }
            [XmlElement(ElementName = "SessionId")]
            public string SessionId { get; set; }
            [XmlElement(ElementName = "MessagePosition")]
            public string MessagePosition { get; set; }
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
            [XmlElement(ElementName = "ButtonText4")]
            public string ButtonText4 { get; set; }
            [XmlElement(ElementName = "TimeOut")]
            public string TimeOut { get; set; }
            [XmlElement(ElementName = "LanguageIndicator")]
            public string LanguageIndicator { get; set; }
            [XmlElement(ElementName = "BackgroundImage")]
            public string BackgroundImage { get; set; }
            /// <summary>
            /// Declared last, so &lt;MessageLine3&gt; is written after BackgroundImage and not
            /// after MessageLine2; reordering the properties changes the element order.
            /// </summary>
            [XmlElement(ElementName = "MessageLine3")]
            public string MessageLine3 { get; set; }
        }

        /// <summary>
        /// Unlike the other two responses, this one extends APIBaseClass, so inherited members are
        /// read from the reply together with the response code.
        /// </summary>
        [XmlRoot(ElementName = "EmailOptionResponse")]
        public class EmailOptionResponse : APIBaseClass
        {
            [XmlElement(ElementName = "EmailOptionResponseCode")]
            public string EmailOptionResponseCode { get; set; }
        }
    }
}
