/*
 * Maps the XML for InitAESDKRequest. Alongside identifiers, session id and config file path, it
 * carries a PEDMaps child that holds a list of POSID and LANENO pairs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "PEDMaps")]
    public class PEDMaps
    {
        /// <summary>
        /// XmlElement on a list writes each item as its own PEDMap element directly inside PEDMaps,
        /// with no extra wrapper. Two entries give two sibling PEDMap elements, and an empty or
        /// null list gives none.
        /// </summary>
        [XmlElement(ElementName = "PEDMap")]
        public List<PEDMap> PEDMap { get; set; }
    }

    [XmlRoot(ElementName = "PEDMap")]
    public class PEDMap
    {
        [XmlElement(ElementName = "POSID")]
        public string POSID { get; set; }
        [XmlElement(ElementName = "LANENO")]
        public string LANENO { get; set; }
    }

    /// <summary>
    /// This root name differs from InitAdsdkRequest only in letter case. XML names are
    /// case-sensitive, so the two messages cannot be read as each other.
    /// </summary>
    [XmlRoot(ElementName = "InitAESDKRequest")]
    public class InitAESDKRequest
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
        [XmlElement(ElementName = "MerchantIdentifier")]
        public string MerchantIdentifier { get; set; }
        [XmlElement(ElementName = "StoreId")]
        public string StoreId { get; set; }
        [XmlElement(ElementName = "TerminalId")]
        public string TerminalId { get; set; }
        [XmlElement(ElementName = "ConfigFilePath")]
        public string ConfigFilePath { get; set; }
        [XmlElement(ElementName = "PEDMaps")]
        public PEDMaps PEDMaps { get; set; }
    }
}
