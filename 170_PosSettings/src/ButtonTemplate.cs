using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    #region ButtonTemplate Class

    /// <summary>
    /// Represents a Button Template.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/ButtonTemplate.cs"/>
    [DataContract]
    public class ButtonTemplate : SettingsObject
    {
        private Color _backgroundColor;
        private FontInfo _fontInfo;
        private short _height;
        private bool _isShadowEnabled;
        private Color _selectedColor;
        private ButtonStyle _style;
        private Color _textColor;
        private short _width;

        /// <inheritdoc />
        public ButtonTemplate()
        {
            // Every color and the font start non-null because Write sends each through WriteObject
            // without a check.
            this.BackgroundColor = new Color();
            this.Font = new FontInfo();
            this.SelectedColor = new Color();
            this.TextColor = new Color();
        }

        /// <summary>
        /// Gets or sets background color.
        /// </summary>
        [DataMember]
        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        /// <summary>
        /// Gets or sets font.
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get => _fontInfo;
            set => SetProperty(ref _fontInfo, value);
        }

        /// <summary>
        /// Gets or sets height, in pixels.
        /// </summary>
        [DataMember]
        public short Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not is shadow enabled.
        /// </summary>
        [DataMember]
        public bool IsShadowEnabled
        {
            get => _isShadowEnabled;
            set => SetProperty(ref _isShadowEnabled, value);
        }

        /// <summary>
        /// Gets or sets Selected color.
        /// </summary>
        [DataMember]
        public Color SelectedColor
        {
            get => _selectedColor;
            set => SetProperty(ref _selectedColor, value);
        }

        /// <summary>
        /// Gets or sets style.
        /// </summary>
        [DataMember]
        public ButtonStyle Style
        {
            get => _style;
            set => SetProperty(ref _style, value);
        }

        /// <summary>
        /// Gets or sets Text color.
        /// </summary>
        [DataMember]
        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        /// <summary>
        /// Gets or sets width, in pixels.
        /// </summary>
        [DataMember]
        public short Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        /// <inheritdoc />
        protected override void Read(IReader reader)
        {
            // Fields are read in Write's order; Height and Width are Int16, so sizes are limited
            // to 32767 pixels.
            base.Read(reader);
            _backgroundColor = reader.ReadObject<Color>();
            _fontInfo = reader.ReadObject<FontInfo>();
            _height = reader.ReadInt16();
            _isShadowEnabled = reader.ReadBoolean();
            _selectedColor = reader.ReadObject<Color>();
            _style = (ButtonStyle)reader.ReadByte();
            _textColor = reader.ReadObject<Color>();
            _width = reader.ReadInt16();
        }

        /// <inheritdoc />
        protected override void Write(IWriter writer)
        {
            // Must mirror Read: a change to order or width here needs the same change there.
            base.Write(writer);
            writer.WriteObject(_backgroundColor);
            writer.WriteObject(_fontInfo);
            writer.WriteInt16(_height);
            writer.WriteBoolean(_isShadowEnabled);
            writer.WriteObject(_selectedColor);
            writer.WriteByte((byte)_style);
            writer.WriteObject(_textColor);
            writer.WriteInt16(_width);
        }
    }

    #endregion
}
