/*
 * Settings read from XML attributes. XmlSerializer runs the parameterless constructor first, so an
 * attribute missing from the XML keeps its default of 10000 ms for the heartbeat or 60000 ms for
 * the timeout.
 */
using System.Xml.Serialization;

namespace InStoreFrontendService.Client
{
    public class InStoreFrontendServiceSettings
    {
        [XmlAttribute("url")]
        public string Url { get; set; }

        [XmlAttribute("heartbeatIntervalMilliseconds")]
        public int HeartbeatIntervalMilliseconds { get; set; }

        [XmlAttribute("timeoutMilliseconds")]
        public int TimeoutMilliseconds { get; set; }

        public InStoreFrontendServiceSettings()
        {
            HeartbeatIntervalMilliseconds = 10000;
            TimeoutMilliseconds = 60000;
        }
    }
}
