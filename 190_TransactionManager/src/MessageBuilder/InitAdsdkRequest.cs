/*
 * Maps the InitAdsdkRequest XML message: ten string elements under that root, covering the
 * identifiers, spec version, config file path, and server address and port.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "InitAdsdkRequest")]
    public class InitAdsdkRequest
    {
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }
        [XmlElement(ElementName = "APPID")]
        public string APPID { get; set; }
        [XmlElement(ElementName = "CCTID")]
        public string CCTID { get; set; }
        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }
        [XmlElement(ElementName = "ConfigFilePath")]
        public string ConfigFilePath { get; set; }
        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }
        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }
        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }
        [XmlElement(ElementName = "ServerIP")]
        public string ServerIP { get; set; }
        /// <summary>
        /// The port is held as text and written exactly as set. A value such as "8080" is neither
        /// checked nor converted to a number here.
        /// </summary>
        [XmlElement(ElementName = "ServerPort")]
        public string ServerPort { get; set; }
    }
}
