/*
 * XML shape of a server's status reply: request id and its return value.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.Pager
{
    [XmlRoot(ElementName = "PageRequestStatus")]
    public class PageRequestStatus
    {
        [XmlAttribute("id")]
        public int Id { get; set; }

        [XmlAttribute("ret")]
        public int Return { get; set; }
    }
}
