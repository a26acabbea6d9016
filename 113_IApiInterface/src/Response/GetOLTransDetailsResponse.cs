/*
 * A reply read under the key GetOLTransDetailsResponse that holds only a session id.
 */
using System.Xml.Serialization;

namespace IApiInterface.Response
{
    [XmlRoot(ElementName = "GetOLTransDetailsResponse")]
    public class GetOLTransDetailsResponse : TerminalResponseBase<GetOLTransDetailsResponse>
    {
        public string SessionId { get; set; }
    }
}
