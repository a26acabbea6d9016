/*
 * Describes a lane panel's colors, font, opacity, lane style and expander flag, and serializes
 * them after the base panel's fields in both binary and XML. The binary pair writes and reads the
 * values in one fixed order that must stay aligned. The XML pair looks each value up by element
 * name.
 */
using Syrator.Foundation;
using Pos.UIControls;
using System;

namespace Pos
{
	[Serializable]
	public class LaneControl : PanelControl, IHasFont
	{
		#region Properties
		public ColorInfo TextColor { get; set; }
		public ColorInfo AlertBorderColor { get; set; }
		public ColorInfo BorderColor { get; set; }
		public ColorInfo BackgroundColor { get; set; }
		public FontInfo Font { get; set; }
		public double Opacity { get; set; }
		public LaneStyleType LaneStyle { get; set; }
		[XmlSerializeDefault(false)]
		public bool ShowExpander { get; set; }
		#endregion

		#region Construction
		/// <summary>
		/// Creates the panel as the Lane type. The font starts as a fresh FontInfo and opacity at
		/// 0.75, while the four colors stay null until set or read.
		/// </summary>
		public LaneControl()
			: base(PanelControlType.Lane)
		{
			this.Font = new FontInfo();
			this.Opacity = 0.75;
		}
		#endregion

		#region Methods
		// Binary
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			this.TextColor = reader.ReadObject<ColorInfo>();
			this.AlertBorderColor = reader.ReadObject<ColorInfo>();
			this.BorderColor = reader.ReadObject<ColorInfo>();
			this.BackgroundColor = reader.ReadObject<ColorInfo>();
			this.Font = reader.ReadObject<FontInfo>();
			this.Opacity = reader.ReadDouble();
			// LaneStyle is stored as a 16-bit integer, matching the (short) cast in Write, so its
			// values must fit in a short.
			this.LaneStyle = (LaneStyleType)reader.ReadInt16();
			this.ShowExpander = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObject(this.TextColor);
			writer.WriteObject(this.AlertBorderColor);
			writer.WriteObject(this.BorderColor);
			writer.WriteObject(this.BackgroundColor);
			writer.WriteObject(this.Font);
			writer.WriteDouble(this.Opacity);
			writer.WriteInt16((short)this.LaneStyle);
			writer.WriteBoolean(this.ShowExpander);
		}

		// Xml
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			// Color, font, opacity and style reads pass the current value, so a freshly
			// constructed control hands in its new FontInfo and its 0.75 opacity.
			this.TextColor = reader.ReadObject<ColorInfo>("TextColor", this.TextColor);
			this.AlertBorderColor = reader.ReadObject<ColorInfo>("AlertBorderColor", this.AlertBorderColor);
			this.BorderColor = reader.ReadObject<ColorInfo>("BorderColor", this.BorderColor);
			this.BackgroundColor = reader.ReadObject<ColorInfo>("BackgroundColor", this.BackgroundColor);
			this.Font = reader.ReadObject<FontInfo>("Font", this.Font);
			this.Opacity = reader.ReadDouble("Opacity", this.Opacity);
			this.LaneStyle = reader.ReadEnum("LaneStyle", this.LaneStyle);
			this.ShowExpander = reader.ReadBoolean("ShowExpander", false);

			// When an element named StyleType is present, it overrides LaneStyle. Write never
			// emits StyleType, so a value loaded from it is saved back under LaneStyle.
			if (reader.ReadString("StyleType", null) != null)
			{
				this.LaneStyle = reader.ReadEnum("StyleType", this.LaneStyle);
			}
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteObject("TextColor", this.TextColor);
			writer.WriteObject("AlertBorderColor", this.AlertBorderColor);
			writer.WriteObject("BorderColor", this.BorderColor);
			writer.WriteObject("BackgroundColor", this.BackgroundColor);
			writer.WriteObject("Font", this.Font);
			writer.WriteDouble("Opacity", this.Opacity);
			writer.WriteEnum("LaneStyle", this.LaneStyle);
			writer.WriteBoolean("ShowExpander", this.ShowExpander, false);
		}
		#endregion
	}
}
