/*
 * An email option reply with its own code, separate from the base ResponseCode, and a session id.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "EmailOptionResponse")]
    public class EmailOptionResponse : TerminalResponseBase<EmailOptionResponse>
    {
        public string EmailOptionResponseCode { get; set; }
        public string SessionId { get; set; }
    }
}
