/*
 * Turns a BELTETRA ticket display request into a JSON envelope and copies its POS, app and CCT
 * identifiers, its timeout and the thread ID into the identity data. BuildRequest checks the
 * declared ProductCount against the products actually sent, flattens each product into one
 * delimited string stored in TicketProductDataForBeltetra, and converts the XML tag list into the
 * DictTags dictionary. The other classes are the XML and JSON shapes of the request: JSON uses the
 * numeric keys, while XML reading uses element and property names. A count mismatch returns 40001
 * and any exception returns 40007, both with a null result.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UtilityManager;

namespace IApiInterface.Request
{
    #region "BELTETRA Ticket Display Request Class"

    /// <summary>
    /// The display fields pass through as received; BuildRequest changes only TicketProductData and
    /// AdditionalTags.
    /// </summary>
    [XmlRoot(ElementName = "BELTETRATicketDisplayRequest")]
    public class BELTETRATicketDisplayRequest : RequestBase
    {
        #region Properties

        /// <summary>
        /// JsonProperty names apply only to JSON. XmlSerializer ignores them and reads these
        /// properties by their own names.
        /// </summary>
        [JsonProperty("300.10")]
        public string DisplayFlag { get; set; }
        [JsonProperty("300.11")]
        public string AllowCardReader { get; set; }
        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("302.47")]
        public string HeaderText { get; set; }
        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("302.48")]
        public string ButtonText1 { get; set; }
        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("302.49")]
        public string ButtonText2 { get; set; }
        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("302.50")]
        public string ButtonText3 { get; set; }
        [AdsdkSpec(Version = "6.113")]
        [JsonProperty("302.51")]
        public string FooterText { get; set; }
        [JsonProperty("300.12")]
        public TicketProductData TicketProductData { get; set; }
        [JsonProperty("7.3")]
        public string TransTotalDiscountAmt { get; set; }
        [JsonProperty("301.33")]
        public string TransTotalQuantity { get; set; }
        [JsonProperty("4.7")]
        public string TaxAmount { get; set; }
        [JsonProperty("7.1")]
        public string ServicesTotalAmount { get; set; }
        [JsonProperty("4.5")]
        public string TransTotalAmount { get; set; }
        [JsonProperty("4.72")]
        public string PONumber { get; set; }
        [JsonProperty("3.4")]
        public string LanguageIndicator { get; set; }
        [AdsdkSpec(Version = "6.118")]
        [JsonProperty("302.64")]
        public string TransSubTotalAmount { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("300.58")]
        public string CashBackFlag { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("4.1")]
        public string TransactionType { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("12.63")]
        public string SessionId { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("303.30")]
        public string SplitMessage { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("303.31")]
        public string Format { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("303.32")]
        public string TextBoxEntryType { get; set; }

        [AdsdkSpec(Version = "6.143")]
        [JsonProperty("12.114")]
        public string LookUpFlag { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("303.34")]
        public string EnableSplitScreen { get; set; }

        [AdsdkSpec(Version = "6.151")]
        [JsonProperty("303.63")]
        public string SplitMessage1 { get; set; }

        [AdsdkSpec(Version = "6.151")]
        [JsonProperty("303.62")]
        public string HeaderText1 { get; set; }

        /// <summary>
        /// Read from XML as a Tags list and handed on as DictTags; BuildRequest clears Tags once
        /// the conversion is done.
        /// </summary>
        [JsonProperty("300.94")]
        [XmlElement(ElementName = "AdditionalTags")]
        public AdditionalTags1 AdditionalTags { get; set; }

        #endregion

        #region Overridden Method

        /// <summary>
        /// Returns the wrapped request with the derived product and tag data, or null with the
        /// response fields set when validation fails or anything throws. On success the response
        /// fields are left as they were passed in.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                // Convert it to BELTETRATicketDisplayRequest object ;
                BELTETRATicketDisplayJsonRequest objRequest_Local = new BELTETRATicketDisplayJsonRequest()
                {
                    BELTETRATicketDisplayRequest = (BELTETRATicketDisplayRequest)objRequest,
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo() { ThreadID = intThreadID.ToString() },
                };

                // The identity data is filled before validation, so it is set even when the
                // request is later declined.
                objIdentityData.POSID = objRequest_Local.BELTETRATicketDisplayRequest.POSID; // fill the properties ;
                objIdentityData.APPID = objRequest_Local.BELTETRATicketDisplayRequest.APPID; // fill the properties ;
                objIdentityData.CCTID = objRequest_Local.BELTETRATicketDisplayRequest.CCTID; // fill the properties ;
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("BELTETRATicketDisplayRequest");
                objIdentityData.ThreadID = intThreadID;

                // Fallback product string made of the two constants with eight tildes between
                // them; it is used when no product text was built.
                string strProductData = ATIASCIIConstant.ASCII_030 + "~~~~~~~~" + ATIASCIIConstant.ASCII_029;
                // Starts as null; C# string concatenation treats null as empty, so the first
                // product appends without a leading value.
                string strTicketProductData = null;


                // If TicketProductData, Tickets or Ticket is missing, product handling is skipped
                // entirely and TicketProductDataForBeltetra stays unset rather than receiving the
                // fallback.
                if (objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData != null)
                {
                    if (objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets != null)
                    {
                        if (objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket != null)
                        {
                            // Convert.ToInt32 returns 0 for a null ProductCount and throws on
                            // non-numeric text, which ends in the 40007 reply. The comparison
                            // below also throws when Products or its list is null.
                            int productCount = Convert.ToInt32(objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.ProductCount);
                            // Example: ProductCount "3" with two Product elements is declined with
                            // 40001 and a null result before any text is built.
                            if (productCount != objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product.Count)
                            {
                                LogInfoMessage(AesdkMethod.GetThreadID(intThreadID) + "In BELTETRATicketDisplayRequest: " + "Product count not matched");
                                isSendResponseToPos = true;
                                strResponseCode = "40001";
                                strResponseText = "REQUEST VALIDATION FAILED";
                                return null;
                            }
                            // The count has just been shown equal to the list length, so indexing
                            // by ProductCount stays in range.
                            for (int ProductCount = 0; ProductCount <= productCount - 1; ProductCount++)
                            {

                                string productName = string.Empty;

                                if (objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product.Count > 0)
                                {
                                    // A null or empty name becomes an empty field. The other
                                    // fields are concatenated as they are, and a null one likewise
                                    // contributes nothing.
                                    if (String.IsNullOrEmpty(objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].ProductName))
                                        productName = string.Empty;
                                    else
                                        productName = objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].ProductName;

                                    // Each product adds ASCII_031 followed by nine fields joined
                                    // by eight ASCII_126 separators: ID, name, short description,
                                    // statement descriptor, department ID, department name, price,
                                    // tax and type flag.
                                    strTicketProductData = strTicketProductData
                                                    + ATIASCIIConstant.ASCII_031
                                                    + String.Empty
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].ProductID + ATIASCIIConstant.ASCII_126
                                                    + productName + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].ProductShortDescription + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].ProductStatementDescriptor + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].DepartmentID + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].DepartmentName + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].Price + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].Tax + ATIASCIIConstant.ASCII_126
                                                    + objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.Tickets.Ticket.Products.Product[ProductCount].ProductTypeFlag
                                                    ;

                                    // The closing ASCII_029 is appended once, after the last
                                    // product; for two products the result is ASCII_031, product
                                    // one, ASCII_031, product two, ASCII_029.
                                    if (ProductCount == productCount - 1)
                                        strTicketProductData = strTicketProductData + String.Empty + ATIASCIIConstant.ASCII_029 + String.Empty;
                                }

                            }
                            // strTicketProductData, or the fallback when it is empty, is stored
                            // in the returned request.
                            if (String.IsNullOrEmpty(strTicketProductData))
                            {
                                // Reached when ProductCount is 0 and the list is empty, because
                                // the loop then adds nothing.
                                strTicketProductData = strProductData;
                            }
                            objRequest_Local.BELTETRATicketDisplayRequest.TicketProductData.TicketProductDataForBeltetra = strTicketProductData;
                            
                        }
                    }
                }
               
                // DictTags is rebuilt here whenever AdditionalTags is present, replacing any
                // earlier value; it is marked XmlIgnore, so XML input never supplies it.
                if(objRequest_Local.BELTETRATicketDisplayRequest.AdditionalTags != null)
                {
                    objRequest_Local.BELTETRATicketDisplayRequest.AdditionalTags.DictTags = new Dictionary<string, string>();
                    if(objRequest_Local.BELTETRATicketDisplayRequest.AdditionalTags.Tags != null)
                    {
                        // A null Tag list inside Tags makes this foreach throw, which ends in the
                        // 40007 reply.
                        foreach(Tag1 tag in objRequest_Local.BELTETRATicketDisplayRequest.AdditionalTags.Tags.Tag)
                        {
                            // Tags with an empty key or value are dropped. A repeated key makes
                            // Dictionary.Add throw, which also gives 40007.
                            if (!String.IsNullOrEmpty(tag.Key) && !String.IsNullOrEmpty(tag.Value))
                                objRequest_Local.BELTETRATicketDisplayRequest.AdditionalTags.DictTags.Add(tag.Key.ToString(), tag.Value.ToString());
                        }
                    }

                    // Clearing Tags leaves the tags only in DictTags, which is serialized under
                    // the JSON key 300.94.1.
                    objRequest_Local.BELTETRATicketDisplayRequest.AdditionalTags.Tags = null;
                }
               
                return objRequest_Local; // return object ;
            }
            catch (Exception ex) // catch block added for Environment Exception Handling
            {
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for BELTETRATicketDisplayRequest: " + ex.Message.ToString());
                return null;
            }
        }

        #endregion
    }

    [XmlRoot(ElementName = "AdditionalTags")]
    public class AdditionalTags1
    {
        [XmlElement(ElementName = "Tags")]
        public Tags1 Tags { get; set; }

        /// <summary>
        /// Filled only by BuildRequest, from the Tags list.
        /// </summary>
        [JsonProperty("300.94.1")]
        [XmlIgnore]
        public Dictionary<string, string> DictTags { get; set; }
      
    }
    [XmlRoot(ElementName = "Tags")]
    public class Tags1
    {
        [JsonProperty("300.94.2")]
        [XmlElement(ElementName = "Tag")]
        public List<Tag1> Tag { get; set; }
    }
    [XmlRoot(ElementName = "Tag")]
    public class Tag1
    {
        [JsonProperty("300.94.3")]
        [XmlElement(ElementName = "Key")]
        public string Key { get; set; }
        [JsonProperty("300.94.4")]
        [XmlElement(ElementName = "Value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// BuildRequest does not check TicketCount; only Ticket.ProductCount is compared with the
    /// product list.
    /// </summary>
    [XmlRoot(ElementName = "TicketProductData")]
    public class TicketProductData
    {
        [JsonProperty("300.12.1")]
        public string TicketCount { get; set; }
        [XmlElement(ElementName = "Tickets")]
        [JsonProperty("300.12.2")]
        public Tickets Tickets { get; set; }
        /// <summary>
        /// Output field, set by BuildRequest from the products or from the fallback string, and
        /// serialized under 7.5.0.
        /// </summary>
        [JsonProperty("7.5.0")]
        public string TicketProductDataForBeltetra { get; set; }
    }

    [XmlRoot(ElementName = "Tickets")]
    public class Tickets
    {
        /// <summary>
        /// One Ticket per Tickets element, and BuildRequest reads products only from this one.
        /// </summary>
        [JsonProperty("300.12.3")]
        [XmlElement(ElementName = "Ticket")]
        public Ticket Ticket { get; set; }
    }

    [XmlRoot(ElementName = "Ticket")]
    public class Ticket
    {
        [JsonProperty("300.12.4")]
        public string TicketNumber { get; set; }
        /// <summary>
        /// Numeric text that must equal the number of Product elements, or BuildRequest declines
        /// the request with 40001.
        /// </summary>
        [JsonProperty("7.5.1")]
        public string ProductCount { get; set; }
        [JsonProperty("7.5")]
        public Products Products { get; set; }
    }

    [XmlRoot(ElementName = "Products")]
    public class Products
    {
        /// <summary>
        /// XmlElement makes each Product a direct child of Products, with no wrapping element
        /// around the list.
        /// </summary>
        [JsonProperty("7.5.2")]
        [XmlElement(ElementName = "Product")]
        public List<Product> Product { get; set; }
    }

    /// <summary>
    /// Only nine of these fields enter TicketProductDataForBeltetra; the rest are carried unchanged
    /// on the returned object.
    /// </summary>
    [XmlRoot(ElementName = "Product")]
    public class Product
    {
        [JsonProperty("7.5.3")]
        public string ProductID { get; set; }
        [JsonProperty("7.5.4")]
        public string ProductName { get; set; }
        [JsonProperty("7.5.5")]
        public string ProductTypeIndicator { get; set; }
        [JsonProperty("7.5.6")]
        public string ProductDataType { get; set; }
        [JsonProperty("7.5.7")]
        public string ServiceLevel { get; set; }
        [JsonProperty("7.5.8")]
        public string ProductCode { get; set; }
        [JsonProperty("7.5.9")]
        public string ProductShortDescription { get; set; }
        [JsonProperty("7.5.10")]
        public string ProductStatementDescriptor { get; set; }
        [JsonProperty("7.5.11")]
        public string UnitOfMeasure { get; set; }
        [JsonProperty("7.5.12")]
        public string ProductUnitPrice { get; set; }
        [JsonProperty("7.5.13")]
        public string DiscountPercentage { get; set; }
        [JsonProperty("7.5.14")]
        public string ProductDiscount { get; set; }
        [JsonProperty("7.5.15")]
        public string DepartmentID { get; set; }
        [JsonProperty("7.5.16")]
        public string DepartmentName { get; set; }
        [JsonProperty("7.5.17")]
        public string Quantity { get; set; }
        [JsonProperty("7.5.18")]
        public string Price { get; set; }
        [JsonProperty("7.5.19")]
        public string Tax { get; set; }
        [JsonProperty("7.5.20")]
        public string ProductTaxRate { get; set; }
        [JsonProperty("7.5.21")]
        public string ProductTypeFlag { get; set; }
        [JsonProperty("7.5.22")]
        public string ProductShipDate { get; set; }
        [JsonProperty("7.5.23")]
        public string ProductCommodityCode { get; set; }
        [JsonProperty("7.5.24")]
        public string ProductCreditDebitIndicator { get; set; }
        [JsonProperty("7.5.25")]
        public string ProductDiscountFlag { get; set; }
        [JsonProperty("7.5.26")]
        public string ProductNetGrossIndicator { get; set; }
        [JsonProperty("7.5.27")]
        public string SubscriptionEvery { get; set; }
        [JsonProperty("7.5.28")]
        public string SubscriptionEveryPeriod { get; set; }
        [JsonProperty("7.5.29")]
        public string ProductQuantityDecimal { get; set; }
        [JsonProperty("7.5.30")]
        public string LineProductTotal { get; set; }
        [JsonProperty("7.5.31")]
        public string ReservedField1 { get; set; }
        [JsonProperty("7.5.32")]
        public string ReservedField2 { get; set; }

        [AdsdkSpec(Version = "6.128")]
        [JsonProperty("7.5.33")]
        public string ShippingAddressId { get; set; } 
    }
    #region JSON Class
    /// <summary>
    /// Envelope returned by BuildRequest, holding the request plus an AdditionalInfo that carries
    /// the thread ID as text.
    /// </summary>
    public class BELTETRATicketDisplayJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("BELTETRATicketDisplayRequest")]
        public BELTETRATicketDisplayRequest BELTETRATicketDisplayRequest { get; set; }
        [JsonProperty("AdditionalInfo")]
        public BeltetraJsonRequestBase.AdditionalInfo AdditionalInfo { get; set; }

    }
    #endregion
    #endregion
}
