/*
 * Maps the XML elements of payment response messages onto plain classes that XmlSerializer can
 * read and write, with each nested type standing for a nested element. The top type,
 * InitAESDKResponse, holds identifiers, a StatusInfos block and a response code and text, and one
 * of its constructors can build a filled-in approved response on its own. The UPC types also carry
 * Newtonsoft JSON keys, so the same objects can be written or read as JSON using dotted keys
 * instead of property names. Every value here is kept as a string except
 * UPCDenialDetails.UPCCount, so amounts, rates and counts pass through without parsing or
 * formatting.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// XmlRoot names the document element only when this type is serialized on its own; when a type
    /// in this namespace sits inside another, the XmlElement on the referring property names the
    /// element instead.
    /// </summary>
    [XmlRoot(ElementName = "InitAESDKResponse")]
    public class InitAESDKResponse
    {
        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }
        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }
        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }
        [XmlElement(ElementName = "StatusInfos")]
        public StatusInfos StatusInfos { get; set; }
        [XmlElement(ElementName = "ResponseCode")]
        public string ResponseCode { get; set; }
        [XmlElement(ElementName = "ResponseText")]
        public string ResponseText { get; set; }
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }
        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }
 
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object while
        /// reading XML; this one sets nothing, so any element missing from the input leaves its
        /// property null.
        /// </summary>
        public InitAESDKResponse()
        {

        }

        /// <summary>
        /// Builds a complete approved response from fixed literal values instead of from a received
        /// message, so the result is the same on every call.
        /// </summary>
        public InitAESDKResponse(bool IsTrainingMode)
        {
            this.MerchantIdentifier = "100000019270";
            this.StoreId = "123456";
            this.TerminalId = "25212886";
            this.StatusInfos = new StatusInfos();
            // A fresh list is assigned so the loop below adds to an empty list, whatever
            // StatusInfos holds after its own construction.
            this.StatusInfos.StatusInfo = new List<StatusInfo>();
            // Runs for i = 1 and i = 2, so the response always ends up with exactly two StatusInfo
            // entries, each with empty POSID and LANENO and the same code and text; i itself is
            // never stored.
            for (int i = 1; i <= 2; i++)
            {
                var tempStatusInfoObj = new StatusInfo();
                tempStatusInfoObj.POSID = string.Empty;
                tempStatusInfoObj.LANENO = string.Empty;
                tempStatusInfoObj.ResponseCode = "00000";
                tempStatusInfoObj.ResponseText = "APPROVED";
                this.StatusInfos.StatusInfo.Add(tempStatusInfoObj);
            }

            // POSID, APPID and CCTID stay null, and XmlSerializer leaves out null string
            // properties, so those elements are absent from XML written from an object built by
            // this constructor.
            this.ResponseCode = "00000";
            this.ResponseText = "APPROVED";
        }
    }

    /// <summary>
    /// Points, discount and amount values are strings, so no arithmetic, rounding or range check is
    /// applied to them by this type.
    /// </summary>
    [XmlRoot(ElementName = "LoyaltyInfo")]
    public class LoyaltyInfo
    {
        [XmlElement(ElementName = "Usepoints")]
        public string Usepoints { get; set; }
        [XmlElement(ElementName = "BalancePoint")]
        public string BalancePoint { get; set; }
        [XmlElement(ElementName = "Expiry")]
        public string Expiry { get; set; }
        [XmlElement(ElementName = "LoyaltyLevel")]
        public string LoyaltyLevel { get; set; }
        [XmlElement(ElementName = "Discount")]
        public string Discount { get; set; }
        [XmlElement(ElementName = "LoyaltyTransId")]
        public string LoyaltyTransId { get; set; }
        [XmlElement(ElementName = "RewardId")]
        public string RewardId { get; set; }
        [XmlElement(ElementName = "LoyaltyPromotionId")]
        public string LoyaltyPromotionId { get; set; }
        [XmlElement(ElementName = "LoyaltyAmount")]
        public string LoyaltyAmount { get; set; }
        [XmlElement(ElementName = "LoyaltyMessage")]
        public string LoyaltyMessage { get; set; }
    }

    [XmlRoot(ElementName = "UPCItem")]
    public class UPCItem
    {
        /// <summary>
        /// When Newtonsoft serializes this type, each JsonProperty name replaces the property name;
        /// UPCQty has no such attribute, so it appears in JSON under its own name while UPCQuantity
        /// uses its dotted key.
        /// </summary>
        [JsonProperty("4.71.2.1.6")]
        [XmlElement(ElementName = "Category")]
        public string Category { get; set; }
        [JsonProperty("4.71.2.1.7")]
        [XmlElement(ElementName = "SubCategory")]
        public string SubCategory { get; set; }
        [JsonProperty("4.71.2.1.4")]
        [XmlElement(ElementName = "UPCQuantity")]
        public string UPCQuantity { get; set; }
        [XmlElement(ElementName = "UPCQty")]
        public string UPCQty { get; set; }
        [JsonProperty("4.71.2.1.2")]
        [XmlElement(ElementName = "UPCPLUData")]
        public string UPCPLUData { get; set; }
        [JsonProperty("4.71.2.1.3")]
        [XmlElement(ElementName = "UPCItemPrice")]
        public string UPCItemPrice { get; set; }
        [JsonProperty("4.71.2.1.9")]
        [XmlElement(ElementName = "UPCActionItemCode")]
        public string UPCActionItemCode { get; set; }
        [JsonProperty("4.71.2.1.10")]
        [XmlElement(ElementName = "OriginalUPCItemPrice")]
        public string OriginalUPCItemPrice { get; set; }
        [JsonProperty("4.71.2.1.11")]
        [XmlElement(ElementName = "OriginalUPCQuantity")]
        public string OriginalUPCQuantity { get; set; }
    }

    [XmlRoot(ElementName = "UPCItems")]
    public class UPCItems
    {
        /// <summary>
        /// Because XmlElement is on a list, each item is written as a sibling UPCItem element
        /// directly inside UPCItems with no extra wrapper, while in JSON the list becomes an array
        /// under the dotted key.
        /// </summary>
        [JsonProperty("4.71.2.1")]
        [XmlElement(ElementName = "UPCItem")]
        public List<UPCItem> UPCItem { get; set; }
    }

    [XmlRoot(ElementName = "UPCDetails")]
    public class UPCDetails
    {
        /// <summary>
        /// The count is kept as text and is not compared with the number of entries in UPCItems.
        /// </summary>
        [JsonProperty("4.71.1")]
        [XmlElement(ElementName = "UPCCount")]
        public string UPCCount { get; set; }
        [JsonProperty("4.71.2")]
        [XmlElement(ElementName = "UPCItems")]
        public UPCItems UPCItems { get; set; }
    }

    [XmlRoot(ElementName = "UPCDenialDetails")]
    public class UPCDenialDetails
    {
        /// <summary>
        /// Unlike UPCDetails, the count is an int with the same JSON key: when reading XML, a
        /// missing element leaves it at 0, while empty or non-numeric text makes deserialization
        /// fail.
        /// </summary>
        [JsonProperty("4.71.1")]
        [XmlElement(ElementName = "UPCCount")]
        public int UPCCount { get; set; }
        [JsonProperty("4.71.2")]
        [XmlElement(ElementName = "UPCItems")]
        public UPCItems UPCItems { get; set; }
    }

    [XmlRoot(ElementName = "DCCDetails")]
    public class DCCDetails
    {
        /// <summary>
        /// All DCC values, including rates, percentages and amounts, are strings, so whatever
        /// number format the message uses is kept unchanged.
        /// </summary>
        [XmlElement(ElementName = "DCCCurrencyCode")]
        public string DCCCurrencyCode { get; set; }
        [XmlElement(ElementName = "DCCAlphaCurrencyCode")]
        public string DCCAlphaCurrencyCode { get; set; }
        [XmlElement(ElementName = "DCCCurrencyName")]
        public string DCCCurrencyName { get; set; }
        [XmlElement(ElementName = "DCCExchangeRate")]
        public string DCCExchangeRate { get; set; }
        [XmlElement(ElementName = "DCCFgnAmount")]
        public string DCCFgnAmount { get; set; }
        [XmlElement(ElementName = "DCCOffered")]
        public string DCCOffered { get; set; }
        [XmlElement(ElementName = "DCCValidHours")]
        public string DCCValidHours { get; set; }
        [XmlElement(ElementName = "DCCMarginRatePercent")]
        public string DCCMarginRatePercent { get; set; }
        [XmlElement(ElementName = "DCCCommissionPercent")]
        public string DCCCommissionPercent { get; set; }
        [XmlElement(ElementName = "DCCExchRateSrcName")]
        public string DCCExchRateSrcName { get; set; }
        [XmlElement(ElementName = "DCCExchRateSrcTime")]
        public string DCCExchRateSrcTime { get; set; }
        [XmlElement(ElementName = "DCCMinorUnits")]
        public string DCCMinorUnits { get; set; }
        [XmlElement(ElementName = "DCCResponseCode")]
        public string DCCResponseCode { get; set; }
    }

    [XmlRoot(ElementName = "AdditionalReceiptInfo")]
    public class AdditionalReceiptInfo
    {
        /// <summary>
        /// Each string in the list becomes its own Line element, in list order and with no wrapper
        /// element; an empty list writes no Line elements.
        /// </summary>
        [XmlElement(ElementName = "Line")]
        public List<string> Line { get; set; }
    }

   
    [XmlRoot(ElementName = "CardDetail")]
    public class CardDetail
    {
        /// <summary>
        /// Isdeleted and PreferredFlag are plain strings, so any flag text in the message is
        /// accepted as it is.
        /// </summary>
        [XmlElement(ElementName = "AccountNickName")]
        public string AccountNickName { get; set; }
        [XmlElement(ElementName = "BillingAddress")]
        public BillingAddress BillingAddress { get; set; }
        [XmlElement(ElementName = "CardExpiryDate")]
        public string CardExpiryDate { get; set; }
        [XmlElement(ElementName = "CardHolderName")]
        public string CardHolderName { get; set; }
        [XmlElement(ElementName = "CardIdentifier")]
        public string CardIdentifier { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "Isdeleted")]
        public string Isdeleted { get; set; }
        [XmlElement(ElementName = "PreferredFlag")]
        public string PreferredFlag { get; set; }
    }

    [XmlRoot(ElementName = "CardDetails")]
    public class CardDetails
    {
        /// <summary>
        /// Only a single CardDetail object is held here, not a list.
        /// </summary>
        [XmlElement(ElementName = "CardDetail")]
        public CardDetail CardDetail { get; set; }
    }

    [XmlRoot(ElementName = "CardList")]
    public class CardList
    {
        /// <summary>
        /// CardCount is kept as text and is not compared with the CardDetail held below.
        /// </summary>
        [XmlElement(ElementName = "CardCount")]
        public string CardCount { get; set; }
        [XmlElement(ElementName = "CardDetails")]
        public CardDetails CardDetails { get; set; }
    }

    [XmlRoot(ElementName = "Items")]
    public class Items
    {
        /// <summary>
        /// Amount is text, so its format comes straight from the message and is never parsed here.
        /// </summary>
        [XmlElement(ElementName = "Amount")]
        public string Amount { get; set; }
        [XmlElement(ElementName = "CardNumber")]
        public string CardNumber { get; set; }
        [XmlElement(ElementName = "CardName")]
        public string CardName { get; set; }
        [XmlElement(ElementName = "TransType")]
        public string TransType { get; set; }
        [XmlElement(ElementName = "AuthCode")]
        public string AuthCode { get; set; }
    }

    [XmlRoot(ElementName = "AdditionalData")]
    public class AdditionalData
    {
        [XmlElement(ElementName = "Items")]
        public Items Items { get; set; }
    }

    [XmlRoot(ElementName = "FraudScoreInfo")]
    public class FraudScoreInfo
    {
        [XmlElement(ElementName = "RequestId")]
        public string RequestId { get; set; }
        [XmlElement(ElementName = "Decision")]
        public string Decision { get; set; }
        [XmlElement(ElementName = "ProcessorDecision")]
        public string ProcessorDecision { get; set; }
        [XmlElement(ElementName = "RequestToken")]
        public string RequestToken { get; set; }
        [XmlElement(ElementName = "Score")]
        public string Score { get; set; }
        [XmlElement(ElementName = "ServiceIdentifier")]
        public string ServiceIdentifier { get; set; }
        [XmlElement(ElementName = "ReqTypeIndicator")]
        public string ReqTypeIndicator { get; set; }
        [XmlElement(ElementName = "PostalCode")]
        public string PostalCode { get; set; }
        [XmlElement(ElementName = "StreetAddr")]
        public string StreetAddr { get; set; }
        [XmlElement(ElementName = "FirstAndLastName")]
        public string FirstAndLastName { get; set; }
        [XmlElement(ElementName = "PhoneNumber")]
        public string PhoneNumber { get; set; }
        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }
        /// <summary>
        /// RulesTripped and Remarks have no XmlElement attribute, so XmlSerializer still writes and
        /// reads them as elements, named after the properties themselves.
        /// </summary>
        public string RulesTripped { get; set; }
        public string Remarks { get; set; }
    }

    [XmlRoot(ElementName = "EMVDetailsData")]
    public class EMVDetailsData
    {
        /// <summary>
        /// Each value is a string copied as received, under an element name equal to the property
        /// name.
        /// </summary>
        [XmlElement(ElementName = "AID")]
        public string AID { get; set; }
        [XmlElement(ElementName = "TVR")]
        public string TVR { get; set; }
        [XmlElement(ElementName = "TSI")]
        public string TSI { get; set; }
        [XmlElement(ElementName = "ISO")]
        public string ISO { get; set; }
        [XmlElement(ElementName = "CID")]
        public string CID { get; set; }
        [XmlElement(ElementName = "IAD")]
        public string IAD { get; set; }
        [XmlElement(ElementName = "HRC")]
        public string HRC { get; set; }
        [XmlElement(ElementName = "ARC")]
        public string ARC { get; set; }
    }
}
