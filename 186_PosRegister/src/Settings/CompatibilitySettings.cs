using System.Xml.Serialization;

namespace Pos.Register.Settings {
    /// <summary>
    /// Compatibility switches read from XML attributes; a missing attribute leaves false.
    /// </summary>
    public class CompatibilitySettings {
        // True if legacy OPOS mode to be used
        [XmlAttribute("LegacyOPOSMode")]
        public bool LegacyOposMode { get; set; }
    }
}
