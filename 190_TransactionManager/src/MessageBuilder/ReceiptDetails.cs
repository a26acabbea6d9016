/*
 * Maps receipt text for XmlSerializer. ReceiptDetails holds repeated ReceiptData entries, each
 * with a LanguageIndicator and a ReceiptInfo. Each of the ReceiptInfo's repeated Line elements
 * becomes one string, in document order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "ReceiptDetails")]
    public class ReceiptDetails
    {
        [XmlElement(ElementName = "ReceiptData")]
        public List<ReceiptData> ReceiptData { get; set; }
    }

    [XmlRoot(ElementName = "ReceiptData")]
    public class ReceiptData
    {
        [XmlElement(ElementName = "LanguageIndicator")]
        public string LanguageIndicator { get; set; }
        [XmlElement(ElementName = "ReceiptInfo")]
        public ReceiptInfo ReceiptInfo { get; set; }
    }
    
    [XmlRoot(ElementName = "ReceiptInfo")]
    public class ReceiptInfo
    {
        [XmlElement(ElementName = "Line")]
        public List<string> Line { get; set; }
    }
}
