/*
 * A settings object that adds a DisplayColor, serialized after the base fields in both binary and
 * XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class Station : SettingsObjectBase
	{
		/// <summary>
		/// A shared ColorInfo built from (255, 0, 0). It is the XML read fallback and the default
		/// passed to the XML writer.
		/// </summary>
		private static readonly ColorInfo DefaultDisplayColor = new ColorInfo(255, 0, 0);

		[XmlSerializeDefault("DefaultDisplayColor")]
		public ColorInfo DisplayColor { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// The binary form stores the color as a nested object right after the base fields, and
			// it has no fallback value.
			DisplayColor = reader.ReadObject<ColorInfo>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteObject(DisplayColor);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			DisplayColor = reader.ReadObject<ColorInfo>("DisplayColor", DefaultDisplayColor);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteObject<ColorInfo>("DisplayColor", DisplayColor, DefaultDisplayColor);
		}
	}
}
