/*
 * A reply to a bypass-screen request that holds only a session id beyond the base fields.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "ByPassScreenResponse")]
    public class ByPassScreenResponse : TerminalResponseBase<ByPassScreenResponse>
    {
        public string SessionId { get; set; }
    }
}
