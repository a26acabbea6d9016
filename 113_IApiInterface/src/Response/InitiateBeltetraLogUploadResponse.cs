/*
 * A reply to starting a log upload that holds just a session id besides the base fields.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "InitiateBeltetraLogUploadResponse")]
    public class InitiateBeltetraLogUploadResponse : TerminalResponseBase<InitiateBeltetraLogUploadResponse>
    {
        public string SessionId { get; set; }
    }
}
