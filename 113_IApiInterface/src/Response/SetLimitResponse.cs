/*
 * A reply to a limit request with the amount returned and a session id.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "SetLimitResponse")]
    public class SetLimitResponse : TerminalResponseBase<SetLimitResponse>
    {
        public string ReturnAmount { get; set; }
        public string SessionId { get; set; }
    }
}
