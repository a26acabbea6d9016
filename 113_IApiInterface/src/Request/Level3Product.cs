/*
 * Describes product entries for a request and the envelope that wraps a transaction request for
 * JSON. Each Level3Product is written under dotted numeric keys. Level3Products holds the repeated
 * items, and Level3ProductsData pairs them with a count. Both container classes create their child
 * object in their constructors, so a new instance can be filled without null checks.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;
using UtilityManager;
using static IApiInterface.Request.BeltetraJsonRequestBase;

namespace IApiInterface.Request
{
    #region --- Level3Products

    [XmlRoot(ElementName = "Level3Product")]
    public class Level3Product
    {
        [JsonProperty("300.16.1.1.1")]
        public string L3ProductSeqNo { get; set; }

        [JsonProperty("300.16.1.1.2")]
        public string L3ProductCode { get; set; }

        [JsonProperty("300.16.1.1.3")]
        public string L3ProductName { get; set; }

        [JsonProperty("300.16.1.1.4")]
        public string L3ProductDescription { get; set; }

        [JsonProperty("300.16.1.1.5")]
        public string L3ProductQuantity { get; set; }

        [JsonProperty("300.16.1.1.6")]
        public string L3UnitOfMeasure { get; set; }

        [JsonProperty("300.16.1.1.7")]
        public string L3ProductUnitPrice { get; set; }

        [JsonProperty("300.16.1.1.8")]
        public string L3ProductDiscount { get; set; }

        [JsonProperty("300.16.1.1.9 ")]
        public string L3ProductTax { get; set; }

        [JsonProperty("300.16.1.1.10")]
        public string L3ProductTaxRate { get; set; }

        [JsonProperty("300.16.1.1.11")]
        public string L3ProductTotalAmount { get; set; }

        [JsonProperty("300.16.1.1.12")]
        public string L3FreightAmount { get; set; }

        [JsonProperty("300.16.1.1.13")]
        public string L3MonogramAmount { get; set; }

        [JsonProperty("300.16.1.1.14")]
        public string L3TarriffAmount { get; set; }

        [JsonProperty("300.16.1.1.15")]
        public string L3OtherAmount { get; set; }

        [JsonProperty("300.16.1.1.16")]
        public string L3GiftWrapAmount { get; set; }

        [AdsdkSpec(Version = "6.118")]
        [JsonProperty("300.16.1.1.17")]
        public string L3DepartmentID { get; set; }

        [AdsdkSpec(Version = "6.118")]
        [JsonProperty("300.16.1.1.18")]
        public string L3ClassID { get; set; }

        [AdsdkSpec(Version = "6.118")]
        [JsonProperty("300.16.1.1.19")]
        public string L3OrderRefNumber { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("300.16.1.1.20")]
        public string L3ShippingComment { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("300.16.1.1.21")]
        public string L3ProductCategory { get; set; }

        [AdsdkSpec(Version = "6.141")]
        [JsonProperty("300.16.1.1.23")]
        public string L3Note { get; set; }

        [AdsdkSpec(Version = "6.140")]
        [JsonProperty("300.16.1.1.22")]
        public string L3PromoCode { get; set; }
    }

    [XmlRoot(ElementName = "Level3Products")]
    public class Level3Products
    {
        /// <summary>
        /// XmlElement writes each item as a repeated Level3Product element directly inside
        /// Level3Products, with no extra wrapper element around the list.
        /// </summary>
        [XmlElement(ElementName = "Level3Product")]
        [JsonProperty("300.16.1.1")]
        public List<Level3Product> Level3Product { get; set; }

        /// <summary>
        /// The list starts empty, so items can be added at once without a null check.
        /// </summary>
        public Level3Products()
        {
            this.Level3Product = new List<Level3Product>();
        }
    }

    [XmlRoot(ElementName = "Level3ProductsData")]
    public class Level3ProductsData
    {
        /// <summary>
        /// The count is a separate string. Nothing here derives it from the list or checks that it
        /// matches the number of items.
        /// </summary>
        [JsonProperty("7.4")]
        public string Level3ProductCount { get; set; }

        [JsonProperty("301.16.1")]
        public Level3Products Level3Products { get; set; }

        public Level3ProductsData()
        {
            this.Level3Products = new Level3Products();
        }
    }

    /// <summary>
    /// This envelope pairs a TransRequest with AdditionalInfo, the same two-part shape as the other
    /// JSON request wrappers here.
    /// </summary>
    public class TransJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("TransRequest")]
        public TransRequest TransRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }


    #endregion
}
