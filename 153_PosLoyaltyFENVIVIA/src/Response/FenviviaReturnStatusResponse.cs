/*
 * Maps a Status XML element and reads its Status, Source and Message attributes into strings.
 */
using System.Xml.Serialization;

namespace Pos.Loyalty.FENVIVIA.Response
{
    [XmlRoot(ElementName = "Status")]
    public class FenviviaReturnStatusResponse
    {
        [XmlAttribute(AttributeName = "Status")]
        public string Status { get; set; }

        [XmlAttribute(AttributeName = "Source")]
        public string Source { get; set; }

        [XmlAttribute(AttributeName = "Message")]
        public string Message { get; set; }
    }
}
