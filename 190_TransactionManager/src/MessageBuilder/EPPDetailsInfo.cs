/*
 * Defines the XmlSerializer shapes for the EPPDetailsInfo block of a transaction record, and the
 * TransDetailsData wrapper that groups many TransDetailData records. EPPDetailsInfo holds flat
 * string fields plus two nested lists: EPPDetails, with one EPPProductData per product entry, and
 * PurseDetails, with one PurseData per purse entry. A list property marked with XmlElement is
 * written as repeated sibling elements with no extra wrapper, so the XML nests EPPDetails and then
 * several EPPProductData elements. Every value, counts and amounts included, is a string, so any
 * numeric use needs parsing by the caller.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// XmlRoot applies only when this type is serialized on its own. Inside TransDetailData, the
    /// element name comes from that property's XmlElement attribute instead.
    /// </summary>
    [XmlRoot(ElementName = "EPPDetailsInfo")]
    public class EPPDetailsInfo
    {
        [XmlElement(ElementName = "STAN")]
        public string STAN { get; set; }

        [XmlElement(ElementName = "POSCapability")]
        public string POSCapability { get; set; }

        [XmlElement(ElementName = "AuthorizationID")]
        public string AuthorizationID { get; set; }

        [XmlElement(ElementName = "AmountDue")]
        public string AmountDue { get; set; }

        [XmlElement(ElementName = "TermsConditionsResponseData")]
        public string TermsConditionsResponseData { get; set; }

        [XmlElement(ElementName = "TermsVersion")]
        public string TermsVersion { get; set; }

        [XmlElement(ElementName = "ProductDescription")]
        public string ProductDescription { get; set; }

        [XmlElement(ElementName = "AccountIdentification")]
        public string AccountIdentification { get; set; }

        [XmlElement(ElementName = "CardStatus")]
        public string CardStatus { get; set; }

        [XmlElement(ElementName = "DigitalDelivery")]
        public string DigitalDelivery { get; set; }

        /// <summary>
        /// Held as text and not tied to EPPDetails.EPPProductData. Nothing here keeps the two in
        /// step, so a reader should not assume this count equals the list length.
        /// </summary>
        [XmlElement(ElementName = "ProductCount")]
        public string ProductCount { get; set; }

        [XmlElement(ElementName = "EPPDetails")]
        public EPPDetails EPPDetails { get; set; }

        /// <summary>
        /// As with ProductCount, nothing in this class links this value to the number of PurseData
        /// entries in PurseDetails.
        /// </summary>
        [XmlElement(ElementName = "TotalPurseCount")]
        public string TotalPurseCount { get; set; }

        [XmlElement(ElementName = "PurseDetails")]
        public PurseDetails PurseDetails { get; set; }
    }

    [XmlRoot(ElementName = "PurseDetails")]
    public class PurseDetails
    {
        /// <summary>
        /// Each list item becomes its own PurseData element directly under PurseDetails, so two
        /// purses give PurseDetails with two sibling PurseData children. A null list writes no
        /// PurseData elements at all.
        /// </summary>
        [XmlElement(ElementName = "PurseData")]
        public List<PurseData> PurseData { get; set; }
    }

    [XmlRoot(ElementName = "PurseData")]
    public class PurseData
    {
        /// <summary>
        /// PurseID, PurseDescription, SignIndicator, RemainingBalance and AmountAuthorized share
        /// element names with EPPProductData. The enclosing element, not the name, decides which
        /// class a value is read into.
        /// </summary>
        [XmlElement(ElementName = "PurseID")]
        public string PurseID { get; set; }

        [XmlElement(ElementName = "PurseDescription")]
        public string PurseDescription { get; set; }

        [XmlElement(ElementName = "SignIndicator")]
        public string SignIndicator { get; set; }

        /// <summary>
        /// Stored exactly as the element text. An empty element yields an empty string, and a
        /// missing one leaves null.
        /// </summary>
        [XmlElement(ElementName = "RemainingBalance")]
        public string RemainingBalance { get; set; }

        [XmlElement(ElementName = "AmountAuthorized")]
        public string AmountAuthorized { get; set; }

        [XmlElement(ElementName = "PurseResponseCode")]
        public string PurseResponseCode { get; set; }
    }

    [XmlRoot(ElementName = "EPPDetails")]
    public class EPPDetails
    {
        /// <summary>
        /// Repeated EPPProductData elements sit directly under EPPDetails, one per list item, in
        /// list order.
        /// </summary>
        [XmlElement(ElementName = "EPPProductData")]
        public List<EPPProductData> EPPProductData { get; set; }
    }

    [XmlRoot(ElementName = "EPPProductData")]
    public class EPPProductData
    {
        [XmlElement(ElementName = "DatasetVersion")]
        public string DatasetVersion { get; set; }

        [XmlElement(ElementName = "ItemCode")]
        public string ItemCode { get; set; }

        [XmlElement(ElementName = "Quantity")]
        public string Quantity { get; set; }

        [XmlElement(ElementName = "SignIndicator")]
        public string SignIndicator { get; set; }

        [XmlElement(ElementName = "Price")]
        public string Price { get; set; }

        [XmlElement(ElementName = "MBASDiscountQuantity")]
        public string MBASDiscountQuantity { get; set; }

        [XmlElement(ElementName = "MBASDiscountAmount")]
        public string MBASDiscountAmount { get; set; }

        [XmlElement(ElementName = "MBASQuantityAmount")]
        public string MBASQuantityAmount { get; set; }

        [XmlElement(ElementName = "MBASQuantityDiscount")]
        public string MBASQuantityDiscount { get; set; }

        [XmlElement(ElementName = "EligibilityFlag")]
        public string EligibilityFlag { get; set; }

        [XmlElement(ElementName = "RedemptionReqAmount")]
        public string RedemptionReqAmount { get; set; }

        [XmlElement(ElementName = "ManufacturerDiscountAmount")]
        public string ManufacturerDiscountAmount { get; set; }

        [XmlElement(ElementName = "ManufacturerDiscountType")]
        public string ManufacturerDiscountType { get; set; }

        [XmlElement(ElementName = "AdjustmentPrice")]
        public string AdjustmentPrice { get; set; }

        [XmlElement(ElementName = "ItemReferenceNumber")]
        public string ItemReferenceNumber { get; set; }

        [XmlElement(ElementName = "PurseID")]
        public string PurseID { get; set; }

        [XmlElement(ElementName = "PurseDescription")]
        public string PurseDescription { get; set; }

        [XmlElement(ElementName = "MBASStoreDiscountQuantity")]
        public string MBASStoreDiscountQuantity { get; set; }

        [XmlElement(ElementName = "MBASStoreDiscountAmount")]
        public string MBASStoreDiscountAmount { get; set; }

        [XmlElement(ElementName = "StoreDiscountAmount")]
        public string StoreDiscountAmount { get; set; }

        [XmlElement(ElementName = "StoreDiscountType")]
        public string StoreDiscountType { get; set; }

        [XmlElement(ElementName = "MBASEligibilityFlags")]
        public string MBASEligibilityFlags { get; set; }

        [XmlElement(ElementName = "RemainingBalance")]
        public string RemainingBalance { get; set; }

        [XmlElement(ElementName = "AmountAuthorized")]
        public string AmountAuthorized { get; set; }

        [XmlElement(ElementName = "EPPResponseCode")]
        public string EPPResponseCode { get; set; }
    }
    /// <summary>
    /// Wraps a set of TransDetailData records. Each list item is written as a TransDetailData
    /// element directly under TransDetailsData, so three records give three sibling elements.
    /// </summary>
    [XmlRoot(ElementName = "TransDetailsData")]
    public class TransDetailsData
    {
        [XmlElement(ElementName = "TransDetailData")]
        public List<TransDetailData> TransDetailData { get; set; }
    }
}
