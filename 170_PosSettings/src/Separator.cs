/*
 * Describes a separator control on a panel: its line color and thickness, plus optional text with
 * alignment and an outline color. The constructor fixes the control type to Separator and passes
 * the HasFont and HasTextColor options combined with a bitwise OR. Colors stream through
 * ReadObjectNull and WriteObjectNull, unlike Screen's colors, which use the plain object calls.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A separator line on a panel, with optional text on it.
	/// </summary>
	[DataContract]
	public class Separator : PanelControl
	{
		Color _color;
		HorizontalAlignment _horizontalTextAlignment;
		bool _outlineText;
		string _text;
		Color _textOutlineColor;
		/// <summary>
		/// A byte, so thickness ranges from 0 to 255.
		/// </summary>
		byte _thickness;
		VerticalAlignment _verticalTextAlignment;

		[DataMember]
		public Color Color
		{
			get { return _color; }
			set { SetProperty(ref _color, value); }
		}

		[DataMember]
		public HorizontalAlignment HorizontalTextAlignment
		{
			get { return _horizontalTextAlignment; }
			set { SetProperty(ref _horizontalTextAlignment, value); }
		}

		[DataMember]
		public bool OutlineText
		{
			get { return _outlineText; }
			set { SetProperty(ref _outlineText, value); }
		}

		[DataMember]
		public string Text
		{
			get { return _text; }
			set { SetProperty(ref _text, value); }
		}

		[DataMember]
		public Color TextOutlineColor
		{
			get { return _textOutlineColor; }
			set { SetProperty(ref _textOutlineColor, value); }
		}

		[DataMember]
		public byte Thickness
		{
			get { return _thickness; }
			set { SetProperty(ref _thickness, value); }
		}

		[DataMember]
		public VerticalAlignment VerticalTextAlignment
		{
			get { return _verticalTextAlignment; }
			set { SetProperty(ref _verticalTextAlignment, value); }
		}

		public Separator() : base(PanelControlType.Separator, PanelControlOptions.HasFont | PanelControlOptions.HasTextColor)
		{
			// Both colors start as new Color objects, so a new separator has non-null colors
			// before any read.
			_color = new Color();
			_textOutlineColor = new Color();
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_color = reader.ReadObjectNull<Color>();
			// Alignment enums travel as Int32 on both sides while thickness is a single byte; each
			// width must match Write.
			_horizontalTextAlignment = (HorizontalAlignment)reader.ReadInt32();
			_outlineText = reader.ReadBoolean();
			_text = reader.ReadStringNull();
			_textOutlineColor = reader.ReadObjectNull<Color>();
			_thickness = reader.ReadByte();
			_verticalTextAlignment = (VerticalAlignment)reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectNull(_color);
			writer.WriteInt32((int)_horizontalTextAlignment);
			writer.WriteBoolean(_outlineText);
			writer.WriteStringNull(_text);
			writer.WriteObjectNull(_textOutlineColor);
			writer.WriteByte(_thickness);
			writer.WriteInt32((int)_verticalTextAlignment);
		}
	}
}
