/*
 * Holds the end-of-day inactivity time in minutes, read as an XML attribute string.
 */
using System.Xml.Serialization;
namespace Pos.Register.Settings {
    public class EndOfDaySettings {
        [XmlAttribute]
        public string InactivityTimeMinutes {
            get;
            set;
        }
    }
}
