using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// XmlElement names only the lowercase decision element; every other field uses its property
    /// name.
    /// </summary>
    public class FreedomPayBaseResponse
    {
        public decimal ApprovedAmount { get; set; }

        /// <summary>
        /// The display session replies use a lowercase decision element, which is kept apart from
        /// Decision.
        /// </summary>
        [XmlElement("decision")]
        public string DynamicPoiDecision { get; set; }

        public string Decision { get; set; }
        public string CardType { get; set; }
        public string EntryMode { get; set; }
        public int ErrorCode { get; set; }
        public string MerchantReferenceCode { get; set; }
        public string Message { get; set; }
        public string NameOnCard { get; set; }
        /// <summary>
        /// Set by the client after parsing, not taken from the XML.
        /// </summary>
        public string RawResponse { get; set; }
        public string ReceiptText { get; set; }
        public string RequestId { get; set; }
    }
}
