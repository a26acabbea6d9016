using System.Xml.Serialization;

namespace Syrator.Foundation
{
    /// <summary>
    /// Performance limits of a client.
    /// </summary>
    public class PerformanceSettings
    {
        /// <summary>
        /// The disk space threshold, in bytes.
        /// </summary>
        [XmlAttribute]
        public long DiskThreshold { get; set; }
    }
}
