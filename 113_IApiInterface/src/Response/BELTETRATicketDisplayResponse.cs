/*
 * A reply holding only a session id, parsed from the terminal's JSON under its own class name.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "BELTETRATicketDisplayResponse")]
    public class BELTETRATicketDisplayResponse : TerminalResponseBase<BELTETRATicketDisplayResponse>
    {
        public string SessionId { get; set; }
    }
}
