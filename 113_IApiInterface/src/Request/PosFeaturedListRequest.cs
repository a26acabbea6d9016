/*
 * A request carrying only a session id, which TerminalRequestBase forwards to the terminal as
 * JSON.
 */
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "PosFeaturedListRequest")]
    public class PosFeaturedListRequest : TerminalRequestBase
    {
        public string SessionId { get; set; }
    }
}
