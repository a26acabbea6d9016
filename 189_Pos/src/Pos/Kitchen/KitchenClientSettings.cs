/*
 * Marks the kitchen client's settings for XML serialization under a Kitchen root, with window
 * topmost and custom size options stored as attributes.
 */
using Pos.Windows;using System.Xml.Serialization;
namespace Pos.Kitchen
{
	[XmlRoot("Kitchen")]
	public class KitchenClientSettings : PosClientSettings
	{
		/// <summary>
		/// Stored as an XML attribute, not a child element, like every property in this class.
		/// </summary>
		[XmlAttribute]
		public bool DisableTopMost { get; set; }

		[XmlAttribute]
		public bool OverrideCustomSize { get; set; }

		[XmlAttribute]
		public double CustomHeight { get; set; }

		[XmlAttribute]
		public double CustomWidth { get; set; }
	}
}
