/*
 * A request with a key and a session id, which TerminalRequestBase sends to the terminal as JSON.
 */
using System.Xml.Serialization;

namespace IApiInterface.Request
{
    [XmlRoot(ElementName = "RestartBELTETRARequest")]
    public class RestartBELTETRARequest : TerminalRequestBase
    {
        public string Key { get; set; }
        public string SessionId { get; set; }
    }
}
