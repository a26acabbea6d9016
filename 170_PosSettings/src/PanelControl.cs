/*
 * Base for all controls placed on a panel. It holds the geometry, corner radius, style byte,
 * shadow flag, opacity and stacking order that every control has. It also holds colours, a font
 * and a button template, but each of these is streamed only when the options passed in by the
 * derived class include it. The options are not themselves streamed. A stream can therefore be
 * read back only by the same concrete class with the same options, so changing a derived class's
 * options changes its stream layout.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A control placed on a panel: its position, size, style and stacking order. The control type
	/// and which of the colours, font and button template it has are fixed by each derived class.
	/// </summary>
	[DataContract]
	public abstract class PanelControl : NamedSettingsObject
	{
		/// <summary>
		/// Type and options are readonly and set once by the constructor, and Type has no setter.
		/// </summary>
		private readonly PanelControlType _type;
		/// <summary>
		/// This value decides which optional fields Read and Write include.
		/// </summary>
		private readonly PanelControlOptions _options;
		/// <summary>
		/// Corner radius and style are bytes, 0–255. The position, size and z-order fields are
		/// 16-bit signed values.
		/// </summary>
		private byte _cornerRadius;
		private short _height;
		private bool _isShadowEnabled;
		private short _left;
		private byte _style;
		private short _top;
		private short _width;
		private short _zOrder;
		private Color _backgroundColor;
		private double? _backgroundOpacity;
		private Color _borderColor;
		private ButtonTemplate _buttonTemplate;
		private FontInfo _font;
		private Color _textColor;

		/// <summary>
		/// The constructor is internal, so only classes in this assembly can derive and choose a
		/// type and options.
		/// </summary>
		internal PanelControl(PanelControlType type, PanelControlOptions options)
		{
			_type = type;
			_options = options;
		}

		[DataMember]
		public PanelControlType Type
		{
			get { return _type; }
		}

		internal PanelControlOptions Options
		{
			get { return _options; }
		}

		[DataMember]
		public byte CornerRadius
		{
			get { return _cornerRadius; }
			set { SetProperty(ref _cornerRadius, value); }
		}

		[DataMember]
		public short Height
		{
			get { return _height; }
			set { SetProperty(ref _height, value); }
		}

		[DataMember]
		public bool IsShadowEnabled
		{
			get { return _isShadowEnabled; }
			set { SetProperty(ref _isShadowEnabled, value); }
		}

		[DataMember]
		public short Left
		{
			get { return _left; }
			set { SetProperty(ref _left, value); }
		}

		[DataMember]
		public byte Style
		{
			get { return _style; }
			set { SetProperty(ref _style, value); }
		}

		[DataMember]
		public short Top
		{
			get { return _top; }
			set { SetProperty(ref _top, value); }
		}

		[DataMember]
		public short Width
		{
			get { return _width; }
			set { SetProperty(ref _width, value); }
		}

		[DataMember]
		public short ZOrder
		{
			get { return _zOrder; }
			set { SetProperty(ref _zOrder, value); }
		}

		[DataMember]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { SetProperty(ref _backgroundColor, value); }
		}

		[DataMember]
		public double? BackgroundOpacity
		{
			get { return _backgroundOpacity; }
			set { SetProperty(ref _backgroundOpacity, value); }
		}

		[DataMember]
		public Color BorderColor
		{
			get { return _borderColor; }
			set { SetProperty(ref _borderColor, value); }
		}

		[DataMember]
		public ButtonTemplate ButtonTemplate
		{
			get { return _buttonTemplate; }
			set { SetProperty(ref _buttonTemplate, value); }
		}

		[DataMember]
		public FontInfo Font
		{
			get { return _font; }
			set { SetProperty(ref _font, value); }
		}

		[DataMember]
		public Color TextColor
		{
			get { return _textColor; }
			set { SetProperty(ref _textColor, value); }
		}

		/// <summary>
		/// Tests all the bits of option at once. For example, with options HasFont|HasTextColor,
		/// Has(HasFont) is true and Has(HasBorderColor) is false. Passing a value with no bits set
		/// always returns true.
		/// </summary>
		private bool Has(PanelControlOptions option)
		{
			return (_options & option) == option;
		}

		/// <summary>
		/// The scalar fields come first; then only the colours, template and font that the
		/// control's options say it has, each of which may be null.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_cornerRadius = reader.ReadByte();
			_height = reader.ReadInt16();
			_isShadowEnabled = reader.ReadBoolean();
			_left = reader.ReadInt16();
			_style = reader.ReadByte();
			_top = reader.ReadInt16();
			_width = reader.ReadInt16();
			_zOrder = reader.ReadInt16();
			// Opacity is nullable and always streamed, whatever the options say.
			_backgroundOpacity = reader.ReadDoubleNull();
			// The optional fields follow in a fixed order: background, border, template, font,
			// text colour. Each one is skipped entirely when its option is absent, and a skipped
			// field keeps its current value.
			if (Has(PanelControlOptions.HasBackgroundColor))
				_backgroundColor = reader.ReadObjectNull<Color>();
			if (Has(PanelControlOptions.HasBorderColor))
				_borderColor = reader.ReadObjectNull<Color>();
			if (Has(PanelControlOptions.HasButtonTemplate))
				_buttonTemplate = reader.ReadObjectNull<ButtonTemplate>();
			if (Has(PanelControlOptions.HasFont))
				_font = reader.ReadObjectNull<FontInfo>();
			if (Has(PanelControlOptions.HasTextColor))
				_textColor = reader.ReadObjectNull<Color>();
		}

		protected override void Write(IWriter writer)
		{
			// The guards here must match those in Read exactly, or every later optional field is
			// read from the wrong position.
			base.Write(writer);
			writer.WriteByte(_cornerRadius);
			writer.WriteInt16(_height);
			writer.WriteBoolean(_isShadowEnabled);
			writer.WriteInt16(_left);
			writer.WriteByte(_style);
			writer.WriteInt16(_top);
			writer.WriteInt16(_width);
			writer.WriteInt16(_zOrder);
			writer.WriteDoubleNull(_backgroundOpacity);
			if (Has(PanelControlOptions.HasBackgroundColor))
				writer.WriteObjectNull(_backgroundColor);
			if (Has(PanelControlOptions.HasBorderColor))
				writer.WriteObjectNull(_borderColor);
			if (Has(PanelControlOptions.HasButtonTemplate))
				writer.WriteObjectNull(_buttonTemplate);
			if (Has(PanelControlOptions.HasFont))
				writer.WriteObjectNull(_font);
			if (Has(PanelControlOptions.HasTextColor))
				writer.WriteObjectNull(_textColor);
		}
	}
}
