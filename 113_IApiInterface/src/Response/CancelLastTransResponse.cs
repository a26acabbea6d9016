/*
 * A reply to cancelling the last transaction, holding only a session id.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "CancelLastTransResponse")]
    public class CancelLastTransResponse : TerminalResponseBase<CancelLastTransResponse>
    {
        public string SessionId { get; set; }
    }
}
