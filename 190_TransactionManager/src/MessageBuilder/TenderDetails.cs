/*
 * Maps tender data and an offline count block for XmlSerializer, all as strings. TenderDetails
 * holds a TenderCount and a TenderInfo list of TenderData entries. OfflineCount is a separate
 * element with two fields.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "TenderDetails")]
    public class TenderDetails
    {
        [XmlElement(ElementName = "TenderCount")]
        public string TenderCount { get; set; }
        /// <summary>
        /// The nested element is named ReceiptInfo, not TenderInfo, because the property's
        /// XmlElement name takes precedence. TenderInfo's own XmlRoot applies only when it is
        /// serialized alone.
        /// </summary>
        [XmlElement(ElementName = "ReceiptInfo")]
        public TenderInfo TenderInfo { get; set; }
    }

    [XmlRoot(ElementName = "TenderInfo")]
    public class TenderInfo
    {
        /// <summary>
        /// Nothing here ties TenderCount to the number of TenderData items.
        /// </summary>
        [XmlElement(ElementName = "TenderData")]
        public List<TenderData> TenderData { get; set; }
    }

    [XmlRoot(ElementName = "TenderData")]
    public class TenderData
    {
        [XmlElement(ElementName = "OneTimeToken")]
        public string OneTimeToken { get; set; }
        [XmlElement(ElementName = "MaskedCardNo")]
        public string MaskedCardNo { get; set; }
        [XmlElement(ElementName = "TenderAmount")]
        public string TenderAmount { get; set; }
        [XmlElement(ElementName = "TenderType")]
        public string TenderType { get; set; }
        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }
        [XmlElement(ElementName = "ThirdPartyToken")]
        public string ThirdPartyToken { get; set; }
    }
    
    [XmlRoot(ElementName = "OfflineCount")]
    public class OfflineCount
    {
        [XmlElement(ElementName = "Limit")]
        public string Limit { get; set; }
        [XmlElement(ElementName = "Used")]
        public string Used { get; set; }
    }
}
