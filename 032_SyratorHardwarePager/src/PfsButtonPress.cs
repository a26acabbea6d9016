/*
 * XML shape of a Pfs button press message: battery, buttons and unit attributes, as integers.
 */
using System.Xml.Serialization;

namespace Syrator.Hardware.Pager
{
    [XmlRoot(ElementName = "PfsButtonPress")]
    public class PfsButtonPress
    {
        [XmlAttribute("batt")]
        public int Battery { get; set; }

        [XmlAttribute("buttons")]
        public int Buttons { get; set; }

        [XmlAttribute("unit")]
        public int Unit { get; set; }
    }
}
