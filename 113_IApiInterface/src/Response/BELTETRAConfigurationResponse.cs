/*
 * A reply carrying only a session id, built by TerminalResponseBase from the terminal's JSON.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "BELTETRAConfigurationResponse")]
    public class BELTETRAConfigurationResponse : TerminalResponseBase<BELTETRAConfigurationResponse>
    {
        public string SessionId { get; set; }
    }
}
