/*
 * Holds a signature reply that is read from or written as SignatureResponse XML.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "SignatureResponse")]
    public class SignatureResponse : TerminalResponseBase<SignatureResponse>
    {
        /// <summary>
        /// XmlSerializer maps each of these untagged properties to a child element with the same
        /// name.
        /// </summary>
        public string SignatureType { get; set; }
        public string SignatureData { get; set; }
        public string ButtonReturn { get; set; }
        public string SessionId { get; set; }
    }
}
