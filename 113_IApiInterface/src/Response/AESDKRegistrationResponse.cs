/*
 * The terminal's reply to registration, with a session id, a communication type and a CorpID, all
 * read from the JSON by TerminalResponseBase.BuildResponse.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "AESDKRegistrationResponse")]
    public class AESDKRegistrationResponse : TerminalResponseBase<AESDKRegistrationResponse>
    {
        public string SessionId { get; set; }
        public string CommunicationType { get; set; }
        public string CorpID { get; set; }
    }
}
