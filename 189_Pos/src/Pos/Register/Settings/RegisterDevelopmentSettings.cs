/*
 * Extends the shared development settings with an XML attribute flag named for the location id
 * check.
 */
using Pos.Windows.Ordering.Settings; using System.Xml.Serialization;
namespace Pos.Register.Settings
{
	public class RegisterDevelopmentSettings : DevelopmentSettings
	{
		[XmlAttribute]
		public bool DisableLocationIdCheck { get; set; }
	}
}
