/*
 * Gives every settings item a byte Id, serialized as an XML attribute.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Hosting
{
	public abstract class SettingsBase
	{
		#region Properties

		[XmlAttribute]
		public byte Id { get; set; }

		#endregion
	}
}
