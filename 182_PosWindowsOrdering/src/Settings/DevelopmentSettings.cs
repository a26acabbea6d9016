/*
 * XML-serializable settings holding one boolean, written as an attribute.
 */
using System.Xml.Serialization;

namespace Pos.Windows.Ordering.Settings
{
    public class DevelopmentSettings
	{
		[XmlAttribute]
		public bool DisableInactivityTimer { get; set; }
	}
}
