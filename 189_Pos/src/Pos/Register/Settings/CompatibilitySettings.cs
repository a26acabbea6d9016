/*
 * Holds the register's legacy OPOS mode switch as one XML attribute.
 */
using System.Xml.Serialization;
namespace Pos.Register.Settings
{
	public class CompatibilitySettings
	{
		/// <summary>
		/// The XML attribute name is spelled LegacyOPOSMode, which differs in case from the
		/// property name.
		/// </summary>
		[XmlAttribute("LegacyOPOSMode")]
		public bool LegacyOposMode { get; set; }
	}
}
