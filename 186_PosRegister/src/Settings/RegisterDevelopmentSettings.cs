/*
 * Adds one XML attribute flag to the shared development settings for disabling the location id
 * check.
 */
using System.Xml.Serialization;
using Pos.Windows.Ordering.Settings;

namespace Pos.Register.Settings {
    public class RegisterDevelopmentSettings : DevelopmentSettings {
        [XmlAttribute]
        public bool DisableLocationIdCheck {
            get; set;
        }
    }
}
