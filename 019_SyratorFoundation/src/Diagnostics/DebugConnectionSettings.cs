/*
 * Debug switches for connections, stored as XML attributes, that turn off heartbeats and request
 * timeouts; both default to false.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Diagnostics
{
    public class DebugConnectionSettings
    {
        #region Public Properties

        [XmlAttribute]
        public bool DisableHeartbeat { get; set; }

        [XmlAttribute]
        public bool DisableRequestTimeout { get; set; }

        #endregion |Public Properties
    }
}
