/*
 * Describes an upgrade request as XML, with each property written by XmlSerializer under the
 * element name given in its attribute.
 */
using System.Xml;
using System.Xml.Serialization;
using TransactionManager.MessageBuilder;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// The root element name is fixed here, so renaming the class does not change the serialized
    /// XML.
    /// </summary>
    [XmlRoot(ElementName = "UpgradeRequest")]
    public class UpgradeRequest : APIBaseClass
    {
        [XmlElement(ElementName = "ADSDKSpecVer")]
        public string ADSDKSpecVer { get; set; }
        [XmlElement(ElementName = "UpgradeType")]
        public string UpgradeType { get; set; }
        [XmlElement(ElementName = "ClerkID")]
        public string ClerkID { get; set; }
        [XmlElement(ElementName = "ServerIP")]
        public string ServerIP { get; set; }
        [XmlElement(ElementName = "ServerPort")]
        public string ServerPort { get; set; }
    }
}
