/*
 * XML shape of a Heartbeat message, whose interval attribute becomes Interval.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.Pager
{
    [XmlRoot(ElementName = "Heartbeat")]
    public class Heartbeat
    {
        [XmlAttribute("interval")]
        public int Interval { get; set; }
    }
}
